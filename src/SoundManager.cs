/*
 * Keeps one persistent sound player across scene loads, with separate AudioSources for effects and
 * music. The first instance to wake becomes the static instance, and any later copy destroys its
 * own GameObject. The settings panel applies changes through it, and clips are played through it.
 */
using MagicArrow.Presentation.Model;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource SfxSource;
    public AudioSource musicSource;
    public AudioClip ButtonClick;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void AudioPlayerSettings(PlayerSettingsVM playerSettingsVM)
    {
        musicSource.mute = playerSettingsVM.MusicMute;

        // Volume is applied and playback started only when music is unmuted; a muted channel keeps
        // its previous volume.
        if (!playerSettingsVM.MusicMute)
        {
            musicSource.volume = playerSettingsVM.MusicVolume;
            musicSource.Play();
        }

        SfxSource.volume = playerSettingsVM.SfxVolume;
        SfxSource.mute = playerSettingsVM.SfxMute;
    }

    public void PlaySfx(AudioClip clip)
    {
        SfxSource.clip = clip;
        SfxSource.Play();
    }

    public void PlayMusic(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.Play();
    }

    public void SoundsButtonClick()
    {
        PlaySfx(ButtonClick);
    }
}
