/*
 * Drives an audio settings panel that edits the shared SoundManager's music and effect sources
 * live. Start snapshots their mute and volume values and syncs the controls to them. Each handler
 * plays the click sound and writes its control's value straight to a source. Cancel restores the
 * snapshot, Save passes the control state to OnAudioSettingsSave listeners, and both then destroy
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSettings : MonoBehaviour
{
    public Toggle MusicOnOff;
    public Slider MusicVolume;
    public Toggle SfxOnOff;
    public Slider SfxVolume;

    private bool musicMuteOriginal;
    private bool sfxMuteOriginal;
    private float musicVolumeOriginal;
    private float sfxVolumeOriginal;

    /// <summary>
    /// It starts as an empty delegate, so raising it in btnSave_Click does not throw when no
    /// listener has subscribed.
    /// </summary>
    public event System.EventHandler<AudioSettingsSaveEventArgs> OnAudioSettingsSave = delegate { };

    void Start()
    {
        // Each toggle shows "sound on", so it is the inverse of its source's mute flag.
        MusicOnOff.isOn = !SoundManager.instance.musicSource.mute;

        SfxOnOff.isOn = !SoundManager.instance.SfxSource.mute;

        // These originals are what btnCancel_Click restores, because the handlers below change the
        // sources before anything is saved.
        musicVolumeOriginal = SoundManager.instance.musicSource.volume;
        musicMuteOriginal = SoundManager.instance.musicSource.mute;

        sfxVolumeOriginal = SoundManager.instance.SfxSource.volume;
        sfxMuteOriginal = SoundManager.instance.SfxSource.mute;

        MusicVolume.interactable = MusicOnOff.isOn;
        MusicVolume.value = SoundManager.instance.musicSource.volume;
        SfxVolume.interactable = SfxOnOff.isOn;
        SfxVolume.value = SoundManager.instance.SfxSource.volume;
    }

    public void MusicToggle_OnChange()
    {
        SoundManager.instance.SoundsButtonClick();

        SoundManager.instance.musicSource.mute = !MusicOnOff.isOn;
        MusicVolume.interactable = MusicOnOff.isOn;

        // AudioPlayerSettings only starts music when it is not muted, so music that was muted at
        // load has never played and must be started here on unmute.
        if(SoundManager.instance.musicSource.mute == false && SoundManager.instance.musicSource.isPlaying == false)
        {
            SoundManager.instance.musicSource.Play();
        }
    }

    public void MusicSlider_OnChange()
    {
        SoundManager.instance.SoundsButtonClick();
        SoundManager.instance.musicSource.volume = MusicVolume.value;
    }

    public void SfxToggle_OnChange()
    {
        SoundManager.instance.SoundsButtonClick();
        SoundManager.instance.SfxSource.mute = !SfxOnOff.isOn;
        SfxVolume.interactable = SfxOnOff.isOn;
    }

    public void SfxSlider_OnChange()
    {
        SoundManager.instance.SoundsButtonClick();
        SoundManager.instance.SfxSource.volume = SfxVolume.value;
    }

    public void btnCancel_Click()
    {
        SoundManager.instance.SoundsButtonClick();
        SoundManager.instance.musicSource.mute = musicMuteOriginal;
        if (SoundManager.instance.musicSource.mute == false && SoundManager.instance.musicSource.isPlaying == false)
        {
            SoundManager.instance.musicSource.Play();
        }

        SoundManager.instance.SfxSource.mute = sfxMuteOriginal;

        SoundManager.instance.musicSource.volume = musicVolumeOriginal;
        SoundManager.instance.SfxSource.volume = sfxVolumeOriginal;

        Destroy(gameObject);
    }

    public void btnSave_Click()
    {
        SoundManager.instance.SoundsButtonClick();

        AudioSettingsSaveEventArgs args = new AudioSettingsSaveEventArgs();

        args.PlayerSettingsVM.MusicMute = !MusicOnOff.isOn;
        args.PlayerSettingsVM.MusicVolume = MusicVolume.value;
        args.PlayerSettingsVM.SfxMute = !SfxOnOff.isOn;
        args.PlayerSettingsVM.SfxVolume = SfxVolume.value;

        // The sources already hold these values from the live handlers; storing them is left to
        // the listeners.
        OnAudioSettingsSave(this, args);

        Destroy(gameObject);
    }
}
