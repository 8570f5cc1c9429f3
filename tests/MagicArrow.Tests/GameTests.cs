/*
 * Drives the whole game through TestGame, each test starting from its own save folder, optionally
 * seeded before the host starts, and issuing player commands such as clicks, waits and toggles in
 * order. After each step the tests check the scene objects, SoundManager, the saved player files,
 * and the copy of the player kept on the web service.
 */
using System.Collections.Generic;
using System.Linq;
using MagicArrow.Common;
using MagicArrow.Domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MagicArrow.Tests
{
    /// <summary>
    /// What the game does for its player, from the host's commands, through the scenes as the host
    /// builds them.
    /// </summary>
    public class GameTests
    {
        [Fact]
        public void HomeAppliesSavedSettingsShowsContinueAndSavesMute()
        {
            // The seeding callback runs before the Host is built, so these settings and the token
            // are on disk when Main first loads.
            using (var game = new TestGame(repository =>
            {
                repository.SavePlayerSettings(new Player { MusicMute = true, MusicVolume = 0.4f, SfxVolume = 0.3f });
                repository.SavePlayerInternalData(new Player { Token = "saved" });
            }))
            {
                // Startup is expected to apply the saved mute and SFX volume to SoundManager;
                // music volume is saved but not checked.
                Assert.True(SoundManager.instance.musicSource.mute);
                Assert.Equal(0.3f, SoundManager.instance.SfxSource.volume);
                // Having a saved token is what turns the label found under the name Text into
                // "Continue" here.
                Assert.Equal("Continue", game.Find<Text>("Text").text);

                // The saved mute was true, so one click turns it off. The event command then
                // raises InactiveGameObject on CurtainLeft, after which the curtain is expected to
                // be gone from the host.
                game.Run("click ButtonMute", "event CurtainLeft InactiveGameObject");

                Assert.False(game.Repository.LoadPlayerSettings().MusicMute);
                Assert.True(SoundManager.instance.musicSource.isPlaying);
                Assert.Null(Host.Find("CurtainLeft"));
                Assert.True(game.Find<Animator>("Logo").GetBool("LightOffOn"));
            }
        }

        [Fact]
        public void ConnectLogsInWithTheDeviceAccountAndOpensTheMap()
        {
            // With nothing seeded, OpenMap reaches the map only through the automatic login, which
            // has to register the device first.
            using (var game = new TestGame())
            {
                game.OpenMap();

                Player saved = game.Repository.LoadPlayer();
                Assert.False(string.IsNullOrEmpty(saved.Token));
                // The service copy comes from a second automatic login, and its nickname must not
                // expose the device identifier.
                Assert.DoesNotContain(SystemInfo.deviceUniqueIdentifier, game.ServicePlayer().NickName);
            }
        }

        [Fact]
        public void MapShowsTheFirstPageWithLocksAndStars()
        {
            // Level 1 is saved with 2 stars and level 2 with no score, so the player's progress
            // reaches level 2.
            using (var game = new TestGame(repository => repository.SavePlayerInternalData(new Player
            {
                Token = "saved",
                PlayerLevels = new List<PlayerLevel> { new PlayerLevel { IdLevel = 1, Score = 2 }, new PlayerLevel { IdLevel = 2 } }
            })))
            {
                game.OpenMap();

                // A page is expected to hold exactly 15 buttons: instances #1 to #15 exist and #16
                // does not.
                List<ButtonLevel> buttons = Enumerable.Range(1, 15).Select(i => game.Find<ButtonLevel>("ButtonLevel(Clone)#" + i)).ToList();
                Assert.Null(game.Find<ButtonLevel>("ButtonLevel(Clone)#16"));
                // Levels 1 and 2 have saved records and are clickable, while level 3 has none and
                // stays locked.
                Assert.Equal(new[] { true, true, false }, buttons.Take(3).Select(b => b.button.interactable));
                // A score of 2 lights the first two star images and leaves the third off.
                Assert.Equal(new[] { true, true, false }, new[] { buttons[0].RateStatsImageOne, buttons[0].RateStatsImageTwo, buttons[0].RateStatsImageThree }.Select(s => s.activeSelf));
                Assert.Equal("2", buttons[1].LevelName.text);

                game.Run("click ButtonNextPage");
                Assert.Equal(2, SceneParameter.instance.GetValue("PageIndexSelected"));
                // Page 2 holds levels 16 to 30, and the player's records stop at level 2, so every
                // button there is locked.
                Assert.All(Enumerable.Range(1, 15), i => Assert.False(game.Find<Button>("ButtonLevel(Clone)#" + i).interactable));

                // Home again: the values handed between scenes are kept.
                game.Run("click ButtonReturn", "wait 2");
                // After two seconds the host should be back in Main, with the same SceneParameter
                // instance still holding page 2.
                Assert.Equal("Main", Engine.ActiveScene);
                Assert.True(SceneParameter.instance != null);
                Assert.Equal(2, SceneParameter.instance.GetValue("PageIndexSelected"));
            }
        }

        [Fact]
        public void LevelPlayedToAWinSavesItsStatsAndOpensTheNextLevel()
        {
            using (var game = new TestGame())
            {
                game.OpenMap();
                game.StartLevel(1);

                // PlayToResult always fires the longest walk, for at most 20 shots, so a fresh
                // level 1 is expected to end in a win.
                GameStatistics result = game.PlayToResult();

                Assert.Equal("Awesome...\nLevel complete! :)", result.SubTitleText.text);
                List<PlayerLevel> levels = game.Repository.LoadPlayer().PlayerLevels;
                Assert.InRange(levels.Single(l => l.IdLevel == 1).Score, 1, 3);
                // Winning level 1 also adds a record for level 2, and that record is what unlocks
                // it.
                Assert.Contains(levels, l => l.IdLevel == 2);

                // The first wait lets the result screen settle; after the second, the next level
                // is loaded and titled.
                game.Run("wait 2", "click btnNextLevel", "wait 2");
                Assert.Equal("Level 2", game.Find<Text>("LevelTitle").text);
            }
        }

        [Fact]
        public void AfterALevelThePendingResultsAreUploaded()
        {
            using (var game = new TestGame())
            {
                game.OpenMap();
                game.StartLevel(1);
                game.PlayToResult();

                // The upload happens within this wait after the result screen; nothing else is
                // clicked first.
                game.Run("wait 2");

                Player saved = game.Repository.LoadPlayer();
                Assert.False(saved.PendingSynchronization);
                Assert.All(saved.PlayerLevels, l => Assert.False(l.PendingSynchronization));
                // Every local level row has a non-zero Id once synced, and the service holds the
                // same levels in the same order.
                Assert.All(saved.PlayerLevels, l => Assert.NotEqual(0, l.Id));
                Assert.Equal(saved.PlayerLevels.Select(l => l.IdLevel), game.ServicePlayer().PlayerLevels.Select(l => l.IdLevel));
                Assert.True(game.Find<Button>("btnNextLevel").IsInteractable());
            }
        }

        [Fact]
        public void AudioPanelActsAtOnceCancelRestoresAndSavePersists()
        {
            using (var game = new TestGame())
            {
                game.OpenMap();
                // Toggling music mutes at once, before any save, and the music volume slider is
                // disabled while muted.
                game.Run("click ButtonSettings", "click buttonAudioSettings", "toggle MusicOnOff");
                Assert.True(SoundManager.instance.musicSource.mute);
                Assert.False(game.Find<Slider>("MusicVolume").IsInteractable());

                game.Run("click btnCancel");
                Assert.False(SoundManager.instance.musicSource.mute);
                // Cancel puts the mute back and writes nothing, so the fresh folder still has no
                // settings file.
                Assert.Null(game.Repository.LoadPlayerSettings());

                game.Run("click buttonAudioSettings", "slide SfxVolume 0.25", "click btnSave");
                Assert.Equal(0.25f, SoundManager.instance.SfxSource.volume);
                Assert.Equal(0.25f, game.Repository.LoadPlayerSettings().SfxVolume);
                // Saving applies the 0.25 SFX volume, stores it, and closes the audio panel.
                Assert.Null(Host.Find("AudioSettings(Clone)"));
            }
        }
    }
}
