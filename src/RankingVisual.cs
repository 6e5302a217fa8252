/*
 * Shows a ranking badge for the world whose item is closest in the shop scroll. Update tracks
 * which world that is and shows the holder only when three conditions hold: the ranking service is
 * authenticated, the world is bought, and a rank of at least 1 is stored. It also fades the badge
 * by how close the item is. The button sends the tracked world's id to GameManager to open its
 * ranking.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RankingVisual : MonoBehaviour
{
    public GameObject holder;
    public Text rankingText;
    public Button rankingButton;
    public WorldItemInfo actualWorldItemInfo;
    private ShopScroll shopScroll;
    private List<GameObject> childList;

    public WorldSelectManager worldSelectManager;
    private WorldItemInteraction actualWorldItemInteraction;

    private CanvasGroup canvasGroup;

    int choosedWorldID = 1;

    private GameManager gameManager;

    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();

        canvasGroup = GetComponent<CanvasGroup>();

        shopScroll = FindObjectOfType<ShopScroll>();
        childList = new List<GameObject>();
        worldSelectManager = FindObjectOfType<WorldSelectManager>();

        for (int i = 0; i < transform.childCount; i++)
        {
            childList.Add(transform.GetChild(i).gameObject);
        }
    }

    void Update()
    {
        WorldItemInteraction worldItemInteraction = shopScroll.GetClosestItem().GetComponent<WorldItemInteraction>();

        // World info is looked up again only when the closest item changes.
        if (actualWorldItemInfo == null || worldItemInteraction.worldID != actualWorldItemInfo.worldID)
        {
            actualWorldItemInfo = GameManager.WorldsInfo.GetWorldItemInfo(worldItemInteraction.worldID);

           WorldItemInteraction wii = worldSelectManager.GetWorldItemInteraction(actualWorldItemInfo.worldID);
           choosedWorldID = wii.worldID;
        }

        holder.SetActive(Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated && actualWorldItemInfo.isBought);

        int rank = PlayerPrefsAdapter.GetWorldDistanceRank(choosedWorldID);
        // Runs after the line above, so a missing rank overrides the visibility just set.
        if (rank < 1) holder.SetActive(false);
        rankingText.text = RankingUpdater.PlaceInRanking(rank);

        Refresh();
    }

    private void Refresh()
    {
        if (actualWorldItemInfo.isBought)
        {
            // Alpha grows as the closest item nears: a distance factor of 0.5 gives 0.75, and
            // factors of 1/3 or less reach full opacity because Lerp clamps t to 1. Unbought
            // worlds keep their last alpha.
            float alpha = Mathf.Lerp(0, 1, (1 - shopScroll.GetDistanceFactorOfClosestItem()) * 1.5f);
            SetAlphaToChildren(alpha);
        }
    }

    private void SetAlphaToChildren(float alpha)
    {
        canvasGroup.alpha = alpha;
    }

    public void OnRankingPressed()
    {
        gameManager.OnShowSpecificRankingPressed(actualWorldItemInfo.worldID);
    }
}
