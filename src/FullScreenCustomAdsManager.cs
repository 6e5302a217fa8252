/*
 * Full-screen cross-promotion ad view whose loading, image and click handlers are empty. Awake
 * deactivates its own GameObject, so the view stays hidden until something else activates it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FullScreenCustomAdsManager : MonoBehaviour {

    [SerializeField]
    private CustomAdsManager customAdsManager;

    [SerializeField]
    private Image adsImage;

    [SerializeField]
    Transform backButton;
    private bool canOpenAds;

    private int numberOfUpdate;

    void Start()
    {
    }
    void Awake () {
        gameObject.SetActive(false);
    }
	
	void Update () {
    }

    public void LoadFullScreenAds()
    {
        return;
    }

    void SetImage()
    {

    }

    public float RatioFactor()
    {
        return 0f;
    }

    bool IsPortrait()
    {
        // Portrait means strictly taller than wide, so a square screen counts as landscape.
        return Screen.height * 1.0f > Screen.width * 1.0f;
    }

    public void StartGameOrStore()
    {

    }

    public void OnCloseAdsClick()
    {

    }
    void ReconnectGameCenter()
    {

    }

}
