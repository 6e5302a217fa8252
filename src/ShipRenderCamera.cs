using UnityEngine;

public class ShipRenderCamera : MonoBehaviour
{
	public RectTransform renderWindow;
	public Camera cameraSource;

	private void Update()
	{
		// Bottom-left corner of the window, where Camera.rect starts. This assumes a centred pivot
		// and a sizeDelta in screen pixels.
		Vector2 screenPos = new Vector2(renderWindow.position.x - renderWindow.sizeDelta.x/2
		                                ,renderWindow.position.y - renderWindow.sizeDelta.y/2);

		screenPos.x = screenPos.x / Screen.width;
		screenPos.y = screenPos.y / Screen.height;
		

		Vector2 viewport = renderWindow.sizeDelta;
		viewport.x = viewport.x / Screen.width;
		viewport.y = viewport.y / Screen.height;

		// Camera.rect is in normalized viewport units, so pixels are divided by the screen size.
		cameraSource.rect = new Rect(screenPos.x, screenPos.y, viewport.x, viewport.y);
	}
}
