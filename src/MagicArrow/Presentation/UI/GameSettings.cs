/*
 * Holds the settings modal's buttons; closing destroys the modal's whole game object rather than
 * hiding it.
 */
using UnityEngine;
using UnityEngine.UI;
using MagicArrow.Domain;

namespace MagicArrow.Presentation.UI
{
	public class GameSettings : MonoBehaviour
	{
		public Button buttonRestartGamePlay;
		
		public Button buttonAudioSettings;
		
		public Button buttonClose;

		public void ButtonClose_OnClick()
		{
			Destroy(this.gameObject);
		}
		
		public void buttonRestartGamePlay_OnClick()
		{
		}
	}
}
