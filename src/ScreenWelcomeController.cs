/*
 * Runs the welcome screen, which shows the four stored resource totals and offers Play and Shop.
 * Both buttons are guarded by one lock that Display clears. UpdateData is public so
 * SettingsController can refresh the totals after a reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class ScreenWelcomeController : ScreenController {


    [Header("Game controller")]
    [SerializeField] private GameController _gameController;

    [Space(10)]
    [Header("Inventory")]
    [SerializeField] private Text _textWoodResources;
    [SerializeField] private Text _textIronResources;
    [SerializeField] private Text _textGoldResources;
    [SerializeField] private Text _textDiamondResources;

    private Animator _animatorWelcome;
    private bool _isButtonLocked = false;


    protected override void Awake(){

        base.Awake();

        _animatorWelcome = _content.GetComponent<Animator>();

        // Fills the totals once when the component wakes; later changes appear only when
        // UpdateData is called again.
        UpdateData();
    }

    protected override void Start() {

        base.Start();
    }

    protected override void Update(){

        base.Update();
    }
	
	public override void Display(){

        base.Display();

        _isButtonLocked = false;

        // Display clears the lock so that a screen shown again accepts a new click.
        _animatorWelcome.SetTrigger(ScreenWelcomeAnimation.open.ToString());
    }

    public void UpdateData(){
        // Missing keys read as 0.
        _textWoodResources.text = PlayerPrefs.GetInt("playerPrefsKeyWoodResources", 0).ToString();
        _textIronResources.text = PlayerPrefs.GetInt("playerPrefsKeyIronResources", 0).ToString();
        _textGoldResources.text = PlayerPrefs.GetInt("playerPrefsKeyGoldResources", 0).ToString();
        _textDiamondResources.text = PlayerPrefs.GetInt("playerPrefsKeyDiamondResources", 0).ToString();
    }

    private IEnumerator OnAnimationCloseLastFrame(float delay){

        yield return new WaitForSeconds(delay);

        // Hides the screen once the 0.5 s close animation has played.
        Singleton<ApplicationController>.Instance.HideCurrentScreen();
    }

    public void OnClickPlay(){

        if (!_isButtonLocked){

            _isButtonLocked = true;

            _animatorWelcome.SetTrigger(ScreenWelcomeAnimation.close.ToString());
            StartCoroutine(OnAnimationCloseLastFrame(0.5f));

            // The game starts at once, and the screen is hidden after the delay.
            _gameController.StartGame();
        }
    }

    public void OnClickShop(){

        if (!_isButtonLocked){
            _isButtonLocked = true;

            // The current screen is hidden before the shop is shown, and the shop is initialized
            // only if the cast succeeds.
            Singleton<ApplicationController>.Instance.HideCurrentScreen();
            ScreenShopController screenShopController = Singleton<ApplicationController>.Instance.DisplayScreen(ScreenType.shop) as ScreenShopController;
            if (screenShopController != null){
                screenShopController.Initialize();
            }
        }
    }

}
