/*
 * Pans the camera in the XY plane while the mouse pointer is within edgeThreshold pixels of a
 * window edge, at moveSpeed world units per second on each axis.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float edgeThreshold = 20f;

    private Camera cam;

    void Start()
    {
        cam = GetComponent<Camera>();
    }

    void Update()
    {
        Vector3 mousePosition = Input.mousePosition;
        Vector3 moveDirection = Vector3.zero;

        // Horizontal and vertical edges are checked separately, so a corner gives a direction such
        // as (1, 1) and the camera moves diagonally about 1.41 times faster.
        if (mousePosition.x <= edgeThreshold)
        {
            moveDirection.x = -1f;
        }
        else if (mousePosition.x >= Screen.width - edgeThreshold)
        {
            moveDirection.x = 1f;
        }

        if (mousePosition.y <= edgeThreshold)
        {
            moveDirection.y = -1f;
        }
        else if (mousePosition.y >= Screen.height - edgeThreshold)
        {
            moveDirection.y = 1f;
        }

        if (moveDirection != Vector3.zero)
        {
            Vector3 newPosition = transform.position + moveDirection * moveSpeed * Time.deltaTime;
            transform.position = newPosition;
        }
    }
}
