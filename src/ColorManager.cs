using UnityEngine;

/// <summary>
/// Colours the sky (the camera's background and the fog) of the world being raced.
/// </summary>
public class ColorManager : MonoBehaviour
{
    public Camera skyCamera;

    public void changeSkyboxColor(Color color)
    {
        skyCamera.backgroundColor = color;
        RenderSettings.fogColor = color;
    }
}
