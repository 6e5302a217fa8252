/*
 * Collects every Language component under this object, including inactive ones, and activates only
 * those tagged CN. It repeats this each time LanguageManager.ChangeLanguage fires.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class LanguageParentManager : MonoBehaviour {

	private List<Language> languageList;

	void Start () {
		languageList = new List<Language>();
		languageList = GetComponentsInChildren<Language>(true).ToList();
		MakeActiveLanguage();
		LanguageManager.ChangeLanguage += MakeActiveLanguage;
	}

	void OnDestroy(){
		// Removes the handler so the static event stops calling into this destroyed object.
		LanguageManager.ChangeLanguage -= MakeActiveLanguage;
	}

	void MakeActiveLanguage(){
		foreach(var lang in languageList){
			if(lang.LanguageProp == LanguageManager.Language.CN){
				lang.gameObject.SetActive(true);
			}else{
				lang.gameObject.SetActive(false);
			}
		}
	}
}
