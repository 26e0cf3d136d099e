/*
 * Links the shop buttons to the game state. Digging pays the current cost out of CrystalClicker's
 * money, advances ZoneManager to the next background and grants crystalRewardPerZone. It then
 * multiplies the next dig cost and asks CrystalSpawner for a crystal. Dwarf purchases and the two
 * upgrades are passed on to CrystalClicker. The upgrade buttons are refreshed every frame, so
 * their prices and enabled state follow money from any source.
 */
using UnityEngine;
using UnityEngine.UI;

public class DigManager : MonoBehaviour
{
    public CrystalClicker crystal;
    public ZoneManager zoneManager;
    public Text digButtonText;
    public Text buyDwarfButtonText;
    public Text upgradeClickButtonText;
    public Text upgradeIncomeButtonText;
    public Button upgradeClickButton;
    public Button upgradeIncomeButton;
    public float digCostMultiplier = 2.5f;
    public int initialDigCost = 50;
    public int crystalRewardPerZone = 1; // Награда за каждую зону

    /// <summary>
    /// Kept as a float so repeated multiplication keeps its fractions; it is truncated only when
    /// charged or shown. Example: 50, then 125, then 312.5, shown and charged as 312.
    /// </summary>
    private float currentDigCost;
    private bool _maxZoneReached;
    public CrystalSpawner crystalSpawner;
    public int dwarfCost = 10;

    void Start()
    {
        currentDigCost = initialDigCost;
        UpdateDigButtonText();
        UpdateBuyDwarfButtonText();
        UpdateUpgradeClickButtonText();
        UpdateUpgradeIncomeButtonText();
    }

    /// <summary>
    /// Refreshing here picks up money changes made elsewhere, such as clicks, dwarf income and QTE
    /// rewards, which do not call into this class.
    /// </summary>
    void Update()
    {
        UpdateUpgradeClickButtonText();
        UpdateUpgradeIncomeButtonText();
    }

    public void DigNewArea()
    {
        if (!_maxZoneReached)
        {
            // Digging is allowed while a later background exists. A press at the last one switches
            // the button to "Max" and stops further digging.
            if (zoneManager.currentBackgroundIndex < zoneManager.backgrounds.Length - 1)
            {
                if (crystal.money >= (int)currentDigCost)
                {
                    crystal.money -= (int)currentDigCost;
                    zoneManager.ShowNextBackground();
                    crystal.money += crystalRewardPerZone; // Начисление кристаллов
                    crystal.UpdateMoneyText();

                    currentDigCost *= digCostMultiplier;
                    UpdateDigButtonText();

                    if (crystalSpawner != null)
                    {
                        crystalSpawner.AddCrystal();
                    }
                    else
                    {
                        Debug.LogError("CrystalSpawner не назначен в инспекторе!");
                    }
                }
            }
            else
            {
                _maxZoneReached = true;
                UpdateDigButtonText();
                Debug.Log("Вы достигли последнего фона");
            }
        }
    }

    public void BuyDwarf()
    {
        // Nothing happens when money is below dwarfCost; otherwise CrystalClicker takes the
        // payment and starts the income coroutine.
        if (crystal.money >= dwarfCost)
        {
            crystal.BuyDwarf();
            UpdateBuyDwarfButtonText();
        }
    }

    public void UpgradeClick()
    {
        crystal.UpgradeClick();
        UpdateUpgradeClickButtonText();
    }

    public void UpgradeIncome()
    {
        crystal.UpgradeIncome();
        UpdateUpgradeIncomeButtonText();
    }

    private void UpdateDigButtonText()
    {
        if(!_maxZoneReached)
            digButtonText.text = $"Dig New Zone ({(int)currentDigCost}$)";
        else
            digButtonText.text = "Max";
    }

    private void UpdateBuyDwarfButtonText()
    {
        buyDwarfButtonText.text = $"Buy Dwarf ({dwarfCost}$)";
    }

    private void UpdateUpgradeClickButtonText()
    {
        upgradeClickButtonText.text = $"Upgrade Click ({crystal.GetClickUpgradeCost()}$)";
        // The button is disabled only while money is below the cost, so it becomes clickable on
        // the frame that money reaches it.
        if (crystal.money < crystal.GetClickUpgradeCost())
        {
            upgradeClickButton.interactable = false;
        }
        else
        {
            upgradeClickButton.interactable = true;
        }
    }

    private void UpdateUpgradeIncomeButtonText()
    {
        upgradeIncomeButtonText.text = $"Upgrade Income ({crystal.GetIncomeUpgradeCost()}$)";
        if (crystal.money < crystal.GetIncomeUpgradeCost())
        {
            upgradeIncomeButton.interactable = false;
        }
        else
        {
            upgradeIncomeButton.interactable = true;
        }
    }
}
