/*
 * Scrolls the object along x while the pointer is in the left or right edgeMargin strip of the
 * viewport, faster nearer the edge, and keeps x within minXPosition..maxXPosition. Start falls
 * back to the main camera and disables the component if no camera is found.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float accelerationFactor = 2f;
    public float edgeMargin = 0.1f;
    public float maxXPosition = 5f;
    public float minXPosition = -5f;

    private Camera _mainCamera;

    private void Start()
    {
        _mainCamera = GetComponent<Camera>();
        
        if (_mainCamera == null)
        {
            _mainCamera = Camera.main;
            
            if (_mainCamera == null)
            {
                Debug.LogError("Не удалось получить ссылку на камеру");
                enabled = false;
            }
        }
    }

    private void Update()
    {
        // Viewport x runs from 0 at the left edge to 1 at the right, so a margin of 0.1 gives
        // strips below 0.1 and above 0.9.
        float mouseX = _mainCamera.ScreenToViewportPoint(Input.mousePosition).x;
        float moveDirection = 0f;

        if (mouseX > 1f - edgeMargin)
        {
            moveDirection = 1f;
        }
        else if (mouseX < edgeMargin)
        {
            moveDirection = -1f;
        }

        if (moveDirection != 0f)
        {
            // Example: mouseX 0.95 gives distance 0.45 and acceleration 0.9 with factor 2, so the
            // speed is 5 × 1.9 = 9.5 units per second.
            float distanceFromCenter = Mathf.Abs(mouseX - 0.5f);
            float acceleration = distanceFromCenter * accelerationFactor;
            float acceleratedSpeed = moveSpeed * (1f + acceleration);

            float newXPosition = transform.position.x + moveDirection * acceleratedSpeed * Time.deltaTime;
            newXPosition = Mathf.Clamp(newXPosition, minXPosition, maxXPosition);

            transform.position = new Vector3(newXPosition, transform.position.y, transform.position.z);
        }
    }
}
