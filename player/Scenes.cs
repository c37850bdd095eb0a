// The scenes, built in code as Unity would load them from the scene files: an object for every
// field the scripts use, the components they look up, templates with the structure the scripts
// walk, and the inspector wiring. Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// These are the scenes whose names are not GameController constants.
    /// </summary>
    public const string MAIN = "MainScene", OPTIONS = "OptionsScene", LEADERBOARD = "LeaderboardScene", DESIGNER = "DesignerScene";

    public static void Register()
    {
        // Each entry is a builder that EngineLoop.Build runs on load. Awake reaches the objects it
        // makes only after the builder returns, so every field is wired first.
        EngineLoop.Scenes[MAIN] = Main;
        EngineLoop.Scenes[GameController.SCENE_INTRO] = Intro;
        EngineLoop.Scenes[GameController.SCENE_PUZZLE_MENU] = Menu;
        EngineLoop.Scenes[GameController.SCENE_GAMEPLAY] = Game;
        EngineLoop.Scenes[GameController.SCENE_BEST_TIMES] = BestTimes;
        // The options and leaderboard screens are just their mediator, with its fields filled and
        // its tweens stopped.
        EngineLoop.Scenes[OPTIONS] = () => StopTweens(Make<OptionsMediator>("Options"));
        EngineLoop.Scenes[LEADERBOARD] = () => StopTweens(Make<LeaderboardMediator>("Leaderboard"));
        EngineLoop.Scenes[DESIGNER] = Designer;
    }

    // Components a script finds beside itself (GetComponent or RequireComponent in the scene).
    static readonly Dictionary<Type, Type[]> Beside = new Dictionary<Type, Type[]>
    {
        { typeof(UIButton), new[] { typeof(UISprite) } },
        { typeof(ModalWindowPanel), new[] { typeof(BoxCollider), typeof(TweenScale) } },
        { typeof(TutorialPanel), new[] { typeof(BoxCollider) } },
        { typeof(AchievementPopupPanel), new[] { typeof(BoxCollider) } },
        { typeof(TimeDisplay), new[] { typeof(UILabel), typeof(UIEventTrigger) } },
        { typeof(BlocksPanel), new[] { typeof(UITable), typeof(TweenAlpha) } },
        { typeof(NumPadPanel), new[] { typeof(UITable) } },
        { typeof(Background), new[] { typeof(UI2DSprite) } },
        { typeof(BannerADComponent), new[] { typeof(UI2DSprite) } },
        { typeof(CustomToggleButton), new[] { typeof(UIButton), typeof(UIToggle), typeof(UIEventTrigger), typeof(UISprite), typeof(AnimAlphaScale) } },
        { typeof(CustomScrollBar), new[] { typeof(UIScrollBar), typeof(UIEventTrigger) } },
        { typeof(DifficultyDropdown), new[] { typeof(UIPopupList) } },
        { typeof(VersionBuildLabel), new[] { typeof(UILabel) } },
        { typeof(DateDisplay), new[] { typeof(UILabel) } },
        { typeof(SelectSudokuButton), new[] { typeof(UIButton) } },
        { typeof(AudioSystemControl), new[] { typeof(AudioSource) } },
        { typeof(BackgroundMusicControl), new[] { typeof(AudioSource) } },
        { typeof(BaseMediator), new[] { typeof(OrientationManager) } },
    };

    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        return (T)Make(typeof(T), name, parent);
    }

    static Component Make(Type type, string name, Transform parent)
    {
        // AddComponent first adds whatever the type's RequireComponent attributes ask for. The
        // loop then walks the type and its base types, adding each Beside companion that is not
        // there yet. Because BaseMediator is a key, every mediator derived from it also gets an
        // OrientationManager.
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        var c = go.AddComponent(type);
        for (var t = type; t != null; t = t.BaseType)
            if (Beside.TryGetValue(t, out var extra))
                foreach (var e in extra) if (go.GetComponent(e) == null) go.AddComponent(e);
        // The sound toggles get their click handlers by method name, as the inspector would wire
        // them.
        if (c is SoundToggleButton s) s.onClick.Add(new EventDelegate(s, "OnSoundToggle"));
        if (c is BGMusicToggleButton b) b.onClick.Add(new EventDelegate(b, "OnBGMusicToggle"));
        // These references point at companions added just above. Fill runs afterwards and only
        // fills null fields, so it leaves them alone.
        if (c is CustomToggleButton ct)
        {
            ct.MainButton = go.GetComponent<UIButton>();
            ct.ToggleButton = go.GetComponent<UIToggle>();
            ct._EventTrigger = go.GetComponent<UIEventTrigger>();
        }
        Fill(c);
        return c;
    }

    /// <summary>Gives each unset serialized field an object of its type, as the scene would.</summary>
    static void Fill(Component c)
    {
        // Walks from the concrete type up to, but not including, Component, so only script and
        // intermediate base fields are filled.
        for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields Unity would serialize and that are still null get filled: public or
                // [SerializeField], and not static or [NonSerialized]. A value-type field reads
                // back as a non-null boxed value, so it is skipped.
                if (f.IsStatic || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.GetValue(c) != null) continue;
                var ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(c, string.Empty);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                else if (ft == typeof(GameObject)) f.SetValue(c, Child(f.Name, c.transform));
                else if (typeof(Component).IsAssignableFrom(ft)) f.SetValue(c, Make(ft == typeof(UIWidget) ? typeof(UISprite) : ft, f.Name, c.transform));
                else if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
                {
                    // Any other UnityEngine.Object field gets a bare instance named after the
                    // field; these are the blank placeholder art.
                    var art = (UnityEngine.Object)Activator.CreateInstance(ft);
                    art.name = f.Name;
                    f.SetValue(c, art);
                }
            }
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    static void Add<T>(params Component[] on) where T : Component
    {
        // Adds components the scripts look up that Beside does not cover, one per listed object.
        foreach (var c in on) c.gameObject.AddComponent<T>();
    }

    /// <summary>Tweens wait for the scripts to play them, as in the scene files.</summary>
    static void StopTweens(Component root)
    {
        // Inactive children are included, so tweens under hidden panels are stopped as well.
        foreach (var t in root.GetComponentsInChildren<UITweener>(true)) t.enabled = false;
    }

    static void Main()
    {
        var gc = Make<GameController>("GameController");
        // Tagged so that FindGameObjectWithTag finds it. GameController's Awake keeps this root
        // across scene loads, and with it every child made below.
        gc.tag = "GameController";
        gc.gameObject.AddComponent<FacebookManager>();
        Make<GameModel>("GameModel", gc.transform);
        Make<AdManager>("AdManager", gc.transform).tag = "AdManager";
        Make<PurchaseManager>("PurchaseManager", gc.transform).tag = "PurchaseManager";
        Make<AudioSystemControl>("AudioSystem", gc.transform);
        Make<BackgroundMusicControl>("BackgroundMusic", gc.transform).GetComponent<AudioSource>().volume = 0;
        Make<PN.DeviceChange>("DeviceChange", gc.transform);
        // As a prefab, the panel and the toggles made under it stay inactive and run no scripts.
        var sound = EngineLoop.MakePrefab(Make<ModalWindowPanel>("SoundSettingsPanel", gc.transform));
        Make<BGMusicToggleButton>("BGMusicToggle", sound.transform);
        Make<SoundToggleButton>("SoundToggle", sound.transform);
        gc.SoundSettingsPanel = sound;
        gc.ExitAppWindowPanel = EngineLoop.MakePrefab(Make<ModalWindowPanel>("ExitAppWindowPanel", gc.transform));
        StopTweens(gc);
    }

    static void Intro()
    {
        var m = Make<IntroScreenMediator>("IntroScreen");
        m.PlayAsGuestButton.gameObject.AddComponent<UILabel>();
        Add<AnimAlphaScale>(m.FBLoginButton, m.PlayAsGuestButton);
        StopTweens(m);
    }

    static void Menu()
    {
        var m = Make<HomeMenuMediator>("PuzzleMenu");
        var d = m.DifficultyPanel;
        // Build wakes only active objects, so the difficulty panel's scripts get Awake only when
        // the menu activates it.
        d.gameObject.SetActive(false);
        Add<AnimAlphaScale>(m.GameBlockPortrait, m.ScoresButton, m.MoreGamesButton, m.PlayNowButton, m.FBLoginButton,
            d.BorderBackground, d.TitleLabel, d.ExitButton, d.Button_01, d.Button_02, d.Button_03, d.Button_04, d.Button_05);
        var settings = Make<UIButton>("SoundSettingsButton", m.transform);
        // The settings button is wired by method name to the mediator, as in the inspector.
        settings.onClick.Add(new EventDelegate(m, "OnOpenCloseSoundManager"));
        StopTweens(m);
    }

    static void Game()
    {
        var m = Make<GameMediator>("Game");
        m.gameObject.AddComponent<GameDataManager>();
        Add<AnimAlphaScale>(m.RandomSolveButton, m.EraserButton, m.CandidateButton, m.HideAdButton);
        Add<UIToggle>(m.EraserButton, m.CandidateButton);
        Make<UISprite>("DownSprite", m.EraserButton.transform);
        Add<UIEventTrigger>(m.HelpButton, m.TutorialWindowPanel.HighlightIMG, m.TutorialWindowPanel.NumpadIMG);

        m.TimerHiddenButton.gameObject.SetActive(false);
        m.AchievementPopupPanel.gameObject.SetActive(false);

        // Its pop-in script is off in the scene, so the eraser keeps its sprites for the first layout.
        m.EraserButton.GetComponent<AnimAlphaScale>().enabled = false;

        // Templates go under a separate child and are marked as prefabs, so the tables that lay
        // out blocks, boxes and keys never include them, and only their clones run.
        var templates = Child("Templates", m.transform);
        var box = Template(m.BlocksPanel.boxTemplate, templates);
        box.gameObject.AddComponent<UISprite>();
        box.gameObject.AddComponent<UIEventTrigger>();
        // boxCandidates is private, so it is read by reflection. It holds the UITable that Fill
        // made for the template.
        var candidates = (UITable)typeof(Box).GetField("boxCandidates", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        // Nine candidate cells, c1 to c9, one per digit.
        for (int i = 1; i <= GameDataManager.NUM_GAME_COLS; i++) Candidate("c" + i, candidates.transform);
        Template(m.BlocksPanel.blockTemplate, templates).gameObject.AddComponent<UITable>();

        var button = Template(m.NumPadPanel.numPadButton, templates);
        Make<UILabel>("Label", button.transform);
        // Toggles sharing a non-zero group behave as radio buttons in NGUI, so only one key is
        // selected at a time.
        button.gameObject.AddComponent<UIToggle>().group = 1;
        button.gameObject.AddComponent<UIEventTrigger>();
        button.gameObject.AddComponent<BoxCollider>();
        button.gameObject.layer = LayerMask.Names.IndexOf("Interact");
        // Moving the camera out leaves the pad's children as only its keys, which is how
        // Player.Describe reads them.
        m.NumPadPanel.uiRootCam.transform.SetParent(m.transform);

        // As a prefab, the popup item stays hidden and runs nothing; only copies made from it are
        // live.
        m.AchievementPopupPanel.AchievementPopupItem = EngineLoop.MakePrefab(m.AchievementPopupPanel.AchievementPopupItem);
        StopTweens(m);
    }

    /// <summary>A template the scripts clone, kept out of the tables they lay out.</summary>
    static T Template<T>(T c, GameObject holder) where T : Component
    {
        // The template is reparented before it is marked as a prefab and returned.
        c.transform.SetParent(holder.transform);
        return EngineLoop.MakePrefab(c);
    }

    /// <summary>A candidate cell of a box's candidate table: a label and a highlight sprite.</summary>
    static void Candidate(string name, Transform table)
    {
        // The Box is added directly rather than through Make, so Fill never runs for it, and its
        // private label and sprite fields are set here by reflection.
        var box = Child(name, table).AddComponent<Box>();
        var f = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(Box).GetField("boxLabel", f).SetValue(box, Make<UILabel>("boxLabel", box.transform));
        typeof(Box).GetField("boxSprite", f).SetValue(box, Make<UISprite>("boxSprite", box.transform));
    }

    static void BestTimes()
    {
        var m = Make<BestTimesMediator>("BestTimes");
        m.ScoresListTemplate = EngineLoop.MakePrefab(m.ScoresListTemplate);
        // Hiding Image_01 on the template means each copy made from it starts with that image
        // hidden.
        m.ScoresListTemplate.Image_01.gameObject.SetActive(false);
        m.AchieveListTemplate = EngineLoop.MakePrefab(m.AchieveListTemplate);
        Add<AnimAlphaScale>(m.AchieveListTemplate, m.ScoresBackground);
        StopTweens(m);
    }

    static void Designer()
    {
        // Each designer script sits on its own child of a plain root, with the companions and
        // filled fields Make gives it.
        var root = Child("Designer", null);
        foreach (var t in new[] { typeof(DesignerSceneScript), typeof(VersionBuildLabel), typeof(DateDisplay), typeof(DifficultyDropdown),
            typeof(SelectSudokuButton), typeof(CustomScrollBar), typeof(BannerADComponent) })
            Make(t, t.Name, root.transform);
    }
}
