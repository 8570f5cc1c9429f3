/*
 * Plain audio-settings carrier returned by the home model's LoadPlayerSettings and read by
 * BaseModel.SaveAudioSettings.
 */
using MagicArrow.Domain;

namespace MagicArrow.Presentation.Model
{
    public class PlayerSettingsVM
    {
        public bool MusicMute;
        public float MusicVolume;
        public bool SfxMute;
        public float SfxVolume;
        public bool ExistsPlayerConnected;

        public PlayerSettingsVM()
        { }
    }
}
