/*
 * Holds card, button and avatar sprites for other scripts, reached through the static Instance.
 */
using UnityEngine;

public class SpritesManager : MonoBehaviour {
	public static SpritesManager Instance;
	public Sprite[] allCardsFrontSides;
	public Sprite cardBackSide;

	public Sprite sprite_blindButton;
	public Sprite sprite_chaalButton;

	public Sprite[] avatars;

	private void Awake() {
		Instance = this;
	}
}
