// The engine's part, done in code: the four scenes and the prefabs that the scripts load, with the
// fields that the scripts read set as the inspector would and the widgets wired to the handlers
// that the scripts expose. Art and sound are blank placeholders.
using MA.Common;
using MagicArrow.Common;
using MagicArrow.Presentation.Factory;
using MagicArrow.Presentation.Factory.Account;
using MagicArrow.Presentation.Factory.Home;
using MagicArrow.Presentation.LocalResources;
using MagicArrow.Presentation.UI;
using MagicArrow.Presentation.View;
using MagicArrow.Presentation.View.GameStage;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for scene and prefab assets. Each scene is a build method the engine calls on load,
/// and each prefab is a factory registered under the key the scripts load it by.
/// </summary>
public static class Scenes
{
    /// <summary>The layer of the board's tiles, which the hero's line casts look for.</summary>
    public const int BlockingLayer = 8;

    /// <summary>
    /// Assigned in RegisterPrefabs and read by the scene builders, so they stay null until Register
    /// has run.
    /// </summary>
    private static GameObject sceneParameterPrefab;
    private static GameObject buttonLevelPrefab;
    private static GameObject gameStatisticsPrefab;

    public static void Register()
    {
        // The managers get -100 and the two scene scripts get -10, so an engine that orders by
        // these numbers runs the managers first.
        Engine.ExecutionOrder[typeof(SoundManager)] = -100;
        Engine.ExecutionOrder[typeof(APIUtilities)] = -100;
        Engine.ExecutionOrder[typeof(SceneParameter)] = -100;
        Engine.ExecutionOrder[typeof(HomeMain)] = -10;
        Engine.ExecutionOrder[typeof(GameStageView)] = -10;

        // Prefabs are registered before the scenes, because the build methods copy the prefab
        // fields into view fields.
        RegisterPrefabs();
        Engine.RegisterScene(GlobalSettings.SceneHomeName, BuildMain);
        Engine.RegisterScene(GlobalSettings.SceneConnectGameName, BuildConnect);
        Engine.RegisterScene(GlobalSettings.SceneMapName, BuildMap);
        Engine.RegisterScene(GlobalSettings.SceneGameStageName, BuildGameLevel);
    }

    #region Scenes

