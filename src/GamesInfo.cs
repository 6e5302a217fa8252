using System;

/// <summary>
/// One game of the cross-promotion list: its name (which also names its cached images), its store
/// id, whether it has an icon, its weight in the random pick and the version of its content.
/// </summary>
[Serializable]
public class GamesInfo
{
    public string GameName;
    public string GameID;
    public bool HaveIcon;
    public float Probability;
    public float Version;

    public GamesInfo(string gameName, string gameID, bool haveIcon, float probability, float version)
    {
        GameName = gameName;
        GameID = gameID;
        HaveIcon = haveIcon;
        Probability = probability;
        Version = version;
    }
}
