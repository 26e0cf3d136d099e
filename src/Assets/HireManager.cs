/*
 * Hires dwarves for money, placing each one at a random unused spawn point at dwarfDepth, with at
 * most six per manager. Each hire raises the next price by half. The button label and money
 * display are then refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HireManager : MonoBehaviour
{
    public CrystalClicker crystal;
    public GameObject dwarfPrefab;
    public int baseHireCost = 10;
    private int currentHireCost;
    public Text hireButtonText;
    public Transform[] spawnPoints; // Массив точек спавна
    private int currentDwarfs;
    private const int maxDwarfsPerZone = 6;
    public float dwarfDepth = -10f;

    /// <summary>
    /// Indexes of spawnPoints already used. Entries are only ever added, so each point holds at
    /// most one dwarf.
    /// </summary>
    private List<int> occupiedSpawnPoints = new List<int>(); // Список для отслеживания занятых точек спавна

    void Start()
    {
        currentHireCost = baseHireCost;
        UpdateButtonText();
    }

    public void HireDwarf()
    {
        if (currentDwarfs >= maxDwarfsPerZone)
        {
            Debug.Log("Достигнут лимит дворфов в этой зоне!");
            return;
        }

        // Money is checked before a point is picked but taken only after a free point is found, so
        // a failed pick costs nothing.
        if (crystal.money >= currentHireCost && spawnPoints.Length > 0)
        {
            int spawnIndex = GetRandomFreeSpawnPoint();
            if (spawnIndex == -1)
            {
                Debug.Log("Нет свободных точек спавна!");
                return;
            }

            crystal.money -= currentHireCost;

            Vector3 spawnPosition = spawnPoints[spawnIndex].position;
            spawnPosition.z = dwarfDepth;
            Instantiate(dwarfPrefab, spawnPosition, spawnPoints[spawnIndex].rotation);
            occupiedSpawnPoints.Add(spawnIndex); // Отмечаем точку спавна как занятую
            currentDwarfs++;

            // Truncated at each step: 10, 15, 22, 33.
            currentHireCost = (int)(currentHireCost * 1.5f);
            UpdateButtonText();
            crystal.UpdateMoneyText();
        }
    }

    private int GetRandomFreeSpawnPoint()
    {
        List<int> freeSpawnPoints = new List<int>();
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            if (!occupiedSpawnPoints.Contains(i))
            {
                freeSpawnPoints.Add(i);
            }
        }

        if (freeSpawnPoints.Count > 0)
        {
            // With int bounds, Random.Range leaves out the maximum, so any free index can be
            // chosen.
            int randomIndex = Random.Range(0, freeSpawnPoints.Count);
            return freeSpawnPoints[randomIndex];
        }
        return -1; // Нет свободных точек спавна
    }

    private void UpdateButtonText()
    {
        hireButtonText.text = $"Hire Dwarf ({currentHireCost}$)";
    }
}
