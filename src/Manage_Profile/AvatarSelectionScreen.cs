/*
 * Lets the player pick an avatar by highlighting its background red, then on save writes the
 * choice to the user data and database and closes the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarSelectionScreen : MonoBehaviour {

	public Image[] avatarBg;
	public int selectedAvatarIndex;
	public Image mainMenuAvatar;
	private void OnEnable() {
		for (int i = 0; i < avatarBg.Length; i++) {
			avatarBg[i].color = Color.white;
		}
		// The saved index is stored as text; it must parse as an integer within avatarBg's range,
		// or this line throws.
		selectedAvatarIndex = int.Parse(DataManager.Instance.ud.avatarIndex);
		avatarBg[selectedAvatarIndex].color = Color.red;
	}

	public void OnClickAvatarButton(int index) {
		avatarBg[selectedAvatarIndex].color = Color.white;
		selectedAvatarIndex = index;
		avatarBg[selectedAvatarIndex].color = Color.red;
	}

	public void OnClickSave() {
		mainMenuAvatar.sprite = StaticObjects.Instance.avatarIcons[selectedAvatarIndex];
		DataManager.Instance.ud.avatarIndex = selectedAvatarIndex.ToString();
		DataManager.Instance.Avatar_UpdateinDB();
		gameObject.SetActive(false);
	}
}
