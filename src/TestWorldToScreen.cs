/*
 * Each frame places a UI Text over a world-space cube. It converts the cube's position to viewport
 * coordinates (0 to 1), scales them by the canvas size and subtracts half of that size.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestWorldToScreen : MonoBehaviour {
    public GameObject cube;
    public Camera cam;
    public Text text;
    public Canvas canvas;
    void Update() {
        var rect = canvas.GetComponent<RectTransform>();
        var viewportPos = (Vector2)cam.WorldToViewportPoint(cube.transform.position);
        // For a 1920×1080 canvas and viewport point (0.75, 0.5), this gives (1440 − 960, 540 −
        // 540), which is (480, 0).
        Vector2 pos = new Vector2(viewportPos.x * rect.sizeDelta.x - rect.sizeDelta.x * 0.5f,
                                        viewportPos.y * rect.sizeDelta.y - rect.sizeDelta.y * 0.5f); //获取屏幕的中点
        text.rectTransform.anchoredPosition = pos;//设置UGUI的anchoredPosition
    }
}
