/*
 * Shows or hides the shop panel on each ToggleShop call by flipping its current active state.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public GameObject shopPanel;

    public void ToggleShop()
    {
        if (shopPanel != null)
        {
            shopPanel.SetActive(!shopPanel.activeSelf);
        }
        else
        {
            Debug.LogError("ShopPanel не назначен в инспекторе!");
        }
    }
}
