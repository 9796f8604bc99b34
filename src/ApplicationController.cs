/*
 * Sets the frame rate to 60 and gathers every ScreenController in Awake, then in Start shows the
 * welcome screen and starts the music clip through SoundController. DisplayScreen and
 * HideCurrentScreen switch screens by type and track the one shown in _currentScreen. The class
 * also holds shared screen dimensions, plus key strings and defaults for stored int values.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplicationController : Singleton<ApplicationController> {

	public const float DEFAULT_SCREEN_WIDTH = 2048f;
	public const float DEFAULT_SCREEN_HEIGHT = 3695f;
	public const int TARGET_FRAMERATE = 60;

	public const string PP_KEY_TUTORIAL = "playerPrefsKeyTutorial"; // int

	public const string PP_KEY_MUSIC = "playerPrefsKeyMusic"; // int

	public const string PP_KEY_SOUND = "playerPrefsKeySound"; // int

	public const string PP_KEY_WOOD_RESOURCES = "playerPrefsKeyWoodResources"; // int
	public const int PP_DEFAULT_WOOD_RESOURCES = 0;

	public const string PP_KEY_IRON_RESOURCES = "playerPrefsKeyIronResources"; // int
	public const int PP_DEFAULT_IRON_RESOURCES = 0;

	public const string PP_KEY_GOLD_RESOURCES = "playerPrefsKeyGoldResources"; // int
	public const int PP_DEFAULT_GOLD_RESOURCES = 0;

	public const string PP_KEY_DIAMOND_RESOURCES = "playerPrefsKeyDiamondResources"; // int
	public const int PP_DEFAULT_DIAMOND_RESOURCES = 0;

	/// <summary>
	/// Level keys default to 1 while resource keys default to 0.
	/// </summary>
	public const string PP_KEY_LEVEL = "playerPrefsKeyLevel"; // int
	public const int PP_DEFAULT_LEVEL = 1;

	public const string PP_KEY_PICKAXE_LEVEL = "playerPrefsKeyPickaxeLevel"; // int
	public const int PP_DEFAULT_PICKAXE_LEVEL = 1;

	public const string PP_KEY_SHOVEL_LEVEL = "playerPrefsKeyShovelLevel"; // int
	public const int PP_DEFAULT_SHOVEL_LEVEL = 1;

	public const string PP_KEY_ARMOR_LEVEL = "playerPrefsKeyArmorLevel"; // int
	public const int PP_DEFAULT_ARMOR_LEVEL = 1;

	public const string PP_KEY_CLOCK_LEVEL = "playerPrefsKeyClockLevel"; // int
	public const int PP_DEFAULT_CLOCK_LEVEL = 1;

	/// <summary>
	/// Filled once in Awake, and FindObjectsOfType returns only active objects, so DisplayScreen
	/// never finds a screen that was inactive then or created later.
	/// </summary>
	private ScreenController[] _screens;
	private ScreenController _currentScreen;

	void Awake () {
		Application.targetFrameRate = TARGET_FRAMERATE;
		_screens = GameObject.FindObjectsOfType<ScreenController>();
	}

	// Use this for initialization
	void Start () {
		DisplayScreen(ScreenType.welcome);
		Singleton<SoundController>.Instance.PlaySound(new List<AudioClip>{Singleton<ResourcesController>.Instance.AudioMusic}, 0.125f, true);
	}

	void OnApplicationPause(bool pause) {
        
	}

	void OnApplicationFocus(bool focus) {
        
	}

	void OnApplicationQuit() {

	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Returns null both when the requested type is already current and when no gathered screen has
	/// that type; in the second case _currentScreen keeps its old value. The first match in
	/// _screens wins, and only Display is called on it, so the previous screen is not hidden here.
	/// </summary>
	public ScreenController DisplayScreen(ScreenType screenType) {
		if (_currentScreen != null && _currentScreen.Type == screenType) {
			return null;
		}
		foreach (ScreenController screen in _screens) {
			if (screen.Type == screenType) {
				_currentScreen = screen;
				_currentScreen.Display ();
				return _currentScreen;
			}
		}
		return null;
	}

	/// <summary>
	/// Clearing _currentScreen after hiding means a later DisplayScreen for the same type shows it
	/// again instead of returning null.
	/// </summary>
	public void HideCurrentScreen() {
		if (_currentScreen != null) {
			_currentScreen.Hide ();
			_currentScreen = null;
		}
	}
}
