/*
 * Panel with DistanceMeters and RecordMeters child texts: it shows the selected world's record
 * once at start and the current distance every frame, each followed by 米.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateMe : MonoBehaviour
{
	private void Awake()
	{
		this.distanceText = (base.transform.Find("DistanceMeters").GetComponent(typeof(Text)) as Text);
		this.recordText = (base.transform.Find("RecordMeters").GetComponent(typeof(Text)) as Text);
	}

	private void Start()
	{
		this.recordText.text = GameManager.WorldsInfo.GetWorldItemInfo(GameManager.SelectedWorldID).record + "米";
	}

	private void Update()
	{
		// CeilToInt rounds up, so 12.1 shows as 13米.
		this.distanceText.text = Mathf.CeilToInt(GameManager.LevelManager.TotalDistance) + "米";
	}

	public void RateMeButtonClicked()
	{
		((RateMeLikeMe)UnityEngine.Object.FindObjectOfType(typeof(RateMeLikeMe))).OnRateMeButtonClicked();
		this.CloseButtonClicked();
	}

	public void CloseButtonClicked()
	{
		this.gameManager.CloseInRateMe();
	}

	public GameManager gameManager;

	private Text distanceText;

	private Text recordText;
}
