/*
 * Checks at start that both references are set; if either is missing, it logs an error and
 * disables itself, and does nothing else.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public CrystalClicker crystalClicker;
    public QTEManager qteManager;

    void Start()
    {
        if (crystalClicker == null)
        {
            Debug.LogError("GameManager: crystalClicker not assigned!");
            enabled = false;
            return;
        }

        if (qteManager == null)
        {
            Debug.LogError("GameManager: qteManager not assigned!");
            enabled = false;
            return;
        }
    }
}
