/*
 * Orders a stack of background transforms by z. The current zone's background sits at
 * backgroundDepth + offsetZ, and each later one sits a further offsetZ away. Start applies this
 * layout once. ShowNextBackground and ShowPreviousBackground move the index by one within the
 * array and apply it again.
 */
using UnityEngine;

public class ZoneManager : MonoBehaviour
{
    public Transform[] backgrounds;
    public int currentBackgroundIndex = 0;
    public float backgroundDepth = 0f;
    public float offsetZ = -1f;

    void Start()
    {
        if (backgrounds != null && backgrounds.Length > 0)
        {
            InitializeBackgrounds();
        }
        else
        {
            Debug.LogWarning("Массив backgrounds не был назначен!");
        }
    }

    private void InitializeBackgrounds()
    {
        if (backgrounds != null && backgrounds.Length > 0)
        {
            for (int i = 0; i < backgrounds.Length; i++)
            {
                Vector3 bgPosition = backgrounds[i].position;
                // Example with depth 0 and offset -1: at index 0 the backgrounds get z values -1,
                // -2 and -3. After one step to index 1 they get 0, -1 and -2.
                bgPosition.z = backgroundDepth + offsetZ * (i + 1 - currentBackgroundIndex);
                backgrounds[i].position = bgPosition;
            }
        }
        else
        {
            Debug.LogWarning("Массив backgrounds не был назначен!");
        }
    }

    public void ShowNextBackground()
    {
        // Together with the check in ShowPreviousBackground, stepping keeps the index between 0
        // and Length - 1.
        if (currentBackgroundIndex < backgrounds.Length - 1)
        {
            currentBackgroundIndex++;
            UpdateBackgroundsZ();
        }
        else
        {
            Debug.Log("Вы достигли последнего фона");
        }
    }

    public void ShowPreviousBackground()
    {
        if (currentBackgroundIndex > 0)
        {
            currentBackgroundIndex--;
            UpdateBackgroundsZ();
        }
        else
        {
            Debug.Log("Вы находитесь в первом фоне");
        }
    }

    private void UpdateBackgroundsZ()
    {
        if (backgrounds != null && backgrounds.Length > 0)
        {
            for (int i = 0; i < backgrounds.Length; i++)
            {
                Vector3 bgPosition = backgrounds[i].position;
                bgPosition.z = backgroundDepth + offsetZ * (i + 1 - currentBackgroundIndex);
                backgrounds[i].position = bgPosition;
            }
        }
    }
}
