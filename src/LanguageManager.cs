/*
 * On the first launch, picks a game language from the device's system language and stores it
 * through PlayerPrefsAdapter. On every launch, it shows the stored language's enum name in a Text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LanguageManager : MonoBehaviour {
	
	public Text language;

	public enum Language{EN, CN, FR, DE, KR, PL, ES};

	/// <summary>
	/// The static event starts with an empty delegate, so it can be invoked without a null check
	/// even when nothing has subscribed.
	/// </summary>
	public static Action ChangeLanguage = delegate {};

	void Awake(){
		// The flag reads 0 only until it is set to 1 below, so later launches keep the stored
		// choice.
		if(PlayerPrefs.GetInt("FirstRunApplicationWithLanguage", 0) == 0){
			SystemLanguage lang = Application.systemLanguage;
			switch (lang) {
			case (SystemLanguage.French):
					PlayerPrefsAdapter.Language = (int)Language.FR;
				break;
			case (SystemLanguage.German):
					PlayerPrefsAdapter.Language = (int)Language.DE;
				break;
			default:
				switch (lang) {
				case (SystemLanguage.English):
						PlayerPrefsAdapter.Language = (int)Language.EN;
					break;
				case (SystemLanguage.Chinese):
						PlayerPrefsAdapter.Language = (int)Language.CN;
					break;
				case (SystemLanguage.Korean):
						PlayerPrefsAdapter.Language = (int)Language.KR;
					break;
				case (SystemLanguage.Polish):
						PlayerPrefsAdapter.Language = (int)Language.PL;
					break;
				case (SystemLanguage.Spanish):
						PlayerPrefsAdapter.Language = (int)Language.ES;
					break;
				// Any system language without a matching enum value falls back to EN.
				default:
						PlayerPrefsAdapter.Language = (int)Language.EN;
					break;
				}
				break;
			}
			PlayerPrefs.SetInt("FirstRunApplicationWithLanguage",1);
		}

		// Casts the stored int back to the enum, so 1 shows as "CN".
		language.text = ((Language)PlayerPrefsAdapter.Language).ToString();
	}

	public void ButtonClick(){
	}
}
