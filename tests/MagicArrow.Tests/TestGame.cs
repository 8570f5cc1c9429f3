using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MagicArrow.Common;
using MagicArrow.Common.Helper;
using MagicArrow.Domain;
using MagicArrow.Repository;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MagicArrow.Tests
{
    /// <summary>
    /// The host as a player starts it, with a save folder of its own and its own web service.
    /// </summary>
    public sealed class TestGame : IDisposable
    {
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "magicarrow-tests-" + Guid.NewGuid().ToString("N"));
        public readonly StringWriter Output = new StringWriter();
        private readonly Host host;

        /// <summary>What the save folder holds before the game starts.</summary>
        public TestGame(Action<PlayerRepository> saved = null)
        {
            Environment.SetEnvironmentVariable("MAGICARROW_DATA_PATH", DataPath);
            Directory.CreateDirectory(DataPath);
            saved?.Invoke(Repository);
            host = new Host(Output);
        }

        public PlayerRepository Repository
        {
            get { return new PlayerRepository(DataPath); }
        }

        public void Run(params string[] commands)
        {
            foreach (string command in commands)
                host.Execute(command);
        }

        public T Find<T>(string name)
        {
            GameObject go = Host.Find(name);
            return go == null ? default(T) : go.GetComponent<T>();
        }

        /// <summary>From Main through the automatic login to the map.</summary>
        public void OpenMap()
        {
            Run("click ButtonStart", "wait 2");
            Assert.Equal("Map", Engine.ActiveScene);
        }

        /// <summary>From the map into the Nth level button's level, past its instructions and tutorial.</summary>
        public void StartLevel(int button)
        {
            Run("click ButtonLevel(Clone)#" + button, "wait 2", "click btnCloseInstructions", "click buttonClose", "wait 1");
            Assert.Equal("GameLevel", Engine.ActiveScene);
        }

        public Dictionary<(int row, int col), Tile> Board()
        {
            return GameObject.Find("PanelBody").GetComponentsInChildren<Tile>(false)
                .Where(t => !t.destroied).ToDictionary(t => (t.boardPosition.row, t.boardPosition.col));
        }

        public void Shoot(int row, int col)
        {
            Run(string.Format("tap {0} {1}", row, col), "click buttonShoot", "wait 4");
        }

        /// <summary>Takes the longest walk on every shot until the result screen shows.</summary>
        public GameStatistics PlayToResult()
        {
            for (int shot = 0; shot < 20 && Find<GameStatistics>("GameStatistics(Clone)") == null; shot++)
            {
                Dictionary<(int row, int col), Tile> board = Board();
                List<(int row, int col)> walk = board.Values.Where(t => t.IsSelectable)
                    .Select(t => Walk(board, t.boardPosition.row, t.boardPosition.col)).OrderByDescending(w => w.Count).First();
                Shoot(walk[0].row, walk[0].col);
            }
            return Find<GameStatistics>("GameStatistics(Clone)");
        }

        /// <summary>The cells a shot from here hits: along the arrows, past hit cells, a bonus keeping the heading.</summary>
        public static List<(int row, int col)> Walk(Dictionary<(int row, int col), Tile> board, int row, int col)
        {
            var hit = new List<(int row, int col)> { (row, col) };
            Tile.TileType heading = board[(row, col)].tileType;
            while (true)
            {
                Vector3 step = heading.CreateVectorByDirection();
                do
                {
                    row += (int)step.y;
                    col += (int)step.x;
                } while (hit.Contains((row, col)));
                if (!board.TryGetValue((row, col), out Tile tile))
                    return hit;
                hit.Add((row, col));
                if (tile.tileType != Tile.TileType.BonusTarget)
                    heading = tile.tileType;
            }
        }

        /// <summary>The player's account on the service: the device's one, as the automatic login uses.</summary>
        public Player ServicePlayer()
        {
            var account = new Account { Repository = new AccountRepository(), PlayerRepository = Repository, AutomaticLogin = true };
            return account.FirstLogin(false).Player;
        }

        public void Dispose()
        {
            host.Dispose();
            Directory.Delete(DataPath, true);
        }
    }
}
