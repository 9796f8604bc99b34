/*
 * Fills one upgrade card in the UI: its icon, stars, current and next level labels, effect text,
 * the two resource costs and whether the upgrade button can be pressed. Initialize stores the
 * level, icon, wording key and the UpgradeData and ResourceData, then calls SetUpgradeLevel and
 * SetUpgradeResources, which read those stored fields, so Initialize must run before the other
 * public methods. Affordability is judged against resource totals kept in PlayerPrefs, and
 * UpdateInventoryResources subtracts both costs from those same totals. Strings come from
 * LocalizationController and sprites and materials from ResourcesController.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeController : MonoBehaviour
{
	#region Fields

	[Space(10)]
	[Header("Upgrade Icon")]
	[SerializeField]
	private Image _imageIconUpgrade;

    [SerializeField]
    private Animator _iconUpgradeAnimator;

    /// <summary>
    /// Stars are indexed by level: level n shows stars 0 to n-1, so _starsLevel and
    /// _starsLevelAnimator, which is indexed the same way, need at least as many entries as the
    /// highest level shown.
    /// </summary>
    [Space(10)]
	[Header("Upgrade Stars")]
	[SerializeField]
	private GameObject[] _starsLevel;

    [SerializeField]
    private Animator[] _starsLevelAnimator;

    [Space(10)]
	[Header("Upgrade Current Level")]
	[SerializeField]
	private Text _textLevelCurrent;

	[Space(10)]
	[Header("Upgrade Next Level")]
	[SerializeField]
	private Text _textLevelNext;

	[Space(10)]
	[Header("Upgrade Next")]
	[SerializeField]
	private Text _textUpgradeInfo;

	[SerializeField]
	private Text _textUpgradeNext;

	[Space(10)]
	[Header("Upgrade Button")]
	[SerializeField]
	private Button _buttonUpgrade;

	/// <summary>
	/// Up and Down are the two cost slots, each showing an amount and the icon of its resource type
	/// from _resourceData.
	/// </summary>
	[Space(10)]
	[Header("Upgrade Next Resources")]
	[SerializeField]
	private Text _textNextResUp;

	[SerializeField]
	private Text _textNextResDown;

	[SerializeField]
	private Image _imageNextResUp;

	[SerializeField]
	private Image _imageNextResDown;

	/// <summary>
	/// After SetUpgradeResources exactly one of these two panels is active.
	/// </summary>
	[Space(10)]
	[Header("Upgradable Resources")]
	[SerializeField]
	private GameObject _panelUpgradable;

	[SerializeField]
	private GameObject _panelMaxUpgrade;

    /// <summary>
    /// Copies of the Initialize arguments, kept so SetUpgradeResources and SetUpgradeIcon can
    /// redraw without being passed them again.
    /// </summary>
    int _upgradeLevel;
    string _wordingEffect;

    float _currentEffect;
    float _nextEffect;

    Sprite _iconUpgrade;

    UpgradeData _upgradeData;
    ResourceData _resourceData;

	#endregion Fields

	#region Public Methode

	public void Initialize(int level, Sprite iconUpgrade, string wordingEffect, UpgradeData upgradeData, ResourceData resourceData, bool isAnimate = false)
	{
		_upgradeLevel = level;
        _wordingEffect = wordingEffect;

        // The effect numbers are taken from upgradeData here, while its level is read later from
        // _upgradeData in SetUpgradeResources.
        _currentEffect = upgradeData.currentEffect;
		_nextEffect = upgradeData.nextEffect;
		_iconUpgrade = iconUpgrade;

        _upgradeData = upgradeData;
        _resourceData = resourceData;

        // isAnimate only changes how the icon and new stars appear; the labels and the resource
        // section are set the same way in both cases.
        SetUpgradeLevel(isAnimate);
		SetUpgradeResources();
    }

	private void SetUpgradeLevel(bool isAnimate = false)
	{
		if (isAnimate)
		{
			// The animated path leaves the icon sprite unassigned; SetUpgradeIcon is the call that
			// sets it.
			_iconUpgradeAnimator.SetTrigger("Icon_Disappear");

			for (int levelIndex = 0; levelIndex < _upgradeLevel; levelIndex++)
			{
				// Only stars not yet active are touched, so going from level 2 to 3 pops just the
				// third star; stars beyond _upgradeLevel are never turned off here.
				if (!_starsLevel[levelIndex].activeSelf)
				{
					_starsLevel[levelIndex].SetActive(true);
					// The star's Image starts disabled as the Star_Pop trigger is set; nothing in
					// this class enables it again.
					_starsLevel[levelIndex].GetComponent<Image>().enabled = false;

					_starsLevelAnimator[levelIndex].SetTrigger("Star_Pop");
				}
			}
		}
		else
		{
			_imageIconUpgrade.sprite = _iconUpgrade;

			for (int levelIndex = 0; levelIndex < _upgradeLevel; levelIndex++)
			{
				if (!_starsLevel[levelIndex].activeSelf)
				{
					_starsLevel[levelIndex].SetActive(true);
				}
			}
		}

		// The localized "level" string receives the number as {0}, e.g. level 3 passes 3.
		_textLevelCurrent.text = Singleton<LocalizationController>.Instance.GetLocalizedTextValue("level", _upgradeLevel);

        // At the maximum level the next-level label repeats the current level instead of showing
        // one past the cap.
        if (_upgradeLevel < Constants.DEFAULT_MAX_UPGRADE_LEVEL)
        {
            _textLevelNext.text = Singleton<LocalizationController>.Instance.GetLocalizedTextValue("level", _upgradeLevel + 1);
        }
        else
        {
            _textLevelNext.text = Singleton<LocalizationController>.Instance.GetLocalizedTextValue("level", _upgradeLevel);
        }
    }

    public void SetUpgradeResources()
    {
        // The cap is checked against _upgradeData.level, while the stars and labels use the level
        // passed to Initialize.
        if (_upgradeData.level == Constants.DEFAULT_MAX_UPGRADE_LEVEL)
        {
            _buttonUpgrade.GetComponent<Image>().material = Singleton<ResourcesController>.Instance.MaterialGreyTint;

            // At the cap only the current effect is shown, through float.ToString under the
            // culture LocalizationController set on the thread.
            _textUpgradeNext.text = _currentEffect.ToString();
            _textUpgradeNext.color = Constants.YELLOW_COLOR_TEXT;
            _textUpgradeInfo.color = Constants.YELLOW_COLOR_TEXT;

            _buttonUpgrade.interactable = false;

            _panelUpgradable.SetActive(false);
            _panelMaxUpgrade.SetActive(true);
        }
        else
        {
            // The button is enabled exactly when CheckResources finds both costs affordable; the
            // material and text colours below follow that state.
            _buttonUpgrade.interactable = CheckResources();

            _panelUpgradable.SetActive(true);
            _panelMaxUpgrade.SetActive(false);

            if (!_buttonUpgrade.interactable)
            {
                // An unaffordable upgrade gets no material, so the Image falls back to its default
                // rendering rather than the grey tint used at the cap.
                _buttonUpgrade.GetComponent<Image>().material = null;

                _textUpgradeInfo.color = Constants.GREY_COLOR_TEXT;
                // The wording key receives, in order, a colour hex, the current effect, a colour
                // hex and the next effect; here both colours are grey, while the affordable case
                // below passes yellow for the current effect and green for the next.
                _textUpgradeNext.text = Singleton<LocalizationController>.Instance.GetLocalizedTextValue(_wordingEffect, Constants.GREY_COLOR_HEX, _currentEffect, Constants.GREY_COLOR_HEX, _nextEffect);
            }
            else
            {
                _buttonUpgrade.GetComponent<Image>().material = Singleton<ResourcesController>.Instance.MaterialGreenTint;

                _textUpgradeInfo.color = Constants.YELLOW_COLOR_TEXT;
                _textUpgradeNext.text = Singleton<LocalizationController>.Instance.GetLocalizedTextValue(_wordingEffect, Constants.YELLOW_COLOR_HEX, _currentEffect, Constants.GREEN_COLOR_HEX, _nextEffect);
            }
        }

        // The cost slots are refreshed in every state, the cap included, from the same
        // _resourceData.
        _textNextResUp.text = _resourceData.resValueUp.ToString();
        _textNextResDown.text = _resourceData.resValueDown.ToString();

        _imageNextResUp.sprite = GetSpriteResources(_resourceData.resTypeUp);
        _imageNextResDown.sprite = GetSpriteResources(_resourceData.resTypeDown);
    }

    /// <summary>
    /// Assigns the icon stored by Initialize, which the animated path of SetUpgradeLevel does not
    /// do itself.
    /// </summary>
    public void SetUpgradeIcon()
    {
        _imageIconUpgrade.sprite = _iconUpgrade;
    }

    /// <summary>
    /// Each cost is compared with the PlayerPrefs total for its resource type; when both costs share
    /// a type, the second is compared with what the first leaves. A missing key reads as 0, so any
    /// positive cost fails. A type outside the four cases leaves its flag false.
    /// </summary>
    private bool CheckResources()
    {
        bool canUpgradeUp = false;
        bool canUpgradeDown = false;

        switch (_resourceData.resTypeUp)
        {
            case ResourcesType.Wood:
                if (_resourceData.resValueUp <= PlayerPrefs.GetInt("playerPrefsKeyWoodResources"))
                {
                    canUpgradeUp = true;
                }
                else
                {
                    canUpgradeUp = false;
                }
                break;

            case ResourcesType.Iron:
                if (_resourceData.resValueUp <= PlayerPrefs.GetInt("playerPrefsKeyIronResources"))
                {
                    canUpgradeUp = true;
                }
                else
                {
                    canUpgradeUp = false;
                }
                break;

            case ResourcesType.Gold:
                if (_resourceData.resValueUp <= PlayerPrefs.GetInt("playerPrefsKeyGoldResources"))
                {
                    canUpgradeUp = true;
                }
                else
                {
                    canUpgradeUp = false;
                }
                break;

            case ResourcesType.Diamond:
                if (_resourceData.resValueUp <= PlayerPrefs.GetInt("playerPrefsKeyDiamondResources"))
                {
                    canUpgradeUp = true;
                }
                else
                {
                    canUpgradeUp = false;
                }
                break;
        }

        // spentUp is the up cost when both slots use the same resource. Example: wood 50 up and
        // wood 30 down with 70 wood saved; the up check passes (50 <= 70), but the down check
        // needs 80 and fails.
        int spentUp = _resourceData.resTypeDown == _resourceData.resTypeUp ? _resourceData.resValueUp : 0;
        switch (_resourceData.resTypeDown)
        {
            case ResourcesType.Wood:
                if (_resourceData.resValueDown + spentUp <= PlayerPrefs.GetInt("playerPrefsKeyWoodResources"))
                {
                    canUpgradeDown = true;
                }
                else
                {
                    canUpgradeDown = false;
                }
                break;

            case ResourcesType.Iron:
                if (_resourceData.resValueDown + spentUp <= PlayerPrefs.GetInt("playerPrefsKeyIronResources"))
                {
                    canUpgradeDown = true;
                }
                else
                {
                    canUpgradeDown = false;
                }
                break;

            case ResourcesType.Gold:
                if (_resourceData.resValueDown + spentUp <= PlayerPrefs.GetInt("playerPrefsKeyGoldResources"))
                {
                    canUpgradeDown = true;
                }
                else
                {
                    canUpgradeDown = false;
                }
                break;

            case ResourcesType.Diamond:
                if (_resourceData.resValueDown + spentUp <= PlayerPrefs.GetInt("playerPrefsKeyDiamondResources"))
                {
                    canUpgradeDown = true;
                }
                else
                {
                    canUpgradeDown = false;
                }
                break;
        }

        if (canUpgradeDown & canUpgradeUp)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Subtracts each cost from its PlayerPrefs total. When both slots share a resource, the second
    /// read sees the first write, so both amounts come off: 100 wood minus 50 up and 30 down leaves
    /// 20.
    /// </summary>
    public void UpdateInventoryResources()
    {
        int ppResources = 0;

        switch (_resourceData.resTypeUp)
        {
            case ResourcesType.Wood:
                ppResources = PlayerPrefs.GetInt("playerPrefsKeyWoodResources");
                PlayerPrefs.SetInt("playerPrefsKeyWoodResources", ppResources - _resourceData.resValueUp);
                break;

            case ResourcesType.Iron:
                ppResources = PlayerPrefs.GetInt("playerPrefsKeyIronResources");
                PlayerPrefs.SetInt("playerPrefsKeyIronResources", ppResources - _resourceData.resValueUp);
                break;

            case ResourcesType.Gold:
                ppResources = PlayerPrefs.GetInt("playerPrefsKeyGoldResources");
                PlayerPrefs.SetInt("playerPrefsKeyGoldResources", ppResources - _resourceData.resValueUp);
                break;
            case ResourcesType.Diamond:
                ppResources = PlayerPrefs.GetInt("playerPrefsKeyDiamondResources");
                PlayerPrefs.SetInt("playerPrefsKeyDiamondResources", ppResources - _resourceData.resValueUp);
                break;
        }

        switch (_resourceData.resTypeDown)
        {
            case ResourcesType.Wood:
                ppResources = PlayerPrefs.GetInt("playerPrefsKeyWoodResources");
                PlayerPrefs.SetInt("playerPrefsKeyWoodResources", ppResources - _resourceData.resValueDown);
                break;

            case ResourcesType.Iron:
                ppResources = PlayerPrefs.GetInt("playerPrefsKeyIronResources");
                PlayerPrefs.SetInt("playerPrefsKeyIronResources", ppResources - _resourceData.resValueDown);
                break;

            case ResourcesType.Gold:
                ppResources = PlayerPrefs.GetInt("playerPrefsKeyGoldResources");
                PlayerPrefs.SetInt("playerPrefsKeyGoldResources", ppResources - _resourceData.resValueDown);
                break;
            case ResourcesType.Diamond:
                ppResources = PlayerPrefs.GetInt("playerPrefsKeyDiamondResources");
                PlayerPrefs.SetInt("playerPrefsKeyDiamondResources", ppResources - _resourceData.resValueDown);
                break;
        }
    }

    private Sprite GetSpriteResources(ResourcesType type)
    {
        switch (type)
        {
            case ResourcesType.Wood:
                return Singleton<ResourcesController>.Instance.SpriteWoodIcon;

            case ResourcesType.Iron:
                return Singleton<ResourcesController>.Instance.SpriteIronIcon;

            case ResourcesType.Gold:
                return Singleton<ResourcesController>.Instance.SpriteGoldIcon;

            case ResourcesType.Diamond:
                return Singleton<ResourcesController>.Instance.SpriteDiamondIcon;

            // Any type outside the four cases shows the wood icon, so the slot still gets a
            // sprite.
            default:
                return Singleton<ResourcesController>.Instance.SpriteWoodIcon;
        }
    }

    #endregion Public Methode
}
