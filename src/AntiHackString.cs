using UnityEngine;

/// <summary>
/// A string saved to and loaded from PlayerPrefs under exactly its key, as it is.
/// </summary>
public class AntiHackString
{
    private string key;

    public string p_value;

    public AntiHackString(string key)
    {
        this.key = key;
    }

    public void SaveToPrefs()
    {
        PlayerPrefs.SetString(key, p_value);
    }

    public void LoadFromPrefs()
    {
        p_value = PlayerPrefs.GetString(key, string.Empty);
    }
}
