/*
 * Drives the game-stage screen. On Awake it reads the Level that was stored under "Level" in
 * SceneParameter and shows that level's intro panel. One second later it raises onGameStarted and
 * centres the board. Player input is gated by playerTurn, which is cleared while the menu, the
 * intro or a shot is in progress, and set again by Unpause, the intro close, the tutorial paths
 * and EndOfPlayerTurn. Each frame, Update passes a released click or ended touch to
 * onScreenTouchedClicked subscribers, whose answers drive the shoot button and the select sound.
 * The end-of-level methods stop the timer and build the statistics modal with its buttons locked,
 * and SyncFinished unlocks them.
 */
using System;
using MagicArrow.Presentation.Model.GameStage;
using MagicArrow.Common;
using MagicArrow.Presentation.LocalResources;
using UnityEngine.Advertisements;
using MagicArrow.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace MagicArrow.Presentation.View.GameStage
{
    /// <summary>
    /// Carries an untyped payload; buttonShoot_OnClick puts the player's HeroView in value.
    /// </summary>
    public class ButtonClickedEvetArgs : System.EventArgs
    {
        public object value; 
    }

    /// <summary>
    /// Two-way arguments: the view fills position, and onScreenTouchedClicked handlers write
    /// EnableShoot and PlayerTouchTile, which CheckScreenTouchedClicked reads back after the event
    /// returns.
    /// </summary>
    public class ScreenTouchedClickedEventArgs : System.EventArgs
    {
        public Vector3 position { get; set; }
        public bool EnableShoot { get; set; }
        public bool PlayerTouchTile { get; set; }
    }

    public class GameStageView : BaseView
    {
        #region "Public Fields"

        public GameObject GameCanvas;
        public GameObject panelBody;
        public GameObject panelChallenge;
        public GameObject panelInitialPresentationParameters;
        public GameObject player;
        public GameObject GameStatisticsPrefab;
        /// <summary>
        /// Set by InstantiateGameStats; SyncFinished dereferences it, so HeroWonGame or GameOver
        /// must have created the statistics modal first.
        /// </summary>
        private GameStatistics gameStatsInstance;
        public Button buttonShoot;
        
        /// <summary>
        /// Each event starts with an empty delegate so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event EventHandler<GameStartedEventArgs> onGameStarted = delegate { };
        public event EventHandler<ScreenTouchedClickedEventArgs> onScreenTouchedClicked = delegate { };
        public event EventHandler<ButtonClickedEvetArgs> onShootClicked = delegate { };
        
        /// <summary>
        /// Holds the latest points popup from ShowPointsEarned; each call replaces the reference.
        /// </summary>
        private GameObject PointsEarned;
        /// <summary>
        /// Menu modal created by buttonGameMenu_OnClick; Unpause and ReloadInstrutions destroy it.
        /// </summary>
        private GameObject gameMenuInstance;
        #endregion

        #region "SFX"
        
        public AudioClip SelectArrowAudio;
        public AudioClip ShootHeroAudio;
        public AudioClip EndOfTurnLostPointsAudio;
        public AudioClip EndOfTurnEarnedPointsAudio;
        public AudioClip GameOverAudio;
        public AudioClip WonLevelAudio;

        #endregion
            
        #region "Properties"
        
        public HeroView HeroView { get; set; }
        public ChallengeView ChallengeView { get; set; }
        public Level LevelSettings { get; set; }
        /// <summary>
        /// Modal spawned by TutorialLoad for the FirstLevel, Trap and Bonus types; TutorialClose
        /// destroys it.
        /// </summary>
        private GameObject TutorialView { get; set; }

        #endregion

        #region "Private Fields"

        /// <summary>
        /// Gates CheckScreenTouchedClicked; it is false by default, so no touch is processed until
        /// the intro or tutorial hands control to the player.
        /// </summary>
        private bool playerTurn;

        #endregion

        #region "Instance Methods"

        /// <summary>
        /// Clears the RetryLevel and LoadNextLevel keys, which LevelView checks when it loads, so a
        /// stale value is not acted on again. Invoke calls InvokeGameStarted by name after one
        /// second, so that method must keep its name.
        /// </summary>
        private void Awake()
        {
            panelInitialPresentationParameters.SetActive(true);
            SceneParameter.instance.Remove("LoadNextLevel");
            SceneParameter.instance.Remove("RetryLevel");
            
            this.HeroView = player.GetComponent<HeroView>();
            this.ChallengeView = panelChallenge.GetComponent<ChallengeView>();
            
            // Cast from the untyped scene parameter store; ShowInitialParameters skips the intro
            // content when this is null.
            this.LevelSettings = (Level)SceneParameter.instance.GetValue("Level");
            
            this.ShowInitialParameters();
            this.ChallengeView.SetupLevelSettings(this.LevelSettings); 
            
            Invoke("InvokeGameStarted", 1f);
        }

        private void Update()
        {
            CheckScreenTouchedClicked();
        }

        /// <summary>
        /// Locks input and the button before raising onShootClicked, so a second tap cannot fire
        /// again during the shot; input returns through EndOfPlayerTurn.
        /// </summary>
        public void buttonShoot_OnClick()
        {
            EnablePlayerTurn(false);
            SoundManager.instance.PlaySfx(ShootHeroAudio);
            this.buttonShoot.interactable = false;

            ButtonClickedEvetArgs e = new ButtonClickedEvetArgs();
            e.value = this.player.GetComponent<HeroView>();

            this.onShootClicked(this, e);
        }

        /// <summary>
        /// Pauses input and the level timer, then spawns the GameMenu modal under this view and
        /// wires its buttons. The instructions button works only when the level has a tutorial and
        /// is disabled otherwise.
        /// </summary>
        public void buttonGameMenu_OnClick()
        {   
            SoundManager.instance.SoundsButtonClick();
            EnablePlayerTurn(false);
            ChallengeView.PauseTimeCountage(true);

            GameObject prefab = Resources.Load("Modal/GameMenu") as GameObject;
            this.gameMenuInstance = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            this.gameMenuInstance.transform.SetParent(this.transform);

            GameMenuModal gm = this.gameMenuInstance.GetComponent<GameMenuModal>();
            gm.buttonContinue.onClick.AddListener(() => Unpause());
            gm.buttonRestart.onClick.AddListener(() => Restart());
            gm.buttonReturnToLevel.onClick.AddListener(() => ReturnToLevelSelection());
            gm.buttonShowAudioSettings.onClick.AddListener(() => ShowAudioSettings());

            if (this.LevelSettings.ShowTutorial())
                gm.buttonShowInstructions.onClick.AddListener(() => ReloadInstrutions());
            else
                gm.buttonShowInstructions.interactable = false;
        }

        /// <summary>
        /// Reverses the pause from buttonGameMenu_OnClick: input back on, menu destroyed, timer
        /// resumed.
        /// </summary>
        public void Unpause()
        {
            SoundManager.instance.SoundsButtonClick();
            EnablePlayerTurn(true);
            Destroy(this.gameMenuInstance);
            ChallengeView.PauseTimeCountage(false);
        }

        /// <summary>
        /// Stores the level id under RetryLevel before fading to Map; LevelView reads that key and
        /// selects the level at once instead of listing buttons.
        /// </summary>
        public void Restart()
        {
            SoundManager.instance.SoundsButtonClick();
            SceneParameter.instance.Add("RetryLevel", LevelSettings.IdLevel);
            AutoFade.LoadLevel("Map", 0.5f, 1.5f, Color.black);
        }

        public void ReturnToLevelSelection()
        {
            SoundManager.instance.SoundsButtonClick();
            AutoFade.LoadLevel("Map", 0.5f, 1.5f, Color.black);
        }

        /// <summary>
        /// Closes the menu and replays the tutorial; input and the timer stay paused until a
        /// TutorialLoad branch or TutorialClose turns them back on.
        /// </summary>
        public void ReloadInstrutions()
        {
            SoundManager.instance.SoundsButtonClick();
            Destroy(this.gameMenuInstance);
            TutorialLoad(this.LevelSettings.IdTutorial);
        }

        /// <summary>
        /// Runs one second after Awake. onGameStarted subscribers run first, and then the board is
        /// centred. The hero is then made the last sibling, which in UI draw order renders it above
        /// its siblings.
        /// </summary>
        private void InvokeGameStarted()
        {
            GameStartedEventArgs e = new GameStartedEventArgs();
            this.onGameStarted(this, e);

            CenterBoard(this.LevelSettings.Colunas, this.LevelSettings.Linhas);
            MoveHeroToLastPositionOfGameObject();
        }

        /// <summary>
        /// Shifts panelBody left and down by half the scaled size so the grid sits around the
        /// origin. An odd count is reduced by one first, so 5 columns gives
        /// ReturnPositionWithScale(4) / -2, the same offset as 4 columns.
        /// </summary>
        private void CenterBoard(int columns, int rows)
        {
            float panelBodyX;
            if (columns % 2 == 0)
                panelBodyX = GameStageModel.ReturnPositionWithScale(columns) / -2;
            else
                panelBodyX = GameStageModel.ReturnPositionWithScale(columns - 1) / -2;

            float panelBodyY;
            if (rows % 2 == 0)
                panelBodyY = GameStageModel.ReturnPositionWithScale(rows) / -2;
            else
                panelBodyY = GameStageModel.ReturnPositionWithScale(rows - 1) / -2;

            panelBody.transform.position = new Vector3(panelBodyX, panelBodyY, panelBody.transform.position.z);
        }

        private void MoveHeroToLastPositionOfGameObject()
        {
            this.HeroView.transform.SetAsLastSibling();
        }

        /// <summary>
        /// With no Level the intro panel stays active but is not filled.
        /// </summary>
        private void ShowInitialParameters()
        {
            if (this.LevelSettings != null)
            {
                LevelInitialPresentation component = panelInitialPresentationParameters.GetComponent<LevelInitialPresentation>();
                component.ShowStageInstructions(this.LevelSettings);
            }
        }

        /// <summary>
        /// Sets CloseModal on the panel's animator and destroys the panel 0.5 s later so the
        /// animation can play. A level with a tutorial hands control to TutorialLoad; otherwise the
        /// timer and input start here.
        /// </summary>
        public void btnCloseInstructions_OnClick()
        {
            SoundManager.instance.SoundsButtonClick();

            panelInitialPresentationParameters.GetComponent<Animator>().SetBool("CloseModal", true);
            Destroy(panelInitialPresentationParameters.gameObject, 0.5f);

            if (this.LevelSettings.ShowTutorial())
                TutorialLoad(this.LevelSettings.IdTutorial);
            else
            {
                ChallengeView.PauseTimeCountage(false);
                EnablePlayerTurn(true);
            }
        }

        /// <summary>
        /// Spawns a board piece under panelBody at double scale and tells its Tile component its
        /// grid cell, so the prefab must carry a Tile. The local position is vecPosition mapped
        /// through panelBody's worldToLocalMatrix with MultiplyVector, which applies rotation and
        /// scale but not translation.
        /// </summary>
        public void CreateInstance(GameObject prefab, BoardGridItem boardGridItemPosition)
        {
            GameObject obj = Instantiate<GameObject>(prefab);
            obj.transform.SetParent(panelBody.transform, false);
            obj.transform.localPosition = panelBody.transform.worldToLocalMatrix.MultiplyVector(boardGridItemPosition.vecPosition);
            obj.transform.localScale = Vector3.one * 2;
            Tile tile = obj.GetComponent<Tile>();
            tile.SetGridPosition(boardGridItemPosition);
        }

        #endregion

        #region "Tutorial"
        /// <summary>
        /// Casts the tutorial id to TutorialType. FirstLevel, Trap and Bonus open the GameTutorial
        /// modal and leave input and the timer paused until TutorialClose. Moves and Time show a
        /// hint on the board and resume play at once. Any other value does nothing.
        /// </summary>
        private void TutorialLoad(int IdTutorial)
        {   
            TutorialType enTutorialType = (TutorialType)IdTutorial;
            switch (enTutorialType)
            {
                case TutorialType.FirstLevel:
                case TutorialType.Trap:
                case TutorialType.Bonus:
                    this.TutorialView = Instantiate(Resources.Load("Modal/GameTutorial"), Vector3.zero, Quaternion.identity) as GameObject;
                    TutorialView tv = this.TutorialView.GetComponent<TutorialView>();
                    tv.GameStageView = this;
                    tv.LoadTutorial(enTutorialType);
                    break;

                case TutorialType.Moves:
                    this.ChallengeView.ShowMoveInstructions();
                    EnablePlayerTurn(true);
                    ChallengeView.PauseTimeCountage(false);
                    break;

                case TutorialType.Time:
                    this.ChallengeView.ShowTimeInstructions();
                    EnablePlayerTurn(true);
                    ChallengeView.PauseTimeCountage(false);
                    break;
                
            }
        }

        /// <summary>
        /// Called from TutorialView's close button.
        /// </summary>
        public void TutorialClose()
        {
            Destroy(this.TutorialView.gameObject);
            EnablePlayerTurn(true);
            ChallengeView.PauseTimeCountage(false);
        }
        #endregion

        #region "Screen Clicked"


        private void EnablePlayerTurn(bool enable)
        {
            playerTurn = enable;
        }

        /// <summary>
        /// A mouse-button release takes priority over touch. For touch, only the last touch (index
        /// touchCount - 1) is checked, and only in its Ended phase, so a held finger yields
        /// nothing. After the event, the shoot button follows EnableShoot; if no handler writes it,
        /// the default false disables the button. The select sound plays only when PlayerTouchTile
        /// was set.
        /// </summary>
        private void CheckScreenTouchedClicked()
        {
            if (!playerTurn)
                return;

            if (!(Input.GetMouseButtonUp(0)
                || Input.touchCount > 0))
                return;

            Vector3? position = null;
            if (Input.GetMouseButtonUp(0))
                position = Input.mousePosition;
            else if (Input.touchCount > 0)
            {
                var touch = Input.GetTouch(Input.touchCount - 1);
                if (touch.phase == TouchPhase.Ended)
                    position = touch.position;
            }

            if (position.HasValue)
            {
                ScreenTouchedClickedEventArgs e = new ScreenTouchedClickedEventArgs();
                e.position = position.Value;

                this.onScreenTouchedClicked(this, e);
                this.buttonShoot.interactable = e.EnableShoot;

                if (e.PlayerTouchTile)
                    SoundManager.instance.PlaySfx(SelectArrowAudio);
            }
        }

        #endregion

        #region "Tiles"
        public void DestroyTile(Tile tileToBeDestroied)
        {
            Destroy(tileToBeDestroied.gameObject);
        }

        #endregion

        #region "Hero Move"
                
        /// <summary>
        /// Plays the gain sound when the turn total is above zero and the loss sound for zero or
        /// below. It then brings the hero to the front, shows the points popup and gives the turn
        /// back.
        /// </summary>
        public void EndOfPlayerTurn(EndOfTurnVM vm)
        {
            if (vm.GamePointsTotal > 0)
                SoundManager.instance.PlaySfx(EndOfTurnEarnedPointsAudio);
            else
                SoundManager.instance.PlaySfx(EndOfTurnLostPointsAudio);
                
            MoveHeroToLastPositionOfGameObject();

            ShowPointsEarned(vm);

            EnablePlayerTurn(true);
        }

        #endregion

        #region "PointsEarned"

        /// <summary>
        /// Parents the popup to GameCanvas with worldPositionStays false, so it keeps the prefab's
        /// local layout, and lets PointEarned display the turn values.
        /// </summary>
        private void ShowPointsEarned(EndOfTurnVM vm)
        {
            GameObject prefab = Resources.Load("Points/ShowPointsEarned") as GameObject;
            this.PointsEarned = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            this.PointsEarned.transform.SetParent(GameCanvas.transform, false);
            PointEarned pointearned = this.PointsEarned.GetComponent<PointEarned>();
            pointearned.ShowPointsEndOfTurn(vm);
        }

        #endregion

        #region "Game Statistics"

        /// <summary>
        /// Schedules ShowUnityAds by name after 0.1 s when ads apply, then builds the statistics
        /// modal and fills it with the winner stats before GameLevelFinished.
        /// </summary>
        public void HeroWonGame(Level level, bool ShowAds)
        {
            this.ChallengeView.StopTimer();

            if (ShowAds)
                this.Invoke("ShowUnityAds", 0.1f);

            SoundManager.instance.PlaySfx(WonLevelAudio);
            InstantiateGameStats(ShowAds);

            gameStatsInstance.ShowWinnerStatistics(level);
            GameLevelFinished();
        }

        /// <summary>
        /// Same sequence as HeroWonGame for a loss, with a 0.5 s ad delay and the game-over stats.
        /// </summary>
        public void GameOver(Level level, bool ShowAds)
        {
            this.ChallengeView.StopTimer();
            
            if (ShowAds)
                this.Invoke("ShowUnityAds", 0.5f);
            
            SoundManager.instance.PlaySfx(GameOverAudio);
            InstantiateGameStats(ShowAds);

            gameStatsInstance.ShowGameOverStats(this.LevelSettings);
            GameLevelFinished();
        }

        /// <summary>
        /// Routes each of the three modal buttons through ShowUnityAds with the same showAds flag,
        /// and DisableFadeScene follows that flag. The buttons stay disabled until SyncFinished.
        /// The next-level button is only changed when it is active.
        /// </summary>
        private void InstantiateGameStats(bool showAds)
        {
            GameObject gameStats = Instantiate<GameObject>(GameStatisticsPrefab);
            gameStats.transform.SetParent(transform);
            gameStatsInstance = gameStats.GetComponent<GameStatistics>();
            gameStatsInstance.DisableFadeScene = showAds;
            gameStatsInstance.btnReturn.onClick.AddListener(() => ShowUnityAds(showAds));
            gameStatsInstance.btnRetryLevel.onClick.AddListener(() => ShowUnityAds(showAds));
            gameStatsInstance.btnNextLevel.onClick.AddListener(() => ShowUnityAds(showAds));
            
            gameStatsInstance.btnRetryLevel.interactable = false;
            gameStatsInstance.btnReturn.interactable = false;

            if (gameStatsInstance.btnNextLevel.gameObject.activeSelf)
                gameStatsInstance.btnNextLevel.interactable = false;
        }

        /// <summary>
        /// Re-enables the buttons locked in InstantiateGameStats whatever the value of Success.
        /// </summary>
        public override void SyncFinished(bool Success)
        {
            base.SyncFinished(Success);
            gameStatsInstance.btnRetryLevel.interactable = true;
            gameStatsInstance.btnReturn.interactable = true;

            if (gameStatsInstance.btnNextLevel.gameObject.activeSelf)
                gameStatsInstance.btnNextLevel.interactable = true;
            
        }

        #endregion

    }
}
