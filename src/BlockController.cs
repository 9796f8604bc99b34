/*
 * Drives one grid tile. InitializeBlock places it by row and column, and SetBlock picks renderers,
 * sprites, a value and animator triggers for its type. For resources the value is the remaining
 * durability. Each ClickOnBlock subtracts the player strength, and for iron, gold and diamond it
 * moves the damage sprite one stage when a quarter edge of durability is reached. At zero the
 * block goes to GridController. For a creeper or ghast the value is the life one tap costs, and
 * the tap calls HudController and GridController and fires an explosion, a sound and a camera
 * shake. Awake caches sprite arrays from ResourcesController, so that singleton must exist first.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockController : MonoBehaviour {
	
	/// <summary>
	/// Shown only for wood, iron, gold and diamond; the two enemy renderers below are shown
	/// together, as back and front layers, only for creeper and ghast.
	/// </summary>
	[SerializeField]
	private SpriteRenderer _ResourceRender;

	[SerializeField]
    private SpriteRenderer _EnemyRender;

    [SerializeField]
    private SpriteRenderer _EnemyFrontRender;

	private Animator _blockAnimator;

	private Transform _blockTransform;
	/// <summary>
	/// For a resource, the durability left in strength points, which can go negative on the last
	/// tap; for an enemy, the life taken per tap, which no shown code changes after SetBlock.
	/// </summary>
	private int _blockValue;

	/// <summary>
	/// Index 0 is the intact sprite. For iron, gold and diamond, indices 1 to 3 are the Good, Bad
	/// and Destroy stages; for enemies, index 1 is the front layer.
	/// </summary>
	private Sprite[] _woodBlocks;
	private Sprite[] _ironBlocks;
	private Sprite[] _goldBlocks;
	private Sprite[] _diamondBlocks;
    private Sprite[] _creeperBlocks;
    private Sprite[] _ghastBlocks;

	/*------------------*/

	private BlockType _blockType;

	private bool _isEnemy;

	public BlockType BlockType {
		get { return _blockType; }
	}

	public bool IsEnemy {
		get { return _isEnemy; }
	}

	/*------------------*/

	private int _row;

	private int _col;

	public int Row {
		get { return _row; }
	}

	public int Col {
		get { return _col; }
	}

	/*------------------*/

	private enum BlockStatus {
		/// <summary>
		/// The numeric values equal the sprite index each stage uses in SetBlockDamage.
		/// </summary>
		Perfect = 0,
		Good = 1,
		Bad = 2,
		Destroy = 3
	}

	/// <summary>
	/// Only moves forward, at most one stage per tap, and SetBlock puts it back to Perfect.
	/// </summary>
	private BlockStatus _blockStatus;

	void Awake ()
	{
        _blockTransform = GetComponent<Transform> ();
        _blockAnimator = GetComponent<Animator> ();
		_woodBlocks = Singleton<ResourcesController>.Instance.SpritesWoodBlock;
		_ironBlocks = Singleton<ResourcesController>.Instance.SpritesIronBlock;
		_goldBlocks = Singleton<ResourcesController>.Instance.SpritesGoldBlock;
		_diamondBlocks = Singleton<ResourcesController>.Instance.SpritesDiamondBlock;
        _creeperBlocks = Singleton<ResourcesController>.Instance.SpritesCreeper;
        _ghastBlocks = Singleton<ResourcesController>.Instance.SpritesGhast;
    }

	/// <summary>
	/// The position is pos plus whole block steps: pos (-643.5, -839.5), row 2, col 1 gives (-643.5
	/// + 256, -839.5 + 480) = (-387.5, -359.5). Calling it again on the same object resets it
	/// fully, since SetBlock re-enables the collider, swaps the renderers and restores Perfect.
	/// </summary>
	public void InitializeBlock(Vector2 pos, int row, int col, BlockType type) {
		_row = row;
		_col = col;
		_blockTransform.position = new Vector2 (pos.x + (Constants.BLOCK_SIZE_X * col), pos.y + (Constants.BLOCK_SIZE_Y * row));
		_blockType = type;
		_isEnemy = _blockType.Equals (BlockType.Creeper) || _blockType.Equals (BlockType.Ghast);
		SetBlock ();
	}

	private void SetBlock() {
		gameObject.GetComponent<BoxCollider2D> ().enabled = true;

		switch (_blockType) {
			case BlockType.Wood:
				_ResourceRender.gameObject.SetActive (true);
				_EnemyRender.gameObject.SetActive (false);
                _EnemyFrontRender.gameObject.SetActive(false);
                _ResourceRender.sprite = _woodBlocks [0];
                _blockValue = Constants.BLOCK_WOOD_DURABILITY;
                // Only the resource types get Block_Reset; the enemy types get Enemy_Idle instead.
                ResetAnimation();
                break;
			case BlockType.Iron:
				_ResourceRender.gameObject.SetActive (true);
				_EnemyRender.gameObject.SetActive (false);
                _EnemyFrontRender.gameObject.SetActive(false);
                _ResourceRender.sprite = _ironBlocks [0];
                _blockValue = Constants.BLOCK_IRON_DURABILITY;
                ResetAnimation ();
                break;
			case BlockType.Gold:
				_ResourceRender.gameObject.SetActive (true);
				_EnemyRender.gameObject.SetActive (false);
                _EnemyFrontRender.gameObject.SetActive(false);
                _ResourceRender.sprite = _goldBlocks [0];
                _blockValue = Constants.BLOCK_GOLD_DURABILITY;
                ResetAnimation ();
                break;
			case BlockType.Diamond:
				_ResourceRender.gameObject.SetActive (true);
				_EnemyRender.gameObject.SetActive (false);
                _EnemyFrontRender.gameObject.SetActive(false);
                _ResourceRender.sprite = _diamondBlocks [0];
                _blockValue = Constants.BLOCK_DIAMOND_DURABILITY;
                ResetAnimation ();
                break;
			case BlockType.Creeper:
				_ResourceRender.gameObject.SetActive (false);
				_EnemyRender.gameObject.SetActive (true);
                _EnemyFrontRender.gameObject.SetActive(true);
                _EnemyRender.sprite = _creeperBlocks [0];
                _EnemyFrontRender.sprite = _creeperBlocks[1];
                _blockAnimator.SetTrigger("Enemy_Idle");
                _blockValue = Constants.CREEPER_POWER;
                break;
			case BlockType.Ghast:
				_ResourceRender.gameObject.SetActive (false);
				_EnemyRender.gameObject.SetActive (true);
                _EnemyFrontRender.gameObject.SetActive(true);
                _EnemyRender.sprite = _ghastBlocks[0];
                _EnemyFrontRender.sprite = _ghastBlocks[1];
                _blockAnimator.SetTrigger("Enemy_Idle");
                _blockValue = Constants.GHAST_POWER;
                break;
		}

		_blockStatus = BlockStatus.Perfect;

		// When EnvironmentController reports Rumble and this block's column equals ColumnLeft or
		// ColumnRight, the block starts the enemy or resource rumble trigger right away.
		if(Singleton<EnvironmentController>.Instance.LavaStatusPublic == EnvironmentController.LavaStatus.Rumble) {
			if(_col == Singleton<EnvironmentController>.Instance.ColumnLeft || _col == Singleton<EnvironmentController>.Instance.ColumnRight) {
				if(_isEnemy) {
					_blockAnimator.SetTrigger("Enemy_Rumble");
				} else {
					_blockAnimator.SetTrigger("Resources_Rumble");
				}
			}
		}
	}

	/// <summary>
	/// Acts only on iron, gold and diamond; wood and enemies are left unchanged, and a Perfect
	/// request does nothing. Any other status sets _blockStatus to exactly that stage and shows
	/// sprite 1, 2 or 3.
	/// </summary>
	private void SetBlockDamage(BlockStatus status) {
		switch (_blockType) {
			case BlockType.Iron:
				switch (status) {
					case BlockStatus.Perfect:
						break;
					case BlockStatus.Good:
						_blockStatus = BlockStatus.Good;
						_ResourceRender.sprite = _ironBlocks [1];
						break;
					case BlockStatus.Bad:
						_blockStatus = BlockStatus.Bad;
						_ResourceRender.sprite = _ironBlocks [2];
						break;
					case BlockStatus.Destroy:
						_blockStatus = BlockStatus.Destroy;
						_ResourceRender.sprite = _ironBlocks [3];
						break;
				}
				break;
			case BlockType.Gold:
				switch (status) {
					case BlockStatus.Perfect:
						break;
					case BlockStatus.Good:
						_blockStatus = BlockStatus.Good;
						_ResourceRender.sprite = _goldBlocks [1];
						break;
					case BlockStatus.Bad:
						_blockStatus = BlockStatus.Bad;
						_ResourceRender.sprite = _goldBlocks [2];
						break;
					case BlockStatus.Destroy:
						_blockStatus = BlockStatus.Destroy;
						_ResourceRender.sprite = _goldBlocks [3];
						break;
				}
				break;
			case BlockType.Diamond:
				switch (status) {
					case BlockStatus.Perfect:
						break;
					case BlockStatus.Good:
						_blockStatus = BlockStatus.Good;
						_ResourceRender.sprite = _diamondBlocks [1];
						break;
					case BlockStatus.Bad:
						_blockStatus = BlockStatus.Bad;
						_ResourceRender.sprite = _diamondBlocks [2];
						break;
					case BlockStatus.Destroy:
						_blockStatus = BlockStatus.Destroy;
						_ResourceRender.sprite = _diamondBlocks [3];
						break;
				}
				break;
		}
	}

	/// <summary>
	/// An enemy costs life equal to _blockValue (1 for a creeper, 2 for a ghast) and is removed
	/// through GridController on its first tap. The explosion is placed 25 to the right of and 10
	/// below the block position.
	/// </summary>
	public void ClickOnBlock() {
		if(_isEnemy) {
			Singleton<HudController>.Instance.DecreaseLife(_blockValue);
			Singleton<GridController>.Instance.DestroyEnemy(this);
			Singleton<ExplosionsController>.Instance.LaunchExplosion(this.transform.position.x + 25, this.transform.position.y - 10);
			Singleton<SoundController>.Instance.PlaySound(new List<AudioClip>{Singleton<ResourcesController>.Instance.AudioExplosion}, 1.0f);
			Singleton<CameraShake>.Instance.VibrateForTime(0.25f);
		} else {
			// Strength may exceed the remaining value, so the value can go negative; the check
			// below uses <= 0. The step is read one point into the tap, so it is the first band
			// edge below the value before it; reaching that edge moves the damage on, whether the
			// tap lands on it or passes it.
			_blockValue = _blockValue - 1;
			int valueStep = GetBlockValueStep ();
			// Diamond (160) at strength 40: the taps read steps 120, 80, 40 and 0 and leave 120,
			// 80, 40 and 0, so the block passes Good, Bad and Destroy before it is collected. Gold
			// (40) at strength 20 drops to 20 on the first tap, past two edges, yet only becomes
			// Good; the second tap reaches 0.
			_blockValue = _blockValue + 1 - GameController.PlayerStrength;
			LaunchBlockBreak();
			// On the breaking tap the damage sprite is left as it was, though particles, sound and
			// Resources_Hit still play.
			if (_blockValue <= 0) {
				Singleton<GridController>.Instance.GetBlockResource (this);
			} else {
				// Wood has durability 1 and no damage sprites, so it skips these checks; the
				// else-if chain lets at most one stage advance per tap.
				if (_blockType != BlockType.Wood) {
					if (_blockStatus.Equals (BlockStatus.Perfect) && _blockValue <= valueStep) {
						SetBlockDamage (BlockStatus.Good);
					} else if (_blockStatus.Equals (BlockStatus.Good) && _blockValue <= valueStep) {
						SetBlockDamage (BlockStatus.Bad);
					} else if (_blockStatus.Equals (BlockStatus.Bad) && _blockValue <= valueStep) {
						SetBlockDamage (BlockStatus.Destroy);
					}
				}
			}
			_blockAnimator.SetTrigger ("Resources_Hit");
		}
	}

	/// <summary>
	/// Particles take the type's colour from Constants; wood passes 1.0 to PlaySound and the other
	/// types 0.5. No case matches an enemy.
	/// </summary>
	private void LaunchBlockBreak() {
		switch (_blockType) {
			case BlockType.Wood:
				Singleton<ParticlesController>.Instance.LaunchParticle(Constants.WOOD_COLOR, this.gameObject.transform.position);
				Singleton<SoundController>.Instance.PlaySound(new List<AudioClip>{Singleton<ResourcesController>.Instance.AudioHitWood}, 1.0f);
			break;
			case BlockType.Iron:
				Singleton<ParticlesController>.Instance.LaunchParticle(Constants.IRON_COLOR, this.gameObject.transform.position);
				Singleton<SoundController>.Instance.PlaySound(new List<AudioClip>{Singleton<ResourcesController>.Instance.AudioHitIron}, 0.5f);
			break;
			case BlockType.Gold:
				Singleton<ParticlesController>.Instance.LaunchParticle(Constants.GOLD_COLOR, this.gameObject.transform.position);
				Singleton<SoundController>.Instance.PlaySound(new List<AudioClip>{Singleton<ResourcesController>.Instance.AudioHitGold}, 0.5f);
			break;
			case BlockType.Diamond:
				Singleton<ParticlesController>.Instance.LaunchParticle(Constants.DIAMOND_COLOR, this.gameObject.transform.position);
				Singleton<SoundController>.Instance.PlaySound(new List<AudioClip>{Singleton<ResourcesController>.Instance.AudioHitDiamond}, 0.5f);
			break;
		}
	}

	/// <summary>
	/// Splits the durability into quarters q and returns the lower edge of the band holding the
	/// value: [3q, max) gives 3q, [2q, 3q) gives 2q, [q, 2q) gives q, and below q gives 0. Edges
	/// are truncated, so iron (10, q = 2.5) uses 7, 5 and 2. Wood leaves max and q at 0 and falls
	/// through to -1, which ClickOnBlock never compares because it skips Wood.
	/// </summary>
	private int GetBlockValueStep() {
		float step = 0.0f;
		int max = 0;

		switch (_blockType) {
			case BlockType.Iron:
				max = Constants.BLOCK_IRON_DURABILITY;
				step = Constants.BLOCK_IRON_DURABILITY / 4.0f;
				break;
			case BlockType.Gold:
				max = Constants.BLOCK_GOLD_DURABILITY;
				step = Constants.BLOCK_GOLD_DURABILITY / 4.0f;
			break;
			case BlockType.Diamond:
				max = Constants.BLOCK_DIAMOND_DURABILITY;
				step = Constants.BLOCK_DIAMOND_DURABILITY / 4.0f;
			break;
		}

		if (_blockValue < max && _blockValue >= (int)(step * 3)) {
			return (int)(step * 3);
		} else if (_blockValue < (int)(step * 3) && _blockValue >= (int)(step * 2)) {
			return (int)(step * 2);
		} else if (_blockValue < (int)(step * 2) && _blockValue >= (int)step) {
			return (int)step;
		} else if(_blockValue < step) {
			return 0;
		} else {
			return -1;
		}
	}

    public void ResetAnimation () {
		_blockAnimator.SetTrigger ("Block_Reset");
	}

	/// <summary>
	/// Sets Stop_Rumble together with Resources_Destroy, so a block that SetBlock started rumbling
	/// also gets the stop trigger; both triggers are set the same way for enemies.
	/// </summary>
	public void DestroyBlock() {
		_blockAnimator.SetTrigger ("Stop_Rumble");
		_blockAnimator.SetTrigger ("Resources_Destroy");
	}
}
