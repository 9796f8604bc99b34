/*
 * Runs the lava hazard as a four-state cycle. While Ready, Update counts a delay down and then
 * rolls against a chance that grows after each miss. A hit makes two adjacent grid columns rumble
 * through GridController, and a coroutine turns them into lava after three seconds. Update then
 * counts the lava lifetime down in OnGrid, and a fade coroutine returns the cycle to Ready. Lava
 * blocks come from a fixed pool of inactive objects, and ResetLavaSpawn is where a pending
 * coroutine is stopped, the two columns' colliders re-enabled and timing reloaded from the current
 * level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnvironmentController : Singleton<EnvironmentController> {
    /// <summary>
    /// Ready waits to roll, Rumble warns on the chosen columns, OnGrid keeps lava active, and Fade
    /// covers the removal animation.
    /// </summary>
    public enum LavaStatus {
        Ready,
        Rumble,
        OnGrid,
        Fade
    }
    
    [SerializeField] private GameObject _LavaContainer;
    [SerializeField] private GameObject _LavaPrefab;
    [SerializeField] private List<GameObject> _LavaPool;

    private LavaStatus _lavaStatus;
    
    public LavaStatus LavaStatusPublic => _lavaStatus;

    /// <summary>
    /// _delay counts down to the next roll, _rate is the chance that roll succeeds, and _time
    /// counts the lava lifetime down while OnGrid.
    /// </summary>
    private float _delay;
    private float _time;
    private float _rate;
    private float _spawnRate;

    private int _columnLeft;
    private int _columnRight;

    private Coroutine _corRumble;
    private Coroutine _corFade;
    
    public int ColumnLeft => _columnLeft;
    public int ColumnRight => _columnRight;

    /// <summary>
    /// Timing is read from GameController's static player fields as they stand at Awake;
    /// ResetLavaSpawn reloads them after every cycle.
    /// </summary>
    private void Awake() {
        _LavaPool = new List<GameObject>();
        _time = GameController.PlayerLavaDuration;
        _delay = Constants.lava[GameController.PlayerLevel].delay;
        _rate = Constants.lava[GameController.PlayerLevel].rate;
        _lavaStatus = LavaStatus.Ready;
    }

    private void Start() {
        CreateLavaPool();
    }
    
    private void Update() {
        if (Singleton<GameController>.Instance.CanPlay) {
            if (!Singleton<GameController>.Instance.IsPaused) {
                if (_lavaStatus == LavaStatus.Ready) {
                    _delay -= Time.deltaTime;
                    if (_delay < 0) {         
                        _spawnRate = Random.Range(0f, 1f);
                        // On a miss the delay restarts and the chance grows by the level's base
                        // rate, capped at 1; with a base rate of 0.25 the chances run 0.25, 0.5,
                        // 0.75, 1, so the fourth roll always succeeds. A hit leaves _delay
                        // negative, which has no effect because the state leaves Ready.
                        if (_spawnRate <= _rate) {
                            RumbleBlocks();
                        } else {
                            _delay = Constants.lava[GameController.PlayerLevel].delay;
                            _rate += Constants.lava[GameController.PlayerLevel].rate;
                            if (_rate > 1) {
                                _rate = 1;
                            }
                        }
                    }
                }
                
                if (_lavaStatus == LavaStatus.OnGrid) {
                    _time -= Time.deltaTime;
                    
                    // Delay and rate are reset before the fade so the next cycle starts from the
                    // level's base values.
                    if (_time < 0) {
                        _delay = Constants.lava[GameController.PlayerLevel].delay;
                        _rate = Constants.lava[GameController.PlayerLevel].rate;
                        RemoveLavaFromGrid();
                    }
                }
            }
        }
    }
   
    public void CreateLavaPool() {
        // The pool is built once; a call with a filled list does nothing.
        if (_LavaPool.Count <= 0) {
            _LavaPool = new List<GameObject>();
            for (int i = 0; i < 30; i++) {
                var lavaBlock = Instantiate(_LavaPrefab);
                lavaBlock.transform.parent = _LavaContainer.transform;
                lavaBlock.SetActive(false);
                _LavaPool.Add(lavaBlock);
            }
        }
    }
    
    public void GenerateLava() {
        for (int rows = 0; rows < Constants.ROW; rows++) {
            for (int cols = 0; cols < Constants.COL; cols++) {
                // Every row gets a block in each of the two chosen columns; column 2, row 3 lands
                // at GRID_ORIGIN_POS plus 2 block widths and 3 block heights.
                if (cols == _columnLeft || cols == _columnRight) {
                    var lavaBlock = GetLavaBlock();
                    lavaBlock.SetActive(true);
                    lavaBlock.transform.position = new Vector2(Constants.GRID_ORIGIN_POS.x + (Constants.BLOCK_SIZE_X * cols), Constants.GRID_ORIGIN_POS.y + (Constants.BLOCK_SIZE_Y * rows));
                    lavaBlock.GetComponent<Animator>().SetTrigger("Lava_Spawn");
                }
            }
        }
        _lavaStatus = LavaStatus.OnGrid;
    }

    private GameObject GetLavaBlock() {
        for (int i = 0; i < _LavaPool.Count; i++) {
            if (!_LavaPool[i].activeSelf) { // free lava block
                return _LavaPool[i];
            }
        }
        // When all 30 blocks are active, the first one is moved and reused instead of growing the
        // pool.
        return _LavaPool[0]; // default
    }
    
    /// <summary>
    /// Lava stays active during Fade; only the animation trigger is sent here, and the 0.5 s
    /// coroutine then resets the cycle.
    /// </summary>
    private void RemoveLavaFromGrid() {
        for (int i = 0; i < _LavaPool.Count; i++) {
            if (_LavaPool[i].activeSelf) {
                _LavaPool[i].GetComponent<Animator>().SetTrigger("Lava_Fade");
            }
        }
        _lavaStatus = LavaStatus.Fade;
        _corFade = StartCoroutine(RemoveLavaAfterAnimation()); 
    }

    public void RemoveLava() {
        // In Ready no lava is shown, so the deactivation pass is skipped, but the reset still
        // runs.
        if (_lavaStatus != LavaStatus.Ready) {
            for (int i = 0; i < _LavaPool.Count; i++) {
                if (_LavaPool[i].activeSelf) {
                    _LavaPool[i].SetActive(false);
                }
            }
        }
        ResetLavaSpawn();
    }

    private IEnumerator RemoveLavaAfterAnimation() {
        yield return new WaitForSeconds(0.5f);

        ResetLavaSpawn();
    }
    
    private void RumbleBlocks() {
        // The int overload of Random.Range excludes its upper bound, so the left column is 0 to 4
        // and every branch makes the right column left plus one, giving a pair from 0-1 to 4-5.
        _columnLeft = Random.Range(0, 5);
        _columnRight = 0;
        if (_columnLeft == 0) { _columnRight = 1; }
        else if (_columnLeft == 4) { _columnRight = 5; }
        else { _columnRight = _columnLeft + 1; }
        Singleton<GridController>.Instance.StartRumble(_columnLeft, _columnRight);
        _lavaStatus = LavaStatus.Rumble;
        _corRumble = StartCoroutine(StopRumbleBlocks());
    }

    private IEnumerator StopRumbleBlocks() {
        // After the three-second warning the blocks stop rumbling and lose their colliders, and
        // the lava lifetime restarts just before the lava appears.
        yield return new WaitForSeconds(3f);
        
        Singleton<GridController>.Instance.StopRumble(_columnLeft, _columnRight);
        _time = GameController.PlayerLavaDuration;
        GenerateLava();
    }

    private void ResetLavaSpawn() {
        // The running coroutine is stopped first so a pending StopRumbleBlocks or fade cannot
        // spawn lava or reset after this call.
        if (_lavaStatus == LavaStatus.Rumble) {
            StopCoroutine(_corRumble);
            Singleton<GridController>.Instance.StopRumble(_columnLeft, _columnRight);
        }
        if (_lavaStatus == LavaStatus.Fade) {
            StopCoroutine(_corFade);
        }
        // Colliders are re-enabled for the last chosen columns whatever the state, undoing
        // StopRumble.
        Singleton<GridController>.Instance.EnableBoxCollider(_columnLeft, _columnRight);
        _time = GameController.PlayerLavaDuration;
        _rate = Constants.lava[GameController.PlayerLevel].rate;
        _delay = Constants.lava[GameController.PlayerLevel].delay;
        _lavaStatus = LavaStatus.Ready;
    }
}
