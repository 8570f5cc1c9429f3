/*
 * A Unity dialog component showing a title and yes/no question: Message fills both text fields,
 * and the No handler removes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MagicArrow.Presentation.UI
{
    public class ConfirmationModal : MonoBehaviour
    {
        Animator animator;

        public Text TitleText;
        public Text ConfirmationQuestionText;
        
        public Button buttonYes;
        public Button buttonNo;
        

        // Use this for initialization
        void Start()
        {
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Both Text fields must be assigned in the inspector first.
        /// </summary>
        public void Message(string title, string question)
        {
            this.TitleText.text = title;
            this.ConfirmationQuestionText.text = question;
        }

        public void buttonNo_Click()
        {
            // Destroys the entire GameObject, so the modal and its children disappear.
            Destroy(gameObject);
        }
    }
}
