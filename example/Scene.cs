// The host's part, which Unity's scene loading does in the game: builds the game's scene in the
// Unity stand-in (every controller on its own object, its serialized fields set by name), with
// blank placeholder art and sound, and reads back what a player would see and hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the game's objects by reflection and drives the Host stub. Load clears any earlier scene,
/// builds every object, lets Host awaken them and runs one frame. Tap and Click each run one frame
/// after their input. Wait runs a number of frames. Show reads the result back.
/// </summary>
public class Scene {
    /// <summary>
    /// DeclaredOnly means each lookup sees only one type level. Field and Set therefore walk the
    /// base types themselves, which is how a base class's private fields are reached.
    /// </summary>
    private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Holds every object Go made, keyed by name. A later object of the same name replaces the
    /// entry. For example, both the welcome and game-over screens make "Shop", and this["Shop"]
    /// gives the game-over one, because it is built later.
    /// </summary>
    private readonly Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Set during Build and read by Show, so Show needs a built scene, which Load provides.
    /// </summary>
    private GameObject _settingsMenu;

    /// <summary>Builds the scene, loads it and runs its first frame.</summary>
    public static Scene Load() {
        // Clearing first keeps objects and coroutines from an earlier load out of this scene, and
        // restarts time at zero.
        Host.Clear();
        var scene = new Scene();
        scene.Build();
        // Host.Load comes after Build, so each script's Awake and OnEnable already see the fields
        // that Add has set.
        Host.Load();
        // The first frame runs every Start before the first command is read.
        Host.Frame();
        return scene;
    }

    public GameObject this[string name] => _objects[name];

    public T Get<T>(string name) => _objects[name].GetComponent<T>();

    public void Wait(float seconds) {
        // The frame count is the seconds times the target rate, rounded. At 60 a wait of 0.5 runs
        // 30 frames, 0.01 runs 1 (0.6 rounds up), and 0.008 runs none (0.48 rounds down). Zero or
        // negative waits also run none.
        for (int frames = (int)Math.Round(seconds * Application.targetFrameRate); frames > 0; frames--) {
            Host.Frame();
        }
    }

    /// <summary>A touch that begins at this screen pixel, for one frame.</summary>
    public void Tap(float x, float y) {
        // The queued touch is seen by the frame that follows, and Frame then clears it, so each
        // tap lasts exactly one frame.
        Host.Touch(new Vector2(x, y));
        Host.Frame();
    }

    /// <summary>Presses the shown button of that name; says why when nothing happens.</summary>
    public string Click(string name) {
        // A button whose component is disabled counts as not shown. Where several enabled buttons
        // share a name, the first one found is pressed.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled);
        if (button == null) {
            return "No button " + name + " is shown.";
        }
        // A shown but non-interactable button is refused without invoking anything or running a
        // frame.
        if (!button.interactable) {
            return name + " is disabled.";
        }
        // The listeners run at once. The following frame lets Start, Update, coroutines and
        // animations react before the next command.
        button.onClick.Invoke();
        Host.Frame();
        return null;
    }

