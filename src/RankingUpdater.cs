/*
 * Each frame shows the player's stored distance rank for the selected world as an ordinal. The
 * rank is hidden when the service is not authenticated or no positive rank is stored. The world
 * name is refreshed in the same pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingUpdater : MonoBehaviour
{
    public GameObject holder;
    public Text text;
    public WorldNamer worldNamer;

    // Update is called once per frame
    void Update()
    {
        int rank = PlayerPrefsAdapter.GetWorldDistanceRank(GameManager.SelectedWorldID);
        holder.SetActive(Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated && rank > 0);
        text.text = PlaceInRanking(rank);
        worldNamer.SetString(GameManager.SelectedWorldID);
    }

    public static string PlaceInRanking(int rank)
    {
        string ordinalIndicator = string.Empty;
        double result = rank;

        // The 10–20 check keeps 11, 12, 13 and 111 at "th", while 1, 21 and 101 get "st".
        if (rank % 10 == 1)
        {
            if (rank % 100 < 10 || rank % 100 > 20)
                ordinalIndicator = "st";
            else
                ordinalIndicator = "th";
        }
        else if (rank % 10 == 2)
        {
            if (rank % 100 < 10 || rank % 100 > 20)
                ordinalIndicator = "nd";
            else
                ordinalIndicator = "th";
        }
        else if (rank % 10 == 3)
        {
            if (rank % 100 < 10 || rank % 100 > 20)
                ordinalIndicator = "rd";
            else
                ordinalIndicator = "th";
        }
        else
        {
            ordinalIndicator = "th";
        }

        // From 10,000 the ordinal is replaced by a thousands or millions mark: 25,300 becomes
        // "25.3k+" and 1,500,000 becomes "1.5M+". A rank of 0 formats to an empty number, leaving
        // only "th". Group separators follow the current culture.
        if (rank >= 10000 && rank < 1000000)
        {
            ordinalIndicator = "k+";
            result = result / 1000.0;
        }
        else if (rank >= 1000000)
        {
            ordinalIndicator = "M+";
            result = result / 1000000.0;
        }

        return (string.Format("{0:#,###.#}", result) + ordinalIndicator);
    }
}