    private static void BuildMain()
    {
        MakeCamera(5f);

        // The sound manager gets separate child objects for music and effects, each with its own
        // AudioSource, plus placeholder clips named as the assets would be.
        GameObject sound = Make("SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.musicSource = Make("MusicSource", sound).AddComponent<AudioSource>();
        soundManager.musicSource.clip = new AudioClip { name = "Music" };
        soundManager.SfxSource = Make("SfxSource", sound).AddComponent<AudioSource>();
        soundManager.ButtonClick = new AudioClip { name = "ButtonClick" };

        Make("ApiUtilities").AddComponent<APIUtilities>();

        GameObject canvas = Make("Canvas");
        HomeView view = canvas.AddComponent<HomeView>();
        view.SceneParameter = sceneParameterPrefab;
        view.HomeAudio = new AudioClip { name = "HomeAudio" };
        view.MuteOn = new Sprite { name = "MuteOn" };
        view.MuteOff = new Sprite { name = "MuteOff" };
        // GetComponentsInChildren returns the label Text that MakeButton added, because the button
        // object itself has no Text.
        view.btnStartText = MakeButton("ButtonStart", canvas, "Start", view, "ButtonStartGame_OnClick").GetComponentsInChildren<Text>()[0];
        MakeButton("ButtonQuit", canvas, "Quit", view, "ButtonQuitGame_OnClick");
        // This button has no label. The Image added to it is its only visual part.
        view.ButtonMute = MakeButton("ButtonMute", canvas, null, view, "ButtonMute_OnClick");
        view.ButtonMute.gameObject.AddComponent<Image>();

        Image logo = MakeImage("Logo", canvas, "Logo");
        logo.gameObject.AddComponent<Animator>();
        // Only the left curtain is given the logo object.
        MakeImage("CurtainLeft", canvas, "Curtain").gameObject.AddComponent<CurtainSide>().LogoGO = logo.gameObject;
        MakeImage("CurtainRight", canvas, "Curtain").gameObject.AddComponent<CurtainSide>();

        // HomeMain is made last and receives the canvas that carries the HomeView.
        Make("HomeMain").AddComponent<HomeMain>().HomeView = canvas;
    }

    private static void BuildConnect()
    {
        MakeCamera(5f);
        GameObject canvas = Make("Canvas");
        AccountView view = canvas.AddComponent<AccountView>();

        // The login form starts active. The account form and the message panel below start
        // inactive, so Host shows none of their widgets until something activates them.
        view.FormLogin = Make("FormLogin", canvas);
        view.inputLoginEmail = MakeInput("inputLoginEmail", view.FormLogin);
        view.inputLoginPwd = MakeInput("inputLoginPwd", view.FormLogin);
        MakeButton("btnLogin", view.FormLogin, "Login", view, "btnLogin_OnClick");
        MakeButton("btnCreateAccount", view.FormLogin, "Create account", view, "btnCreateAccount_OnClick");
        MakeButton("btnContinueWithoutAccount", view.FormLogin, "Continue without account", view, "btnContinueWithoutAccount_OnClick");
        MakeButton("btnConnectWithFacebook", view.FormLogin, "Facebook", view, "btnConnectWithFacebook_OnClick");

        view.FormCreateNewAccount = Make("FormCreateNewAccount", canvas, false);
        view.inputEmail = MakeInput("inputEmail", view.FormCreateNewAccount);
        view.inputNickName = MakeInput("inputNickName", view.FormCreateNewAccount);
        view.inputPassword = MakeInput("inputPassword", view.FormCreateNewAccount);
        view.inputPasswordConfirmation = MakeInput("inputPasswordConfirmation", view.FormCreateNewAccount);
        MakeButton("btnCreateAccountSend", view.FormCreateNewAccount, "Send", view, "btnCreateAccountSend_OnClick");
        MakeButton("btnCreateAccountCancel", view.FormCreateNewAccount, "Cancel", view, "btnCreateAccountCancel_OnClick");

        view.PanelModalMessages = Make("PanelModalMessages", canvas, false);
        view.txtModalMessages = MakeText("txtModalMessages", view.PanelModalMessages, "");
        // The OK button calls GameObject.SetActive on the message panel with the stored argument
        // false, so a click only hides the panel again.
        MakeButton("btnCloseMessages", view.PanelModalMessages, "OK", view.PanelModalMessages, "SetActive", false);

        MakeButton("btnReturnHome", canvas, "Home", view, "btnReturnHome_OnClick");
        Make("AccountMain").AddComponent<AccountMain>().GameObjectView = canvas;
    }

    private static void BuildMap()
    {
        MakeCamera(5f);
        GameObject canvas = Make("Canvas");
        LevelView view = canvas.AddComponent<LevelView>();
        // The panel's name comes from GlobalSettings.LevelPanelName, and the view receives its
        // transform as contentPanel.
        view.contentPanel = Make(GlobalSettings.LevelPanelName, canvas).transform;
        // The level buttons are made from the ButtonLevel prefab registered in RegisterPrefabs.
        view.ButtonLevelPrefab = buttonLevelPrefab;
        view.PaginationText = MakeText("PaginationText", canvas, "");
        MakeButton("ButtonPreviousPage", canvas, "<", view, "ButtonPreviousPage_OnClick");
        MakeButton("ButtonNextPage", canvas, ">", view, "ButtonNextPage_OnClick");
        MakeButton("ButtonSettings", canvas, "Settings", view, "ButtonSettings_OnClick");
        MakeButton("ButtonReturn", canvas, "Home", view, "ButtonReturn_OnClick");
        Make("LevelMain").AddComponent<LevelMain>().LevelView = canvas;
    }

    private static void BuildGameLevel()
    {
        // Big enough to hold the largest board (7 rows, 6 columns of 2 units).
        MakeCamera(13f);
        GameObject canvas = Make("Canvas");
        GameStageView view = canvas.AddComponent<GameStageView>();
        view.GameCanvas = canvas;
        view.GameStatisticsPrefab = gameStatisticsPrefab;
        view.SelectArrowAudio = new AudioClip { name = "SelectArrow" };
        view.ShootHeroAudio = new AudioClip { name = "ShootHero" };
        view.EndOfTurnLostPointsAudio = new AudioClip { name = "LostPoints" };
        view.EndOfTurnEarnedPointsAudio = new AudioClip { name = "EarnedPoints" };
        view.GameOverAudio = new AudioClip { name = "GameOver" };
        view.WonLevelAudio = new AudioClip { name = "WonLevel" };

        view.panelBody = Make("PanelBody", canvas);
        // The hero is a child of PanelBody placed 100 units below it. It stays in the board's
        // space, because Tap and the cells are measured from PanelBody's position.
        view.player = Make("Hero", view.panelBody);
        view.player.transform.localPosition = Vector3.down * 100;
        HeroView hero = view.player.AddComponent<HeroView>();
        hero.animator = view.player.AddComponent<Animator>();
        hero.boxColliderPlayer = view.player.AddComponent<BoxCollider2D>();
        hero.rb2DPlayer = view.player.AddComponent<Rigidbody2D>();
        // Bit 8 gives the mask 256, which matches the layer MakeTile puts every tile on.
        hero.BlockingLayerMask = 1 << BlockingLayer;

        view.panelChallenge = Make("PanelChallenge", canvas);
        ChallengeView challenge = view.panelChallenge.AddComponent<ChallengeView>();
        challenge.MovementGO = Make("Moves", view.panelChallenge);
        challenge.MovementValue = MakeText("MovesValue", challenge.MovementGO, "");
        challenge.TimerGO = Make("Timer", view.panelChallenge);
        challenge.TimerValue = MakeText("TimerValue", challenge.TimerGO, "");
        challenge.ScoreGO = Make("Score", view.panelChallenge);
        challenge.TargetScoreValue = MakeText("TargetScoreValue", challenge.ScoreGO, "");
        challenge.HeroScoreValue = MakeText("HeroScoreValue", challenge.ScoreGO, "000000");
        // Both instruction panels start hidden.
        challenge.MoveInstructions = Make("MoveInstructions", view.panelChallenge, false);
        MakeText("MoveInstructionsText", challenge.MoveInstructions, "Every shot uses a move");
        challenge.TimeInstructions = Make("TimeInstructions", view.panelChallenge, false);
        MakeText("TimeInstructionsText", challenge.TimeInstructions, "Beat the clock");
        MakeButton("buttonGameMenu", view.panelChallenge, "Menu", view, "buttonGameMenu_OnClick");

        view.panelInitialPresentationParameters = Make("PanelInstructions", canvas);
        view.panelInitialPresentationParameters.AddComponent<Animator>();
        // The instruction content starts inactive inside the panel and is handed to
        // LevelInitialPresentation as levelInstructions.
        GameObject instructions = Make("ChallengeInstruction", view.panelInitialPresentationParameters, false);
        ChallengeInstruction challengeInstruction = instructions.AddComponent<ChallengeInstruction>();
        challengeInstruction.LevelTitle = MakeText("LevelTitle", instructions, "");
        challengeInstruction.TimeGO = Make("TimeInstruction", instructions);
        challengeInstruction.TimeText = MakeText("TimeText", challengeInstruction.TimeGO, "");
        challengeInstruction.MoveGO = Make("MoveInstruction", instructions);
        challengeInstruction.MovesText = MakeText("MovesText", challengeInstruction.MoveGO, "");
        challengeInstruction.PointsGO = Make("PointsInstruction", instructions);
        challengeInstruction.PointsText = MakeText("PointsText", challengeInstruction.PointsGO, "");
        view.panelInitialPresentationParameters.AddComponent<LevelInitialPresentation>().levelInstructions = instructions;
        MakeButton("btnCloseInstructions", view.panelInitialPresentationParameters, "Play", view, "btnCloseInstructions_OnClick");

        view.buttonShoot = MakeButton("buttonShoot", canvas, "Shoot", view, "buttonShoot_OnClick");
        // The shoot button starts disabled, so Host lists it as "(disabled)" and refuses to click
        // it until interactable is set to true.
        view.buttonShoot.interactable = false;
        // The GameStageMain field named gameStageViewPrefab is given the canvas already in the
        // scene.
        Make("GameStageMain").AddComponent<GameStageMain>().gameStageViewPrefab = canvas;
    }

    #endregion

    #region Prefabs

    private static void RegisterPrefabs()
    {
        sceneParameterPrefab = Engine.RegisterPrefab("SceneParameter", () =>
        {
            GameObject root = Make("SceneParameter");
            root.AddComponent<SceneParameter>();
            return root;
        });

        buttonLevelPrefab = Engine.RegisterPrefab("ButtonLevel", () =>
        {
            // A null parent, label and target give a root-level button with no caption and no
            // listener. Its text comes from the LevelName child added next.
            Button button = MakeButton("ButtonLevel", null, null, null, null);
            ButtonLevel buttonLevel = button.gameObject.AddComponent<ButtonLevel>();
            buttonLevel.button = button;
            buttonLevel.LevelName = MakeText("LevelName", button.gameObject, "");
            buttonLevel.RateStatsImageOne = MakeImage("Star1", button.gameObject, "Star").gameObject;
            buttonLevel.RateStatsImageTwo = MakeImage("Star2", button.gameObject, "Star").gameObject;
            buttonLevel.RateStatsImageThree = MakeImage("Star3", button.gameObject, "Star").gameObject;
            return button.gameObject;
        });

        gameStatisticsPrefab = Engine.RegisterPrefab("GameStatistics", () =>
        {
            GameObject root = Make("GameStatistics");
            GameStatistics stats = root.AddComponent<GameStatistics>();
            stats.LevelNameText = MakeText("LevelNameText", root, "");
            stats.SubTitleText = MakeText("SubTitleText", root, "");
            // The subtitle is made and then hidden straight away.
            stats.SubTitleText.gameObject.SetActive(false);
            stats.PointsValue = MakeText("PointsValue", root, "");
            stats.TimeLeftValue = MakeText("TimeLeftValue", root, "");
            stats.MovesLeftValue = MakeText("MovesLeftValue", root, "");
            // The rate stars sit under Rate, which starts inactive, so they stay hidden while it
            // is off.
            stats.Rate = Make("Rate", root, false);
            stats.RateStarOne = MakeImage("RateStarOne", stats.Rate, "Star");
            stats.RateStarTwo = MakeImage("RateStarTwo", stats.Rate, "Star");
            stats.RateStarThree = MakeImage("RateStarThree", stats.Rate, "Star");
            // The result buttons get captions but no listeners here.
            stats.btnReturn = MakeButton("btnReturn", root, "Map", null, null);
            stats.btnRetryLevel = MakeButton("btnRetryLevel", root, "Retry", null, null);
            stats.btnNextLevel = MakeButton("btnNextLevel", root, "Next level", null, null);
            return root;
        });

        Engine.RegisterPrefab("Modal/Loading", () =>
        {
            GameObject root = Make("Loading");
            MakeText("LoadingText", root, "Loading...");
            return root;
        });

        Engine.RegisterPrefab("Modal/AudioSettings", () =>
        {
            GameObject root = Make("AudioSettings");
            AudioSettings audio = root.AddComponent<AudioSettings>();
            // Each toggle and slider calls its handler on AudioSettings through a persistent
            // listener whenever its value changes.
            audio.MusicOnOff = MakeToggle("MusicOnOff", root, audio, "MusicToggle_OnChange");
            audio.MusicVolume = MakeSlider("MusicVolume", root, audio, "MusicSlider_OnChange");
            audio.SfxOnOff = MakeToggle("SfxOnOff", root, audio, "SfxToggle_OnChange");
            audio.SfxVolume = MakeSlider("SfxVolume", root, audio, "SfxSlider_OnChange");
            MakeButton("btnSave", root, "Save", audio, "btnSave_Click");
            MakeButton("btnCancel", root, "Cancel", audio, "btnCancel_Click");
            return root;
        });

        Engine.RegisterPrefab("Modal/ConfirmationModal", () =>
        {
            GameObject root = Make("ConfirmationModal");
            // The Animator on the modal's root is the one Describe checks for states such as
            // CloseModal.
            root.AddComponent<Animator>();
            ConfirmationModal modal = root.AddComponent<ConfirmationModal>();
            modal.TitleText = MakeText("TitleText", root, "");
            modal.ConfirmationQuestionText = MakeText("ConfirmationQuestionText", root, "");
            // Either answer closes the modal; Yes also runs the action that the script adds.
            modal.buttonYes = MakeButton("buttonYes", root, "Yes", modal, "buttonNo_Click");
            modal.buttonNo = MakeButton("buttonNo", root, "No", modal, "buttonNo_Click");
            return root;
        });

        Engine.RegisterPrefab("Modal/GameSettings", () =>
        {
            GameObject root = Make("GameSettings");
            GameSettings settings = root.AddComponent<GameSettings>();
            // The first two buttons are created without listeners. Only Close is wired to a
            // handler here.
            settings.buttonRestartGamePlay = MakeButton("buttonRestartGamePlay", root, "Reset progress", null, null);
            settings.buttonAudioSettings = MakeButton("buttonAudioSettings", root, "Audio", null, null);
            settings.buttonClose = MakeButton("buttonClose", root, "Close", settings, "ButtonClose_OnClick");
            return root;
        });

        Engine.RegisterPrefab("Modal/GameMenu", () =>
        {
            GameObject root = Make("GameMenu");
            GameMenuModal menu = root.AddComponent<GameMenuModal>();
            // Every menu button is created without a listener.
            menu.buttonContinue = MakeButton("buttonContinue", root, "Continue", null, null);
            menu.buttonRestart = MakeButton("buttonRestart", root, "Restart", null, null);
            menu.buttonShowAudioSettings = MakeButton("buttonShowAudioSettings", root, "Audio", null, null);
            menu.buttonReturnToLevel = MakeButton("buttonReturnToLevel", root, "Levels", null, null);
            menu.buttonShowInstructions = MakeButton("buttonShowInstructions", root, "Instructions", null, null);
            return root;
        });

        Engine.RegisterPrefab("Modal/GameTutorial", () =>
        {
            GameObject root = Make("GameTutorial");
            TutorialView tutorialView = root.AddComponent<TutorialView>();
            tutorialView.TutorialFirstLevel = Make("TutorialFirstLevel", root);
            TutorialOne tutorialOne = tutorialView.TutorialFirstLevel.AddComponent<TutorialOne>();
            tutorialOne.TutorialView = tutorialView;
            tutorialOne.GameObjectBackground = Make("Background", tutorialView.TutorialFirstLevel);
            tutorialOne.GameObjectBackground.AddComponent<Animator>();
            tutorialOne.GameObjectPlayerHand = Make("PlayerHand", tutorialView.TutorialFirstLevel, false);
            tutorialOne.GameObjectPlayerHand.AddComponent<Animator>();
            TutorialOneAnimationControl control = tutorialView.TutorialFirstLevel.AddComponent<TutorialOneAnimationControl>();
            control.tutorial = tutorialOne;
            control.PlayerHand = tutorialOne.GameObjectPlayerHand;
            // The three tutorial texts are taken from TutorialMessages.
            MakeText("TapItemText", tutorialView.TutorialFirstLevel, TutorialMessages.TutorialITapItemToSelect);
            MakeText("SelectPositionText", tutorialView.TutorialFirstLevel, TutorialMessages.TutorialISelectPosition);
            MakeText("TapShootText", tutorialView.TutorialFirstLevel, TutorialMessages.TutorialITapShootButton);
            // Passing null as the target wires no listener, and the box starts unticked.
            tutorialView.chkDontShowAgain = MakeToggle("chkDontShowAgain", root, null, null);
            tutorialView.chkDontShowAgain.isOn = false;
            tutorialView.buttonReplay = MakeButton("buttonReplay", root, "Replay", tutorialView, "buttonReplay_OnClick");
            // Replay starts disabled, so Host refuses to click it until interactable is set to
            // true.
            tutorialView.buttonReplay.interactable = false;
            MakeButton("buttonClose", root, "Close", tutorialView, "buttonClose_OnClick");
            return root;
        });

        Engine.RegisterPrefab("Points/ShowPointsEarned", () =>
        {
            GameObject root = Make("ShowPointsEarned");
            root.AddComponent<Animator>();
            PointEarned points = root.AddComponent<PointEarned>();
            points.pointsText = MakeText("pointsText", root, "");
            // The bonus and trap groups start inactive under the points popup.
            points.Bonus = Make("Bonus", root, false);
            points.BonusMultiplyText = MakeText("BonusMultiplyText", points.Bonus, "");
            points.BonusValueText = MakeText("BonusValueText", points.Bonus, "");
            points.Trap = Make("Trap", root, false);
            points.TrapMultiplyText = MakeText("TrapMultiplyText", points.Trap, "");
            points.TrapValueText = MakeText("TrapValueText", points.Trap, "");
            return root;
        });

        Engine.RegisterPrefab("API/ApiUtilities", () =>
        {
            GameObject root = Make("ApiUtilities");
            root.AddComponent<APIUtilities>();
            return root;
        });

        // The first arrow is left out of refills by GameStageModel.
        foreach (Tile.TileType direction in new[] { Tile.TileType.Up, Tile.TileType.UpRight, Tile.TileType.Right, Tile.TileType.DownRight, Tile.TileType.Down, Tile.TileType.DownLeft, Tile.TileType.Left, Tile.TileType.UpLeft })
            Engine.RegisterPrefab("ArrowTiles/Arrow" + direction, () => MakeTile("Arrow" + direction, direction, GlobalSettings.TagEnemy, 10));
        // The loop above builds the keys ArrowTiles/ArrowUp through ArrowTiles/ArrowUpLeft,
        // because an enum value turns into its name when joined to a string. Each lambda captures
        // its own loop variable. Arrows score 10, while the bomb below scores 300 and the bonus
        // 20.
        Engine.RegisterPrefab("TrapTiles/Bomb", () => MakeTile("Bomb", Tile.TileType.Bomba, GlobalSettings.TagBomb, 300));
        Engine.RegisterPrefab("BonusTiles/Bonus", () => MakeTile("Bonus", Tile.TileType.BonusTarget, GlobalSettings.TagTarget, 20));
    }

    /// <summary>A cell of the board: a 1x1 box, scaled to the cell's 2 units when placed.</summary>
    private static GameObject MakeTile(string name, Tile.TileType type, string tag, int points)
    {
        GameObject root = Make(name);
        // The tag marks the tile kind. The layer is BlockingLayer, so the hero's mask of 256 hits
        // it.
        root.tag = tag;
        root.layer = BlockingLayer;
        root.AddComponent<BoxCollider2D>();
        root.AddComponent<Rigidbody2D>();
        // Every tile has an Animator, which ShowBoard reads for its Selected state.
        root.AddComponent<Animator>();
        Tile tile = root.AddComponent<Tile>();
        tile.tileType = type;
        tile.scorePoints = points;
        return root;
    }

    #endregion

    #region Helpers

    private static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // SetParent with worldPositionStays false keeps the new object at its parent's origin.
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        // An object made inactive is left out by Host's Visible together with all its children.
        go.SetActive(active);
        return go;
    }

