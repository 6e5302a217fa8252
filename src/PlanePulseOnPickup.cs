using UnityEngine;

/// <summary>
/// Flashes the ground plane to a pickup's colour and lets it fade back.
/// </summary>
public class PlanePulseOnPickup : MonoBehaviour
{
    public Renderer plane;
    public Color normalColor = Color.white;
    public float fadeSpeed = 2f;

    public void PulseToColor(Color color)
    {
        plane.material.color = color;
    }

    void Update()
    {
        plane.material.color = Color.Lerp(plane.material.color, normalColor, fadeSpeed * Time.deltaTime);
    }
}
