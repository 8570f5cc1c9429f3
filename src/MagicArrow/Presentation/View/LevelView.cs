/*
 * Level-selection screen built around the SceneParameter store. On Start and after each page
 * change, it raises onLevelStart with the stored page index, or 1 when none is stored, and a
 * subscriber fills LevelVM.Levels. A stored RetryLevel or LoadNextLevel id skips the list and
 * raises onGameStageSelected at once with auto-fade disabled. Otherwise the old buttons are
 * cleared and one button is created per level. The settings modal puts game reset behind a
 * confirmation that raises onResetGame.
 */
using System;
using System.Linq;
using MagicArrow.Presentation.Model;
using MagicArrow.Common;
using MagicArrow.Presentation.UI;
using UnityEngine;
using UnityEngine.UI;

using MagicArrow.Presentation.LocalResources;

namespace MagicArrow.Presentation.View
{
    public class LevelStartEventArgs : System.EventArgs
    {
        /// <summary>
        /// Created here so handlers can fill it directly; the view sets PageIndex before raising
        /// the event.
        /// </summary>
        public Model.LevelVM LevelVM = new LevelVM();
    }

    /// <summary>
    /// A level click sets only IdLevel, retry sets IdLevel with DisableAutoFade, and next-level
    /// sets IdLevelPrevious with DisableAutoFade; PageIndex and EndOfLevels are not set in this
    /// class.
    /// </summary>
    public class GameStageSelectedEventArgs : System.EventArgs
    {
        public int IdLevel;
        public int IdLevelPrevious;
        public int PageIndex;
        public bool EndOfLevels;
        public bool DisableAutoFade;
    }

    public class ResetGameEventArgs : System.EventArgs
    {

    }
    
    public class LevelView : BaseView
    {
        #region "Public Fields"

        public Transform contentPanel;
        public GameObject ButtonLevelPrefab;
        public Text PaginationText;
        
        #endregion

        #region "Public Events"

        public event EventHandler<LevelStartEventArgs> onLevelStart = delegate {};
        public event EventHandler<GameStageSelectedEventArgs> onGameStageSelected = delegate { };
        public event EventHandler<ResetGameEventArgs> onResetGame = delegate { };

        #endregion
         
        #region "Instance Methods"

        void Start()
        {
            LoadLevelPaginated();
        }

        private void LoadLevelPaginated()
        {
            
            LevelStartEventArgs e = new LevelStartEventArgs();
            // Page 1 is used when no page has been stored yet.
            e.LevelVM.PageIndex = SceneParameter.instance.Contains("PageIndexSelected") ? (int)SceneParameter.instance.GetValue("PageIndexSelected") : 1;
            
            this.onLevelStart(this, e);

            /* chama o nivel que o jogador acabara de tentar retentar */
            if (SceneParameter.instance.Contains("RetryLevel"))
            {
                int id = (int)SceneParameter.instance.GetValue("RetryLevel");
                this.onGameStageSelected(this, new GameStageSelectedEventArgs { IdLevel = id, DisableAutoFade = true });
            }

            /* chama o proximo level a partir do nivel atual */
            else if (SceneParameter.instance.Contains("LoadNextLevel"))
            {
                int idPrevious = (int)SceneParameter.instance.GetValue("LoadNextLevel");
                LoadNextLevel(idPrevious);
            }

            else
            {
                /* Limpa a lista de botões de level criados anteriormente */
                if (contentPanel.childCount > 0)
                {
                    // Walks from the last child down. Destroy takes effect at the end of the
                    // frame, so the old children still count until then and the new buttons are
                    // appended after them.
                    for (int i = contentPanel.childCount - 1; i >= 0; i--)
                        Destroy(contentPanel.GetChild(i).gameObject);
                }

                /* Inicia a criação dos botões de level */
                foreach (Domain.Level level in e.LevelVM.Levels)
                {
                    GameObject buttonLevelObject = Instantiate<GameObject>(ButtonLevelPrefab);
                    Button btnLevel = buttonLevelObject.GetComponent<Button>();
                    ButtonLevel btnLevelComponent = btnLevel.GetComponent<ButtonLevel>();

                    btnLevelComponent.LevelProgressSetup(level);

                    // Copied per iteration, so each listener captures its own level's id.
                    int Id = level.IdLevel;
                    btnLevel.onClick.AddListener(() => ButtonLevel_OnClick(Id));
                    // worldPositionStays false keeps the prefab's layout values under the content
                    // panel.
                    buttonLevelObject.transform.SetParent(contentPanel, false);
                }
            }
        }

        public void ButtonLevel_OnClick(int idLevel)
        { 
            SoundManager.instance.SoundsButtonClick();
            this.onGameStageSelected(this, new GameStageSelectedEventArgs { IdLevel = idLevel});
        }

        public void ButtonReturn_OnClick()
        {
            SoundManager.instance.SoundsButtonClick();
            AutoFade.LoadLevel("Main", 0.5f, 1f, Color.black);
        }

        public void ButtonSettings_OnClick()
        {
            ShowGameSettings();
        }

        private void LoadNextLevel(int idLevelPrevious)
        {
            // IdLevel is left at 0; the subscriber receives only the previous id to work from.
            this.onGameStageSelected(this, new GameStageSelectedEventArgs { IdLevelPrevious = idLevelPrevious, DisableAutoFade = true });
        }

        /// <summary>
        /// Spawns the settings modal from Resources and wires its restart and audio buttons.
        /// </summary>
        protected void ShowGameSettings()
        {
            GameObject prefab = Resources.Load("Modal/GameSettings") as GameObject;
            GameObject modal = Instantiate<GameObject>(prefab);
            GameSettings gameSettings = modal.GetComponent<GameSettings>();
            gameSettings.buttonRestartGamePlay.onClick.AddListener(() => SettingRestartGamePlay_Click());
            gameSettings.buttonAudioSettings.onClick.AddListener(() => ShowAudioSettings());
        }

        private void SettingRestartGamePlay_Click()
        {
            // The reset runs only if the confirmation modal's callback is invoked.
            ShowConfirmationModal(LevelMessages.ResetGamePlayTitle, LevelMessages.ResetGamePlayQuestion, () => ResetGamePlay());
        }

        private void ResetGamePlay()
        {
            onResetGame(this, new ResetGameEventArgs());
        }

        public void ButtonNextPage_OnClick()
        {
            SoundManager.instance.SoundsButtonClick();
            NavigatePage(1);
        }

        public void ButtonPreviousPage_OnClick()
        {
            SoundManager.instance.SoundsButtonClick();
            NavigatePage(-1);
        }

        /// <summary>
        /// Reads the stored page, or 1 if none, and applies the step. Only when the result stays
        /// within 1..GlobalSettings.MaxPage is it stored and the list rebuilt. For example,
        /// Previous on page 1 gives 0, and nothing happens.
        /// </summary>
        private void NavigatePage(int step)
        {
            int currentPageIndex = 1;
            if (SceneParameter.instance.Contains("PageIndexSelected"))
                currentPageIndex = (int)SceneParameter.instance.GetValue("PageIndexSelected");

            currentPageIndex += step;
            if (currentPageIndex >= 1 && currentPageIndex <= GlobalSettings.MaxPage)
            {
                SceneParameter.instance.Add("PageIndexSelected", currentPageIndex);
                LoadLevelPaginated();
            }
        }

        #endregion


    }
}
