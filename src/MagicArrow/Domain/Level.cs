using System.Collections.Generic;
using System.Linq;
using MA.Common;
using MagicArrow.Common;
using UnityEngine;

namespace MagicArrow.Domain
{
    /// <summary>
    /// A level as read from Resources/Levels.json, with the player's progress on it.
    /// </summary>
    public class Level
    {
        /// <summary>
        /// The levels' text is read once; the levels are parsed afresh on every page load, so
        /// progress attached by an earlier load never lingers.
        /// </summary>
        private static string levelsJson;

        /// <summary>
        /// The level that loaded the last page, holding every level.
        /// </summary>
        public static Level Instance { get; private set; }

        public int IdLevel;
        public string Nome;
        public int Ordem;
        public int Linhas;
        public int Colunas;
        public int QtdMinArmadilhas;
        public int QtdMaxArmadilhas;
        public int QtdMinBonus;
        public int QtdMaxBonus;
        public int TempoEmSegundos;
        public int Movimentos;
        public int ScoreTarget;
        public int IdTutorial;

        public Challenge Challenge;
        public PlayerLevel PlayerLevel;
        public bool IsFirstLevelLocked;
        public int InitialRow;
        public int FinalRow;

        /// <summary>
        /// Every level, in Ordem order.
        /// </summary>
        public List<Level> LevelsLoaded { get; private set; }

        /// <summary>
        /// A level is open once the player has a PlayerLevel for it.
        /// </summary>
        public bool PlayerWinLevel
        {
            get { return PlayerLevel != null; }
        }

        /// <summary>
        /// Loads every level and returns the page's rows; page 2 gives the levels at rows 15 to 29.
        /// </summary>
        public IList<Level> LevelsByPage(int page)
        {
            DataUtilities.TransformPageInInitialFinalRow(page, GlobalSettings.RowsByPage, out InitialRow, out FinalRow);
            if (levelsJson == null)
                levelsJson = Resources.Load<TextAsset>("Levels").text;

            LevelsLoaded = new JsonUtilities().JsonDeserializeLevel(levelsJson).OrderBy(l => l.Ordem).ToList();
            Instance = this;
            return LevelsLoaded.Skip(InitialRow).Take(FinalRow - InitialRow + 1).ToList();
        }

        /// <summary>
        /// Null after the last level or for an unknown id.
        /// </summary>
        public Level NextLevelInOrderUsingId(int idLevel)
        {
            Level current = Instance.LevelsLoaded.FirstOrDefault(l => l.IdLevel == idLevel);
            return current == null ? null : Instance.LevelsLoaded.FirstOrDefault(l => l.Ordem > current.Ordem);
        }

        public int CalculatePageIndexByLevel(Level level)
        {
            return Instance.LevelsLoaded.FindIndex(l => l.IdLevel == level.IdLevel) / GlobalSettings.RowsByPage + 1;
        }

        /// <summary>
        /// A fresh challenge from the level's values each time, so a retry starts clean.
        /// </summary>
        public void LoadChallenge()
        {
            Challenge = new Challenge(Movimentos, TempoEmSegundos, ScoreTarget);
        }

        public bool ShowTutorial()
        {
            return IdTutorial > 0;
        }
    }
}
