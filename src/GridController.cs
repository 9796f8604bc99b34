/*
 * Owns the play grid as a ROW by COL array of BlockController, drawn from a pool of block objects
 * plus five spare inactive copies. InitializeGrid fills every cell from a shuffled list of block
 * types built in level proportions, creating the pool first when the array is still empty. When a
 * block is mined or an enemy destroyed, its object is hidden, the cell cleared, and an inactive
 * pool object is placed there with a type drawn from the level's percentages.
 * EnvironmentController drives the rumble and the disabling and re-enabling of colliders on two
 * columns during a lava cycle.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

public class GridController : Singleton<GridController> {
    [SerializeField] private GameObject _BlocksContainer;
    [SerializeField] private GameObject _BlockPrefab;
    [SerializeField] private List<GameObject> _BlocksPool;

    /// <summary>
    /// Indexed [row, col]; all cells start null until CreateGrid fills them.
    /// </summary>
    private BlockController[,] _blocks;

    private List<BlockType> _listCreationBlocks;

    private void Awake() {
        _BlocksPool = new List<GameObject>();
        _blocks = new BlockController[Constants.ROW, Constants.COL];
    }

    public void CreateGrid() {
        // The pool is built once; later calls go straight to InitializeGrid.
        if (_BlocksPool.Count <= 0) {
            _BlocksPool = new List<GameObject>();
            for (int rows = 0; rows < Constants.ROW; rows++) {
                for (int cols = 0; cols < Constants.COL; cols++) {
                    var block = Instantiate(_BlockPrefab);
                    block.transform.parent = _BlocksContainer.transform;
                    _BlocksPool.Add(block);
                    _blocks[rows, cols] = block.GetComponent<BlockController>();
                }
            }
            // Spares stay inactive and outside the array, so SpawnBlock can pick them.
            for (int i = 0; i < 5; i++) {
                var block = Instantiate(_BlockPrefab);
                block.transform.parent = _BlocksContainer.transform;
                block.SetActive(false);
                _BlocksPool.Add(block);
            }
        }
        InitializeGrid();
    }

    public void InitializeGrid() {
        // An empty first cell means the grid has not been built; CreateGrid builds it and calls
        // back here, so types are assigned on that second pass.
        if (_blocks[0, 0] != null) {
            int blockIndex = 0;
            _listCreationBlocks = InitBlockType();
            for (int rows = 0; rows < Constants.ROW; rows++) {
                for (int cols = 0; cols < Constants.COL; cols++) {
                    // Types are consumed in shuffled order, one per cell, row by row.
                    _blocks[rows, cols].InitializeBlock(Constants.GRID_ORIGIN_POS, rows, cols, _listCreationBlocks[blockIndex]);
                    blockIndex++;
                }
            }
        } else {
            CreateGrid();
        }
    }
    
    public List<BlockType> InitBlockType() {
        _listCreationBlocks = new List<BlockType>();

        // Each type's count is its level percentage of 48 rounded up; 30% gives ceil(14.4) = 15.
        float TOTALBLOCK = 48 ;
        var woodNbBlocks = Mathf.CeilToInt(Constants.blocks[GameController.PlayerLevel].wood / 100f * TOTALBLOCK);
        var ironNbBlocks = Mathf.CeilToInt(Constants.blocks[GameController.PlayerLevel].iron / 100f * TOTALBLOCK);
        var goldNbBlocks = Mathf.CeilToInt(Constants.blocks[GameController.PlayerLevel].gold / 100f * TOTALBLOCK);
        var diamondNbBlocks = Mathf.CeilToInt(Constants.blocks[GameController.PlayerLevel].diamond / 100f * TOTALBLOCK);
        var creeperNbBlocks = Mathf.CeilToInt(Constants.blocks[GameController.PlayerLevel].creeper / 100f * TOTALBLOCK);
        var ghastNbBlocks =Mathf.CeilToInt (Constants.blocks[GameController.PlayerLevel].ghast / 100f * TOTALBLOCK);
        

        int compteur =  woodNbBlocks;
        BlockType type = BlockType.Wood;
        // The loop walks the types in the fixed order Wood, Iron, Gold, Diamond, Creeper, Ghast. A
        // type with a positive count adds one entry for each i from 0 up to and including its
        // count before switching to the next; a zero count switches without adding. Finishing
        // Ghast returns the shuffled list.
        for (int i = 0; i <= compteur; ) {
            if (compteur > 0) {
                _listCreationBlocks.Add(type);
                if (i == compteur) {
                    switch (type) {
                        case BlockType.Wood:
                            type = BlockType.Iron;
                            compteur = ironNbBlocks;
                            i = 0;
                            break;
                        case BlockType.Iron:
                            type = BlockType.Gold;
                            compteur = goldNbBlocks;
                            i = 0;
                            break;
                        case BlockType.Gold:
                            type = BlockType.Diamond;
                            compteur = diamondNbBlocks;
                            i = 0;
                            break;
                        case BlockType.Diamond:
                            type = BlockType.Creeper;
                            compteur = creeperNbBlocks;
                            i = 0;
                            break;
                        case BlockType.Creeper:
                            type = BlockType.Ghast;
                            compteur = ghastNbBlocks;
                            i = 0;
                            break;
                        case BlockType.Ghast:
                            return ShuffleBlockType();
                        default:
                            i = 0;
                            break;
                    }
                } else {
                    i++;
                }
            } else {
                switch (type) {
                    case BlockType.Wood:
                        type = BlockType.Iron;
                        compteur = ironNbBlocks;
                        i = 0;
                        break;
                    case BlockType.Iron:
                        type = BlockType.Gold;
                        compteur = goldNbBlocks;
                        i = 0;
                        break;
                    case BlockType.Gold:
                        type = BlockType.Diamond;
                        compteur = diamondNbBlocks;
                        i = 0;
                        break;
                    case BlockType.Diamond:
                        type = BlockType.Creeper;
                        compteur = creeperNbBlocks;
                        i = 0;
                        break;
                    case BlockType.Creeper:
                        type = BlockType.Ghast;
                        compteur = ghastNbBlocks;
                        i = 0;
                        break;
                    case BlockType.Ghast:
                        return ShuffleBlockType();
                    default:
                        i = 0;
                        break;
                }
            }
        }
        return ShuffleBlockType();
    }

    private List<BlockType> ShuffleBlockType() {
        // Fisher-Yates shuffle in place: the int overload of Random.Range excludes its upper
        // bound, so each slot swaps with itself or a later slot, and the same list is returned.
        for (int i = 0; i < _listCreationBlocks.Count; i++) {
            var tmp = _listCreationBlocks[i];
            int index = Random.Range(i, _listCreationBlocks.Count);
            _listCreationBlocks[i] = _listCreationBlocks[index];
            _listCreationBlocks[index] = tmp;
        }

        return _listCreationBlocks;
    }

    public void GetBlockResource(BlockController block) {
        // Only types with a HUD counter earn resources; the block is replaced either way.
        Singleton<HudController>.Instance.AddResources(block.BlockType, Constants.DEFAULT_RESOURCES_GATHER);
        RemoveBlockFromGrid(block);
    }
    
    public void DestroyEnemy(BlockController block) {
        RemoveBlockFromGrid(block);
    }

    private void RemoveBlockFromGrid(BlockController block, float time = 0f) {
        // Hiding the block first returns it to the pool, so SpawnBlock may pick the same object
        // for the refill.
        block.gameObject.SetActive(false);
        _blocks[block.Row, block.Col] = null;
        var newBlock = RandomBlockSpawn();
        SpawnBlock(block.Row, block.Col, newBlock); 
    }

    private BlockType RandomBlockSpawn() {
        // Ranges are cumulative in type order, over positive rates only; with wood 50, iron 30 and
        // gold 20, a roll of 0.6 misses wood's [0, 0.5] and lands in iron's (0.5, 0.8].
        var rand = Random.Range(0f, 1f);
        var rateIndexSupp = 0f;
        var MAX = 100f;
        var rateWood = Constants.blocks[GameController.PlayerLevel].wood / MAX;
        var rateIron = Constants.blocks[GameController.PlayerLevel].iron / MAX;
        var rateGold = Constants.blocks[GameController.PlayerLevel].gold / MAX;
        var rateDiamond = Constants.blocks[GameController.PlayerLevel].diamond / MAX;
        var rateCreeper = Constants.blocks[GameController.PlayerLevel].creeper / MAX;
        var rateGhast = Constants.blocks[GameController.PlayerLevel].ghast / MAX;
        
        // Wood
        if (rateWood > 0f) {
            rateIndexSupp = rateWood;
            if ( 0 <= rand && rand <= rateWood) {
                return BlockType.Wood;
            }
        }

        // Iron
        if (rateIron > 0f) {
            rateIndexSupp += rateIron;
            if (rateWood < rand && rand <= rateIndexSupp) {
                return BlockType.Iron;
            }
        }

        // Gold
        if (rateGold > 0f) {
            rateIndexSupp += rateGold;
            if (rateIndexSupp - rateGold < rand && rand <= rateIndexSupp) {
                return BlockType.Gold;
            }
        }
        
        // Diamond
        if (rateDiamond > 0f) {
            rateIndexSupp += rateDiamond;
            if (rateIndexSupp - rateDiamond < rand && rand <= rateIndexSupp) {
                return BlockType.Diamond;
            }
        }

        // Creeper
        if (rateCreeper > 0f) {
            rateIndexSupp += rateCreeper;
            if (rateIndexSupp - rateCreeper < rand && rand <= rateIndexSupp) {
                return BlockType.Creeper;
            }
        }
        

        // Ghast
        if (rateGhast > 0f) {
            rateIndexSupp += rateGhast;
            if (rateIndexSupp - rateGhast < rand && rand <= rateIndexSupp) {
                return BlockType.Ghast;
            }
        }
        
        // default
        return BlockType.None;
    }
    
    private void SpawnBlock(int row, int col, BlockType blockType) {
        // The first inactive pool object fills the cell; if none is free, the cell stays null.
        foreach (var block in _BlocksPool) {
            if (!block.activeSelf) {
                block.SetActive(true);
                _blocks[row, col] = block.GetComponent<BlockController>();
                _blocks[row, col].InitializeBlock(Constants.GRID_ORIGIN_POS, row, col, blockType);
                return;
            }
        }
    }
    
    public void StartRumble(int colLeft, int colRight) {
        for (int rows = 0; rows < Constants.ROW; rows++) {
            for (int cols = 0; cols < Constants.COL; cols++) {
                if (cols == colLeft || cols == colRight) {
                    // Enemies and resources use separate rumble triggers on their Animator.
                    if (_blocks[rows, cols].gameObject.activeSelf) {
                        if (_blocks[rows,cols].IsEnemy) {
                            _blocks[rows, cols].GetComponent<Animator>().SetTrigger("Enemy_Rumble");
                        } else {
                            _blocks[rows, cols].GetComponent<Animator>().SetTrigger("Resources_Rumble");
                        }
                    }
                }
            }
        }
    }

    public void StopRumble(int colLeft, int colRight) {
        for (int rows = 0; rows < Constants.ROW; rows++) {
            for (int cols = 0; cols < Constants.COL; cols++) {
                if (cols == colLeft || cols == colRight) {
                    if (_blocks[rows, cols].gameObject.activeSelf) {
                        _blocks[rows, cols].GetComponent<Animator>().SetTrigger("Stop_Rumble");
                        // Without a collider the block cannot be hit by the touch raycast while
                        // lava covers its column.
                        _blocks[rows, cols].GetComponent<BoxCollider2D>().enabled = false;
                    }
                }
            }
        }
    }

    public void EnableBoxCollider(int colLeft, int colRight) {
        for (int rows = 0; rows < Constants.ROW; rows++) {
            for (int cols = 0; cols < Constants.COL; cols++) {
                if (cols == colLeft || cols == colRight) {
                    // Colliders are enabled for every cell in the two columns, active or not.
                    _blocks[rows, cols].GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }
    }
}
