/*
 * Holds the player's money and upgrade levels. Clicking the object's collider adds the click
 * value, and each bought dwarf starts a coroutine that adds income every second. The two upgrades
 * raise click and income value by powers of their multipliers. Every change to money is followed
 * by UpdateMoneyText, so the label keeps up with it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CrystalClicker : MonoBehaviour
{
    public int clicks = 0;
    public int money = 0;
    public Text moneyText;

    public float baseClickValue = 1f;
    public float incomePerDwarf = 1f;
    public float baseIncomePerSecond = 0f;
    public float clickUpgradeMultiplier = 1.5f;
    public int clickUpgradeCostBase = 10;
    public int clickUpgradeLevel = 0;
    public float incomeUpgradeMultiplier = 1.2f;
    public int incomeUpgradeCostBase = 20;
    public int incomeUpgradeLevel = 0;

    /// <summary>
    /// Handles of the running income coroutines, kept so that StopAllIncome can stop each one and
    /// then empty the list.
    /// </summary>
    private List<Coroutine> _incomeCoroutines = new List<Coroutine>();


    void Start()
    {
        if (moneyText == null)
        {
            Debug.LogError("MoneyText не назначен в инспекторе для CrystalClicker!");
            return;
        }
        UpdateMoneyText();
    }

    public void UpdateMoneyText()
    {
        if (moneyText != null)
        {
            moneyText.text = "Money: " + money.ToString();
        }
    }

    void OnMouseDown()
    {
        clicks += 1;
        // The product is truncated to int: at multiplier 1.5, level 1 gives 1.5 and adds 1, and
        // level 2 gives 2.25 and adds 2.
        money += (int)(baseClickValue * GetClickUpgradeMultiplier());

        UpdateMoneyText();
    }

    public void BuyDwarf()
    {
        money -= 10;
        UpdateMoneyText();
        Coroutine coroutine = StartCoroutine(GenerateDwarfIncome());
        _incomeCoroutines.Add(coroutine);
    }

    private IEnumerator GenerateDwarfIncome()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            money += (int)(incomePerDwarf * GetIncomeUpgradeMultiplier());
            UpdateMoneyText();
        }
    }

    public float GetClickUpgradeMultiplier()
    {
        return Mathf.Pow(clickUpgradeMultiplier, clickUpgradeLevel);
    }

    public float GetIncomeUpgradeMultiplier()
    {
        return Mathf.Pow(incomeUpgradeMultiplier, incomeUpgradeLevel);
    }

    public int GetClickUpgradeCost()
    {
        // Cost grows by the same power as the value. With base 10, multiplier 1.5 and level 2 it
        // is 10 × 2.25 = 22.5, returned as 22.
        return (int)(clickUpgradeCostBase * Mathf.Pow(clickUpgradeMultiplier, clickUpgradeLevel));
    }

    public int GetIncomeUpgradeCost()
    {
        return (int)(incomeUpgradeCostBase * Mathf.Pow(incomeUpgradeMultiplier, incomeUpgradeLevel));
    }

    public void StopAllIncome()
    {
        foreach (Coroutine coroutine in _incomeCoroutines)
        {
            StopCoroutine(coroutine);
        }
        _incomeCoroutines.Clear();
    }

    public void UpgradeClick()
    {
        int cost = GetClickUpgradeCost();
        // Money is spent and the level raised only when the current cost is affordable; otherwise
        // nothing changes.
        if (money >= cost)
        {
            money -= cost;
            clickUpgradeLevel++;
            UpdateMoneyText();
        }
    }

    public void UpgradeIncome()
    {
        int cost = GetIncomeUpgradeCost();
        if (money >= cost)
        {
            money -= cost;
            incomeUpgradeLevel++;
            UpdateMoneyText();
        }
    }
}
