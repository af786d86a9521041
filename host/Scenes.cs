/*
 * Registers the loading scene as index 0 and the game scene as index 1. BuildGame creates the
 * camera, managers, sound, ads, effects, the controller with generated theme colors and the canvas
 * popups. It then runs the part builders in a fixed order, because later ones find objects earlier
 * ones made. Fill then links or creates whatever reference is still empty, and the maps are built
 * last.
 */
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The two scenes of the game, built in code as the engine would load them.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// A JSON array of six strings, assigned to both the controller's json and json_daily fields.
    /// </summary>
    public const string PassedPlayersJson = "[\"4892/5923\",\"3120/5011\",\"2500/4800\",\"2011/4500\",\"1800/4300\",\"1500/4000\"]";
    /// <summary>
    /// A JSON array of nine strings, given to the controller as its default unlocked levels.
    /// </summary>
    public const string UnlockJson = "[\"181\",\"209\",\"237\",\"265\",\"293\",\"321\",\"349\",\"377\",\"405\"]";

    public static void Register()
    {
        // Index 0 matches Program's LoadScene(0), so the loading scene is the one built at
        // startup.
        SceneManager.RegisterScene(0, "Loading", BuildLoading);
        SceneManager.RegisterScene(1, "Game", BuildGame);
    }

    static void BuildLoading()
    {
        Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        GameLoader loader = Make<GameLoader>("GameLoader");
        loader.momo = Make<SkeletonGraphic>("Momo", loader.transform);
        Set(loader, "obj", Obj("Background", loader.transform, false));
        Set(loader, "ani", loader.gameObject.AddComponent<Animator>());
        Set(loader, "text", Make<Text>("LoadingText", loader.transform));
    }

    static void BuildGame()
    {
        Camera camera = Obj("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<CameraShake>();
        Transform managers = Obj("Managers").transform;
        foreach (Type type in new[] { typeof(LeaderBoardManager), typeof(BackButton), typeof(MasterControl), typeof(Purchaser), typeof(FireBaseManager), typeof(FirebaseDatabaseController),
            typeof(FacebookManager), typeof(FacebookPanel), typeof(HintManager), typeof(ThemeManager), typeof(DataLoader), typeof(DailyChallengeManager),
            typeof(HandPointer), typeof(Flash), typeof(LocalNotificationManager), typeof(NativeAdsManager),
            typeof(CloudSavingController), typeof(SaleManagement), typeof(LanguageManager) })
        {
            // Each manager sits on its own object named after its type. Later lookups such as
            // managers.Find("MasterControl") depend on those names.
            Obj(type.Name, managers).AddComponent(type);
        }
        SoundManager sound = Make<SoundManager>("SoundManager", managers);
        SoundPrefab clips = ScriptableObject.CreateInstance<SoundPrefab>();
        // One sound per SFX value, each with a blank clip named after that value.
        clips.clips = Enum.GetValues(typeof(SFX)).Cast<SFX>().Select(s => new Sound { name = s, clip = new AudioClip { name = s.ToString() } }).ToList();
        Set(sound, "soundPrefab", clips);
        Set(sound, "musicSource", sound.gameObject.AddComponent<AudioSource>());
        Set(sound, "sfxSource", sound.gameObject.AddComponent<AudioSource>());
        MasterAdsController ads = Make<MasterAdsController>("MasterAdsController", managers);
        Make<IronSourceAdManager>("IronSourceAdManager", ads.transform);
        Make<AdsManager>("AdsManager", ads.transform);
        EffectManager effects = Make<EffectManager>("EffectManager", managers);
        // The order must follow EffectType, because EffectManager indexes these prefabs by the
        // enum's value. The Firework entry therefore sits at ExplodeFirework's position.
        Set(effects, "prefabs", new EffectAbstract[]
        {
            Effect<ExplodeFX>("Explode", effects.transform), Effect<ParticleFireWorkEffect>("Firework", effects.transform),
            Effect<StarPopUpEffect>("StarPopUp", effects.transform), Effect<ExplodeParticleFX>("TNT", effects.transform),
            Effect<ParticleFireWorkEffect>("Smoke", effects.transform)
        });

        Controller controller = Make<Controller>("Controller");
        // All three arrays have 41 entries. Themes, medals and backgrounds use Shade offset by 0,
        // 7 and 3, so theme 1's material is Shade(0), which is opaque black.
        controller.themeMaterials = Enumerable.Range(0, 41).Select(i => new Material { name = "Theme " + (i + 1), color = Shade(i) }).ToArray();
        controller.themeMedalColors = Enumerable.Range(0, 41).Select(i => Shade(i + 7)).ToArray();
        controller.backGroundColors = Enumerable.Range(0, 41).Select(i => Shade(i + 3)).ToArray();
        controller.json = controller.json_daily = PassedPlayersJson;
        controller.defaultUnlockedLevelsJson = UnlockJson;
        Transform canvas = Obj("Canvas", null, true, typeof(RectTransform)).transform;
        controller.messagePanel = Popup<MessagePanel>("MessagePanel", canvas);
        controller.premiumPanel = Popup<PremiumPanel>("PremiumPanel", canvas);
        controller.cloudSavingPanel = Popup<CloudSavingPanel>("CloudSavingPanel", canvas);
        controller.presentBox = Popup<PresentBox>("PresentBox", canvas);
        controller.presentBoxMenu = Popup<PresentBox>("PresentBoxMenu", canvas);
        foreach (Type popup in new[] { typeof(ResultPanel), typeof(HintPanel), typeof(HintPanel_Stuck), typeof(SkipPanel), typeof(Settings), typeof(Rate),
            typeof(Exit), typeof(ConfirmPanel), typeof(upgradePanel), typeof(EventSelectionPanel), typeof(ConnectionCheckUI) })
        {
            GameObject go = Obj(popup.Name, canvas, false);
            go.AddComponent(popup);
            go.AddComponent<Animator>().AddEvent("Close", "Deactive", 0.25f);
        }
        controller.menuController = BuildMenu(canvas);
        controller.gameController = BuildGameplay();
        BuildRemoteParts(managers, canvas, controller.menuController);
        BuildTools(canvas, managers, controller.menuController, controller.gameController);
        BuildModes(managers, canvas, controller);
        BuildCloud(canvas, managers, controller);
        BuildPopups(canvas, managers);
        BuildHints(canvas, managers, controller.gameController.ui);
        // Fill runs after all explicit wiring, so it only touches what the builders left empty.
        // The gameplay object is passed separately because it is a root of its own, outside the
        // canvas.
        Fill(camera.gameObject, managers.gameObject, controller.gameObject, canvas.gameObject, controller.gameController.gameObject);
        // Maps are built after Fill, from the holders that BuildGameplay stored on the level
        // generator.
        BuildMaps(Get<Transform[]>(controller.gameController.levelGenerator, "mapHolders"));
    }

    static T Effect<T>(string name, Transform parent) where T : EffectAbstract
    {
        // Effects start inactive with a particle system and serve as the templates that
        // EffectManager clones.
        T effect = Make<T>(name, parent, false);
        effect.gameObject.AddComponent<ParticleSystem>();
        return effect;
    }

    public static Color Shade(int i)
    {
        // Each channel is (i × k mod 100) / 100, with k = 37, 59 and 83 and full alpha. Shade(1),
        // for example, is (0.37, 0.59, 0.83, 1).
        return new Color((i * 37 % 100) / 100f, (i * 59 % 100) / 100f, (i * 83 % 100) / 100f, 1f);
    }
}
