/*
 * Holds the game's tuning values as static members: grid geometry, timers and limits, colours,
 * block durabilities, enemy powers and per-upgrade effects. It also has per-level tables for the
 * block mix, lava, resources and the four upgrades. In each table every row's level field equals
 * its index, running 0 to 12 or 0 to 4. The per-upgrade constants and the upgrade tables repeat
 * the same numbers as separate literals instead of referring to each other.
 */
using UnityEngine;

public class Constants
{
    public static Vector2 GRID_ORIGIN_POS = new Vector2(-643.5f, -839.5f);

    /// <summary>
    /// InitializeBlock offsets each block by col × 256 and row × 240, so the six columns and eight
    /// rows cover 1536 by 1920 units from the starting position.
    /// </summary>
    public const int BLOCK_SIZE_X = 256;
    public const int BLOCK_SIZE_Y = 240;

	/// <summary>
	/// 8 rows by 6 columns gives 48 blocks.
	/// </summary>
	public const int ROW = 8;
	public const int COL = 6;

	public const float DEFAULT_TIMER = 20.0f;
	/// <summary>
	/// Same as LIFE_WOOD_UPGRADE and the armor effect at levels 0 and 1.
	/// </summary>
	public const int DEFAULT_PLAYER_LIFE = 1;
	public const float DEFAULT_LAVA_DURATION = 5.0f;

	/// <summary>
	/// 12 is the last level in blocks, lava and resources (13 rows each); 4 is the last level in
	/// each upgrade table (5 rows).
	/// </summary>
	public const int DEFAULT_MAX_LEVEL = 12;
	public const int DEFAULT_MAX_UPGRADE_LEVEL = 4;
	public const int DEFAULT_MAX_RESOURCES = 9999;
	public const int DEFAULT_RESOURCES_GATHER = 1;
	
	public const float DEFAULT_WARNING_TIMER = 5.0f;

    /// <summary>
    /// Each Color32 equals the hex string beside it, (255, 204, 0) as #FFCC00 and (83, 72, 67) as
    /// #534843, so the two must change together; green exists only as hex.
    /// </summary>
    public static readonly Color32 YELLOW_COLOR_TEXT = new Color32(255, 204, 0, 255);
    public const string YELLOW_COLOR_HEX = "#FFCC00";
    public const string GREEN_COLOR_HEX = "#98DF2C";
    public static readonly Color32 GREY_COLOR_TEXT = new Color32(83, 72, 67, 255);
    public const string GREY_COLOR_HEX = "#534843";
    /// <summary>
    /// The colours LaunchBlockBreak gives the particles for each resource hit.
    /// </summary>
    public static readonly Color32 WOOD_COLOR = new Color32(100, 60, 36, 255);
    public static readonly Color32 IRON_COLOR = new Color32(153, 153, 153, 255);
    public static readonly Color32 GOLD_COLOR = new Color32(255, 197, 2, 255);
    public static readonly Color32 DIAMOND_COLOR = new Color32(178, 93, 255, 255);
    public static readonly Color32 LAVA_COLOR = new Color32(219, 24, 27, 255);

	/// <summary>
	/// LAVA_SPAWN_TIME and LAVA_SPAWN_CHECK hold the same 3.0 and 1.0 as every lava row's time and
	/// delay, but as separate literals.
	/// </summary>
	public const float LAVA_SPAWN_TIME = 3.0f;
	public const float LAVA_SPAWN_CHECK = 1.0f;
	public const float LAVA_SPAWN_RATE = 10.0f;
	public const float LAVA_WARNING_TIME = 3.0f;

	/// <summary>
	/// These values are hits at strength 1. Each pickaxe strength step matches one tier: 4 taps
	/// break diamond at strength 40 when untouched (160 / 40, exact).
	/// </summary>
	public const int BLOCK_WOOD_DURABILITY = 1;
	/// <summary>
	/// From iron on, each tier is four times the one before (10, 40, 160), and GetBlockValueStep
	/// cuts each into quarters. Iron at strength 5 breaks in 2 taps (10 to 5 to 0), and gold at
	/// strength 20 also takes 2 (40 to 20 to 0).
	/// </summary>
	public const int BLOCK_IRON_DURABILITY = 10;
	public const int BLOCK_GOLD_DURABILITY = 40;
	public const int BLOCK_DIAMOND_DURABILITY = 160;

	/// <summary>
	/// Life lost per tap on a creeper, a ghast or lava.
	/// </summary>
	public const int CREEPER_POWER = 1;
	public const int GHAST_POWER = 2;
	public const int LAVA_POWER = 4;

	/// <summary>
	/// The STRENGTH, TIMER, LIFE and LAVA groups repeat the effects of upgradePickaxe,
	/// upgradeClock, upgradeArmor and upgradeShovel, so a balance change has to be made in both
	/// places.
	/// </summary>
	public const int STRENGTH_WOOD_UPGRADE = 1;
	public const int STRENGTH_IRON_UPGRADE = 5;
	public const int STRENGTH_GOLD_UPGRADE = 20;
	public const int STRENGTH_DIAMOND_UPGRADE = 40;

