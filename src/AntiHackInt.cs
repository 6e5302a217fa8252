using UnityEngine;

/// <summary>
/// An int that can be saved to and loaded from PlayerPrefs under its key. Kept as it is: no
/// obfuscation.
/// </summary>
public class AntiHackInt
{
    private string key;

    public int p_value;

    public AntiHackInt()
    {
    }

    public AntiHackInt(string key)
    {
        this.key = key;
    }

    public void SaveToPrefs()
    {
        if (key != null)
            PlayerPrefs.SetInt(key, p_value);
    }

    public void LoadFromPrefs()
    {
        if (key != null)
            p_value = PlayerPrefs.GetInt(key, 0);
    }
}
