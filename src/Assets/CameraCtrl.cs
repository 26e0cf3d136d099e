using UnityEngine;

public class CameraCtrl : MonoBehaviour {
    void LateUpdate () {
        Vector2 mp = Input.mousePosition; // указатель мыши в координатах окна
        mp.x /= Screen.width; // перевод в координаты [0..1]
        mp.y /= Screen.height; // перевод в координаты [0..1]
        Vector2 dir = mp - new Vector2(0.5f, 0.5f); // направление из центра окна с координатами [-0.5..0.5]
        // Example: a 1920x1080 window gives an edge band of 135 pixels.
        float edge = Mathf.Min(Screen.width, Screen.height) / 8f; // толщина краевой области в пикселах
        // ближайшее расстояние до края окна в пикселах
        float dleft = Screen.width * (0.5f - Mathf.Abs(dir.x));
        float dup = Screen.height * (0.5f - Mathf.Abs(dir.y));

        if (dleft<edge || dup<edge) {
            dir = dir.normalized; // приводим вектор dir к длине 1
            // The factor runs from 0 at the inner edge of the band to 1 at the window edge. Past
            // the window edge the clamp holds it at 1.
            dir *= Mathf.Clamp01(1 - Mathf.Min(dleft, dup)/edge); // уменьшаем модуль dir до нуля на краю окна

            transform.Translate (dir*8*Time.deltaTime, Space.Self);    // двигаем камеру
        }
    }
}
