/*
 * Runs a timed button challenge. StartQTE shows the panel and starts a countdown from qteDuration,
 * and Update ticks it down each frame. Pressing the button before the countdown reaches zero adds
 * qteReward to the CrystalClicker's money. Either outcome hides the panel and clears the active
 * flag, so a new challenge can start.
 */
using UnityEngine;
using UnityEngine.UI;

public class QTEManager : MonoBehaviour
{
    public GameObject qtePanel;
    public Button qteButton;
    public Text qteTimerText;
    public float qteDuration = 3f;
    public int qteReward = 20;

    private float _currentTimer;
    private bool _isQTEActive;
    public CrystalClicker crystal;

    void Start()
    {
        qteButton.onClick.AddListener(OnQTEButtonPress);

        qtePanel.SetActive(false);
    }

    void Update()
    {
        if (_isQTEActive)
        {
            _currentTimer -= Time.deltaTime;
            // Rounded up, so 2.3 seconds left shows "3", and "0" appears only at the end.
            qteTimerText.text = Mathf.CeilToInt(_currentTimer).ToString();

            if (_currentTimer <= 0)
            {
                FailQTE();
            }
        }
    }

    public void StartQTE()
    {
        if (!_isQTEActive)
        {
            _isQTEActive = true;
            _currentTimer = qteDuration;
            qtePanel.SetActive(true);
        }
    }

    private void OnQTEButtonPress()
    {
        if (_isQTEActive)
        {
            SuccessQTE();
        }
    }

    private void SuccessQTE()
    {
        Debug.Log("QTE Success!");
        _isQTEActive = false;
        qtePanel.SetActive(false);

        crystal.money += qteReward;
        crystal.UpdateMoneyText();
    }

    private void FailQTE()
    {
        Debug.Log("QTE Failed!");
        _isQTEActive = false;
        qtePanel.SetActive(false);
    }
}
