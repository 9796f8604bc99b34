/*
 * Drives the settings drop-down, whose button container slides between its scene position (closed)
 * and the local origin (open). OnClickOpen toggles it and Update animates the slide, then closes
 * the panel again after five seconds without a click. The music and sound buttons toggle flags
 * stored in PlayerPrefs. Reset wipes the save but keeps those two flags, raises a static event and
 * refreshes the welcome screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour {

    private const float OPEN_SPEED = 8f;
    private const float AUTOMATIC_CLOSE_DURATION = 5f;

    [Header("Screen")]
    [SerializeField] private ScreenWelcomeController _screenWelcomeController;

    [Header("Components")]
    [SerializeField] private GameObject _buttonsContainer;
    [SerializeField] private Image _imageSettings;

    [Header("Button Sound")]
    [SerializeField] private Image _imageSoundOff;
    [Header("Button Music")]
    [SerializeField] private Image _imageMusicOff;

    /// <summary>
    /// Captured in Awake as the closed position; Vector3.zero is treated as the open one.
    /// </summary>
    private Vector3 _defaultPosition;

    private bool _isOpening;
    private bool _isOpened;
    private float _animationDuration;

    private Vector3 _initialPosition;
    private Vector3 _targetPosition;
    private float _initialRotation;
    private float _targetRotation;

    public delegate void ResetGameEvent();
    public static event ResetGameEvent OnResetGame;

    public delegate void DisplayTutoEvent();
    public static event DisplayTutoEvent OnDisplayTuto;

    private float _lastClickTime;

    void Awake(){

        _defaultPosition = _buttonsContainer.transform.localPosition;

        _isOpening = false;
        _isOpened = false;

        // A missing key reads as 1 (on); the off overlay shows only when the stored value is 0.
        int canMusic = PlayerPrefs.GetInt("ppKeyCoinRulerMusic", 1);
        _imageMusicOff.enabled = canMusic == 0;

        int canSound = PlayerPrefs.GetInt("ppKeyCoinRulerSound", 1);
        _imageSoundOff.enabled = canSound == 0;
    }

    void Update(){

        if (_isOpening){

            if (_animationDuration < 1){

                // At a rate of 8, the slide lasts about 0.125 s; Lerp clamps its factor, so the
                // last frame lands exactly on the target.
                _animationDuration += Time.deltaTime * OPEN_SPEED;
                _buttonsContainer.transform.localPosition = Vector3.Lerp(_initialPosition, _targetPosition, _animationDuration);
            }

            else {

                _isOpening = false;
                // Only the open target has y equal to 0, so reaching it marks the panel as opened.
                _isOpened = _targetPosition.y == 0;
            }
        }

        else {

            if (_isOpened){

                // Music, sound and reset clicks push this deadline back; once five seconds pass,
                // OnClickOpen toggles the panel closed.
                if (Time.time - _lastClickTime >= AUTOMATIC_CLOSE_DURATION){

                    OnClickOpen();
                }
            }
        }
    }

    public void OnClickOpen(){

        // Clicks during a slide are ignored; otherwise the panel toggles toward whichever state it
        // is not in.
        if (!_isOpening){

            _initialPosition = _buttonsContainer.transform.localPosition;
            _targetPosition = _isOpened ? _defaultPosition : Vector3.zero;
            _initialRotation = _imageSettings.transform.rotation.z;
            _targetRotation = _imageSettings.transform.rotation.z + 180;
            _lastClickTime = Time.time;

            _animationDuration = 0;
            _isOpening = true;
        }
    }

    public void OnClickMusic(){

        _lastClickTime = Time.time;

        // The new state is the inverse of the stored value rather than of the image, and no key is
        // written here.
        int canMusic = PlayerPrefs.GetInt("ppKeyCoinRulerMusic", 1) == 0 ? 1 : 0;
        _imageMusicOff.enabled = canMusic == 0;

        Singleton<SoundController>.Instance.MuteMusics(canMusic == 0);
    }

    public void OnClickSound(){

        _lastClickTime = Time.time;

        int canSound = PlayerPrefs.GetInt("ppKeyCoinRulerSound", 1) == 0 ? 1 : 0;
        _imageSoundOff.enabled = canSound == 0;

        Singleton<SoundController>.Instance.MuteSounds(canSound == 0);
    }

    public void OnClickReset(){

        _lastClickTime = Time.time;

        // The two audio flags are read first because DeleteAll wipes them.
        int canMusic = PlayerPrefs.GetInt("ppKeyCoinRulerMusic", 1);
        int canSound = PlayerPrefs.GetInt("ppKeyCoinRulerSound", 1);

        PlayerPrefs.DeleteAll();

        // Closes the panel if it is open; it is ignored if a slide is in progress.
        OnClickOpen();

        PlayerPrefs.SetInt("ppKeyCoinRulerMusic", canMusic);
        PlayerPrefs.SetInt("ppKeyCoinRulerSound", canSound);

        // With every other key deleted, UpdateData shows 0 for all four totals.
        OnResetGame?.Invoke();
        _screenWelcomeController.UpdateData();
    }

    public void OnClickHelp(){

        OnClickOpen();
        OnDisplayTuto?.Invoke();
    }

}
