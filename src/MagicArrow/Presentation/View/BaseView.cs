/*
 * Base for scene views that supplies background sync, ads, the loading modal and shared modals.
 * Sync starts a coroutine that asks onCheckUpload handlers whether the local player history was
 * uploaded. It records the answer in SceneParameter and retries every 300 seconds until it
 * succeeds. Each attempt calls SyncFinished, which by default hides the loading modal shown by
 * ShowLoading. The audio settings modal's save event is relayed through onAudioSettingsSave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MagicArrow.Common;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using MagicArrow.Presentation.UI;

namespace MagicArrow.Presentation.View
{
	/// <summary>
	/// Handlers set IsSynchronized to true to report a completed upload; it starts false, so with
	/// no handler the sync keeps retrying.
	/// </summary>
	public class CheckUploadEventArgs : EventArgs
	{
		public bool IsSynchronized = false;
	}

	public class BaseView : MonoBehaviour
	{
        public bool IsSynchronized = false;
        
		public event EventHandler<CheckUploadEventArgs> onCheckUpload = delegate{};
        
        public event EventHandler<AudioSettingsSaveEventArgs> onAudioSettingsSave = delegate { };

		GameObject loadInstance;

		public void GameLevelFinished()
		{
			// Sync is invoked by name one second later.
			Invoke("Sync", 1);
		}

        //---SYNCH---

        /// <summary>
		/// Start a 'coroutine' to synchronize the game.
		/// </summary>
		public void Sync()
		{
            StartCoroutine(StartSynchronization());
		}

		IEnumerator StartSynchronization()
		{
			// Once SceneParameter records success, later calls skip the API object and the loop
			// and just report success.
			if (SceneParameter.instance.PlayerHistoricSynchronized)
			{
				SyncFinished(SceneParameter.instance.PlayerHistoricSynchronized);
				yield break;
			}
			//init API
			GameObject ApiPref = Resources.Load<GameObject>("API/ApiUtilities");
			// The ApiUtilities instance lives for the whole retry loop and is destroyed only after
			// the loop ends.
			GameObject APIUtilities = GameObject.Instantiate(ApiPref);
			
            do
			{
                //check if there is a player history in local database AND we can connect to the cloud..   
                CheckUploadEventArgs e = new CheckUploadEventArgs();
                onCheckUpload(this, e);
               
                //e.IsSynchronized indicates we are synchronized, or not       
                SceneParameter.instance.PlayerHistoricSynchronized = e.IsSynchronized;
                SyncFinished(SceneParameter.instance.PlayerHistoricSynchronized);

                // After a success it still waits 30 seconds before the loop exits and the API
                // object is destroyed.
                if (SceneParameter.instance.PlayerHistoricSynchronized)
                    yield return new WaitForSeconds(30);
                else
                    yield return new WaitForSeconds(300); //se nao deu certo aguardar 300 segundos para nova tentativa

			} while (!SceneParameter.instance.PlayerHistoricSynchronized);
			
			GameObject.Destroy(APIUtilities);
		}

		protected void ShowUnityAds(bool showAds)
		{
			if (showAds)
			{
				StartCoroutine(ShowAdWhenReady());
			}
		}

		IEnumerator ShowAdWhenReady()
		{
			// Polls once a second and checks the counter before each wait, so it gives up after
			// about five seconds and shows the ad only if it became ready.
			int secondsWaited = 0;
			while (!Advertisement.IsReady())
			{
				secondsWaited++;
				if (secondsWaited > 5)
					break; //'break' despise Ad..

				yield return new WaitForSeconds(1);
			}

			if (Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}

		protected void ShowLoading()
		{
			GameObject prefabLoading = Resources.Load("Modal/Loading") as GameObject;
			loadInstance = Instantiate(prefabLoading, Vector3.zero, Quaternion.identity) as GameObject;
			// Passing false keeps the prefab's local layout under this view instead of its world
			// position.
			loadInstance.transform.SetParent(this.transform, false);
		}

		protected void HideLoading()
		{
			if (loadInstance != null)
				Destroy(loadInstance);
		}

		/// <summary>
		/// Subclasses that override this replace the hiding of the loading modal unless they call
		/// the base.
		/// </summary>
		public virtual void SyncFinished(bool Success)
		{
			HideLoading();
		}
        
        protected void ShowAudioSettings()
        {
            GameObject prefab = Resources.Load("Modal/AudioSettings") as GameObject;
            GameObject audioSettingsInstance = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;

            //---callback---
            var audioSettings = audioSettingsInstance.GetComponent<AudioSettings>();
            // Handlers of onAudioSettingsSave receive the modal as sender.
            audioSettings.OnAudioSettingsSave += new System.EventHandler<AudioSettingsSaveEventArgs>(GameSettings_OnAudioSettingsSave);
        }
        protected void GameSettings_OnAudioSettingsSave(object sender, AudioSettingsSaveEventArgs e)
        {
            onAudioSettingsSave(sender, e);
        }

        protected void ShowConfirmationModal(string title, string question, UnityAction actionButtonYes)
        {
            GameObject prefab = Resources.Load("Modal/ConfirmationModal") as GameObject;
            GameObject go = GameObject.Instantiate(prefab);
            ConfirmationModal modal = go.GetComponent<ConfirmationModal>();
            
            // The yes action is attached before the text is set; the modal's other buttons are not
            // touched here.
            modal.buttonYes.onClick.AddListener(actionButtonYes);

            modal.Message(title, question);
        }
    }
}
