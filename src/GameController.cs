/*
 * Runs one play session. StartGame loads the player's upgrades from PlayerPrefs into static fields
 * that other controllers read, resets the HUD, background and grid, and enables play. While
 * playing and not paused, Update counts the session timer down, mirrors it to the HUD and routes
 * each new touch to the block or lava it hits. Timer expiry or HudController.DecreaseLife leads to
 * GameOver, which stops play at once and shows the game-over screen a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class GameController : Singleton<GameController> {
    public delegate void GamePause(bool isPaused);
    public static event GamePause OnGamePause;
    
    [Header("Camera")] 
    [SerializeField] private Camera _camera;

    [Header("Hud")] 
    [SerializeField] private HudController _hudController;
    
    [Header("Tutorial")]
    [SerializeField] private TutorialController _tutorialController;

    private bool _isPaused;
    
    public bool IsPaused => _isPaused;
    
    /// <summary>
    /// Static so EnvironmentController, GridController and HudController read them without an
    /// instance; StartGame refills them each session.
    /// </summary>
    public static float PlayerTimerUpgrade;
    public static int PlayerLife;
    public static int PlayerStrength;
    public static float PlayerLavaDuration;
    public static int PlayerLevel;

    private bool _canPlay;
    private bool _isTimerRunning;
    private float _currentTimer;
    
    public bool CanPlay => _canPlay;

    private void Start() {
        _hudController.gameObject.SetActive(false);
        _canPlay = false;
        // The handler is removed in OnDestroy; the static event would otherwise keep a reference
        // to a destroyed tutorial.
        SettingsController.OnDisplayTuto += _tutorialController.DisplayTutorial;
    }

    private void Update() {
        if (_canPlay) {
            if (!_isPaused) {
                _currentTimer -= Time.deltaTime;
                
                // TIMER
                if (_currentTimer > 0) {
                    _isTimerRunning = true;
                    Singleton<HudController>.Instance.UpdateTimer(_currentTimer);
                } else {
                    // GameOver clears _canPlay, so this branch runs once per session.
                    _isTimerRunning = false;
                    Singleton<HudController>.Instance.UpdateTimer(_currentTimer);
                    Singleton<SoundController>.Instance.PlaySound(new List<AudioClip> { Singleton<ResourcesController>.Instance.AudioLose }, 1f, false);
                    GameOver();
                }
                
                // INPUT DETECTION
                if (_isTimerRunning) {
                    // Only touches are read, and only in the Began phase, so a held finger counts
                    // as one tap.
                    if (Input.touchCount > 0) { // mobile
                        for (int i = 0; i < Input.touchCount; i++) {
                            if (Input.touches[i].phase == TouchPhase.Began) {
                                // A zero direction makes the raycast a point query at the touched
                                // world position.
                                RaycastHit2D hit = Physics2D.Raycast(_camera.ScreenToWorldPoint(Input.touches[i].position), Vector2.zero);
                                if (hit) {
                                    if (hit.transform.gameObject.CompareTag("Block")) {
                                        hit.transform.gameObject.GetComponent<BlockController>().ClickOnBlock();
                                    }
                                    if (hit.transform.gameObject.CompareTag("Lava")) {
                                        Singleton<ParticlesController>.Instance.LaunchSmoke(_camera.ScreenToWorldPoint(Input.touches[i].position));
                                        Singleton<SoundController>.Instance.PlaySound(new List<AudioClip> { Singleton<ResourcesController>.Instance.AudioBurn }, 1f, false);
                                        Singleton<CameraShake>.Instance.VibrateForTime(0.25f);
                                        Singleton<HudController>.Instance.DecreaseLife(Constants.LAVA_POWER);
                                    }
                                }
                            }
                        }
                    }
                }
            } else {
                // While paused the session timer is frozen and the HUD stops rewriting its text.
                _isTimerRunning = false;
                Singleton<HudController>.Instance.StopTimer();
            }
        }
    }

    private void OnDestroy() {
        SettingsController.OnDisplayTuto -= _tutorialController.DisplayTutorial;
    }

    public void StartGame() {
        PlayerLevel = PlayerPrefs.GetInt("playerPrefsKeyLevel", 1);
        // Each upgrade level defaults to 1 when nothing is saved and indexes its table; the lava
        // duration is the level's lava time minus the shovel effect.
        PlayerLife = (int)Constants.upgradeArmor[PlayerPrefs.GetInt("playerPrefsKeyArmorLevel", 1)].currentEffect;
        PlayerTimerUpgrade = Constants.upgradeClock[PlayerPrefs.GetInt("playerPrefsKeyClockLevel", 1)].currentEffect;
        PlayerStrength = (int)Constants.upgradePickaxe[PlayerPrefs.GetInt("playerPrefsKeyPickaxeLevel", 1)].currentEffect;
        PlayerLavaDuration = Constants.lava[PlayerLevel].time - Constants.upgradeShovel[PlayerPrefs.GetInt("playerPrefsKeyShovelLevel", 1)].currentEffect;
        _hudController.gameObject.SetActive(true);
        _hudController.Initialize();
        Singleton<BackgroundController>.Instance.SetBackground();
        _isPaused = false;
        _isTimerRunning = false;
        _currentTimer = Constants.DEFAULT_TIMER + PlayerTimerUpgrade;
        // InitializeGrid reads PlayerLevel, so the statics must be filled before this call.
        Singleton<GridController>.Instance.InitializeGrid();
        _canPlay = true;
    }
    
    public void GameOver() {
        _canPlay = false;
        // _canPlay goes false immediately so input and the timer stop during the one-second delay.
        StartCoroutine(LaunchGameOverScreen(1f));
    }

    private IEnumerator LaunchGameOverScreen(float delay) {
        yield return new WaitForSeconds(delay);
        _hudController.gameObject.SetActive(false);
        var screen = Singleton < ApplicationController >.Instance.DisplayScreen(ScreenType.gameOver) as ScreenGameOverController;
        if (screen != null) {
            screen.Initialize(false, _hudController.GetFinalResources());
        }
        // Lava is cleared after the screen is shown, returning the environment cycle to Ready for
        // the next session.
        Singleton<EnvironmentController>.Instance.RemoveLava();
    }

    public void OnClickPause() {
        // Listeners receive the new state; Update reads _isPaused directly.
        _isPaused = !_isPaused;
        OnGamePause?.Invoke(_isPaused);
    }
}
