/*
 * Model behaviour shared by every screen: checking the player's historic synchronization, saving
 * audio settings and deciding when to show ads. The first two build a new Player with new
 * repositories on each call instead of keeping state here. The ad counter lives in the
 * SceneParameter store, so it carries over between stages.
 */
using MagicArrow.Common;
using MagicArrow.Domain;
using MagicArrow.Repository;
using System;

namespace MagicArrow.Presentation.Model
{
    public class BaseModel
    {
        public BaseModel()
        {
        }

        public bool CheckSynchronization()
        {
            var player = new Player
            {
                Repository = new PlayerRepository(),
                AccountRepository = new AccountRepository()
            };

            return player.SynchronizePlayerHistoric();
        }

        public void SaveAudioSettings(PlayerSettingsVM playerSettingsVM)
        {
            // Only the four audio fields and the repository are set on this Player before it
            // saves.
            var player = new Player
            {                
                MusicMute = playerSettingsVM.MusicMute,
                MusicVolume = playerSettingsVM.MusicVolume,
                SfxMute = playerSettingsVM.SfxMute,
                SfxVolume = playerSettingsVM.SfxVolume,
                Repository = new PlayerRepository()
            };
            player.SavePlayerSettings();
        }

        protected bool EnableAds()
        {
            bool showAds = false;
            int currentQtyGameStagePlayed = 0;
            if (SceneParameter.instance.Contains("QtyGameStagePlayed"))
            {
                currentQtyGameStagePlayed = (int)SceneParameter.instance.GetValue("QtyGameStagePlayed");
            }

            // The stored play count is incremented and compared with
            // GlobalSettings.EnableAdsAfterPlayed. For example, with a threshold of 3 and no
            // stored count, three calls return false, false and true, storing 1, 2 and then 0 to
            // restart the cycle.
            currentQtyGameStagePlayed += 1;
            showAds = (currentQtyGameStagePlayed >= GlobalSettings.EnableAdsAfterPlayed);

            if (showAds)
            {
                SceneParameter.instance.Add("QtyGameStagePlayed", 0);
            }
            else
            {
                SceneParameter.instance.Add("QtyGameStagePlayed", currentQtyGameStagePlayed);
            }
            return showAds;
        }
    }
}
