/*
 * Widens the orthographic camera at start so at least 4.8 world units fit across the screen; for
 * example, size 4 at 9:16 shows 4.5 units, so the size becomes 4.27.
 */
using UnityEngine;
public class GameCamera : MonoBehaviour
{
    private float devHeight = 8f;
    private float devWidth = 4.8f;

    void Start()
    {
        float height = Screen.height;
        float size = GetComponent<Camera>().orthographicSize;
        float aspect = (Screen.width * 1f) / Screen.height;
        float size2 = size * 2 * aspect;
        if (size2 < devWidth)
        {
            size = devWidth / (2 * aspect);
            GetComponent<Camera>().orthographicSize = size;
        }

    }
}
