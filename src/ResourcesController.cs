/*
 * Holds inspector-assigned sprites, materials and audio clips for other components to read, such
 * as the resource icons and the green and grey tint materials that UpgradeController puts on its
 * button.
 */
using UnityEngine;

public class ResourcesController : Singleton<ResourcesController>
{
	#region Fields

	[Header("HUD Resources Icon")]
	public Sprite SpriteWoodIcon;
	public Sprite SpriteIronIcon;
	public Sprite SpriteGoldIcon;
	public Sprite SpriteDiamondIcon;

	[Header("HUD Life Icon")]
	public Sprite SpriteLife;
	public Sprite SpriteLifeUpgrade;

	[Space(10)]
	[Header("Material Tint")]
	public Material MaterialGreenTint;
	public Material MaterialGreyTint;

	/// <summary>
	/// The four upgrade sprite arrays are private and reached only through the level getters below.
	/// </summary>
	[Space(10)]
	[Header("Upgrade")]
	[SerializeField]
	private Sprite[] SpritesPickUpgrade;

	[SerializeField]
	private Sprite[] SpritesShovelUpgrade;

	[SerializeField]
	private Sprite[] SpritesArmorUpgrade;

	[SerializeField]
	private Sprite[] SpritesClockUpgrade;

	[Space(10)]
	[Header("Block")]
	public Sprite[] SpritesWoodBlock;

	public Sprite[] SpritesIronBlock;

	public Sprite[] SpritesGoldBlock;

	public Sprite[] SpritesDiamondBlock;

	[Space(10)]
	[Header("Enemy")]
	public Sprite[] SpritesCreeper;

	public Sprite[] SpritesGhast;

	[Space(10)]
	[Header("Sounds")]
	public AudioClip AudioMusic;

	public AudioClip AudioExplosion;
	public AudioClip AudioBurn;
	public AudioClip AudioResources;
	public AudioClip AudioTimer;
	public AudioClip AudioLose;
	public AudioClip AudioHitWood;
	public AudioClip AudioHitIron;
	public AudioClip AudioHitGold;
	public AudioClip AudioHitDiamond;

	#endregion Fields

	#region Public Methode

	/// <summary>
	/// Levels are 1-based: level 1 reads index 0, so an array of n sprites covers levels 1 to n,
	/// and level 0 or above n throws IndexOutOfRangeException. The other three getters follow the
	/// same rule.
	/// </summary>
	public Sprite GetSpritePickaxeUpgrade(int level)
	{
		return SpritesPickUpgrade[level - 1];
	}

	public Sprite GetSpriteShovelUpgrade(int level)
	{
		return SpritesShovelUpgrade[level - 1];
	}

	public Sprite GetSpriteArmorUpgrade(int level)
	{
		return SpritesArmorUpgrade[level - 1];
	}

	public Sprite GetSpriteClockUpgrade(int level)
	{
		return SpritesClockUpgrade[level - 1];
	}

	#endregion Public Methode
}
