// The scenes, built in code as the engine would load them from scene files: the project's
// components with blank sprites, labels, buttons wired to their handlers, and tweens.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds every scene's objects in code. Register maps each scene name to its builder, and loading
/// a scene by that name runs the builder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Has to run before Application.LoadLevel asks for any of these names, which is why
    /// Program.Main calls it first. AudioScene holds only a Persist component on an object named
    /// MasterAudio.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Preloader", Preloader);
        Engine.RegisterScene("AudioScene", () => Add<Persist>("MasterAudio"));
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Game", Game);
    }

    /// <summary>
    /// The parent is attached before the active flag is set. Passing active false leaves the object
    /// built but hidden, as the ocean intro's start button, the spawner and the ghost are.
    /// </summary>
    static GameObject Obj(string name, Component parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the new component rather than the object, so that builders can chain With, Tweened
    /// or field assignments onto it.
    /// </summary>
    static T Add<T>(string name, Component parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Get-or-add: returns the component of type T already on the same object if GetComponent finds
    /// one, and otherwise adds one. Calling it twice therefore yields the same instance, never a
    /// second component.
    /// </summary>
    static T With<T>(this Component c) where T : Component, new() => c.gameObject.GetComponent<T>() ?? c.gameObject.AddComponent<T>();

    /// <summary>
    /// Adds an alpha and a position tween to the component's object. It sets the position tween's
    /// end point to the object's local position at build time, then returns the same component so
    /// the call can end a chain.
    /// </summary>
    static T Tweened<T>(this T c) where T : Component
    {
        c.With<TweenAlpha>();
        c.With<TweenPosition>().to = c.transform.localPosition;
        return c;
    }

    static UILabel Label(string name, Component parent, string text = "")
    {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The active flag is passed straight through to Obj, so a sprite can be built hidden.
    /// </summary>
    static UISprite Sprite(string name, Component parent, string spriteName, bool active = true)
    {
        UISprite sprite = Add<UISprite>(name, parent, active);
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// The sprite name is the object name itself, so "ShareButton" draws the sprite "ShareButton".
    /// The handler is appended to onClick; Program.Click sends OnClick only while isEnabled is
    /// true.
    /// </summary>
    static UIButton Button(string name, Component parent, EventDelegate.Callback onClick, bool active = true)
    {
        UIButton button = Sprite(name, parent, name, active).With<UIButton>();
        EventDelegate.Add(button.onClick, onClick);
        return button;
    }

    static tk2dSprite Sprite2D(string name, Component parent, string spriteName, bool active = true)
    {
        tk2dSprite sprite = Add<tk2dSprite>(name, parent, active);
        sprite.SetSprite(spriteName);
        return sprite;
    }

    /// <summary>
    /// The three managers are created before the Preloader object. FacebookManager's Awake keeps
    /// its first instance across scene loads and destroys any later copy.
    /// </summary>
    static void Preloader()
    {
        Add<RawForTheOceans>("RawForTheOceans");
        Add<PlayFabManager>("PlayFabManager");
        Add<FacebookManager>("FacebookManager");
        Preloader preloader = Add<Preloader>("Preloader");
        preloader.loaderBar = Sprite("LoaderBar", preloader, "loader-bar");
        // The loader bar starts with zero height.
        preloader.loaderBar.height = 0;
        // Squish is added to the octopus sprite, and the Preloader keeps a reference to the whole
        // GameObject rather than the sprite.
        preloader.octopus = Sprite2D("PreloaderOctopus", preloader, "octopus").With<Squish>().gameObject;
        preloader.bg = Sprite2D("PreloaderBackground", preloader, "preloader-bg");
    }

    /// <summary>
    /// Five titles, one per ocean. They pair by index with OceanFacts and with the icons
    /// badge-ocean-1 to badge-ocean-5.
    /// </summary>
    static readonly string[] OceanTitles = { "NORTH PACIFIC", "SOUTH PACIFIC", "NORTH ATLANTIC", "SOUTH ATLANTIC", "INDIAN OCEAN" };
    static readonly string[] OceanFacts =
    {
        "The North Pacific gyre holds the largest patch of floating plastic.",
        "Plastic reaches even the remotest islands of the South Pacific.",
        "Plastic bottles can drift across the North Atlantic for years.",
        "Currents gather plastic into the South Atlantic gyre.",
        "Rivers carry plastic into the Indian Ocean every day."
    };
    /// <summary>
    /// Six messages against five oceans; the last one is for having swum through all five.
    /// </summary>
    static readonly string[] OceanMessages =
    {
        "You cleaned up part of the North Pacific. Keep going!",
        "You made it to the South Pacific. Every bottle counts!",
        "You reached the North Atlantic. The oceans thank you!",
        "You reached the South Atlantic. Almost around the world!",
        "You reached the Indian Ocean. One ocean to go!",
        "You swam through all five oceans. Raw for the oceans!"
    };

    static void MainMenu()
    {
        MenuSystem menu = Add<MenuSystem>("MenuSystem");
        // Fake friends are on only when the variable is exactly "1".
        menu.isFakeFriends = System.Environment.GetEnvironmentVariable("FAKE_FRIENDS") == "1";
        menu.oceanTitles = OceanTitles;
        menu.oceanFacts = OceanFacts;
        // Range(1, 5) yields 1 through 5, giving "badge-ocean-1" to "badge-ocean-5".
        menu.oceanIcons = Enumerable.Range(1, 5).Select(i => "badge-ocean-" + i).ToArray();
        menu.oceanMessages = OceanMessages;
        menu.friendListItems = new List<FriendListItem>();

        menu.menuCamera = Add<Camera>("MenuCamera", menu);
        menu.menuCamera.With<SortOrthographic>();
        // The UI camera is a child of the menu camera, not of the menu itself.
        menu.uiCamera = Add<UICamera>("UICamera", menu.menuCamera);
        menu.skipMenu = Add<SkipMenu>("SkipMenu", menu);
        menu.loginMessage = Label("LoginMessage", menu);
        menu.connectingMessage = Label("ConnectingMessage", menu, "CONNECTING...").gameObject;

        MainMenu main = menu.mainMenu = Add<MainMenu>("MainMenu", menu);
        main.singlePlayerButton = Button("SinglePlayerButton", main, menu.LaunchSinglePlayer).Tweened();
        main.facebookButton = Button("FacebookButton", main, menu.ConnectToFacebook).Tweened();
        main.alsatorButton = Button("AlsatorButton", main, menu.PlayAlsator).Tweened();
        main.rawButton = Button("HowRawWorksButton", main, menu.ShowHowRawWorks).Tweened();
        // This loop depends on the Tweened calls above, which added the TweenAlpha whose
        // onFinished list gets ResetAlpha.DoReset. Without them GetComponent would return no
        // tween.
        foreach (UIButton button in new[] { main.singlePlayerButton, main.facebookButton, main.alsatorButton, main.rawButton })
            EventDelegate.Add(button.GetComponent<TweenAlpha>().onFinished, button.With<ResetAlpha>().DoReset);

        menu.howRawWorks = Add<HowRawWorks>("HowRawWorks", menu);
        // The How RAW Works text and its two buttons are kept in no field. They are reached only
        // through the panel's children or by name.
        Label("HowRawWorksText", menu.howRawWorks, "RAW turns plastic taken from the oceans into denim.");
        Button("FindOutMoreButton", menu.howRawWorks, menu.FindOutMore);
        Button("HowRawWorksBackButton", menu.howRawWorks, menu.HideHowRawWorks);

        menu.playAFriendMenu = Add<PlayAFriendMenu>("PlayAFriendMenu", menu);
        menu.playAFriendMenu.scrollView = Add<UIScrollView>("FriendList", menu.playAFriendMenu);
        Button("FriendListBackButton", menu.playAFriendMenu, menu.HidePlayAFriend);
        // The row prefab's two labels are attached to whatever MakePrefab returns. Program.Click
        // matches friend rows by nameLabel.text.
        FriendListItem row = menu.friendListItemPrefab = Engine.MakePrefab(Add<FriendListItem>("FriendRow"));
        row.nameLabel = Label("FriendName", row);
        row.scoreLabel = Label("FriendScore", row);

        menu.errorMessage = Add<ErrorMessage>("ErrorMessage", menu);
        menu.errorMessage.errorLabel = Label("ErrorLabel", menu.errorMessage);
        Button("ErrorButton", menu.errorMessage, menu.HideError);

        GameOver over = menu.gameOver = Add<GameOver>("GameOver", menu);
        over.title = Label("GameOverTitle", over, "GAME OVER").Tweened();
        over.scoreDisplay = Label("GameOverScore", over).Tweened();
        over.message = Label("GameOverMessage", over).Tweened();
        // The badge holder is a plain object with no component of its own, so it is built with
        // Obj. It scales up from zero.
        over.badgeContainer = Obj("Badges", over);
        over.badgeContainer.AddComponent<TweenScale>().from = Vector3.zero;
        // Five badge sprites, Badge1 to Badge5, share the holder as parent. Each gets a SquishIn.
        over.badges = Enumerable.Range(1, 5).Select(i => Sprite("Badge" + i, over.badgeContainer.transform, "badge-ocean-" + i)).ToArray();
        foreach (UISprite badge in over.badges) badge.With<SquishIn>();
        over.shareButton = Button("ShareButton", over, menu.ShareImage).Tweened();
        over.replayButton = Button("ReplayButton", over, menu.PlayAgain).Tweened();
        over.mainMenuButton = Button("GameOverMainMenuButton", over, menu.BackToMainMenu).Tweened();
        menu.scoredPosted = Add<ScorePosted>("ScorePosted", menu);
        Label("ScorePostedText", menu.scoredPosted, "YOUR SCORE WAS POSTED");
        Button("ScorePostedButton", menu.scoredPosted, menu.ShowScorePosted);

        menu.persistantMenu = Add<PersistantMenu>("PersistantMenu", menu);
        menu.persistantMenu.pauseButton = Button("PauseButton", menu.persistantMenu, menu.PauseGame);
        // Built by hand instead of with Button: the click handler lives on MuteButton, and the
        // sprite name differs from the object name.
        MuteButton mute = Sprite("MuteButton", menu.persistantMenu, "20-SCREEN-IN-GAME_volume-Button").With<MuteButton>();
        EventDelegate.Add(mute.With<UIButton>().onClick, mute.ToggleMute);
        menu.pauseMenu = Add<PauseMenu>("PauseMenu", menu);
        // Resume is wired to the same PauseGame handler as the pause button.
        Button("ResumeButton", menu.pauseMenu, menu.PauseGame);
        Button("RestartButton", menu.pauseMenu, menu.RestartGame);
        Button("PauseMainMenuButton", menu.pauseMenu, menu.BackToMainMenu);

        OceanIntro intro = menu.oceanIntro = Add<OceanIntro>("OceanIntro", menu);
        intro.bg = Sprite("OceanIntroBackground", intro, "intro-bg");
        intro.map = Sprite("OceanIntroMap", intro, "world-map");
        intro.map.With<TweenAlpha>();
        intro.oceans = Enumerable.Range(1, 5).Select(i => Sprite("OceanIntroOcean" + i, intro, "map-ocean-" + i)).ToArray();
        intro.title = Label("OceanTitle", intro).Tweened();
        intro.factoid = Label("OceanFact", intro).Tweened();
        // The badge starts with an empty sprite name, so PrintScreen shows no sprite for it.
        intro.badge = Sprite("OceanBadge", intro, "").Tweened();
        // The start button is built inactive.
        intro.startButton = Button("OceanStartButton", intro, menu.HideOceanIntro, false).Tweened();

        TutorialQuote quote = menu.tutorialQuote = Add<TutorialQuote>("TutorialQuote", menu);
        quote.bg = Sprite("QuoteBackground", quote, "quote-bg");
        quote.map = Sprite("QuoteMap", quote, "world-map");
        quote.map.With<TweenAlpha>();
        quote.quote = Label("Quote", quote, "\"The oceans need you. Every bottle you pick up counts.\"").Tweened();
        quote.name = Label("QuoteName", quote, "ALSATOR").Tweened();
        quote.who = Label("QuoteWho", quote, "RAW FOR THE OCEANS").Tweened();
        // This start button is also built inactive.
        quote.startButton = Button("QuoteStartButton", quote, menu.HideTutorialQuote, false).Tweened();
        menu.tutorialMoveInstruction = Add<TutorialMoveInstruction>("TutorialMoveInstruction", menu);
        menu.tutorialMoveInstruction.instruction = Label("MoveInstruction", menu.tutorialMoveInstruction, "PRESS LEFT AND RIGHT TO SWIM").Tweened();
        menu.tutorialCollectInstruction = Add<TutorialCollectInstruction>("TutorialCollectInstruction", menu);
        menu.tutorialCollectInstruction.instruction = Label("CollectInstruction", menu.tutorialCollectInstruction, "COLLECT THE BOTTLES").Tweened();
        menu.tutorialAvoidInstruction = Add<TutorialAvoidInstruction>("TutorialAvoidInstruction", menu);
        menu.tutorialAvoidInstruction.instruction = Label("AvoidInstruction", menu.tutorialAvoidInstruction, "AVOID THE CREATURES").Tweened();

        menu.bubbleBlower = Add<SpriteBubbleBlower>("BubbleBlower", menu);
        menu.bubbleBlower.menu = Obj("MenuBubbles", menu.bubbleBlower);
        // The bubble prefab has no parent. The MenuBubbles object above is kept in the blower's
        // menu field.
        menu.bubbleBlower.bubblePrefab = Engine.MakePrefab(Sprite2D("MenuBubble", null, "bubble").With<MenuSpriteBubble>());
    }

    // Each ocean's segments: bottles (B) and enemies (E) at x, y within the segment.
    static readonly (char kind, float x, float y)[][] Segments =
    {
        new[] { ('B', 0f, 0f), ('B', 0f, 1.5f), ('B', 0f, 3f), ('B', 2.5f, 0f), ('B', 2.5f, 1.5f), ('B', 2.5f, 3f) },
        new[] { ('E', 0f, 2f), ('E', 0f, 4.5f), ('B', 2.5f, 0f), ('B', 2.5f, 2f), ('B', -2.5f, 2f) },
        new[] { ('E', -2.5f, 1f), ('B', 0f, 3f), ('B', 2.5f, 3f) }
    };

    /// <summary>
    /// Game.Awake copies player.baseY into startY, so the player and its baseY of -8 must be wired
    /// before that Awake runs. That value is where StartOcean puts both octopuses back each ocean.
    /// </summary>
    static void Game()
    {
        Game game = Add<Game>("Game");
        game.gameCamera = Add<Camera>("GameCamera", game);
        game.gameCamera.With<SortOrthographic>();
        game.gameCamera.With<GameNGUICamera>();
        SpeckMaker specks = Add<SpeckMaker>("SpeckMaker", Obj("Background", game).transform);
        specks.speckPrefab = Engine.MakePrefab(Sprite2D("Speck", null, "speck"));
        specks.speckNames = new[] { "speck-1", "speck-2", "speck-3" };

        // The spawner is created inactive and its oceans list is filled afterward. Spawner.Awake
        // indexes oceans[oceanNum], which is null until the next line.
        Spawner spawner = game.spawner = Add<Spawner>("Spawner", game, false);
        spawner.oceans = new List<Ocean>();
        // Five oceans with three segments each, all from the same Segments table. With
        // segmentDuration 3, the spawner brings the first segment in at once and the next one
        // every 3 seconds.
        for (int i = 1; i <= 5; i++)
        {
            Ocean ocean = Add<Ocean>("Ocean" + i, spawner);
            ocean.segmentDuration = 3f;
            // The name pairs the ocean with the table row. Ocean 3's second row becomes
            // "Segment3-2": enemies at (0, 2) and (0, 4.5), bottles at (2.5, 0), (2.5, 2) and
            // (-2.5, 2).
            ocean.segments = Segments.Select((items, j) =>
            {
                LevelSegment segment = Engine.MakePrefab(Add<LevelSegment>("Segment" + i + "-" + (j + 1)));
                foreach ((char kind, float x, float y) in items)
                {
                    // Any kind other than 'B' becomes a jellyfish enemy. Bottles get a 0.6 by 0.6
                    // collider, enemies 1 by 1.
                    Component item = kind == 'B' ? Sprite2D("Bottle", segment, "bottle").With<Bottle>() : Sprite2D("Enemy", segment, "jellyfish").With<Enemy>();
                    item.tag = kind == 'B' ? "Bottle" : "Enemy";
                    item.transform.localPosition = new Vector3(x, y, 0f);
                    item.With<Collider2D>().size = kind == 'B' ? new Vector2(0.6f, 0.6f) : new Vector2(1f, 1f);
                }
                return segment;
            }).ToList();
            spawner.oceans.Add(ocean);
        }

        PlayerOctopus player = game.player = Sprite2D("PlayerOctopus", game, "octopus").With<PlayerOctopus>();
        player.With<tk2dSpriteAnimator>();
        player.With<Collider2D>();
        player.game = game;
        player.movementSpeed = 6f;
        player.minX = -3f;
        player.maxX = 3f;
        player.lives = 3;
        player.targetY = -3f;
        player.baseY = -8f;
        // The start height equals baseY, -8. Three lives match the three life icons of the user
        // interface.
        player.transform.position = new Vector3(0f, -8f, 0f);
        player.bubblePrefab = Engine.MakePrefab(Sprite2D("Bubble", null, "bubble").With<Bubble>());
        player.pointsBonusPrefab = Bonus("PointsBonus", "plus-10");
        player.timesTenBonusPrefab = Bonus("TimesTenBonus", "times-10");

        // The ghost is built inactive with the same lives and heights as the player, but no
        // movement speed or x range is set.
        GhostOctopus ghost = game.ghost = Sprite2D("GhostOctopus", game, "ghost-octopus", false).With<GhostOctopus>();
        ghost.With<tk2dSpriteAnimator>();
        ghost.With<Collider2D>();
        ghost.game = game;
        ghost.lives = 3;
        ghost.targetY = -3f;
        ghost.baseY = -8f;

        WorldMap map = game.worldMap = Add<WorldMap>("WorldMap", game);
        map.transform.position = new Vector3(0f, 6f, 0f);
        map.oceanMarkers = Enumerable.Range(1, 5).Select(i => Sprite2D("OceanMarker" + i, map, "marker-ocean-" + i)).ToArray();

        // The user interface is a root object, not a child of Game. Both score labels and the
        // ghost's life icons start hidden, as do the left and right buttons.
        UserInterface ui = game.userInterface = Add<UserInterface>("UserInterface");
        ui.player = player;
        ui.ghost = ghost;
        ui.uiCamera = Add<Camera>("GameUICamera", ui);
        ui.scoreLabel = Label("ScoreLabel", ui, "0");
        ui.scoreLabel.gameObject.SetActive(false);
        ui.bestScoreLabel = Label("BestScoreLabel", ui, "0");
        ui.bottleIcon = Sprite("BottleIcon", ui, "bottle-icon");
        ui.lifeIcons = Enumerable.Range(1, 3).Select(i => Sprite("LifeIcon" + i, ui, "life")).ToArray();
        ui.ghostScoreLabel = Label("GhostScoreLabel", ui, "0");
        ui.ghostScoreLabel.gameObject.SetActive(false);
        ui.ghostBottleIcon = Sprite("GhostBottleIcon", ui, "ghost-bottle-icon");
        ui.ghostLifeIcons = Enumerable.Range(1, 3).Select(i => Sprite("GhostLifeIcon" + i, ui, "ghost-life", false)).ToArray();
        ui.leftButton = Sprite("LeftButton", ui, "left-button", false);
        ui.rightButton = Sprite("RightButton", ui, "right-button", false);
    }

    static PlusPointsBonus Bonus(string name, string spriteName)
    {
        // The sprite field is read from the object returned by MakePrefab, so it points at that
        // object's own tk2dSprite.
        PlusPointsBonus bonus = Engine.MakePrefab(Sprite2D(name, null, spriteName).With<PlusPointsBonus>());
        bonus.sprite = bonus.GetComponent<tk2dSprite>();
        return bonus;
    }
}
