using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cross-promotion icon button: shows the icon of the game CustomAdsManager picked and opens
/// that game's store page when clicked. It hides itself while there is nothing to show.
/// </summary>
public class ButtonCustomAdsManager : MonoBehaviour
{
    [SerializeField]
    private CustomAdsManager customAdsManager;

    [SerializeField]
    private Image iconImage;

    public void LoadButtonAds()
    {
        bool canShow = customAdsManager.CanShowAds();
        gameObject.SetActive(canShow);
        if (!canShow)
            return;

        // The icon is cached as persistentDataPath/Icon<GameName>.jpg, which ButtonAdsGameName names.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/" + customAdsManager.ButtonAdsGameName + ".jpg"));
        texture.name = customAdsManager.ButtonAdsGameName;
        iconImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    public void OnButtonClick()
    {
        Application.OpenURL("market://details?id=" + customAdsManager.GetButtonGameId());
    }
}
