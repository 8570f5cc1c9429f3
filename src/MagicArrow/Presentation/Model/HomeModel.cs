/*
 * Builds the audio settings view model for the home screen. It wires a PlayerRepository into a
 * Player domain object, reads the stored settings and whether a player is connected, and falls
 * back to fixed defaults when no settings come back.
 */
using MagicArrow.Domain;
using MagicArrow.Repository;

namespace MagicArrow.Presentation.Model
{
    /// <summary>
    /// Responsavel por interagir com as regras de negocio e devolver para a View
    /// Tudo que for calculos somente, colocar aqui;
    /// </summary>
    public class HomeModel : BaseModel
    {
        public HomeModel()
        {
        }

        public PlayerSettingsVM LoadPlayerSettings()
        {
            PlayerSettingsVM PlayerSettingsVM = new PlayerSettingsVM();
            IPlayerRepository repository = new PlayerRepository();
            Player playerBusiness = new Player();
            playerBusiness.Repository = repository;
            Player player = playerBusiness.LoadPlayerSettings();

            // This is set before the null check, so the connection flag is filled even when no
            // saved settings exist.
            PlayerSettingsVM.ExistsPlayerConnected = playerBusiness.ExistsPlayerConnected();
            if (player != null)
            {
                PlayerSettingsVM.MusicMute = player.MusicMute;
                PlayerSettingsVM.MusicVolume = player.MusicVolume;
                PlayerSettingsVM.SfxMute = player.SfxMute;
                PlayerSettingsVM.SfxVolume = player.SfxVolume;
            }
            else
            {
                // These are the defaults when nothing is stored: music unmuted at 0.2 and effects
                // unmuted at 0.7.
                PlayerSettingsVM.MusicMute = false;
                PlayerSettingsVM.MusicVolume = 0.2F;
                PlayerSettingsVM.SfxMute = false;
                PlayerSettingsVM.SfxVolume = 0.7F;
            }
            return PlayerSettingsVM;
        }

    }
}
