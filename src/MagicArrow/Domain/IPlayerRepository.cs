using System.Collections.Generic;

namespace MagicArrow.Domain
{
    /// <summary>
    /// The player's data saved on the device and its progress on the game's web service.
    /// </summary>
    public interface IPlayerRepository
    {
        void SavePlayerInternalData(Player player);
        void SavePlayerSettings(Player player);
        Player LoadPlayerSettings();
        Player LoadPlayer();
        bool ExistsPlayerConnected();
        bool ResetGameExternalHistory(Player player);
        bool SynchronizeToExternalData(Player player, IList<PlayerLevel> ListPlayerLevelsPendingSync, out IList<PlayerLevel> PlayerLevelSync);
    }
}
