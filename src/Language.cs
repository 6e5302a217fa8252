/*
 * Marks a UI object with a language chosen in the inspector and exposes it through LanguageProp.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour {

	[SerializeField]
	private LanguageManager.Language language;
	public LanguageManager.Language LanguageProp{
		get{
			return language;
		}
	}

	void Awake () {
		var text = GetComponentInChildren<Text>();
		// Lets clicks pass through to whatever lies beneath the label.
		text.raycastTarget = false;
	}
}
