/*
 * Runs the shop screen: it loads the four stored resource totals and the upgrade levels from
 * PlayerPrefs, and fills one UpgradeController card per tool. Initialize clears the per-tool flags
 * and then loads both. OnClickUpgrade raises the shared level and the chosen tool's level and
 * saves them. It then re-initializes the chosen card with its last argument true, setting a flag
 * so the following SetUpgrades pass refreshes only the other cards. All four tools share one level
 * that indexes Constants.resources, so buying any tool changes the value passed to every card.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class ScreenShopController : ScreenController {

    
    [Header("Game controller")]
    [SerializeField] private GameController _gameController;

    [Space(10)]
    [Header("Resources")]
    [SerializeField] private Text _textWoodResources;
    private int _woodResources = 0;
    [SerializeField] private Text _textIronResources;
    private int _ironResources = 0;
    [SerializeField] private Text _textGoldResources;
    private int _goldResources = 0;
    [SerializeField] private Text _textDiamondResources;
    private int _diamondResources = 0;

    [Space(10)]
    [Header("Upgrade Next Resources")]
    [SerializeField] private UpgradeController[] _upgrades;

    /// <summary>
    /// Global level shared by all tools, read with a default of 1 and raised on every purchase up
    /// to Constants.DEFAULT_MAX_LEVEL.
    /// </summary>
    private int _level = 0;
    private int _pickaxeLevel = 0;
    private int _shovelLevel = 0;
    private int _armorLevel = 0;
    private int _clockLevel = 0;

    /// <summary>
    /// True only between a SetUpgradeX call and the end of the next SetUpgrades, so that pass skips
    /// the card just re-initialized with true.
    /// </summary>
    private bool _pickaxeUpgrade = false;
    private bool _shovelUpgrade = false;
    private bool _armorUpgrade = false;
    private bool _clockUpgrade = false;

    private Animator _animatorShop;
    private bool _isButtonLocked = false;

    /// <summary>
    /// Expose the totals last read from PlayerPrefs by SetInventoryResources.
    /// </summary>
    public int WoodResources {
        get { return _woodResources; }
    }
    public int IronResources {
        get { return _ironResources; }
    }
    public int GoldResources {
        get { return _goldResources; }
    }
    public int DiamondResources {
        get { return _diamondResources; }
    }

    protected override void Awake(){

        base.Awake();

        _animatorShop = _content.GetComponent<Animator>();
    }

    protected override void Start() {

        base.Start();
    }

    public override void Display(){

        base.Display();

        // Display clears the lock, which OnClickPlay sets, so the Play button works again each
        // time the screen is shown.
        _isButtonLocked = false;
    }

    public void Initialize(){

        // Clearing the flags makes the SetUpgrades call below initialize all four cards.
        _pickaxeUpgrade = _shovelUpgrade = _armorUpgrade = _clockUpgrade = false;

        SetInventoryResources();
        SetUpgrades();
    }

    private void SetInventoryResources(){

        // Missing keys read as 0, so a fresh or reset save shows empty totals.
        _woodResources = PlayerPrefs.GetInt("playerPrefsKeyWoodResources", 0);
        _ironResources = PlayerPrefs.GetInt("playerPrefsKeyIronResources", 0);
        _goldResources = PlayerPrefs.GetInt("playerPrefsKeyGoldResources", 0);
        _diamondResources = PlayerPrefs.GetInt("playerPrefsKeyDiamondResources", 0);

        _textWoodResources.text = _woodResources.ToString();
        _textIronResources.text = _ironResources.ToString();
        _textGoldResources.text = _goldResources.ToString();
        _textDiamondResources.text = _diamondResources.ToString();
    }

    private void SetUpgrades(){

        // The tool levels must be read before the Initialize calls, because ImageIconUpgrade picks
        // its sprite from these fields.
        _level = PlayerPrefs.GetInt("playerPrefsKeyLevel", 1);

        _pickaxeLevel = PlayerPrefs.GetInt("playerPrefsKeyPickaxeLevel", 1);
        _shovelLevel = PlayerPrefs.GetInt("playerPrefsKeyShovelLevel", 1);
        _armorLevel = PlayerPrefs.GetInt("playerPrefsKeyArmorLevel", 1);
        _clockLevel = PlayerPrefs.GetInt("playerPrefsKeyClockLevel", 1);

        if (!_pickaxeUpgrade){
            // The tool's level indexes its own Constants array and the shared level indexes
            // Constants.resources, so each array needs an entry for every level that can be
            // reached.
            _upgrades[0].Initialize(_pickaxeLevel, ImageIconUpgrade(UpgradeType.Strength), "pickEffect", Constants.upgradePickaxe[_pickaxeLevel], Constants.resources[_level], false);
        }
        if (!_shovelUpgrade){
            _upgrades[1].Initialize(_shovelLevel, ImageIconUpgrade(UpgradeType.Lava), "shovelEffect", Constants.upgradeShovel[_shovelLevel], Constants.resources[_level], false);
        }
        if (!_armorUpgrade){
            _upgrades[2].Initialize(_armorLevel, ImageIconUpgrade(UpgradeType.Life), "armorEffect", Constants.upgradeArmor[_armorLevel], Constants.resources[_level], false);
        }
        if (!_clockUpgrade){
            _upgrades[3].Initialize(_clockLevel, ImageIconUpgrade(UpgradeType.Timer), "clockEffect", Constants.upgradeClock[_clockLevel], Constants.resources[_level], false);
        }

        // Resetting here makes a later SetUpgrades call refresh every card again.
        _pickaxeUpgrade = _shovelUpgrade = _armorUpgrade = _clockUpgrade = false;
    }

    private void SetUpgradePickaxe(){

        _level = PlayerPrefs.GetInt("playerPrefsKeyLevel", 1);
        _pickaxeLevel = PlayerPrefs.GetInt("playerPrefsKeyPickaxeLevel", 1);

        // Re-reads both levels from PlayerPrefs, so the card shows what OnClickUpgrade just saved.
        _upgrades[0].Initialize(_pickaxeLevel, ImageIconUpgrade(UpgradeType.Strength), "pickEffect", Constants.upgradePickaxe[_pickaxeLevel], Constants.resources[_level], true);
        _pickaxeUpgrade = true;
    }

    private void SetUpgradeShovel(){

        _level = PlayerPrefs.GetInt("playerPrefsKeyLevel", 1);
        _shovelLevel = PlayerPrefs.GetInt("playerPrefsKeyShovelLevel", 1);

        _upgrades[1].Initialize(_shovelLevel, ImageIconUpgrade(UpgradeType.Lava), "shovelEffect", Constants.upgradeShovel[_shovelLevel], Constants.resources[_level], true);
        _shovelUpgrade = true;
    }

    private void SetUpgradeArmor(){

        _level = PlayerPrefs.GetInt("playerPrefsKeyLevel", 1);
        _armorLevel = PlayerPrefs.GetInt("playerPrefsKeyArmorLevel", 1);

        _upgrades[2].Initialize(_armorLevel, ImageIconUpgrade(UpgradeType.Life), "armorEffect", Constants.upgradeArmor[_armorLevel], Constants.resources[_level], true);
        _armorUpgrade = true;
    }

    private void SetUpgradeClock(){

        _level = PlayerPrefs.GetInt("playerPrefsKeyLevel", 1);
        _clockLevel = PlayerPrefs.GetInt("playerPrefsKeyClockLevel", 1);

        _upgrades[3].Initialize(_clockLevel, ImageIconUpgrade(UpgradeType.Timer), "clockEffect", Constants.upgradeClock[_clockLevel], Constants.resources[_level], true);
        _clockUpgrade = true;
    }

    public void OnClickUpgrade(int choice){

        // Runs on the chosen card before any level changes.
        _upgrades[choice].UpdateInventoryResources();

        // At the cap the shared level stays the same while the tool level below still rises. For
        // example, at level 1 with pickaxe 1, buying the pickaxe saves level 2 and pickaxe 2.
        if (_level < Constants.DEFAULT_MAX_LEVEL){
            _level++;

            PlayerPrefs.SetInt("playerPrefsKeyLevel", _level);
        }

        // A choice outside 0 to 3 matches no case, so only the shared level and the refresh below
        // take effect.
        switch(choice){

            case 0:

                _pickaxeLevel++;
                PlayerPrefs.SetInt("playerPrefsKeyPickaxeLevel", _pickaxeLevel);

                SetUpgradePickaxe();
                break;

            case 1:

                _shovelLevel++;
                PlayerPrefs.SetInt("playerPrefsKeyShovelLevel", _shovelLevel);

                SetUpgradeShovel();
                break;

            case 2:

                _armorLevel++;
                PlayerPrefs.SetInt("playerPrefsKeyArmorLevel", _armorLevel);

                SetUpgradeArmor();
                break;

            case 3:

                _clockLevel++;
                PlayerPrefs.SetInt("playerPrefsKeyClockLevel", _clockLevel);

                SetUpgradeClock();
                break;
        }

        // Re-reads the totals from PlayerPrefs, then refreshes the three other cards with the new
        // shared level; the chosen card is skipped because its flag is set.
        SetInventoryResources();
        SetUpgrades();
    }

    private Sprite ImageIconUpgrade(UpgradeType type){

        // Each case uses the matching level field, so that field must hold the current value
        // before this is called; other types fall back to the pickaxe sprite.
        switch(type){

            case UpgradeType.Strength:

                return Singleton<ResourcesController>.Instance.GetSpritePickaxeUpgrade(_pickaxeLevel);

            case UpgradeType.Lava:

                return Singleton<ResourcesController>.Instance.GetSpriteShovelUpgrade(_shovelLevel);

            case UpgradeType.Life:

                return Singleton<ResourcesController>.Instance.GetSpriteArmorUpgrade(_armorLevel);

            case UpgradeType.Timer:

                return Singleton<ResourcesController>.Instance.GetSpriteClockUpgrade(_clockLevel);

            default:

                return Singleton<ResourcesController>.Instance.GetSpritePickaxeUpgrade(_pickaxeLevel);
        }
    }

    private IEnumerator OnAnimationCloseLastFrame(float delay){

    	yield return new WaitForSeconds(delay);

        Singleton<ApplicationController>.Instance.HideCurrentScreen();
    }

    public void OnClickPlay(){

        if (!_isButtonLocked){
            _isButtonLocked = true;

            _animatorShop.SetTrigger(ScreenShopAnimation.close.ToString());
            StartCoroutine(OnAnimationCloseLastFrame(0.5f));

            // Unlike the replay path on the game-over screen, the game starts at once while the
            // close animation plays.
            _gameController.StartGame();
        }
    }

}
