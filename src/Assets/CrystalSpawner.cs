/*
 * Places crystal prefabs at the spawn points in array order, one per AddCrystal call, up to eight.
 * Each new crystal takes the next point and gets its z set to crystalZPosition. If it has a sprite
 * renderer, it is also put on the "Crystal" sorting layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalSpawner : MonoBehaviour
{
    public Transform[] crystalSpawnPoints; // Массив точек спавна
    public GameObject crystalPrefab; // Префаб кристалла
    private List<GameObject> _crystals = new List<GameObject>();
    private int _maxCrystals = 8;
    private int currentCrystalIndex = 0; // Индекс текущей точки спавна
    public float crystalZPosition = 1f;

    /// <summary>
    /// Once this is cleared, every later AddCrystal call does nothing.
    /// </summary>
    private bool _canSpawn = true;

    public void AddCrystal()
    {
        if (_canSpawn)
        {
            if (_crystals.Count < _maxCrystals)
            {
                if (crystalPrefab == null)
                {
                    Debug.LogError("Префаб кристалла не назначен");
                    return;
                }

                // Running past the last spawn point logs an error and spawns nothing, and the
                // index is not advanced.
                if (crystalSpawnPoints != null && crystalSpawnPoints.Length > currentCrystalIndex)
                {
                    Vector3 spawnPosition = crystalSpawnPoints[currentCrystalIndex].position;
                    spawnPosition.z = crystalZPosition;
                    GameObject newCrystal = Instantiate(crystalPrefab, spawnPosition, Quaternion.identity);
                    _crystals.Add(newCrystal);
                    currentCrystalIndex++;

                    SpriteRenderer spriteRenderer = newCrystal.GetComponent<SpriteRenderer>();
                    if (spriteRenderer != null)
                    {
                        spriteRenderer.sortingLayerName = "Crystal";
                    }
                }
                else
                {
                    Debug.LogError("Нет точек спавна для кристалла");
                    return;
                }
            }
            else
            {
                // The limit is only noticed on the call after the eighth crystal; that call spawns
                // nothing and locks spawning.
                _canSpawn = false;
                Debug.Log("Достигнуто максимальное количество кристаллов");
            }
        }
    }
}