    private static void MakeCamera(float size)
    {
        GameObject go = Make("Main Camera");
        // MainCamera is the tag Camera.main looks up, and Host.Tap converts points through
        // Camera.main.
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        // With an orthographic size of 5 the view is 10 units tall. With 13 it is 26 units tall.
        go.AddComponent<Camera>().orthographicSize = size;
    }

    private static Text MakeText(string name, GameObject parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image MakeImage(string name, GameObject parent, string sprite)
    {
        Image image = Make(name, parent).AddComponent<Image>();
        // Each sprite is an empty placeholder named after its art, and that name is what Describe
        // prints.
        image.sprite = new Sprite { name = sprite };
        return image;
    }

    /// <summary>A button with an optional label and an optional call wired as in the inspector.</summary>
    private static Button MakeButton(string name, GameObject parent, string label, Object target, string method, params object[] arguments)
    {
        // A null label adds no Text child, and a null target wires no listener. Any extra
        // arguments are stored with the listener, as with the SetActive false of the OK button.
        Button button = Make(name, parent).AddComponent<Button>();
        if (label != null)
            MakeText("Text", button.gameObject, label);
        if (target != null)
            button.onClick.AddPersistentListener(target, method, arguments);
        return button;
    }

    private static Toggle MakeToggle(string name, GameObject parent, Object target, string method)
    {
        Toggle toggle = Make(name, parent).AddComponent<Toggle>();
        if (target != null)
            toggle.onValueChanged.AddPersistentListener(target, method);
        return toggle;
    }

    private static Slider MakeSlider(string name, GameObject parent, Object target, string method)
    {
        Slider slider = Make(name, parent).AddComponent<Slider>();
        // Unlike MakeToggle, this always wires the listener.
        slider.onValueChanged.AddPersistentListener(target, method);
        return slider;
    }

    private static InputField MakeInput(string name, GameObject parent)
    {
        InputField input = Make(name, parent).AddComponent<InputField>();
        // The field's text component is a child named "Text". Describe skips it and prints the
        // field's text on the input line instead.
        input.textComponent = MakeText("Text", input.gameObject, "");
        return input;
    }

    #endregion
}
