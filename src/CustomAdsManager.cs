/*
 * Picks one cross-promotion game to advertise from a list stored as a JSON string in PlayerPrefs,
 * and reports its game IDs to the ad views. Awake builds the list. LoadAds then checks that every
 * listed game has its images on disk, and wipes the stored list when any image is missing. Next it
 * draws a game at random by weight and asks the button manager to load its ad. The chosen game is
 * kept as name strings with an "Icon" or "FullScreen" prefix, which the ID getters strip off to
 * find the entry again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using CrossPromoSimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class CustomAdsManager : MonoBehaviour {

    //Ads Managament
    [SerializeField]
    private ButtonCustomAdsManager buttonCustomAdsManager;
    [SerializeField]
    private FullScreenCustomAdsManager fullScreenCustomAdsManager;

    public List<GamesInfo> gamesInfo;

    [HideInInspector]
    public string FullScreenAdsGameName;

    [HideInInspector]
    public string ButtonAdsGameName;

    private bool gameIsSelected = false;

    [SerializeField]
    private PadController padController;
    bool startDownload = false;

    private void Awake()
    {
        var levelManager = UnityEngine.Object.FindObjectOfType<LevelManager>();
        levelManager.SetQuality();
        gamesInfo = new List<GamesInfo>();
        LoadAds();
    }
    void Update()
    {
    }
    void StartLoadAds()
    {
    }
    void LoadAds()
    {
        LoadGamesInfo();   
        // Runs for its side effect: if any image file is missing it clears both the list and the
        // stored JSON, so SelectGamesToAds below sees an empty list and returns without selecting.
        IsDownloadAllContent();
        if (gamesInfo != null)
        {
            SelectGamesToAds();
            buttonCustomAdsManager.LoadButtonAds();
        }
        else
        {
            gameIsSelected = false;
            if (!Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated)
                Invoke("ReconnectGameCenter", 0.2f);
        }
    }

    public void LoadButtonAdsAfterDownload()
    {
        LoadGamesInfo();
        SelectGamesToAds();
        buttonCustomAdsManager.LoadButtonAds();
    }

    void LoadGamesInfo()
    {
        // Every array entry needs GameName, GameID, Probability and Version, while HaveIcon is
        // optional and defaults to false. Entries are appended, so the list is not reset by this
        // method.
        var jsonList = PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING");
        if(jsonList != string.Empty)
        {
            JSONArray gamesArray = (JSONArray)JSONNode.Parse(PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING"));
            for (int i = 0; i < gamesArray.Count; i++)
            {
                var gameInfo = gamesArray.AsArray[i];
                if (gameInfo["GameName"] != null && gameInfo["GameID"] != null && gameInfo["Probability"] != null && gameInfo["Version"] != null)
                {  
                    gamesInfo.Add(new GamesInfo(gameInfo["GameName"].Value,
                                                gameInfo["GameID"].Value,
                                                (gameInfo["HaveIcon"] == null) ? false : gameInfo["HaveIcon"].AsBool,
                                                gameInfo["Probability"].AsFloat,
                                                gameInfo["Version"].AsFloat));
                }
                else
                    Debug.LogError("CrossPromo : parsing problem " + (gameInfo["GameName"] != null) + " :: " + (gameInfo["GameID"] != null) + "::" + (gameInfo["Probability"] != null) + "::" + (gameInfo["Version"] != null));
            }
        }
    }

    public bool CanShowAds()
    {
        return (gamesInfo != null && gameIsSelected && IsDownloadAllContent());
    }

    bool IsDownloadAllContent()
    {
        if (gamesInfo == null || gamesInfo.Count == 0)
            return false;

        foreach(var v in gamesInfo)
        {
            // Images are expected at persistentDataPath/FullScreen<GameName>.jpg and, for games
            // with an icon, also at persistentDataPath/Icon<GameName>.jpg.
            var imagePath = Application.persistentDataPath + "/FullScreen" + v.GameName + ".jpg";
            bool fileExist = File.Exists(imagePath);
            if (v.HaveIcon)
                fileExist = fileExist && File.Exists(Application.persistentDataPath + "/Icon" + v.GameName + ".jpg");

            if(!fileExist)
            {
                Debug.LogWarning("CrossPromo: clearing bc path doesnt exists " + Application.persistentDataPath + "/FullScreen" + v.GameName + ".jpg");
                ClearAll();
                return fileExist;
            }

        }
        return true;

    }

    void ClearAll()
    {
        PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING", string.Empty);
        gamesInfo.Clear();
    }

    void SelectGamesToAds()
    {
        if(gamesInfo.Count == 0)
        {
            return;
        }
        string randomGameName = RandomGame();
        // ButtonAdsGameName is only assigned when the drawn game has an icon. Otherwise it keeps
        // its previous value, which is null on the first call and leaves gameIsSelected false.
        if (gamesInfo.First(v=>v.GameName.Equals(randomGameName)).HaveIcon)
            ButtonAdsGameName = "Icon" + randomGameName;

        FullScreenAdsGameName = "FullScreen" + randomGameName;

        if (ButtonAdsGameName != null && FullScreenAdsGameName != null)
            gameIsSelected = true;
        else
            gameIsSelected = false;

    }

    string RandomGame()
    {
        // Weighted draw: games are visited in ascending Probability and their weights summed until
        // the sum reaches the random value in [0,1]. With weights 0.2, 0.5 and 0.3 the order is
        // 0.2, 0.3, 0.5, and a draw of 0.45 gives sums of 0.2 then 0.5, so the 0.3 game is
        // returned. If the weights sum below the draw, the first game in list order is returned.
        float random = UnityEngine.Random.value;
        float currentChance = 0;
        foreach (var v in gamesInfo.OrderBy(x => x.Probability))
        {
            currentChance += v.Probability;
            if (currentChance >= random)
                return v.GameName;
        }
        return gamesInfo.ElementAt(0).GameName;
    }

    public string GetButtonGameId()
    {
        return gamesInfo.Find(x => x.GameName == ButtonAdsGameName.Replace("Icon", string.Empty)).GameID;
    }

    public string GetFullScreenGameId()
    {
        return gamesInfo.Find(x => x.GameName == FullScreenAdsGameName.Replace("FullScreen", string.Empty)).GameID;
    }

    void ReconnectGameCenter()
    {
        Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.Login();
    }
}
