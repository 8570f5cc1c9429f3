/*
 * PlayerRepository keeps two BinaryFormatter files under one directory, one for progress and one
 * for audio settings, and talks to the remote API for progress reset and sync. Saving maps the
 * domain Player to DTOs and overwrites the file; loading maps back and returns null when the file
 * is missing or holds another type. Loaded players carry only the stored fields and no
 * repositories. Remote calls build a JSON body, post it, block in WaitEndResponse and report
 * success only when the request finished in time without an error. ExistsPlayerConnected just
 * checks that the progress file can be loaded.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using MagicArrow.Common.Helper;
using MagicArrow.Domain;
using MagicArrow.Repository.DTO;

namespace MagicArrow.Repository
{
    /// <summary>
    /// Repository for control player data
    /// </summary>
    public class PlayerRepository : BaseRepository, IPlayerRepository
    {
        /// <summary>
        /// Filename of the player internal data
        /// </summary>
        public const string FileName = "playerInfo.dat";
        /// <summary>
        /// Filename of the player settings
        /// </summary>
        public const string PlayerSettingsFileName = "playerSettings.dat";
        /// <summary>
        /// FullPathName of filename of the player
        /// </summary>
        private string FullPathName;
        /// <summary>
        /// FullPathName of filename of player settings
        /// </summary>
        private string FullPlayerSettingsPathName;
        /// <summary>
        /// Andling files on mobile platform
        /// </summary>
        public PlayerRepository() : this(UnityEngine.Application.persistentDataPath)
        {
        }

        /// <summary>
        /// Both file paths are fixed here from the given directory, so tests or tools can point the
        /// repository at any folder; the parameterless constructor uses Unity's persistentDataPath.
        /// </summary>
        public PlayerRepository(string persistentDataPath)
        {
            this.FullPathName = string.Format("{0}/{1}", persistentDataPath, FileName);
            this.FullPlayerSettingsPathName = string.Format("{0}/{1}", persistentDataPath, PlayerSettingsFileName);
        }
        /// <summary>
        /// Save Player Data on file
        /// </summary>
        /// <param name="player"></param>
        public void SavePlayerInternalData(Player player)
        {
            // Only Token, the two flags and the level records are written; NickName, FacebookId
            // and audio settings are not kept in this file. File.Create truncates any existing
            // file, so each save replaces the whole record.
            BinaryFormatter bf = null;

            var voPlayerDTO = new PlayerDTO();
            voPlayerDTO.Token = player.Token;
            voPlayerDTO.PendingSynchronization = player.PendingSynchronization;
            voPlayerDTO.AutoLoginFailed = player.AutoLoginFailed;
            voPlayerDTO.PlayerLevels = MapPlayerLevelDomainToDTO(player.PlayerLevels);

            using (FileStream file = File.Create(FullPathName))
            {
                bf = new BinaryFormatter();
                bf.Serialize(file, voPlayerDTO);
            }
        }
        /// <summary>
        /// Save Player settings on file
        /// </summary>
        /// <param name="player"></param>
        public void SavePlayerSettings(Player player)
        {
            // Overwrites the settings file with the four audio fields only, leaving the progress
            // file untouched.
            BinaryFormatter bf = null;

            var voPlayerSettingsDTO = new PlayerSettingsDTO();
            voPlayerSettingsDTO.MusicMute = player.MusicMute;
            voPlayerSettingsDTO.MusicVolume = player.MusicVolume;
            voPlayerSettingsDTO.SfxMute = player.SfxMute;
            voPlayerSettingsDTO.SfxVolume = player.SfxVolume;
            
            using (FileStream file = File.Create(this.FullPlayerSettingsPathName))
            {
                bf = new BinaryFormatter();
                bf.Serialize(file, voPlayerSettingsDTO);
            }
        }
        /// <summary>
        /// Load player settings from file
        /// </summary>
        /// <returns></returns>
        public Player LoadPlayerSettings()
        {
            // Returns null when the file is absent or its content is not a PlayerSettingsDTO; a
            // found Player has only the audio fields set.
            Player player = null;
            if (File.Exists(this.FullPlayerSettingsPathName))
            {
                BinaryFormatter bf = new BinaryFormatter();

                using (FileStream file = File.OpenRead(this.FullPlayerSettingsPathName))
                {
                    var voPlayerSettingsDTO = bf.Deserialize(file) as PlayerSettingsDTO;
                    if (voPlayerSettingsDTO != null)
                    {
                        player = new Player();
                        player.MusicMute = voPlayerSettingsDTO.MusicMute;
                        player.MusicVolume = voPlayerSettingsDTO.MusicVolume;
                        player.SfxMute = voPlayerSettingsDTO.SfxMute;
                        player.SfxVolume = voPlayerSettingsDTO.SfxVolume;
                    }
                }
            }
            return player;
        }
        /// <summary>
        /// Load Player Data from the file
        /// </summary>
        /// <returns></returns>
        public Player LoadPlayer()
        {
            // Null means no saved player: no file, or content that is not a PlayerDTO. A loaded
            // player always has a non-null PlayerLevels list, possibly empty, which callers in
            // Player rely on.
            Player player = null;
            if (File.Exists(this.FullPathName))
            {
                BinaryFormatter bf = new BinaryFormatter();

                using (FileStream file = File.OpenRead(this.FullPathName))
                {
                    var voPlayerDTO = bf.Deserialize(file) as PlayerDTO;
                    if (voPlayerDTO != null)
                    {
                        player = new Player();
                        player.Token = voPlayerDTO.Token;
                        player.PendingSynchronization = voPlayerDTO.PendingSynchronization;
                        player.AutoLoginFailed = voPlayerDTO.AutoLoginFailed;
                        player.PlayerLevels = MapPlayerLevelDTOToDomain(voPlayerDTO.PlayerLevels);
                    }
                }
            }

            return player;
        }
        /// <summary>
        /// Check the data of player is valid, that means exists player connected
        /// </summary>
        /// <returns></returns>
        public bool ExistsPlayerConnected()
        {
            // Reads and deserializes the whole progress file just to test that a player is stored;
            // no remote check is made.
            var player = this.LoadPlayer();
            return player != null;
        }
        /// <summary>
        /// Reset game remote for player
        /// </summary>
        /// <returns></returns>
        public bool ResetGameExternalHistory(Player player)
        {
            var isResetted = false;

            JSONObject jsonResetGame = new JSONObject(JSONObject.Type.OBJECT);
            jsonResetGame.AddField("Token", player.Token);

            var www = MA.Common.APIUtilities.instance.Post(jsonResetGame, string.Format("{0}{1}", Urlbase, "api/Player/PlayerProgressReset"), 20);
            var isTimeOut = WaitEndResponse(ref www);
            // A timed-out request counts as not reset even if the server later completes it.
            if (!isTimeOut)
            {
                isResetted = string.IsNullOrEmpty(www.error);
            }
            return isResetted;
        }
        /// <summary>
        /// Sync data for player stats
        /// </summary>
        /// <param name="player"></param>
        /// <param name="ListPlayerLevelsPendingSync"></param>
        /// <returns></returns>
        public bool SynchronizeToExternalData(Player player, IList<PlayerLevel> ListPlayerLevelsPendingSync, out IList<PlayerLevel> PlayerLevelSync)
        {
            JSONObject jsonPlayerLevelSync = new JSONObject(JSONObject.Type.OBJECT);
            jsonPlayerLevelSync.AddField("Token", player.Token);
            // The array is built from the given list only, so the caller decides which entries are
            // sent.
            jsonPlayerLevelSync.AddField("PlayerLevels", GeneratePlayerLevelJson(ListPlayerLevelsPendingSync));

            var www = MA.Common.APIUtilities.instance.Post(jsonPlayerLevelSync, string.Format("{0}{1}", Urlbase, "api/Player/PlayerProgressSave"), 20);

            var isTimeOut = WaitEndResponse(ref www);
            // When the request finished, the reply is read as a Player and its level list handed
            // back; the out value can be set even when the method returns false.
            if (www.isDone)
            {
                var updatedPlayerInfo = JsonUtilities.JsonDeserializeGeneric<Player>(www.text);
                if (updatedPlayerInfo != null)
                {
                    PlayerLevelSync = updatedPlayerInfo.PlayerLevels;
                }
                else
                {
                    PlayerLevelSync = null;
                }
            }
            else
            {
                PlayerLevelSync = null;
            }

            // Success means the request finished within the wait and reported no error.
            return string.IsNullOrEmpty(www.error) && !isTimeOut;
        }
        /// <summary>
        /// Transforma List<PlayerLevel> em PlayerLevelsJSON
        /// </summary>
        /// <param name="playerLevels"></param>
        /// <returns></returns>
        private JSONObject GeneratePlayerLevelJson(IList<PlayerLevel> playerLevels)
        {

            // With a null or empty list an empty array is still sent, so the body always has a
            // PlayerLevels field.
            JSONObject playerLevelsJson = new JSONObject(JSONObject.Type.ARRAY);
            if (playerLevels != null && playerLevels.Any())
            {
                foreach (var voPlayerLevel in playerLevels)
                {
                    var jsonPlayerLevel = new JSONObject(JSONObject.Type.OBJECT);
                    // The domain Id goes out as IdPlayerLevel; entries never synced keep the
                    // default 0.
                    jsonPlayerLevel.AddField("IdPlayerLevel", voPlayerLevel.Id);
                    jsonPlayerLevel.AddField("IdPlayer", voPlayerLevel.IdPlayer);
                    jsonPlayerLevel.AddField("IdLevel", voPlayerLevel.IdLevel);
                    jsonPlayerLevel.AddField("PointsEarned", voPlayerLevel.PointsEarned);
                    jsonPlayerLevel.AddField("TimeLeft", voPlayerLevel.TimeLeft);
                    jsonPlayerLevel.AddField("MovesLeft", voPlayerLevel.MovesLeft);
                    jsonPlayerLevel.AddField("QtyTilesDestroied", voPlayerLevel.QtyTilesDestroied);
                    jsonPlayerLevel.AddField("QtyTilesTrapDestroied", voPlayerLevel.QtyTilesTrapDestroied);
                    jsonPlayerLevel.AddField("QtyTilesBonusDestroied", voPlayerLevel.QtyTilesBonusDestroied);
                    jsonPlayerLevel.AddField("StartedDate", FormatUtilities.ToStringJsonDateTime(voPlayerLevel.StartedDate));
                    jsonPlayerLevel.AddField("FinishedDate", FormatUtilities.ToStringJsonDateTime(voPlayerLevel.FinishedDate));
                    jsonPlayerLevel.AddField("FeedBack", voPlayerLevel.FeedBack);
                    jsonPlayerLevel.AddField("NumberOfAttempts", voPlayerLevel.NumberOfAttempts);
                    jsonPlayerLevel.AddField("Score", voPlayerLevel.Score);
                    jsonPlayerLevel.AddField("PendingSynchronization", voPlayerLevel.PendingSynchronization);
                    playerLevelsJson.list.Add(jsonPlayerLevel);
                }

            }
            return playerLevelsJson;
        }



        /// <summary>
        /// Converte DTO to Domain Player Level
        /// </summary>
        /// <param name="PlayerLevelDTO"></param>
        /// <returns></returns>
        private List<PlayerLevel> MapPlayerLevelDTOToDomain(IList<PlayerLevelDTO> listSource)
        {
            // A null source becomes an empty list, never null.
            var result = new List<PlayerLevel>();
            if (listSource != null)
            {
                foreach (var item in listSource)
                {
                    var vo = new PlayerLevel();
                    vo.Id = item.Id;
                    vo.IdLevel = item.IdLevel;
                    vo.IdPlayer = item.IdPlayer;
                    // MovesUsed and TimeUsed hold the domain MovesLeft and TimeLeft, matching the
                    // reverse mapping below, so a save followed by a load returns the same
                    // numbers.
                    vo.MovesLeft = item.MovesUsed;
                    vo.PointsEarned = item.PointsEarned;
                    vo.Score = item.Score;
                    vo.TimeLeft = item.TimeUsed;
                    vo.QtyTilesDestroied = item.QtyTilesDestroied;
                    vo.QtyTilesTrapDestroied = item.QtyTilesTrapDestroied;
                    vo.QtyTilesBonusDestroied = item.QtyTilesBonusDestroied;
                    vo.StartedDate = item.StartedDate;
                    vo.FinishedDate = item.FinishedDate;
                    vo.FeedBack = item.FeedBack;
                    vo.NumberOfAttempts = item.NumberOfAttempts;
                    vo.PendingSynchronization = item.PendingSynchronization;
                    result.Add(vo);
                }
            }
            return result;
        }

        /// <summary>
        /// Convert a Domain objects to DTO
        /// </summary>
        /// <param name="PlayerLevelDTO"></param>
        /// <returns></returns>
        private IList<PlayerLevelDTO> MapPlayerLevelDomainToDTO(IList<PlayerLevel> listSource)
        {
            // Null becomes an empty list, so a player whose PlayerLevels was cleared is stored
            // with no entries.
            var result = new List<PlayerLevelDTO>();
            if (listSource != null)
            {
                foreach (var item in listSource)
                {
                    var vo = new PlayerLevelDTO();
                    vo.Id = item.Id;
                    vo.IdLevel = item.IdLevel;
                    vo.IdPlayer = item.IdPlayer;
                    // Stored under the DTO's MovesUsed and TimeUsed names; the load mapping reads
                    // them back into MovesLeft and TimeLeft.
                    vo.MovesUsed = item.MovesLeft;
                    vo.PointsEarned = item.PointsEarned;
                    vo.Score = item.Score;
                    vo.TimeUsed = item.TimeLeft;
                    vo.QtyTilesDestroied = item.QtyTilesDestroied;
                    vo.QtyTilesTrapDestroied = item.QtyTilesTrapDestroied;
                    vo.QtyTilesBonusDestroied = item.QtyTilesBonusDestroied;
                    vo.StartedDate = item.StartedDate;
                    vo.FinishedDate = item.FinishedDate;
                    vo.FeedBack = item.FeedBack;
                    vo.NumberOfAttempts = item.NumberOfAttempts;
                    vo.PendingSynchronization = item.PendingSynchronization;
                    result.Add(vo);
                }
            }
            return result;
        }
    }
}
