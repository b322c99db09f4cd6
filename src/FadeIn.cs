/*
 * Fades the renderer's material alpha from 0 up to 1 over time seconds, then removes this
 * component.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour
{
    private Renderer renderer;
    private Color color;
    private float speed = 1f;
    public float time = 1f;

    // Use this for initialization
    void Start()
    {
        // With time 2 the speed is 0.5, so alpha rises by 0.5 per second.
        speed = 1 / time;
        renderer = GetComponent<Renderer>();
        color = renderer.material.color;
        color.a = 0f;
        renderer.material.color = color;
    }

    void Update()
    {
        if (color.a < 1)
        {
            color.a += speed * Time.deltaTime;
            renderer.material.color = color;
        }
        else
        {
            // Any overshoot from the last step is clamped to exactly 1 before the component
            // removes itself.
            color.a = 1f;
            renderer.material.color = color;
            Destroy(GetComponent<FadeIn>());
        }
    }
}
