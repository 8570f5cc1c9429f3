/*
 * Forwards animation cues to its TutorialOne: item selection, the go animation and, at the end,
 * re-enabling replay. EnablePlayerHand only shows the hand object.
 */
using UnityEngine;

namespace MagicArrow.Presentation.View.GameStage
{
    public class TutorialOneAnimationControl : MonoBehaviour
    {
        public TutorialOne tutorial;
        public GameObject PlayerHand;
        
        public void SelectItem()
        {
            tutorial.StartItemSelection();
        }

        public void PressGoButton()
        {
            tutorial.StartGoAnimation();
        }

        public void TutorialFinished()
        {
            tutorial.EnableReplay(true);
        }

        public void EnablePlayerHand()
        {
            this.PlayerHand.SetActive(true);
        }
    }
}