	public const float TIMER_WOOD_UPGRADE = 0.0f;
	public const float TIMER_IRON_UPGRADE = 5.0f;
	public const float TIMER_GOLD_UPGRADE = 10.0f;
	public const float TIMER_DIAMOND_UPGRADE = 15.0f;

	public const int LIFE_WOOD_UPGRADE = 1;
	public const int LIFE_IRON_UPGRADE = 2;
	public const int LIFE_GOLD_UPGRADE = 3;
	public const int LIFE_DIAMOND_UPGRADE = 4;

	public const float LAVA_WOOD_UPGRADE = 0.0f;
	public const float LAVA_IRON_UPGRADE = 0.5f;
	public const float LAVA_GOLD_UPGRADE = 1.0f;
	public const float LAVA_DIAMOND_UPGRADE = 1.5f;

	/// <summary>
	/// In every row the six counts add up to 100 (level 6: 10 + 25 + 45 + 10 + 5 + 5), and row 0
	/// repeats row 1. Ghasts start at level 6, creepers drop to 0 from level 10, and wood reaches 0
	/// only at level 12.
	/// </summary>
	public static readonly BlockData[] blocks = {
		new BlockData(){level = 0, wood = 70, iron = 20, gold = 5, diamond = 1, creeper = 4, ghast = 0},
		new BlockData(){level = 1, wood = 70, iron = 20, gold = 5, diamond = 1, creeper = 4, ghast = 0},
		new BlockData(){level = 2, wood = 55, iron = 35, gold = 5, diamond = 1, creeper = 4, ghast = 0},
		new BlockData(){level = 3, wood = 35, iron = 45, gold = 8, diamond = 2, creeper = 10, ghast = 0},
		new BlockData(){level = 4, wood = 25, iron = 55, gold = 8, diamond = 2, creeper = 10, ghast = 0},
		new BlockData(){level = 5, wood = 15, iron = 45, gold = 20, diamond = 10, creeper = 10, ghast = 0},
		new BlockData(){level = 6, wood = 10, iron = 25, gold = 45, diamond = 10, creeper = 5, ghast = 5},
		new BlockData(){level = 7, wood = 5, iron = 15, gold = 55, diamond = 15, creeper = 4, ghast = 6},
		new BlockData(){level = 8, wood = 5, iron = 15, gold = 45, diamond = 25, creeper = 2, ghast = 8},
		new BlockData(){level = 9, wood = 5, iron = 15, gold = 45, diamond = 25, creeper = 1, ghast = 9},
		new BlockData(){level = 10, wood = 5, iron = 15, gold = 30, diamond = 40, creeper = 0, ghast = 10},
		new BlockData(){level = 11, wood = 5, iron = 10, gold = 25, diamond = 50, creeper = 0, ghast = 10},
		new BlockData(){level = 12, wood = 0, iron = 5, gold = 20, diamond = 65, creeper = 0, ghast = 10}
	};

	/// <summary>
	/// All 13 rows are identical (col 2, time 3.0, delay 1.0, rate 0.1), so the level picks out the
	/// same values each time.
	/// </summary>
	public static readonly LavaData[] lava = {
		new LavaData(){level = 0, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 1, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 2, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 3, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 4, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 5, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 6, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 7, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 8, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 9, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 10, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 11, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f},
		new LavaData(){level = 12, col = 2, time = 3.0f, delay = 1.0f, rate = 0.1f}
	};

