/*
 * Central access point for the home, game and other screens through the static Instance set in
 * Awake; Start, which Unity runs after every Awake, runs the settings screen's setup.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
	public static UIManager Instance;
	public HomeView HomeView;
	public GameObject MainMenuView;
	public GameView GameView;
	public GameObject MainMenuCanvas;
	public PublicTablesScreen publicTableScreen;
	public GameObject LoadingScreen;
	public SettingsScreen settingsScreen;

	public GameObject chatView;

	void Awake() {
		Instance = this;
	}
	void Start() {
		settingsScreen.SetSettingsOnAwake();
	}
	public void Show_GameView() {
		GameView.gameObject.SetActive(true);
	}
	public void Hide_GameView() {
		GameView.gameObject.SetActive(false);
	}
	public void Show_HomeView() {
		HomeView.gameObject.SetActive(true);
	}
	public void Hide_HomeView() {
		HomeView.gameObject.SetActive(false);
	}
}
