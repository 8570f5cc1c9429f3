/*
 * Controls the tutorial modal. The close button asks GameStageView to destroy the modal and resume
 * play. The replay button disables itself, hides the first-level tutorial object and calls
 * LoadTutorial again with the stored type.
 */
using UnityEngine;

using UnityEngine.UI;

namespace MagicArrow.Presentation.View.GameStage
{
    public class TutorialView : MonoBehaviour
    {
        public GameStageView GameStageView;
        public Button buttonReplay;

        public Toggle chkDontShowAgain;

        public GameObject TutorialFirstLevel;

        /// <summary>
        /// Holds the enum's default value until LoadTutorial stores a type.
        /// </summary>
        private TutorialType type;
       
        public void EnableReplay(bool enable)
        {
            this.buttonReplay.interactable = enable;
        }

        public void buttonClose_OnClick()
        {
            SoundManager.instance.SoundsButtonClick();
            GameStageView.TutorialClose();
        }

        public void buttonReplay_OnClick()
        {
            SoundManager.instance.SoundsButtonClick();
            EnableReplay(false);
            this.TutorialFirstLevel.SetActive(false);
            LoadTutorial(this.type);
        }

        public void LoadTutorial(TutorialType enTutorialType)
        {
            if (this.type != enTutorialType)
                this.type = enTutorialType;
        }
    }
}
