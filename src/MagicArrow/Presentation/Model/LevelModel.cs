/*
 * Serves level selection. It pages levels with their player statistics into a LevelVM, picks a
 * level by id or the one after a given id, and resets progress. Data calls build a fresh Player
 * with a new PlayerRepository each time, so the model keeps no repository between calls. Selection
 * returns the level only after loading its challenge.
 */
using System.Collections.Generic;
using System.Linq;
using MagicArrow.Common;
using MagicArrow.Domain;
using MagicArrow.Repository;

namespace MagicArrow.Presentation.Model
{

    /// <summary>
    /// Solid: Sigle Responsability
    /// Controls the initial scene 
    /// </summary>
    public class LevelModel : BaseModel
    {
        public LevelModel()
        {
        }

        public void LoadLevels(LevelVM levelVM)
        {
            PlayerRepository repository = new PlayerRepository();
            Player playerBusiness = new Player();
            playerBusiness.Repository = repository;

            // PageIndex is the input. InitialRow and FinalRow are written back through out
            // parameters, which C# only allows on fields, not properties.
            IList<Domain.Level> levels = playerBusiness.LoadLevelsAndPlayerLevelStatistics(levelVM.PageIndex, out levelVM.InitialRow, out levelVM.FinalRow);
            levelVM.Levels = levels;
        }

        public Level SelectLevel(int idLevel)
        {
            // This only searches levels already held in Level.Instance.LevelsLoaded. A miss throws
            // instead of returning null.
            Level levelSelected = Level.Instance.LevelsLoaded.Where(w => w.IdLevel == idLevel).FirstOrDefault();
            if (levelSelected == null)
                throw new System.NullReferenceException("Level not found");

            //Load Challenge time_trap_bonus for all movements
            levelSelected.LoadChallenge();

            return levelSelected;
        }

        public Level SelectNextLevel(int idLevelPrevious, out int pageIndex)
        {
            Level currentLevel = new Level();
            var levelSelected = currentLevel.NextLevelInOrderUsingId(idLevelPrevious);

            // A null result means there is no following level. The caller gets pageIndex -1 and
            // the null level.
            if (levelSelected != null)
            {
                //Load Challenge time_trap_bonus for all movements
                levelSelected.LoadChallenge();
                pageIndex = currentLevel.CalculatePageIndexByLevel(levelSelected);
            }
            else
                pageIndex = -1;

            return levelSelected;
        }

        public void ResetGame()
        {
            IPlayerRepository repository = new PlayerRepository();
            Player playerBusiness = new Player();
            playerBusiness.Repository = repository;
            playerBusiness.ResetGame();
        }
    }

    public class LevelVM
    {
        public int PageIndex;
        public IList<MagicArrow.Domain.Level> Levels;
        public int InitialRow;
        public int FinalRow;
    }
}
