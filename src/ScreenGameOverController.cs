/*
 * Shows the end-of-run summary and animates this run's four resource gains (wood, iron, gold,
 * diamond) being added to the stored inventory. Initialize is the entry point: it shows the earned
 * amounts, adds them to the PlayerPrefs totals, caps and saves them, shows the pre-gain values and
 * schedules the particle launch. Each particle's end callback sets _canUpdateInventory, and Update
 * then counts every gained resource's text up to its new total over about a quarter second.
 * _isButtonLocked is shared by Initialize, the count-up and the two buttons, so Replay and Shop
 * stay inert until the animation finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class ScreenGameOverController : ScreenController {


    [Header("Game controller")]
    [SerializeField] private GameController _gameController;

    [Space(10)]
    [Header("Resources")]
    [SerializeField] private Text _textWoodResources;
    /// <summary>
    /// Amounts earned in the finished run, one per resource; a value of zero or less skips that
    /// resource's particles and count-up.
    /// </summary>
    private int _woodResources = 0;
    [SerializeField] private Text _textIronResources;
    private int _ironResources = 0;
    [SerializeField] private Text _textGoldResources;
    private int _goldResources = 0;
    [SerializeField] private Text _textDiamondResources;
    private int _diamondResources = 0;

    [Space(10)]
    [Header("Inventory")]
    [SerializeField] private Text _textWoodInventory;
    /// <summary>
    /// Stored total after this run's amount is added and capped at Constants.DEFAULT_MAX_RESOURCES;
    /// the count-up ends on these values.
    /// </summary>
    private int _woodInventory = 0;
    [SerializeField] private Text _textIronInventory;
    private int _ironInventory = 0;
    [SerializeField] private Text _textGoldInventory;
    private int _goldInventory = 0;
    [SerializeField] private Text _textDiamondInventory;
    private int _diamondInventory = 0;

    [Space(10)]
    [Header("Particles")]
    [SerializeField] private GameObject _woodParticles;
    [SerializeField] private GameObject _ironParticles;
    [SerializeField] private GameObject _goldParticles;
    [SerializeField] private GameObject _diamondParticles;

    private Animator _animatorGameOver;
    /// <summary>
    /// Set by Initialize and by the buttons themselves; cleared when the count-up ends, when
    /// Display runs, or when nothing was earned.
    /// </summary>
    private bool _isButtonLocked = false;
    private bool _canUpdateInventory = false;
    /// <summary>
    /// Count-up progress used as the Lerp factor, from 0 up to just past 1; reset to 0 when the
    /// count-up ends.
    /// </summary>
    private float t = 0;


    protected override void Awake(){

        base.Awake();

        // _content comes from ScreenController; its Animator plays this screen's open and close
        // triggers.
        _animatorGameOver = _content.GetComponent<Animator>();
    }

    protected override void Start() {

        base.Start();
    }

    protected override void Update(){

        base.Update();

        // Any particle end callback turns this on. For example, with 10 wood stored and 5 earned,
        // the text runs from 10 to 15 and shows (int)Mathf.Lerp(10, 15, 0.5) = 12 halfway through.
        if (_canUpdateInventory){

            if (_woodResources > 0){
                _textWoodInventory.text = ((int)Mathf.Lerp(_woodInventory - _woodResources, _woodInventory, t)).ToString();
            }
            if (_ironResources > 0){
                _textIronInventory.text = ((int)Mathf.Lerp(_ironInventory - _ironResources, _ironInventory, t)).ToString();
            }
            if (_goldResources > 0){
                _textGoldInventory.text = ((int)Mathf.Lerp(_goldInventory - _goldResources, _goldInventory, t)).ToString();
            }
            if (_diamondResources > 0){
                _textDiamondInventory.text = ((int)Mathf.Lerp(_diamondInventory - _diamondResources, _diamondInventory, t)).ToString();
            }

            // At 4 units per second, t passes 1 after about 0.25 s, or roughly 15 frames at 60
            // fps.
            t += 4 * Time.deltaTime;

            // The final assignments write the exact totals, because the truncating int cast may
            // never show the end value on the last lerped frame.
            if (t > 1){
                t = 0;

                _canUpdateInventory = false;
                _isButtonLocked = false;

                _textWoodInventory.text = _woodInventory.ToString();
                _textIronInventory.text = _ironInventory.ToString();
                _textGoldInventory.text = _goldInventory.ToString();
                _textDiamondInventory.text = _diamondInventory.ToString();
            }
        }
    }
	
	public override void Display(){

        base.Display();

        // Display clears the lock, so whichever of Display and Initialize runs last decides
        // whether the buttons start out usable.
        _isButtonLocked = false;

        _animatorGameOver.SetTrigger(ScreenGameOverAnimation.open.ToString());
    }

    private void SetInventoryResources(){

        // Shows the value before the gain, so the count-up in Update starts from where these texts
        // are left.
        _textWoodInventory.text = (_woodInventory - _woodResources).ToString();
        _textIronInventory.text = (_ironInventory - _ironResources).ToString();
        _textGoldInventory.text = (_goldInventory - _goldResources).ToString();
        _textDiamondInventory.text = (_diamondInventory - _diamondResources).ToString();
    }

    public void Initialize(bool hasWin, int[] resources){

        // Locked until the count-up ends, or until LaunchParticles finds nothing to animate.
        _isButtonLocked = true;
        _canUpdateInventory = false;

        // resources must hold at least four entries, in the order wood, iron, gold, diamond, or
        // indexing throws.
        _woodResources = resources[0];
        _ironResources = resources[1];
        _goldResources = resources[2];
        _diamondResources = resources[3];

        _textWoodResources.text = _woodResources.ToString();
        _textIronResources.text = _ironResources.ToString();
        _textGoldResources.text = _goldResources.ToString();
        _textDiamondResources.text = _diamondResources.ToString();

        // GetInt returns 0 for a missing key, so a first run's total equals the amount earned.
        _woodInventory = _woodResources + PlayerPrefs.GetInt("playerPrefsKeyWoodResources");
        _ironInventory = _ironResources + PlayerPrefs.GetInt("playerPrefsKeyIronResources");
        _goldInventory = _goldResources + PlayerPrefs.GetInt("playerPrefsKeyGoldResources");
        _diamondInventory = _diamondResources + PlayerPrefs.GetInt("playerPrefsKeyDiamondResources");

        if (_woodInventory > Constants.DEFAULT_MAX_RESOURCES){
            _woodInventory = Constants.DEFAULT_MAX_RESOURCES;
        }
        if (_ironInventory > Constants.DEFAULT_MAX_RESOURCES){
            _ironInventory = Constants.DEFAULT_MAX_RESOURCES;
        }
        if (_goldInventory > Constants.DEFAULT_MAX_RESOURCES){
            _goldInventory = Constants.DEFAULT_MAX_RESOURCES;
        }
        if (_diamondInventory > Constants.DEFAULT_MAX_RESOURCES){
            _diamondInventory = Constants.DEFAULT_MAX_RESOURCES;
        }

        // The coroutine waits 0.5 s, so the saves and SetInventoryResources below finish before
        // any particle moves.
        StartCoroutine(LaunchParticles(0.5f));
        PlayerPrefs.SetInt("playerPrefsKeyWoodResources", _woodInventory);
        PlayerPrefs.SetInt("playerPrefsKeyIronResources", _ironInventory);
        PlayerPrefs.SetInt("playerPrefsKeyGoldResources", _goldInventory);
        PlayerPrefs.SetInt("playerPrefsKeyDiamondResources", _diamondInventory);

        SetInventoryResources();
    }

    private IEnumerator OnAnimationCloseReplay(float delay){

    	// Waits for the close animation before starting the game and hiding this screen.
    	yield return new WaitForSeconds(delay);

        _gameController.StartGame();
        Singleton<ApplicationController>.Instance.HideCurrentScreen();
    }

    private IEnumerator LaunchParticles(float delay){

        yield return new WaitForSeconds(delay);

        // Each gained resource flies from a fixed spot on this screen; the Vector2 converts to the
        // Vector3 parameter with z = 0.
        if (_woodResources > 0){
            LaunchWoodParticles(new Vector2(-410, 185.5f), 1);
        }
        if (_ironResources > 0){
            LaunchIronParticles(new Vector2(-410, -4f), 1);
        }
        if (_goldResources > 0){
            LaunchGoldParticles(new Vector2(114, 185.5f), 1);
        }
        if (_diamondResources > 0){
            LaunchDiamondParticles(new Vector2(114, -4f), 1);
        }

        // No particle will fire an end callback in this case, so the lock has to be released here
        // instead.
        if (_diamondResources <= 0 && _goldResources <= 0 && _ironResources <= 0 && _woodResources <= 0){
            _isButtonLocked = false;
        }
    }

    public void OnClickReplay(){

        if (!_isButtonLocked){

            _isButtonLocked = true;

            _animatorGameOver.SetTrigger(ScreenGameOverAnimation.close.ToString());
            StartCoroutine(OnAnimationCloseReplay(0.5f));
        }
    }

    public void OnClickShop(){

        if (!_isButtonLocked){
            _isButtonLocked = true;

            Singleton<ApplicationController>.Instance.HideCurrentScreen();
            // DisplayScreen returns the screen as its base type; Initialize runs only if the cast
            // to ScreenShopController succeeds.
            ScreenShopController screenShopController = Singleton<ApplicationController>.Instance.DisplayScreen(ScreenType.shop) as ScreenShopController;
            if (screenShopController != null){
                screenShopController.Initialize();
            }
        }
    }

    public void LaunchWoodParticles(Vector3 fromPosition, int value){

        _woodParticles.SetActive(true);

        // The sprite is drawn one step above its own trail.
        _woodParticles.GetComponent<SpriteRenderer>().sortingOrder = 21;
        _woodParticles.GetComponent<TrailRenderer>().sortingOrder = 20;

        // EndWoodParticles is passed as the callback that starts the inventory count-up.
        _woodParticles.GetComponent<ParticleController>().Launch(fromPosition, new Vector3(-480, 1556, 0), false, 2, value, EndWoodParticles);
    }

    private void EndWoodParticles(int value){

        // Starts the count-up for all gained resources, not only wood; a callback that arrives
        // after the count-up has ended starts it again from t = 0.
        _canUpdateInventory = true;
        _woodParticles.SetActive(false);
    }

    public void LaunchIronParticles(Vector3 fromPosition, int value){

        _ironParticles.SetActive(true);

        _ironParticles.GetComponent<SpriteRenderer>().sortingOrder = 21;
        _ironParticles.GetComponent<TrailRenderer>().sortingOrder = 20;

        _ironParticles.GetComponent<ParticleController>().Launch(fromPosition, new Vector3(-480, 1380, 0), false, 2, value, EndIronParticles);
    }

    private void EndIronParticles(int value){

        _canUpdateInventory = true;
        _ironParticles.SetActive(false);
    }

    public void LaunchGoldParticles(Vector3 fromPosition, int value){

        _goldParticles.SetActive(true);

        _goldParticles.GetComponent<SpriteRenderer>().sortingOrder = 21;
        _goldParticles.GetComponent<TrailRenderer>().sortingOrder = 20;

        _goldParticles.GetComponent<ParticleController>().Launch(fromPosition, new Vector3(250, 1556, 0), false, 2, value, EndGoldParticles);
    }

    private void EndGoldParticles(int value){

        _canUpdateInventory = true;
        _goldParticles.SetActive(false);
    }

    public void LaunchDiamondParticles(Vector3 fromPosition, int value){

        _diamondParticles.SetActive(true);

        _diamondParticles.GetComponent<SpriteRenderer>().sortingOrder = 21;
        _diamondParticles.GetComponent<TrailRenderer>().sortingOrder = 20;

        _diamondParticles.GetComponent<ParticleController>().Launch(fromPosition, new Vector3(250, 1380, 0), false, 2, value, EndDiamondParticles);
    }

    private void EndDiamondParticles(int value){

        _canUpdateInventory = true;
        _diamondParticles.SetActive(false);
    }

}
