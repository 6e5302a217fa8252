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
        int score = PlayerPrefsAdapter.GetWorldDistanceRank(GameManager.SelectedWorldID);
        holder.SetActive(Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated && score > 0);
        text.text = PlaceInRanking(score);
        worldNamer.SetString(GameManager.SelectedWorldID);
    }

    public static string PlaceInRanking(int score)
    {
        string ordinalIndicator = string.Empty;
        double result = score;

        if (score % 10 == 1)
        {
            if (score % 100 < 10 || score % 100 > 20)
                ordinalIndicator = "st";
            else
                ordinalIndicator = "th";
        }
        else if (score % 10 == 2)
        {
            if (score % 100 < 10 || score % 100 > 20)
                ordinalIndicator = "nd";
            else
                ordinalIndicator = "th";
        }
        else if (score % 10 == 3)
        {
            if (score % 100 < 10 || score % 100 > 20)
                ordinalIndicator = "rd";
            else
                ordinalIndicator = "th";
        }
        else
        {
            ordinalIndicator = "th";
        }

        if (score >= 10000 && score < 1000000)
        {
            ordinalIndicator = "k+";
            result = result / 1000.0;
        }
        else if (score >= 1000000)
        {
            ordinalIndicator = "M+";
            result = result / 1000000.0;
        }

        return (string.Format("{0:#,###.#}", result) + ordinalIndicator);
    }
}
