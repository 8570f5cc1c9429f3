/*
 * Runs the home screen. Awake instantiates the SceneParameter prefab and raises onAwaking. A
 * subscriber must fill PlayerSettingsVM, because it is read without a null check. Those settings
 * set the start label and the audio, and decide whether Start leads to Map or Connect. Start
 * forces portrait orientation and sets the mute icon. The mute button toggles music and passes the
 * four audio values to GameSettings_OnAudioSettingsSave.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace MagicArrow.Presentation.View
{
    public class HomeViewAwakingEventArgs : System.EventArgs
    {
        public Model.PlayerSettingsVM PlayerSettingsVM { get; set; }
    }

    public class HomeView : BaseView
    {

        #region "Public Fields"

        public GameObject SceneParameter;
        private bool ExistsPlayerConnected;

        public Text btnStartText;
        public AudioClip HomeAudio;

        public Button ButtonMute;
        public Sprite MuteOn;
        public Sprite MuteOff;

        #endregion

        #region "Public Events"
        
        public event EventHandler<HomeViewAwakingEventArgs> onAwaking = delegate { };

        #endregion 

        #region "Instance Methods"

        // Use this for initialization
        void Start()
        {
            Screen.orientation = ScreenOrientation.Portrait;
            
            ChangeImageMute();
        }

        private void Awake()
        {
            Instantiate(SceneParameter);

            View_OnAwaking();
        }

        #endregion


        #region "Handlers"

        private void View_OnAwaking()
        {
            HomeViewAwakingEventArgs e = new HomeViewAwakingEventArgs();
            this.onAwaking(this, e);

            // The label stays as the prefab set it when no player is connected.
            if (e.PlayerSettingsVM.ExistsPlayerConnected)
                btnStartText.text = "Continue";

            SoundManager.instance.AudioPlayerSettings(e.PlayerSettingsVM);
            
            // Kept for LoadNextScene, which runs after this method has returned.
            this.ExistsPlayerConnected = e.PlayerSettingsVM.ExistsPlayerConnected;
        }
        #endregion
        #region "Buttons"
        /// <summary>
        /// Plays the click and shows loading, then waits one second via Invoke, called by name,
        /// before LoadNextScene.
        /// </summary>
        public void ButtonStartGame_OnClick()
        {
            // CHAMA TELA SEGUINTE
            SoundManager.instance.SoundsButtonClick();
            ShowLoading();
            Invoke("LoadNextScene",1f);
        }

        /// <summary>
        /// A connected player goes to Map; otherwise Connect loads with no fade-out and a shorter
        /// fade-in.
        /// </summary>
        private void LoadNextScene()
        {
            if (ExistsPlayerConnected)
                AutoFade.LoadLevel("Map", 0.5f, 1f, Color.black);
            else
                AutoFade.LoadLevel("Connect", 0f, 0.5f, Color.black);
        }

        public void ButtonQuitGame_OnClick()
        {
            SoundManager.instance.SoundsButtonClick();
            Application.Quit();
        }
        #endregion
        #region "Music"
        /// <summary>
        /// Toggles music mute and starts playback if unmuting finds the source stopped. It then
        /// refreshes the icon and sends mute and volume for both music and SFX to the save handler.
        /// </summary>
        public void ButtonMute_OnClick()
        {   
            SoundManager.instance.musicSource.mute = !SoundManager.instance.musicSource.mute;

            if (!SoundManager.instance.musicSource.mute && !SoundManager.instance.musicSource.isPlaying)
                SoundManager.instance.musicSource.Play();

            ChangeImageMute();

            AudioSettingsSaveEventArgs e = new AudioSettingsSaveEventArgs();
            e.PlayerSettingsVM.MusicMute = SoundManager.instance.musicSource.mute;
            e.PlayerSettingsVM.MusicVolume = SoundManager.instance.musicSource.volume;
            e.PlayerSettingsVM.SfxMute = SoundManager.instance.SfxSource.mute;
            e.PlayerSettingsVM.SfxVolume = SoundManager.instance.SfxSource.volume;
            
            GameSettings_OnAudioSettingsSave(this, e);

        }

        /// <summary>
        /// Shows MuteOn while music is muted and MuteOff otherwise.
        /// </summary>
        private void ChangeImageMute()
        {
            if (SoundManager.instance.musicSource.mute)
                ButtonMute.GetComponent<Button>().GetComponent<Image>().sprite = MuteOn;
            else
                ButtonMute.GetComponent<Button>().GetComponent<Image>().sprite = MuteOff;
        }
        #endregion
    }
}
