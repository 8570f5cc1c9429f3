/*
 * Tests the game's rules one at a time: level paging, challenge scoring, account login branches,
 * the genetic board search, and the walk of a shot on a live board. Pure rule tests build objects
 * directly, with a counting stub in place of the account service. The rest drive the host through
 * TestGame and then compare scene state, saved data and service data.
 */
using System.Collections.Generic;
using System.Linq;
using MagicArrow.AI;
using MagicArrow.Common;
using MagicArrow.Domain;
using MagicArrow.Presentation.Model;
using MagicArrow.Repository;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace MagicArrow.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the game rests on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Stands in for the account service. Login counts its calls and returns whatever
        /// LoginAnswer holds, which may be null, and RegisterAccount always succeeds with the token
        /// "registered".
        /// </summary>
        private class CountingAccountRepository : IAccountRepository
        {
            public int Logins;
            public Account.LoginResult LoginAnswer = new Account.LoginResult();

            public Account.RegisterAccountResult RegisterAccount(Account account)
            {
                return new Account.RegisterAccountResult { AccountRegistered = true, Token = "registered" };
            }

            public Account.LoginResult Login(string email, string password)
            {
                Logins++;
                return LoginAnswer;
            }
        }

        [Fact]
        public void LevelsArePagedAndTheNextLevelCrossesPagesUntilTheLast()
        {
            var level = new Level();
            IList<Level> page = level.LevelsByPage(2);
            // Pages hold 15 levels, so page 2 starts at 15 × 1 + 1 = 16 and runs to 30.
            Assert.Equal(Enumerable.Range(16, 15), page.Select(l => l.Ordem));
            Assert.Equal(60, Level.Instance.LevelsLoaded.Count);

            var model = new LevelModel();
            int pageIndex;
            // Level 15 is the last one on page 1, so its successor, 16, reports page 2 and comes
            // with its Challenge attached.
            Level next = model.SelectNextLevel(15, out pageIndex);
            Assert.Equal(16, next.IdLevel);
            Assert.Equal(2, pageIndex);
            Assert.NotNull(next.Challenge);

            // Level 60 is the last of the 60 loaded, so there is no next level and the page index
            // comes back as -1.
            Assert.Null(model.SelectNextLevel(60, out pageIndex));
            Assert.Equal(-1, pageIndex);
        }

        [Fact]
        public void ChallengeScoresWinsLosesAndRatesStars()
        {
            // A zero in the second argument leaves time off, and the test's numbers show 100 as
            // the winning total.
            var challenge = new Challenge(2, 0, 100);
            Assert.True(challenge.MoveEnabled);
            Assert.False(challenge.TimeEnabled);
            // Points are multiplied by the tile count: 20 × 3 = 60. A -300 hit stays negative, so
            // the total is 60 − 300 = −240.
            Assert.Equal(60, challenge.ComputeTileHitPoints(20, 3, 0));
            Assert.Equal(-300, challenge.ComputeTileHitPoints(-300, 1, 0));
            Assert.Equal(-240, challenge.GetTotalPoints());
            Assert.False(challenge.HasWinner());
            Assert.Equal(0, challenge.CalculateStarsFinalScore());

            // With 2 moves, the first removal leaves one and the game goes on; the second uses the
            // last and ends it.
            challenge.RemoveMovement(1);
            Assert.False(challenge.IsGameOver());
            challenge.RemoveMovement(1);
            Assert.True(challenge.IsGameOver());

            // +340 brings the total from −240 to exactly 100, which is enough for a win with 1
            // star. Then 150 earns 2 stars and 200 earns 3.
            challenge.ComputeTileHitPoints(340, 1, 0);
            Assert.True(challenge.HasWinner());
            Assert.Equal(1, challenge.CalculateStarsFinalScore());
            challenge.ComputeTileHitPoints(50, 1, 0);
            Assert.Equal(2, challenge.CalculateStarsFinalScore());
            challenge.ComputeTileHitPoints(50, 1, 0);
            Assert.Equal(3, challenge.CalculateStarsFinalScore());

            var timed = new Challenge(0, 90, 100);
            // With moves off, removing a move leaves the count at 0 instead of going negative and
            // does not end the game. Only running the time down to 0 ends it.
            timed.RemoveMovement(1);
            Assert.Equal(0, timed.GetMovesLeft());
            Assert.False(timed.IsGameOver());
            timed.UpdateTime(0);
            Assert.True(timed.IsGameOver());
        }

        [Fact]
        public void LoginValidationStopsBeforeTheServiceIsAsked()
        {
            var repository = new CountingAccountRepository();
            var account = new Account { Repository = repository, PlayerRepository = new PlayerRepository("unused") };

            // With no email or password set, both messages are collected and the stub's Login is
            // never reached.
            Account.LoginResult result = account.FirstLogin();

            Assert.Equal(new[] { "Enter email", "Enter password" }, result.OperationResult.Messages);
            Assert.NotEqual(OperationResult.EnumReturn.successful, result.OperationResult.Result);
            Assert.Equal(0, repository.Logins);
        }

        [Fact]
        public void AutomaticLoginRegistersTheDeviceWhenTheLoginAnswersNothing()
        {
            // A null login answer makes FirstLogin fall back to registering the device, and the
            // player then carries the stub's "registered" token.
            var repository = new CountingAccountRepository { LoginAnswer = null };
            var account = new Account { Repository = repository, PlayerRepository = new PlayerRepository("unused"), AutomaticLogin = true };

            Account.LoginResult result = account.FirstLogin(false);

            Assert.True(result.IsAuthenticated);
            Assert.Equal("registered", result.Player.Token);
        }

        [Fact]
        public void EmailLoginShowsTheServiceRefusalAndAccountCreationOpensTheMap()
        {
            using (var game = new TestGame())
            {
                game.Run("click ButtonStart", "wait 1.1", "type inputLoginEmail ana@example.test", "type inputLoginPwd wrong", "click btnLogin");
                // The service's refusal reaches the modal with a leading "-".
                Assert.Equal("-Invalid email or password", game.Find<Text>("txtModalMessages").text);

                game.Run("click btnCloseMessages", "click btnCreateAccount", "type inputEmail ana@example.test", "type inputNickName Ana",
                    "type inputPassword secret", "type inputPasswordConfirmation secret", "click btnCreateAccountSend");
                Assert.False(string.IsNullOrEmpty(game.Repository.LoadPlayer().Token));

                // A fresh AccountModel login with the new credentials succeeding shows the account
                // really exists on the service, not only in the local save.
                Account.LoginResult login = new AccountModel().Login(new AccountVM { Email = "ana@example.test", Password = "secret" });
                Assert.True(login.IsAuthenticated);
                game.Run("wait 1");
                Assert.Equal("Map", UnityEngine.Engine.ActiveScene);
            }
        }

        [Fact]
        public void GeneticSearchLaysOutABoardOfTheGivenArrows()
        {
            var arrows = new[] { new Elemento(Tile.TileType.Up), new Elemento(Tile.TileType.DownLeft), new Elemento(Tile.TileType.Right) };

            // The test checks only the shape, 5 rows by 6 columns, and that every cell uses one of
            // the three given arrow types.
            Elemento[,] board = AGArena.GerarPopulacao(arrows, 5, 6, 2, 5, true, false);

            Assert.Equal(5, board.GetLength(0));
            Assert.Equal(6, board.GetLength(1));
            Assert.All(board.Cast<Elemento>(), e => Assert.Contains(e.enMovementType, arrows.Select(a => a.enMovementType)));
        }

        [Fact]
        public void ABoardScoresAllItsWalksAndACopyScoresTheSame()
        {
            // Two rows of left arrows: from each row's second cell the walk goes one cell on.
            var left = new Elemento[2, 2];
            foreach (int i in Enumerable.Range(0, 4))
                left[i / 2, i % 2] = new Elemento(Tile.TileType.Left);

            // This is a static field, set before any Individuo is built. It stays zero for later
            // tests in the run, which never run in parallel, and with it the copy built from
            // parent.Genes is expected to score the same 2.
            AGArena.TaxaDeMutacao = 0;
            var parent = new Individuo(left);
            Assert.Equal(2, parent.Aptidao);
            Assert.Equal(2, new Individuo(parent.Genes).Aptidao);
        }

        [Fact]
        public void TheHeroWalksAlongTheArrowsAndRefillsBringTheColumnsBack()
        {
            using (var game = new TestGame())
            {
                game.OpenMap();
                game.StartLevel(1);
                Dictionary<(int row, int col), Tile> board = game.Board();
                // Level 1 is a 5 × 5 board, and a bonus tile sits somewhere in rows 1 to 3, never
                // on the top or bottom row.
                Assert.Equal(25, board.Count);
                Assert.Contains(board.Values, t => t.tileType == Tile.TileType.BonusTarget && t.boardPosition.row > 0 && t.boardPosition.row < 4);

                // The shortest walk, so that the level goes on and the board is refilled.
                List<(int row, int col)> walk = board.Values.Where(t => t.IsSelectable)
                    .Select(t => TestGame.Walk(board, t.boardPosition.row, t.boardPosition.col)).OrderBy(w => w.Count).First();
                // The shortest walk is taken so that the level does not end, and the refill can be
                // watched on the same scene.
                game.Shoot(walk[0].row, walk[0].col);

                // The dictionary was built before the shot, and destroyed Unity objects compare
                // equal to null. So its null entries should be exactly the walk's cells.
                Assert.Equal(walk.OrderBy(c => c), board.Where(cell => cell.Value == null).Select(cell => cell.Key).OrderBy(c => c));
                Dictionary<(int row, int col), Tile> refilled = game.Board();
                Assert.Equal(25, refilled.Count);
                // Every refilled tile has finished its fall to the y of its board slot once the
                // shot's wait is over.
                Assert.All(refilled.Values, t => Assert.Equal(t.boardPosition.vecPosition.y, t.transform.localPosition.y));
                // One shot takes the moves counter to 09, always shown with two digits.
                Assert.Equal("09", game.Find<Text>("MovesValue").text);
            }
        }

        [Fact]
        public void ResetAfterConfirmationEmptiesTheProgressOnBothSides()
        {
            using (var game = new TestGame())
            {
                game.OpenMap();
                game.StartLevel(1);
                game.PlayToResult();
                game.Run("wait 2", "click btnReturn", "wait 1");
                // Returning to the map after a result leaves at least one level on the service, so
                // the reset below has something to remove.
                Assert.NotEmpty(game.ServicePlayer().PlayerLevels);

                // Reset needs the confirmation: it acts only on buttonYes, then clears both the
                // local save and the service copy and closes the modal.
                game.Run("click ButtonSettings", "click buttonRestartGamePlay", "click buttonYes");

                Assert.Empty(game.Repository.LoadPlayer().PlayerLevels);
                Assert.Empty(game.ServicePlayer().PlayerLevels);
                Assert.Null(UnityEngine.GameObject.Find("ConfirmationModal(Clone)"));
            }
        }

        [Fact]
        public void AnAdIsShownAfterEveryThirdLevelPlayed()
        {
            using (var game = new TestGame())
            {
                game.OpenMap();
                // The baseline is taken after the map opens, so only ads shown by the three plays
                // count.
                int shown = Advertisement.ShownCount;
                for (int played = 1; played <= 3; played++)
                {
                    game.StartLevel(1);
                    game.PlayToResult();
                    game.Run("wait 2", "click btnReturn", "wait 1");
                    // The count is expected to stay flat after the first and second plays and to
                    // rise by exactly one after the third.
                    Assert.Equal(played == 3 ? shown + 1 : shown, Advertisement.ShownCount);
                }
            }
        }
    }
}
