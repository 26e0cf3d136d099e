/*
 * Gives the CrystalClicker found at start one money every miningRate seconds.
 */
using UnityEngine;

public class DwarfAutoMiner : MonoBehaviour
{
    public float miningRate = 1f;
    private CrystalClicker crystal;

    void Start()
    {
        crystal = FindAnyObjectByType<CrystalClicker>();
    }

    void Update()
    {
        // True on frames just past a multiple of miningRate.
        if (Time.time % miningRate < Time.deltaTime)
        {
            crystal.money += 1;
            crystal.UpdateMoneyText();
        }
    }
}
