/*
 * Relays tutorial animation cues to Animator parameters on the background, and passes the finished
 * cue on to TutorialView's replay button. The animators are fetched in Start, so the cue methods
 * need Start to have run.
 */
using UnityEngine;

namespace MagicArrow.Presentation.View.GameStage
{
    public class TutorialOne : MonoBehaviour
    {
        public TutorialView TutorialView;
        public GameObject GameObjectBackground;
        public GameObject GameObjectPlayerHand;

        private Animator animBackground;
        private Animator animPlayerHand;
                
        void Start()
        {   
            this.animPlayerHand = GameObjectPlayerHand.GetComponent<Animator>();
            this.animBackground = GameObjectBackground.GetComponent<Animator>();
        }

        public void StartItemSelection()
        {
            this.animBackground.SetBool("SelectItem", true);
        }

        public void StartGoAnimation()
        {
            this.animBackground.SetBool("StartPlay", true);
        }

        public void EnableReplay(bool enable)
        {
            this.TutorialView.EnableReplay(enable);
        }
    }
}
