/*
 * Carries an inspector-set button kind and a numeric id; its Start and Update are empty.
 */
using UnityEngine;

public class PadButton : MonoBehaviour {
	public enum ButtonType {
		Default, StoreItem, ScrollStore, MusicToggle, SoundToggle, WorldScroll, WorldButton, OnceClicked, Bridge, Cloud
	}

	public ButtonType button = ButtonType.Default;
	public int buttonId = 0;

	void Start() {

	}

	void Update() {

	}
}