    public string Show() {
        var show = new StringBuilder();
        // Enabled texts with an empty string are left out.
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "")) {
            show.AppendLine(text.name + ": " + text.text);
        }
        foreach (Button button in Object.FindObjectsOfType<Button>().Where(b => b.enabled)) {
            show.AppendLine("[" + button.name + "]" + (button.interactable ? "" : " (disabled)"));
        }
        foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.enabled)) {
            // The material suffix shows a tint such as greenTint or greyTint from BuildResources.
            show.AppendLine(image.name + " image: " + (image.sprite?.name ?? "none") + (image.material != null ? " (" + image.material.name + ")" : ""));
        }
        // The grid is listed only while GameController reports that play is possible.
        if (Singleton<GameController>.Instance.CanPlay) {
            // Cells are indexed [row, col] with row 0 at the bottom. They are printed top row
            // first below.
            string[,] cells = new string[Constants.ROW, Constants.COL];
            foreach (BlockController block in Object.FindObjectsOfType<BlockController>()) {
                // Each block writes its own cell, so a later block with the same Row and Col
                // overwrites an earlier one.
                cells[block.Row, block.Col] = Cell(block);
            }
            foreach (GameObject lava in Object.FindObjectsOfType<LavaController>().Select(l => l.gameObject)) {
                Vector3 position = lava.transform.position;
                // Lava has no row or column fields, so its cell comes from its world position. The
                // row is (y − origin y) / block height, rounded, so a lava 2.0 block heights above
                // the origin lands in row 2. Lava overwrites any block text in that cell.
                cells[(int)Math.Round((position.y - Constants.GRID_ORIGIN_POS.y) / Constants.BLOCK_SIZE_Y), (int)Math.Round((position.x - Constants.GRID_ORIGIN_POS.x) / Constants.BLOCK_SIZE_X)] = "LAVA";
            }
            show.AppendLine("Grid (top row first):");
            for (int row = Constants.ROW - 1; row >= 0; row--) {
                // Each cell is padded to 17 characters, an empty cell shows "-", and trailing
                // spaces are trimmed from the row.
                show.AppendLine(string.Join(" ", Enumerable.Range(0, Constants.COL).Select(col => (cells[row, col] ?? "-").PadRight(17))).TrimEnd());
            }
        }
        if (_settingsMenu.activeInHierarchy) {
            // The menu counts as open only when its local y is exactly 0. BuildWelcome starts it
            // at -600, so it begins closed.
            show.AppendLine("Settings menu: " + (_settingsMenu.transform.localPosition.y == 0 ? "open" : "closed"));
        }
        // The tutorial uses activeSelf, so it reads shown even when a parent is inactive.
        show.AppendLine("Tutorial: " + (this["Tutorial"].activeSelf ? "shown" : "hidden"));
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying)) {
            // isPlaying requires a clip, so clip.name is never read from a missing clip here.
            show.AppendLine("Playing: " + source.clip.name + (source.loop ? " (looping)" : "") + (source.mute ? " (muted)" : ""));
        }
        return show.ToString();
    }

    /// <summary>What a cell shows: an enemy's type, or a resource's type and damage sprite.</summary>
    public static string Cell(BlockController block) {
        // The resource renderer is read by reflection through Field, which also finds non-public
        // fields. Its sprite name, such as iron2, shows the damage stage.
        return block.IsEnemy ? block.BlockType.ToString() : block.BlockType + "(" + ((SpriteRenderer)Field(typeof(BlockController), "_ResourceRender").GetValue(block)).sprite.name + ")";
    }

    /// <summary>
    /// GameController is added before the HUD and tutorial exist because the Pause button needs its
    /// method. Its references to them are filled in afterwards with Set.
    /// </summary>
    private void Build() {
        GameObject canvasObject = Go("Canvas", null, true, true);
        // This canvas is handed to CameraShake below.
        Canvas canvas = Add<Canvas>(canvasObject, "renderMode", RenderMode.ScreenSpaceCamera);
        GameObject cameraObject = Go("Main Camera");
        // Half the screen height as orthographic size, with the default screen as pixel size,
        // makes ScreenToWorldPoint map one screen pixel to one world unit. A tap at the screen's
        // centre lands at the camera's position.
        Camera camera = Add<Camera>(cameraObject, "orthographicSize", ApplicationController.DEFAULT_SCREEN_HEIGHT / 2, "pixelWidth", (int)ApplicationController.DEFAULT_SCREEN_WIDTH, "pixelHeight", (int)ApplicationController.DEFAULT_SCREEN_HEIGHT);
        Add<CameraShake>(cameraObject, "canvasGame", canvas);

        Add<ApplicationController>(Go("ApplicationController"));
        GameController gameController = Add<GameController>(Go("GameController"));
        Add<SoundController>(Go("SoundController"));
        Add<LocalizationController>(Go("LocalizationController"));
        Add<PoolObjectController>(Go("PoolObjectController"));
        // The background controller gets four named sprites and an Image on the canvas to show
        // them in.
        Add<BackgroundController>(Go("BackgroundController"), "SpritesBackground", Art("background1", "background2", "background3", "background4"), "_ImageBackground", Add<Image>(Go("Background", canvasObject)));
        BuildResources();
        BuildGrid();
        BuildEffects();

        HudController hud = BuildHud(canvasObject, gameController);
        TutorialController tutorial = BuildTutorial(canvasObject);
        Set(gameController, "_camera", camera, "_hudController", hud, "_tutorialController", tutorial);
        BuildWelcome(canvasObject, gameController);
        BuildGameOver(canvasObject, gameController);
        BuildShop(canvasObject, gameController);
    }

    private void BuildResources() {
        // Art(...)[0] gives one sprite. Stages("pickaxe", 1) gives pickaxe1 to pickaxe4, while
        // Stages("iron", 0) gives iron0 to iron3, and wood has only one sprite. The sound lengths
        // decide how long AudioSource.isPlaying stays true; for example, the 90-second music stops
        // reporting unless it loops.
        Add<ResourcesController>(Go("ResourcesController"),
            "SpriteWoodIcon", Art("woodIcon")[0], "SpriteIronIcon", Art("ironIcon")[0], "SpriteGoldIcon", Art("goldIcon")[0], "SpriteDiamondIcon", Art("diamondIcon")[0],
            "SpriteLife", Art("life")[0], "SpriteLifeUpgrade", Art("lifeUpgrade")[0],
            "MaterialGreenTint", new Material { name = "greenTint" }, "MaterialGreyTint", new Material { name = "greyTint" },
            "SpritesPickUpgrade", Stages("pickaxe", 1), "SpritesShovelUpgrade", Stages("shovel", 1), "SpritesArmorUpgrade", Stages("armor", 1), "SpritesClockUpgrade", Stages("clock", 1),
            "SpritesWoodBlock", Art("wood"), "SpritesIronBlock", Stages("iron", 0), "SpritesGoldBlock", Stages("gold", 0), "SpritesDiamondBlock", Stages("diamond", 0),
            "SpritesCreeper", Art("creeperBack", "creeperFront"), "SpritesGhast", Art("ghastBack", "ghastFront"),
            "AudioMusic", Sound("musicTheme", 90f), "AudioExplosion", Sound("soundExplosion", 1f), "AudioBurn", Sound("soundBurn", 1f),
            "AudioResources", Sound("soundResources", 0.5f), "AudioTimer", Sound("soundTimer", 0.5f), "AudioLose", Sound("soundLose", 2f),
            "AudioHitWood", Sound("soundHitWood", 0.25f), "AudioHitIron", Sound("soundHitIron", 0.25f), "AudioHitGold", Sound("soundHitGold", 0.25f), "AudioHitDiamond", Sound("soundHitDiamond", 0.25f));
    }

    private void BuildGrid() {
        // The block is a template that is never awoken, updated or found. GridController receives
        // it as _BlockPrefab.
        GameObject block = Host.Prefab(Go("Block"));
        // CloneTree copies the tag, so every cloned block carries it.
        block.tag = "Block";
        // A collider one block in size makes the stub's Raycast box test cover exactly one cell.
        Add<BoxCollider2D>(block, "size", new Vector2(Constants.BLOCK_SIZE_X, Constants.BLOCK_SIZE_Y));
        Add<Animator>(block);
        // The three renderers sit on child objects. Cell later reads the one in _ResourceRender.
        Add<BlockController>(block, "_ResourceRender", Add<SpriteRenderer>(Go("Resource", block)), "_EnemyRender", Add<SpriteRenderer>(Go("Enemy", block)), "_EnemyFrontRender", Add<SpriteRenderer>(Go("EnemyFront", block)));
        Add<GridController>(Go("GridController"), "_BlocksContainer", Go("Blocks"), "_BlockPrefab", block);

        GameObject lava = Host.Prefab(Go("LavaBlock"));
        lava.tag = "Lava";
        Add<BoxCollider2D>(lava, "size", new Vector2(Constants.BLOCK_SIZE_X, Constants.BLOCK_SIZE_Y));
        Add<LavaController>(lava);
        // Lava_Fade runs 0.25 seconds and then calls EndLavaAnimation on the lava's scripts.
        Add<Animator>(lava).AddClip("Lava_Fade", 0.25f, "EndLavaAnimation");
        Add<EnvironmentController>(Go("EnvironmentController"), "_LavaContainer", Go("Lava"), "_LavaPrefab", lava);
    }

    private void BuildEffects() {
        // Four inactive break effects. Each one switches its object off 0.5 seconds after being
        // enabled.
        ParticleSystem[] breaks = Enumerable.Range(1, 4).Select(i => Add<ParticleSystem>(Go("Break" + i, null, false), "duration", 0.5f)).ToArray();
        Add<ParticlesController>(Go("ParticlesController"), "_Break", breaks, "_Smoke", Add<ParticleSystem>(Go("Smoke", null, false), "duration", 0.5f));
        var explosions = new List<GameObject>();
        for (int i = 1; i <= 3; i++) {
            GameObject explosion = Go("Explosion" + i, null, false);
            Add<ExplosionController>(explosion);
            // A clip with a null trigger starts when the object is enabled, so each explosion
            // calls EndAnimation 0.5 seconds after activation.
            Add<Animator>(explosion).AddClip(null, 0.5f, "EndAnimation");
            explosions.Add(explosion);
        }
        Add<ExplosionsController>(Go("ExplosionsController"), "_ListExplosions", explosions);
    }

    private HudController BuildHud(GameObject canvas, GameController gameController) {
        GameObject hud = Go("Hud", canvas);
        GameObject timer = Go("Timer", hud);
        // One life slot for each life that the top armor level gives.
        Image[] lives = Enumerable.Range(1, (int)Constants.upgradeArmor[Constants.DEFAULT_MAX_UPGRADE_LEVEL].currentEffect).Select(i => {
            // Each slot gets an Animator, and the life Image sits on a child of the slot.
            GameObject slot = Go("LifeSlot" + i, hud);
            Add<Animator>(slot);
            return Add<Image>(Go("Life" + i, slot));
        }).ToArray();
        Button(hud, "Pause", gameController.OnClickPause);
        // The timer's text and animator share the Timer object.
        return Add<HudController>(hud, "_textTimer", Add<Text>(timer), "_animatorTimer", Add<Animator>(timer), "_imagesLife", lives,
            "_textWoodResources", Text(hud, "HudWood"), "_textIronResources", Text(hud, "HudIron"), "_textGoldResources", Text(hud, "HudGold"), "_textDiamondResources", Text(hud, "HudDiamond"));
    }

    private TutorialController BuildTutorial(GameObject canvas) {
        // The tutorial starts inactive, so Show reports it hidden until something activates it.
        GameObject tutorialObject = Go("Tutorial", canvas, false);
        // The close clip runs 0.5 seconds after its trigger and then calls
        // OnAnimationCloseLastFrame.
        Add<Animator>(tutorialObject).AddClip(TutorialAnimation.close.ToString(), 0.5f, "OnAnimationCloseLastFrame");
        TutorialController tutorial = Add<TutorialController>(tutorialObject);
        Button(tutorialObject, "Close", tutorial.HideTutorial);
        return tutorial;
    }

    private void BuildWelcome(GameObject canvas, GameController gameController) {
        // Screens are UI objects, so they get a RectTransform.
        GameObject screenObject = Go("WelcomeScreen", canvas, true, true);
        GameObject content = Go("WelcomeContent", screenObject);
        Add<Animator>(content);
        // Only the welcome screen is marked _isDefault.
        ScreenWelcomeController screen = Add<ScreenWelcomeController>(screenObject, "_isDefault", true, "_type", ScreenType.welcome, "_content", content, "_gameController", gameController,
            "_textWoodResources", Text(content, "WelcomeWood"), "_textIronResources", Text(content, "WelcomeIron"), "_textGoldResources", Text(content, "WelcomeGold"), "_textDiamondResources", Text(content, "WelcomeDiamond"));
        Button(content, "Play", screen.OnClickPlay);
        Button(content, "Shop", screen.OnClickShop);

        GameObject settingsObject = Go("SettingsController", content);
        // AddComponent is used directly because the buttons need the settings instance before its
        // fields can be set with Set below.
        SettingsController settings = settingsObject.AddComponent<SettingsController>();
        // The settings sprite goes on the Settings button's own object.
        Image settingsImage = Add<Image>(Button(settingsObject, "Settings", settings.OnClickOpen).gameObject, "sprite", Art("settings")[0]);
        _settingsMenu = Go("SettingsMenu", settingsObject);
        _settingsMenu.transform.localPosition = new Vector3(0, -600);
        // The MusicOff image is a child of the Music button, and SoundOff likewise of the Sound
        // button.
        Image musicOff = Add<Image>(Go("MusicOff", Button(_settingsMenu, "Music", settings.OnClickMusic).gameObject), "sprite", Art("musicOff")[0]);
        Image soundOff = Add<Image>(Go("SoundOff", Button(_settingsMenu, "Sound", settings.OnClickSound).gameObject), "sprite", Art("soundOff")[0]);
        Button(_settingsMenu, "Reset", settings.OnClickReset);
        Button(_settingsMenu, "Help", settings.OnClickHelp);
        Set(settings, "_screenWelcomeController", screen, "_buttonsContainer", _settingsMenu, "_imageSettings", settingsImage, "_imageSoundOff", soundOff, "_imageMusicOff", musicOff);
    }

    private void BuildGameOver(GameObject canvas, GameController gameController) {
        GameObject screenObject = Go("GameOverScreen", canvas, true, true);
        GameObject content = Go("GameOverContent", screenObject);
        Add<Animator>(content);
        var fields = new List<object> { "_type", ScreenType.gameOver, "_content", content, "_gameController", gameController };
        // For "Iron", for example, this adds _textIronResources → GameOverHaulIron,
        // _textIronInventory → GameOverStockIron and _ironParticles → IronParticle.
        foreach (string resource in new[] { "Wood", "Iron", "Gold", "Diamond" }) {
            // Each particle starts inactive.
            GameObject particle = Go(resource + "Particle", content, false);
            Add<SpriteRenderer>(particle);
            Add<TrailRenderer>(particle);
            Add<ParticleController>(particle, "screenWidth", (int)ApplicationController.DEFAULT_SCREEN_WIDTH, "screenHeight", (int)ApplicationController.DEFAULT_SCREEN_HEIGHT);
            fields.AddRange(new object[] {
                "_text" + resource + "Resources", Text(content, "GameOverHaul" + resource),
                "_text" + resource + "Inventory", Text(content, "GameOverStock" + resource),
                "_" + resource.ToLower() + "Particles", particle });
        }
        ScreenGameOverController screen = Add<ScreenGameOverController>(screenObject, fields.ToArray());
        Button(content, "Replay", screen.OnClickReplay);
        Button(content, "Shop", screen.OnClickShop);
    }

    private void BuildShop(GameObject canvas, GameController gameController) {
        GameObject screenObject = Go("ShopScreen", canvas, true, true);
        GameObject content = Go("ShopContent", screenObject);
        Add<Animator>(content);
        ScreenShopController screen = Add<ScreenShopController>(screenObject, "_type", ScreenType.shop, "_content", content, "_gameController", gameController,
            "_textWoodResources", Text(content, "ShopWood"), "_textIronResources", Text(content, "ShopIron"), "_textGoldResources", Text(content, "ShopGold"), "_textDiamondResources", Text(content, "ShopDiamond"));
        // The array position is the choice index passed to OnClickUpgrade: Pickaxe 0, Shovel 1,
        // Armor 2, Clock 3.
        string[] tools = { "Pickaxe", "Shovel", "Armor", "Clock" };
        var upgrades = new UpgradeController[tools.Length];
        for (int choice = 0; choice < tools.Length; choice++) {
            upgrades[choice] = BuildUpgrade(content, tools[choice], screen, choice);
        }
        Set(screen, "_upgrades", upgrades);
        Button(content, "Play", screen.OnClickPlay);
    }

    private UpgradeController BuildUpgrade(GameObject shop, string tool, ScreenShopController screen, int choice) {
        GameObject card = Go(tool + "Card", shop);
        // The component is added before its children exist. Its fields are set with Set once they
        // are built.
        UpgradeController upgrade = card.AddComponent<UpgradeController>();
        GameObject icon = Go(tool + "Icon", card);
        Add<IconUpgradeController>(icon, "_UpgradeController", upgrade);
        Animator iconAnimator = Add<Animator>(icon);
        // Icon_Disappear runs 0.25 seconds after its trigger and then calls ChangeIcon on the
        // icon's scripts.
        iconAnimator.AddClip("Icon_Disappear", 0.25f, "ChangeIcon");
        // One inactive star is made per level up to DEFAULT_MAX_UPGRADE_LEVEL.
        GameObject[] stars = Enumerable.Range(1, Constants.DEFAULT_MAX_UPGRADE_LEVEL).Select(i => Go(tool + "Star" + i, card, false)).ToArray();
        foreach (GameObject star in stars) {
            Add<Image>(star, "sprite", Art("star")[0]);
            Add<Animator>(star);
        }
        GameObject upgradable = Go(tool + "Upgradable", card);
        // The max-level panel starts inactive.
        GameObject max = Go(tool + "Max", card, false);
        Add<Text>(max, "text", "Max level");
        // choice is this call's own parameter, so each card's button keeps its own index.
        Button button = Button(upgradable, "Upgrade" + tool, () => screen.OnClickUpgrade(choice));
        Set(upgrade, "_imageIconUpgrade", Add<Image>(icon), "_iconUpgradeAnimator", iconAnimator, "_starsLevel", stars, "_starsLevelAnimator", stars.Select(s => s.GetComponent<Animator>()).ToArray(),
            "_textLevelCurrent", Text(card, tool + "Level"), "_textLevelNext", Text(card, tool + "NextLevel"), "_textUpgradeInfo", Text(card, tool + "Info"), "_textUpgradeNext", Text(card, tool + "Effect"),
            "_buttonUpgrade", button, "_textNextResUp", Text(upgradable, tool + "CostUp"), "_textNextResDown", Text(upgradable, tool + "CostDown"),
            "_imageNextResUp", Add<Image>(Go(tool + "CostUpIcon", upgradable)), "_imageNextResDown", Add<Image>(Go(tool + "CostDownIcon", upgradable)),
            "_panelUpgradable", upgradable, "_panelMaxUpgrade", max);
        Add<Image>(button.gameObject);
        return upgrade;
    }

    private GameObject Go(string name, GameObject parent = null, bool active = true, bool ui = false) {
        // With ui true the object gets a RectTransform instead of a plain Transform.
        var gameObject = new GameObject(name, ui ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
        gameObject.transform.parent = parent?.transform;
        // Inactive objects made before Host.Load are skipped by Load until they are activated.
        gameObject.SetActive(active);
        // Registering happens last, so a name reused later replaces this entry.
        _objects[name] = gameObject;
        return gameObject;
    }

    private Text Text(GameObject parent, string name) => Add<Text>(Go(name, parent));

    private Button Button(GameObject parent, string name, Action onClick) {
        Button button = Add<Button>(Go(name, parent));
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The sprites are blank and carry only a name, which is what Show prints.
    /// </summary>
    private static Sprite[] Art(params string[] names) => names.Select(n => new Sprite { name = n }).ToArray();

    private static Sprite[] Stages(string name, int first) => Art(Enumerable.Range(first, 4).Select(i => name + i).ToArray());

    /// <summary>
    /// The length is what AudioSource.isPlaying measures against.
    /// </summary>
    private static AudioClip Sound(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>Adds a component and sets its serialized fields by name, as Unity's loader does.</summary>
    public static T Add<T>(GameObject gameObject, params object[] fields) where T : Component {
        T component = gameObject.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    /// <summary>Fields given as name, value pairs; a serialized array, list or string left unset is empty, as Unity leaves it.</summary>
    private static void Set(object target, params object[] fields) {
        // fields alternates name, value, so it needs an even count. A value of the wrong type
        // makes SetValue throw.
        for (int i = 0; i < fields.Length; i += 2) {
            // Field searches base types too, so inherited fields resolve by name.
            Field(target.GetType(), (string)fields[i]).SetValue(target, fields[i + 1]);
        }
        // The walk runs from the concrete type up and stops at MonoBehaviour or Component, so the
        // engine's own base fields are left alone.
        for (Type type = target.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType) {
            // Only fields still null that are public or marked SerializeField are filled, so a
            // value just given stays.
            foreach (FieldInfo field in type.GetFields(FIELDS).Where(f => f.GetValue(target) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))))) {
                if (field.FieldType.IsArray) {
                    // Arrays become zero-length arrays of their element type.
                    field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                } else if (field.FieldType == typeof(string) || typeof(IList).IsAssignableFrom(field.FieldType)) {
                    // Strings become "" and lists a new empty instance. Other reference fields,
                    // such as component references, stay null.
                    field.SetValue(target, field.FieldType == typeof(string) ? "" : Activator.CreateInstance(field.FieldType));
                }
            }
        }
    }

    private static FieldInfo Field(Type type, string name) {
        // The first match nearest the concrete type wins. If no level has the field,
        // MissingFieldException names it.
        for (; type != null; type = type.BaseType) {
            FieldInfo field = type.GetField(name, FIELDS);
            if (field != null) {
                return field;
            }
        }
        throw new MissingFieldException(name);
    }
}