	/// <summary>
	/// Row 0 is all zero. From level 1, resValueUp cycles 250, 198, 127, 90 and resValueDown cycles
	/// 25, 44, 57, 70 in blocks of four levels. The types move up one tier per block: wood and iron
	/// for 1 to 4, iron and gold for 5 to 8, gold and diamond for 9 to 12.
	/// </summary>
	public static readonly ResourceData[] resources = {
		new ResourceData(){level = 0, resTypeUp = ResourcesType.Wood, resValueUp = 0, resTypeDown = ResourcesType.Wood, resValueDown = 0},
		new ResourceData(){level = 1, resTypeUp = ResourcesType.Wood, resValueUp = 250, resTypeDown = ResourcesType.Iron, resValueDown = 25},
		new ResourceData(){level = 2, resTypeUp = ResourcesType.Wood, resValueUp = 198, resTypeDown = ResourcesType.Iron, resValueDown = 44},
		new ResourceData(){level = 3, resTypeUp = ResourcesType.Wood, resValueUp = 127, resTypeDown = ResourcesType.Iron, resValueDown = 57},
		new ResourceData(){level = 4, resTypeUp = ResourcesType.Wood, resValueUp = 90, resTypeDown = ResourcesType.Iron, resValueDown = 70},
		new ResourceData(){level = 5, resTypeUp = ResourcesType.Iron, resValueUp = 250, resTypeDown = ResourcesType.Gold, resValueDown = 25},
		new ResourceData(){level = 6, resTypeUp = ResourcesType.Iron, resValueUp = 198, resTypeDown = ResourcesType.Gold, resValueDown = 44},
		new ResourceData(){level = 7, resTypeUp = ResourcesType.Iron, resValueUp = 127, resTypeDown = ResourcesType.Gold, resValueDown = 57},
		new ResourceData(){level = 8, resTypeUp = ResourcesType.Iron, resValueUp = 90, resTypeDown = ResourcesType.Gold, resValueDown = 70},
		new ResourceData(){level = 9, resTypeUp = ResourcesType.Gold, resValueUp = 250, resTypeDown = ResourcesType.Diamond, resValueDown = 25},
		new ResourceData(){level = 10, resTypeUp = ResourcesType.Gold, resValueUp = 198, resTypeDown = ResourcesType.Diamond, resValueDown = 44},
		new ResourceData(){level = 11, resTypeUp = ResourcesType.Gold, resValueUp = 127, resTypeDown = ResourcesType.Diamond, resValueDown = 57},
		new ResourceData(){level = 12, resTypeUp = ResourcesType.Gold, resValueUp = 90, resTypeDown = ResourcesType.Diamond, resValueDown = 70},
	};

	/// <summary>
	/// In each upgrade table a row's nextEffect equals the next row's currentEffect, rows 0 and 1
	/// share the starting effect, and the last row's nextEffect repeats its own currentEffect. The
	/// type runs Wood, Wood, Iron, Gold, Diamond.
	/// </summary>
	public static readonly UpgradeData[] upgradePickaxe = {
		new UpgradeData(){level = 0, type = ResourcesType.Wood, currentEffect = 1, nextEffect = 1},
		new UpgradeData(){level = 1, type = ResourcesType.Wood, currentEffect = 1, nextEffect = 5},
		new UpgradeData(){level = 2, type = ResourcesType.Iron, currentEffect = 5, nextEffect = 20},
		new UpgradeData(){level = 3, type = ResourcesType.Gold, currentEffect = 20, nextEffect = 40},
		new UpgradeData(){level = 4, type = ResourcesType.Diamond, currentEffect = 40, nextEffect = 40}
	};

	/// <summary>
	/// Effects climb from 0 to 1.5 in steps of 0.5, the LAVA_ values.
	/// </summary>
	public static readonly UpgradeData[] upgradeShovel = {
		new UpgradeData(){level = 0, type = ResourcesType.Wood, currentEffect = 0.0f, nextEffect = 0.0f},
		new UpgradeData(){level = 1, type = ResourcesType.Wood, currentEffect = 0.0f, nextEffect = 0.5f},
		new UpgradeData(){level = 2, type = ResourcesType.Iron, currentEffect = 0.5f, nextEffect = 1.0f},
		new UpgradeData(){level = 3, type = ResourcesType.Gold, currentEffect = 1.0f, nextEffect = 1.5f},
		new UpgradeData(){level = 4, type = ResourcesType.Diamond, currentEffect = 1.5f, nextEffect = 1.5f}
	};

	public static readonly UpgradeData[] upgradeArmor = {
		new UpgradeData(){level = 0, type = ResourcesType.Wood, currentEffect = 1, nextEffect = 1},
		new UpgradeData(){level = 1, type = ResourcesType.Wood, currentEffect = 1, nextEffect = 2},
		new UpgradeData(){level = 2, type = ResourcesType.Iron, currentEffect = 2, nextEffect = 3},
		new UpgradeData(){level = 3, type = ResourcesType.Gold, currentEffect = 3, nextEffect = 4},
		new UpgradeData(){level = 4, type = ResourcesType.Diamond, currentEffect = 4, nextEffect = 4}
	};

	/// <summary>
	/// Effects climb from 0 to 15 in steps of 5, the TIMER_ values.
	/// </summary>
	public static readonly UpgradeData[] upgradeClock = {
		new UpgradeData(){level = 0, type = ResourcesType.Wood, currentEffect = 0.0f, nextEffect = 0.0f},
		new UpgradeData(){level = 1, type = ResourcesType.Wood, currentEffect = 0.0f, nextEffect = 5.0f},
		new UpgradeData(){level = 2, type = ResourcesType.Iron, currentEffect = 5.0f, nextEffect = 10.0f},
		new UpgradeData(){level = 3, type = ResourcesType.Gold, currentEffect = 10.0f, nextEffect = 15.0f},
		new UpgradeData(){level = 4, type = ResourcesType.Diamond, currentEffect = 15.0f, nextEffect = 15.0f}
	};
}
