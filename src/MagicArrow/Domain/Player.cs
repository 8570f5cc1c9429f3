/*
 * Player ties the in-memory player to local storage and the remote game service through the
 * injected IPlayerRepository and IAccountRepository. Most public methods throw when Repository is
 * unset. Level stats and synchronization work on a copy loaded with Repository.LoadPlayer rather
 * than on this instance, and write that copy back with SavePlayerInternalData. Finishing a level
 * records its stats, unlocks the next level and flags the changed entries.
 * SynchronizePlayerHistoric later logs in again if needed, sends the flagged entries and clears
 * the flags on success. Audio settings use a separate save and load pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MagicArrow.Domain
{
    public class Player
    {

        public string Token;
        public string NickName;
        public string FacebookId;
        public bool AutoLoginFailed;

        public IPlayerRepository Repository { get; set; }
        public IAccountRepository AccountRepository { get; set; }
        public bool MusicMute;
        public float MusicVolume;
        public bool SfxMute;
        public float SfxVolume;
        public bool PendingSynchronization;

        public List<PlayerLevel> PlayerLevels;
        /// <summary>
        /// Builds a new list on every read, so callers get a snapshot; with no PlayerLevels it
        /// returns an empty list, never null.
        /// </summary>
        public IList<PlayerLevel> ListPlayerLevelsPendingSync
        {
            get
            {
                return PlayerLevels != null
                ? PlayerLevels.Where(w => w.PendingSynchronization == true).ToList()
                : new List<PlayerLevel>();
            }
        }
        public bool ExistsPlayerConnected()
        {
            if (Repository == null)
            {
                throw new ArgumentNullException("Repository is null");
            }

            return Repository.ExistsPlayerConnected();
        }

        /// <summary>
        /// Writes this instance, not a reloaded copy, so its token, flags and PlayerLevels replace
        /// whatever the player file held.
        /// </summary>
        public void SavePlayerLocal()
        {
            if (Repository == null)
            {
                throw new NullReferenceException("Repository is null");
            }
            Repository.SavePlayerInternalData(this);
        }


        public void SavePlayerLevelStats(Level level)
        {
            if (Repository == null)
            {
                throw new ArgumentNullException("Repository is null");
            }
            // The loaded copy comes back without repositories, so this instance's Repository is
            // used to save it; a missing player file means no one has logged in yet.
            var playerData = Repository.LoadPlayer();
            if (playerData == null)
            {
                throw new NullReferenceException("Player data not found, try to login again.");
            }

            playerData.PendingSynchronization = true;
            // PlayerLevels is never null here because the repository's mapping turns a missing
            // list into an empty one; matching is by IdLevel, so a replayed level overwrites its
            // earlier stats.
            var playerLevel = playerData.PlayerLevels.Where(w => w.IdLevel == level.IdLevel).FirstOrDefault();
            if (playerLevel != null)
            {
                playerLevel.Score = level.Challenge.CalculateStarsFinalScore();
                playerLevel.PointsEarned = level.Challenge.GetTotalPoints();
                playerLevel.MovesLeft = level.Challenge.GetMovesLeft();
                playerLevel.TimeLeft = level.Challenge.GetTimeLeft();
                playerLevel.FinishedDate = DateTime.Now;
                playerLevel.PendingSynchronization = true;
            }
            else
            {
                // First completion of this level: a new entry is appended with the same stats and
                // the pending flag set.
                playerData.PlayerLevels.Add(new PlayerLevel()
                {
                    IdLevel = level.IdLevel,
                    PointsEarned = level.Challenge.GetTotalPoints(),
                    MovesLeft = level.Challenge.GetMovesLeft(),
                    TimeLeft = level.Challenge.GetTimeLeft(),
                    Score = level.Challenge.CalculateStarsFinalScore(),
                    FinishedDate = DateTime.Now,
                    PendingSynchronization = true
                });
            }

            // Runs before the save so the unlocked entry is persisted together with the finished
            // level's stats.
            EnableNextLevel(level, ref playerData);

            Repository.SavePlayerInternalData(playerData);
        }


        private void EnableNextLevel(Level level, ref Player playerData)
        {
            // Takes the first entry, in LevelsLoaded order, whose Ordem exceeds the finished one;
            // with levels listed as Ordem 1, 2, 3, finishing 2 picks 3. Finishing the last level
            // adds nothing.
            var nextLevel = Level.Instance.LevelsLoaded.Where(w => w.Ordem > level.Ordem).FirstOrDefault();
            if (nextLevel != null)
            {
                var playerNextLevel = playerData.PlayerLevels.Where(w => w.IdLevel == nextLevel.IdLevel).FirstOrDefault();
                // An existing entry for the next level is left untouched, so replaying a level
                // never resets its successor's stats.
                if (playerNextLevel == null)
                {
                    playerNextLevel = new PlayerLevel();
                    playerNextLevel.IdLevel = nextLevel.IdLevel;
                    playerNextLevel.StartedDate = DateTime.Now;
                    playerNextLevel.PendingSynchronization = true;
                    playerData.PlayerLevels.Add(playerNextLevel);
                }
            }
        }


        public IList<Level> LoadLevelsAndPlayerLevelStatistics(int pageIndex, out int initialLevelOrder, out int finalLevelOrder)
        {
            if (Repository == null)
            {
                throw new NullReferenceException("Repository is null");
            }

            var level = new Level();
            // LevelsByPage also sets InitialRow and FinalRow on this Level instance; the out
            // values are those rows plus one, so rows 0 and 9 become orders 1 and 10.
            var listLevels = level.LevelsByPage(pageIndex);
            initialLevelOrder = ++level.InitialRow;
            finalLevelOrder = ++level.FinalRow;

            if (listLevels == null)
            {
                throw new NullReferenceException("Cant load Levels");
            }

            Player playerDataInternal = Repository.LoadPlayer();
            // With stored history, each level on the page that has a matching stored entry gets it
            // attached; levels without one keep PlayerLevel unset.
            if (playerDataInternal != null
                && playerDataInternal.PlayerLevels != null
                && playerDataInternal.PlayerLevels.Any())
            {
                // Convert level list to Ids
                IList<int> IdLevels = listLevels.Select(s => s.IdLevel).ToList();

                foreach (var voPlayerLevel in playerDataInternal.PlayerLevels.Where(vo => IdLevels.Contains(vo.IdLevel)))
                {
                    Level levelOnPage = listLevels.Where(lv => lv.IdLevel == voPlayerLevel.IdLevel).FirstOrDefault();
                    if (levelOnPage != null)
                    {
                        levelOnPage.PlayerLevel = voPlayerLevel;
                    }
                }

            }
            else
            {
                // With no stored history, only the level with Ordem 1 is flagged, and only if it
                // is on the requested page.
                var levelFirst = listLevels.Where(w => w.Ordem == 1).FirstOrDefault();
                if (levelFirst != null)
                {
                    levelFirst.IsFirstLevelLocked = true;
                }
            }

            return listLevels;
        }

        public bool SynchronizePlayerHistoric()
        {
            var isSyncronized = false;
            IList<PlayerLevel> PlayerLevelSynced = null;
            // Works on the stored copy; both the player-level flag and at least one flagged entry
            // are needed before anything is sent.
            var playerData = Repository.LoadPlayer();
            if (playerData.PendingSynchronization == true
                && playerData.ListPlayerLevelsPendingSync != null
                && playerData.ListPlayerLevelsPendingSync.Any())
            {
                // A missing token or an earlier failed automatic login triggers a fresh automatic
                // login before sending; the send below happens even if that login fails.
                if (playerData.AutoLoginFailed || string.IsNullOrEmpty(playerData.Token))
                {

                    if (AccountRepository == null)
                    {
                        throw new ArgumentNullException("Account repository is null");
                    }

                    var account = new Account
                    {
                        Repository = AccountRepository
                        , PlayerRepository = Repository
                        , AutomaticLogin = true
                    };

                    var resultLogin = account.FirstLogin(false);
                    if (resultLogin != null && resultLogin.IsAuthenticated)
                    {
                        playerData.Token = resultLogin.Player.Token;
                        playerData.AutoLoginFailed = false;
                        // With a new token every entry is flagged, not only the changed ones, so
                        // the whole history is resent; this must run before the next line reads
                        // ListPlayerLevelsPendingSync.
                        playerData.CheckAllPlayerLevelPendingSync();
                    }
                }
                // PlayerLevelSynced receives the server's view of the levels, used below to copy
                // back server-assigned Ids.
                isSyncronized = Repository.SynchronizeToExternalData(playerData, playerData.ListPlayerLevelsPendingSync, out PlayerLevelSynced);
                if (isSyncronized)
                {
                    playerData.PendingSynchronization = false;
                    if (playerData.PlayerLevels != null)
                    {
                        // The pending list is built once when the loop starts, so clearing each
                        // entry's flag does not change what is iterated; Ids are matched by
                        // IdLevel.
                        foreach (var voPlayerLevel in playerData.ListPlayerLevelsPendingSync)
                        {
                            voPlayerLevel.PendingSynchronization = false;
                            if (PlayerLevelSynced != null)
                            {
                                var voplayerLevelSync = PlayerLevelSynced.Where(w => w.IdLevel == voPlayerLevel.IdLevel).FirstOrDefault();
                                if (voplayerLevelSync != null)
                                {
                                    voPlayerLevel.Id = voplayerLevelSync.Id;
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                // Nothing to send counts as success; if the player flag is set but no entry is
                // flagged, that flag stays set.
                isSyncronized = true;
            }

            // Saved on every path, so a new token and cleared flags persist even when the send
            // failed.
            Repository.SavePlayerInternalData(playerData);

            return isSyncronized;
        }

        private void CheckAllPlayerLevelPendingSync()
        {
            if (PlayerLevels != null && PlayerLevels.Any())
            {

                foreach (var voPlayerLevel in PlayerLevels)
                {
                    voPlayerLevel.PendingSynchronization = true;
                }
            }
        }

        public void ResetGame()
        {
            // Only the stored token is copied into this instance; the remote reset is then
            // requested with this instance.
            var playerData = Repository.LoadPlayer();
            Token = playerData.Token;
            var isResetGame = Repository.ResetGameExternalHistory(this);
            if (isResetGame)
            {
                // Clearing PlayerLevels and saving this instance leaves an empty level list in the
                // player file.
                PlayerLevels = null;
                SavePlayerLocal();
            }
        }

        public void SavePlayerSettings()
        {
            if (Repository == null)
            {
                throw new NullReferenceException("Repository is null");
            }
            Repository.SavePlayerSettings(this);
        }

        /// <summary>
        /// Returns a new Player holding only the audio fields, or null when no settings file
        /// exists; this instance is not changed.
        /// </summary>
        public Player LoadPlayerSettings()
        {
            if (Repository == null)
            {
                throw new ArgumentNullException("Repository is null");
            }
            return Repository.LoadPlayerSettings();
        }
    }
}
