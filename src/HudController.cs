/*
 * Keeps the in-game HUD: the countdown text, the life icons and four resource counters.
 * GameController pushes the timer every frame through UpdateTimer and freezes the text with
 * StopTimer, and GridController adds resources. Lava hits call DecreaseLife, which changes
 * GameController's static PlayerLife and ends the game at zero. Initialize must run at the start
 * of each session to reset the counters, timer and icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class HudController : Singleton<HudController>
{
    [Header("Timer")] 
    [SerializeField] private Text _textTimer;
    private float _timer;
    /// <summary>
    /// Holds the timer value at the last whole-second crossing, so the warning fires once per
    /// second.
    /// </summary>
    private float _lastTimer;
    private bool _canUpdateTimer;
    [SerializeField] private Animator _animatorTimer;

    [Space(10f)]
    [Header("Life")] 
    [SerializeField] private Image[] _imagesLife;
    /// <summary>
    /// Life at session start; DecreaseLife only animates icons below it.
    /// </summary>
    private int _life;

    [Space(10f)]
    [Header("Resources")] 
    [SerializeField] private Text _textWoodResources;
    private int _woodResources;
    [SerializeField] private Text _textIronResources;
    private int _ironResources;
    [SerializeField] private Text _textGoldResources;
    private int _goldResources;
    [SerializeField] private Text _textDiamondResources;
    private int _diamondResources;

    private void Start() {
    }

    private void Update() {
        if (_canUpdateTimer) {
            // Rounded up, so 4.2 seconds shows 5 and the text reads 0 only at or below zero.
            _textTimer.text = Mathf.CeilToInt(_timer).ToString();
        }
    }

    private void OnDestroy() {
        
    }
    
    public void Initialize() {
        _woodResources = 0;
        _ironResources = 0;
        _goldResources = 0;
        _diamondResources = 0;

        _textWoodResources.text =_woodResources.ToString();
        _textIronResources.text =_ironResources.ToString();
        _textGoldResources.text =_goldResources.ToString();
        _textDiamondResources.text =_diamondResources.ToString();

        _timer = GameController.PlayerTimerUpgrade + Constants.DEFAULT_TIMER;
        _lastTimer = GameController.PlayerTimerUpgrade + Constants.DEFAULT_TIMER;
    
        _life = GameController.PlayerLife;
        for (int i = 0; i < _imagesLife.Length; i++) {
            // Icons past the starting life show the upgrade sprite instead of a heart; all icons
            // stay visible.
            if (i >= _life) {
                _imagesLife[i].sprite = Singleton<ResourcesController>.Instance.SpriteLifeUpgrade;
            } else {
                _imagesLife[i].sprite = Singleton<ResourcesController>.Instance.SpriteLife;
                _imagesLife[i].gameObject.transform.parent.GetComponent<Animator>().SetTrigger("Life_Reset");
            }
            _imagesLife[i].gameObject.SetActive(true);
        }
    }
    public void AddResources(BlockType resourcesType, int resourcesToAdd) {
        // Creeper, Ghast and any other type fall through without changing a counter.
        switch (resourcesType) {
            case BlockType.Wood:
                _woodResources += resourcesToAdd;
                _textWoodResources.text =_woodResources.ToString();
                break;
            case BlockType.Iron:
                _ironResources += resourcesToAdd;
                _textIronResources.text =_ironResources.ToString();
                break;
            case BlockType.Gold:
                _goldResources += resourcesToAdd;
                _textGoldResources.text =_goldResources.ToString();
                break;
            case BlockType.Diamond:
                _diamondResources += resourcesToAdd;
                _textDiamondResources.text =_diamondResources.ToString();
                break;
        }
    }

    public int[] GetFinalResources() {
        // Order is wood, iron, gold, diamond.
        return new[] { _woodResources, _ironResources, _goldResources, _diamondResources };
    }

    public void UpdateTimer(float timer) {
        _canUpdateTimer = true;
        _timer = timer;
        // Integer casts truncate, so this fires when the timer crosses a whole second: from a last
        // value of 6.0, a timer of 5.98 gives 5 < 6. At or below the warning threshold each
        // crossing pulses the text and plays a tick.
        if ((int)_timer < (int)_lastTimer) {
            if (_timer <= Constants.DEFAULT_WARNING_TIMER) {
                _animatorTimer.SetTrigger("Timer_Pulse");
                Singleton<SoundController>.Instance.PlaySound(new List<AudioClip>{Singleton<ResourcesController>.Instance.AudioTimer}, 1f, false);
            }
            _lastTimer = timer;
        }
    }

    public void StopTimer() {
        _canUpdateTimer = false;
    }

    public void DecreaseLife(int damage) {
        GameController.PlayerLife -= damage;
        // Life is clamped at 0, every visible icon below the starting life plays its loss, and the
        // game ends.
        if (GameController.PlayerLife <= 0) {
            GameController.PlayerLife = 0;
            for (int i = 0; i < _imagesLife.Length; i++) {
                if (i < _life && _imagesLife[i].gameObject.activeSelf) {
                    _imagesLife[i].gameObject.transform.parent.GetComponent<Animator>().SetTrigger("Life_Lose");
                }
            }
            Singleton<GameController>.Instance.GameOver();
        }

        for (int i = 0; i < _imagesLife.Length; i++) {
            // Icons from index PlayerLife up to the starting life play their loss; starting at 3,
            // a hit down to 2 animates icon 2.
            if (i + 1 > GameController.PlayerLife && i < _life && _imagesLife[i].gameObject.activeSelf) {
                _imagesLife[i].gameObject.transform.parent.GetComponent<Animator>().SetTrigger("Life_Lose");
            }
        }
    }
}
