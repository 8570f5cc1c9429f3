/*
 * Runs one game stage: it lays out a Rows×Columns board of tiles, tracks the touched tile and the
 * hero's shot, scores each tile hit and refills the board between turns. It requests tile creation
 * and removal by raising onCreatingTile and onDestroyTile. Progress is reported through
 * onUpdateChallenge, onPlayerEndTurn, onHeroWon and onGameOver. BuildGameStage must run first,
 * since it sets LevelSettings, the grid and the hero subscription that later calls rely on. A shot
 * starts in HeroStartMove and alternates between HeroGoToNextTile and the hero's move-finished
 * callback. HeroFinishedTurn then scores the turn and either ends the game or refills the board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MagicArrow.Common;
using MagicArrow.Domain;
using MagicArrow.AI;
using MagicArrow.Presentation.View.GameStage;
using MagicArrow.Common.Helper;
using System.Threading;
using MagicArrow.Repository;

namespace MagicArrow.Presentation.Model.GameStage
{
    public class GameStageModel : BaseModel
    {
        #region Publics properties
        /// <summary>
        /// World units per grid cell, so a cell in column 3 sits at x = 6.
        /// </summary>
        public const float CellScaleSize = 2f;
        public GameObject Target { get; set; }
        public GameObject[] EnemiesArrow { get; set; }
        public GameObject[] EnemiesTrap { get; set; }
        public Transform BoardHolder { get; set; }
        /// <summary>
        /// Genetic-algorithm settings passed to AGArena.GerarPopulacao when CreateTiles generates
        /// the arrow tiles.
        /// </summary>
        public bool elitism = true;
        public int maxGenerations = 2;
        public int qtyPopulation = 5;
        /// <summary>
        /// Default placement ranges; SetLevelSettings replaces both with the level's own minimum
        /// and maximum before any tile is placed.
        /// </summary>
        public Count TargetCount = new Count(1, 4);
        public Count TrapCount = new Count(1, 10);
        public static System.Threading.Thread thSyncHist;
        #endregion

        #region Privates Properties
        private int Rows { get; set; }
        private int Columns { get; set; }
        private Level LevelSettings { get; set; }
        /// <summary>
        /// Row-major list of every board cell, saved after the initial layout; refills look cells
        /// up in it by row and column.
        /// </summary>
        private IList<BoardGridItem> GridCenterPosition { get; set; }
        /// <summary>
        /// Tile chosen by the last selecting touch; HeroStartMove reads it and then clears it.
        /// </summary>
        private GameObject TileSelected { get; set; }
        /// <summary>
        /// Per-shot counters that TileHit increments and EndOfTurn resets to zero.
        /// </summary>
        private int TilesTotalHitOnShot { get; set; }
        private int TotalBonusHit { get; set; }
        private int TotalTrapHit { get; set; }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Arrow tile types chosen by the genetic algorithm, indexed [row, col].
        /// </summary>
        protected Elemento[,] elementsAI;
        #endregion

        #region Events
        /// <summary>
        /// Each event starts with an empty delegate, so it can be raised without a null check when
        /// nothing has subscribed.
        /// </summary>
        public event EventHandler<CreatingTileEventArgs> onCreatingTile = delegate { };
        public event EventHandler<DestroyTileEventArgs> onDestroyTile = delegate { };
        public event EventHandler<UpdateChallengeEventArgs> onUpdateChallenge = delegate { };
        public event EventHandler<PlayerEndTurnEventArgs> onPlayerEndTurn = delegate { };
        public event EventHandler<HeroWonEventArgs> onHeroWon = delegate { };
        public event EventHandler<GameOverEventArgs> onGameOver = delegate { };
        #endregion

        #region Construtor
        public GameStageModel()
        {
        }
        #endregion

        #region Methods

        #region General
        /// <summary>
        /// Must run before any touch, shot or timer call, because it sets LevelSettings and the
        /// grid. The hero subscription routes every finished hero movement back into
        /// Player_OnMoveCoroutineFinished.
        /// </summary>
        public void BuildGameStage(Level levelSettings, HeroView heroView)
        {
            BuildLevelBoard(levelSettings);
            heroView.onMoveCoroutineFinished += Player_OnMoveCoroutineFinished;
        }

        private void BuildLevelBoard(Level levelSettings)
        {
            SetLevelSettings(levelSettings);
            IList<BoardGridItem> listGridCenterPosition = CreateGrid();//Obtem uma lista de coordenadas x, y para posicionamento

            // Targets and traps claim their cells first and mark them occupied, so CreateTiles
            // fills only the cells they left free.
            LayoutUniqueObjectAtRandom(Target, TargetCount.minimum, TargetCount.maximum, ref listGridCenterPosition);//Obtem uma lista de coordenadas x, y preenchidas aleatóriamente
            LayoutListObjectsAtRandom(EnemiesTrap, TrapCount.minimum, TrapCount.maximum, ref listGridCenterPosition);
            CreateTiles(ref listGridCenterPosition);
            GridCenterPosition = listGridCenterPosition;//Guarda o grid para preenchimentos

        }

        private void SetLevelSettings(Level levelSettings)
        {
            LoadResources(levelSettings);
            LevelSettings = levelSettings;
            Rows = levelSettings.Linhas;
            Columns = levelSettings.Colunas;
            TrapCount = new Count(levelSettings.QtdMinArmadilhas, levelSettings.QtdMaxArmadilhas);//Faz o controle de quantos inimigos carregar
            TargetCount = new Count(levelSettings.QtdMinBonus, levelSettings.QtdMaxBonus);
        }

        private void LoadResources(Level levelSettings)
        {
            UnityEngine.Object[] itemsArrow = Resources.LoadAll("ArrowTiles");
            UnityEngine.Object[] itemsTrap = Resources.LoadAll("TrapTiles");
            UnityEngine.Object[] itemsTarget = Resources.LoadAll("BonusTiles");

            // A folder that loads nothing leaves the previous array or Target unchanged. Every
            // loaded asset is cast to GameObject, so these Resources folders must hold only
            // GameObject prefabs.
            if (itemsArrow != null && itemsArrow.Any())
                EnemiesArrow = itemsArrow.Select(item => (GameObject)item).ToArray();

            if (itemsTrap != null && itemsTrap.Any())
                EnemiesTrap = itemsTrap.Select(item => (GameObject)item).ToArray();

            if (itemsTarget != null && itemsTarget.Any())
                Target = itemsTarget.Select(item => (GameObject)item).FirstOrDefault();
        }

        private IList<BoardGridItem> CreateGrid()
        {
            IList<BoardGridItem> _grid = new List<BoardGridItem>();

            // Cells are added row by row, giving index = row * Columns + col, the order
            // CreateTiles depends on. The column goes on x and the row on y, each scaled: row 1,
            // column 2 lands at (4, 2).
            for (int row = 0; row < Rows; row++)
                for (int col = 0; col < Columns; col++)
                    _grid.Add(new BoardGridItem(row, col, new Vector3(ReturnPositionWithScale(col), ReturnPositionWithScale(row))));

            return _grid;
        }

        /// <summary>
        /// Popula objetos unicos com valores aleatórios
        /// </summary>
        /// <param name="tilePrefab"></param>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        /// <param name="gridCenterPosition"></param>
        private void LayoutUniqueObjectAtRandom(GameObject tilePrefab, int minimum, int maximum, ref IList<BoardGridItem> gridCenterPosition)
        {
            // Integer Random.Range excludes its upper bound, hence maximum + 1, so Count(1, 4)
            // yields 1 to 4 objects; every one uses the same prefab.
            int objectCount = UnityEngine.Random.Range(minimum, maximum + 1);
            for (int i = 0; i < objectCount; i++)
                CreateNewTileInstance(tilePrefab, RandomPosition(ref gridCenterPosition));
        }

        /// <summary>
        /// Popula objetos aleatórios com valores aleatórios
        /// </summary>
        /// <param name="gamObjects"></param>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        /// <param name="gridCenterPosition"></param>
        private void LayoutListObjectsAtRandom(GameObject[] gamObjects, int minimum, int maximum, ref IList<BoardGridItem> gridCenterPosition)
        {
            // Same count rule, but each object draws a random prefab from the array, which
            // therefore must not be empty.
            int objectCount = UnityEngine.Random.Range(minimum, maximum + 1);
            for (int i = 0; i < objectCount; i++)
                CreateNewTileInstance(gamObjects[UnityEngine.Random.Range(0, gamObjects.Length)], RandomPosition(ref gridCenterPosition));
        }

        private void CreateNewTileInstance(GameObject tilePrefab, BoardGridItem boardGrid)
        {
            onCreatingTile(this, new CreatingTileEventArgs(tilePrefab, boardGrid));
        }

        private BoardGridItem RandomPosition(ref IList<BoardGridItem> gridCenterPositions)
        {
            bool errorPosition;
            int randomIndex = 0;
            BoardGridItem boardGrid;
            do
            {
                // Draws random cells until one is free and off the border, then marks it occupied
                // in the shared list so later draws skip it. The interior must still hold a free
                // cell, as the loop has no other exit: a 5×5 board offers 9 interior cells for all
                // targets and traps together.
                randomIndex = UnityEngine.Random.Range(0, gridCenterPositions.Count);
                boardGrid = gridCenterPositions[randomIndex];
                errorPosition = boardGrid.positionOccupied || boardGrid.row == 0 || boardGrid.col == 0 || boardGrid.row == Rows - 1 || boardGrid.col == Columns - 1;
            } while (errorPosition);

            boardGrid.positionOccupied = true;
            return boardGrid;
        }

        private void CreateTiles(ref IList<BoardGridItem> gridCenterPositions)
        {
            // One Elemento per arrow prefab, built from its Tile type; these are the tile kinds
            // the genetic algorithm may place.
            Elemento[] elements = EnemiesArrow.Select(s => new Elemento(s.GetComponent<Tile>().tileType)).ToArray();

            bool imprimir = false;
            // Returns a [Rows, Columns] grid of tile types that the loops below read cell by cell.
            elementsAI = AGArena.GerarPopulacao(elements, Rows, Columns, this.maxGenerations, this.qtyPopulation, elitism, imprimir);
            // index walks the grid list in the same row-major order CreateGrid built, so
            // gridCenterPositions[index] is cell (row, col).
            int index = 0;
            for (int row = 0; row < Rows; row++)
            {
                for (int col = 0; col < Columns; col++)
                {
                    if (!gridCenterPositions[index].positionOccupied)//Já foi preenchida com Target/
                    {
                        // Uses the first arrow prefab whose type matches the algorithm's choice
                        // for this cell.
                        GameObject obj = EnemiesArrow.Where(w => w.GetComponent<Tile>().tileType == elementsAI[row, col].enMovementType).FirstOrDefault();
                        CreateNewTileInstance(obj, gridCenterPositions[index]);
                    }
                    index++;
                }
            }
        }

        private void FillEmptySpaces()
        {
            GameObject groupContainer = GameObject.Find("PanelBody");
            // Collects the tiles under the scene object named "PanelBody", inactive children
            // included.
            Tile[] currentTiles = groupContainer.transform.GetComponentsInChildren<Tile>(true);
            // Sorting by x groups tiles by column, and then by y puts lower rows first. The lowest
            // hole in a column is therefore handled first, and it flags the holes above it with
            // skipFill before their turn comes.
            Tile[] destroiedTiles = currentTiles.Where(ch => ch.destroied == true).OrderBy(ch => ch.gameObject.transform.position.x).ThenBy(ch => ch.gameObject.transform.position.y).ToArray();

            for (int i = 0; i < destroiedTiles.Length; i++)
            {
                if (!destroiedTiles[i].skipFill)
                    TilesUpFillBelowSpaces(destroiedTiles[i], ref currentTiles);

                // Every destroyed tile is reported for removal, whether or not it triggered a
                // refill.
                var eventArgs = new DestroyTileEventArgs();
                eventArgs.tileToBeDestroied = destroiedTiles[i];
                onDestroyTile(this, eventArgs);
            }

            // The turn is closed only after every destroyed tile has been processed.
            EndOfTurn();
        }

        private void EndOfTurn()
        {
            // Sums play, bonus and trap points; with 120, 60 and -300 the total is -120.
            int totalScorePoints = TotalPlayPoints + BonusHitTotalPoints + TrapHitTotalLostPoints;
            bool hadBonusTrap = totalScorePoints > 0;
            var endOfTurnVM = new EndOfTurnVM()
            {
                GamePointsTotal = TotalPlayPoints,
                GamePointsWithBonusAndTrap = totalScorePoints,
                BonusHitCount = TotalBonusHit,
                TrapHitCount = TotalTrapHit,
                TrapHitTotalLostPoints = TrapHitTotalLostPoints,
                BonusHitTotalEarnedPoints = BonusHitTotalPoints
            };
            var eventPlayerEndTurn = new PlayerEndTurnEventArgs()
            {
                EndOfTurnVM = endOfTurnVM,
            };
            // Counters are reset only after subscribers have read the totals through this event.
            onPlayerEndTurn(this, eventPlayerEndTurn);

            //Reseta os controles
            TotalPlayPoints = 0;
            TotalBonusHit = 0;
            TilesTotalHitOnShot = 0;
            TotalTrapHit = 0;
            TrapHitTotalLostPoints = 0;
            BonusHitTotalPoints = 0;
        }

        private void TilesUpFillBelowSpaces(Tile tileInativo, ref Tile[] tiles)
        {
            int nextRowCount = 0;
            // Starts at -1 for the destroyed tile itself and drops by one for each further
            // destroyed tile found above it; its negation is how many new tiles the column needs.
            // Example with Rows 6 and holes at rows 2 and 4 of one column: row 3 moves to row 2,
            // row 4 is flagged skipFill (count -2), row 5 moves to row 3, and two new tiles fill
            // rows 4 and 5.
            int totalRowRemoved = -1;
            nextRowCount = tileInativo.boardPosition.row;
            do
            {
                nextRowCount++;
                // In a do-while, continue jumps to the condition, so a row with no tile is
                // skipped; scanning stops once nextRowCount passes Rows.
                Tile tile = tiles.Where(t => t.boardPosition.row == nextRowCount && t.boardPosition.col == tileInativo.boardPosition.col).FirstOrDefault();
                if (tile == null) continue;//Já preencheu o espaço vazio, continua o loop
                if (!tile.destroied)
                {
                    tile.MoveEnemy(0f, totalRowRemoved);//Utiliza o index do loop para facilitar a montagem I * -scale
                    // The new cell is the old row shifted down by the holes counted so far; row 5
                    // with two holes below becomes row 3.
                    BoardGridItem boardGrid = GridPositionSelectByRowColumn(nextRowCount + totalRowRemoved, tileInativo.boardPosition.col);
                    tile.SetGridPosition(boardGrid);
                }
                else
                {
                    //Next active tile need moves below to free position
                    tile.skipFill = true;
                    totalRowRemoved--;
                }
            } while (nextRowCount <= this.Rows);//Nao mova o ultimo inimigo

            TileCreateVoidsFill(totalRowRemoved * -1, tileInativo);
        }

        /// <summary>
        /// Cria varias tiles vazias para serem preenchidas
        /// </summary>
        /// <param name="qty"></param>
        private void TileCreateVoidsFill(int qty, Tile tileReference)
        {
            // New tiles take the top qty rows of the column; Rows 6 and qty 2 give rows 4 and 5.
            int initialRow = this.Rows - qty;

            for (int i = 0; i < qty; i++)
            {
                BoardGridItem boardGrid = GridPositionSelectByRowColumn(initialRow + i, tileReference.boardPosition.col);
                var enemy = EnemiesArrow[UnityEngine.Random.Range(1, EnemiesArrow.Length)];//Ignores index 0;
                CreateNewTileInstance(enemy, boardGrid);
            }
        }

        private BoardGridItem GridPositionSelectByRowColumn(int row, int col)
        {
            // Returns null when no cell has that row and column.
            return GridCenterPosition.Where(w => w.col == col && w.row == row).FirstOrDefault();
        }
        #endregion

        #region Player
        public bool CheckTileSelection(Vector3 posTouchedClicked, out bool playerTouchTile)
        {
            playerTouchTile = false;

            // A line cast from the touch point to itself finds the collider lying under that
            // point.
            var cameraPosition = Camera.main.ScreenToWorldPoint(posTouchedClicked);

            RaycastHit2D hit = Physics2D.Linecast(cameraPosition, cameraPosition);

            if (hit.transform != null)
            {
                Tile hitTile = hit.transform.gameObject.GetComponent<Tile>();

                if (hitTile != null)
                {
                    // Only a selectable tile replaces the selection, and the previous tile is
                    // unselected first, so at most one tile stays selected.
                    if (hitTile.IsSelectable)
                    {
                        if (TileSelected != null)
                            TileSelected.GetComponent<Tile>().Unselect();

                        TileSelected = hit.transform.gameObject;
                        hitTile.Select();
                        playerTouchTile = true;
                    }
                }
            }

            // True whenever some tile is selected, even if this touch hit nothing, so a miss keeps
            // the earlier selection usable for shooting.
            return TileSelected != null;
        }

        public void HeroStartMove(HeroView hero)
        {
            // Marks a shot in progress so UpdateChallengeTime cannot end the game mid-move;
            // HeroFinishedTurn clears it.
            HeroPlaying = true;
            Vector3 tileStart = Vector3.zero;
            Tile.TileType playerDirection = Tile.TileType.None;

            // A tile must be selected before this call; TileSelected is dereferenced here without
            // a check.
            var tileSelected = TileSelected.gameObject.GetComponent<Tile>();
            //Set variables to continue the movement
            tileStart = TileSelected.transform.position;
            playerDirection = tileSelected.tileType;
            //First afected tile
            TileHit(tileSelected);
            //Rotate and sets to selected tile selected, to still active the colision animation
            hero.gameObject.transform.localPosition = TileSelected.transform.localPosition;
            hero.StartCollisionAnimation();
            //Reset current tile
            TileSelected = null;
            // The path continues in the selected tile's own arrow direction, measured from its
            // position.
            HeroGoToNextTile(hero, tileStart, playerDirection, 1, tileSelected);
        }

        private void HeroGoToNextTile(HeroView hero, Vector3 start, Tile.TileType playerDirection, int nextStep, Tile previousTile)
        {
            RaycastHit2D hit;

            var walkingItemDirection = VectorHelper.CreateVectorByDirection(playerDirection);
            // The direction v becomes v + v * 2 = 3v, and nextStep scales it further: for v = (1,
            // 0), step 1 reaches start.x + 3 and step 2 reaches start.x + 6.
            walkingItemDirection += walkingItemDirection * ReturnPositionWithScale(1f);
            walkingItemDirection *= nextStep;
            var end = start + walkingItemDirection;
            // Each attempt casts from the same start to a farther end, so the ray grows until it
            // meets something on BlockingLayer or leaves the screen.
            hit = hero.LineCast(start, end, "BlockingLayer");

            if (hit.transform != null)
            {
                // On a hit, control leaves this method. The hero's coroutine later raises
                // onMoveCoroutineFinished, which resumes the path from the tile that was hit.
                hero.StartCollisionAnimation();
                //Colisao
                hero.MoveHeroByCoroutine(hit, previousTile);
            }
            else
            {
                // Screen corners in world space bound the search; once the end point lies off
                // screen, the shot ends without another collision.
                Vector3 maxScreenVector = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
                Vector3 minScreenVector = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
                if (end.x >= minScreenVector.x && end.y >= minScreenVector.y && end.x <= maxScreenVector.x && end.y <= maxScreenVector.y)
                {
                    nextStep++;
                    HeroGoToNextTile(hero, start, playerDirection, nextStep, previousTile);
                }
                else
                    HeroFinishedTurn(hero);
            }
        }

        private void Player_OnMoveCoroutineFinished(object sender, MoveCoroutineFinishedEventArgs e)
        {
            Tile.TileType playerDirection = Tile.TileType.None;
            var hitObj = e.tileHit.transform;

            Tile tileHit = hitObj.GetComponent<Tile>();

            HeroView hero = (HeroView)sender;
            // Enemy tiles turn the hero to their own arrow type. Target tiles keep the previous
            // direction, taken from previousTile, and keep passing that same tile on. Both
            // continue from the hit tile's position, while a Bomb scores its hit and ends the
            // turn.
            if (hitObj.transform.tag == "Enemy" || hitObj.transform.tag == "Target")
            {
                if (tileHit != null)
                {

                    if (hitObj.transform.tag == "Target")
                    {
                        // Without a previous tile the direction stays None.
                        if (e.previousTile != null)
                            playerDirection = e.previousTile.tileType;
                    }
                    else
                        playerDirection = tileHit.tileType;

                    //Calculates and removes points and updates totalPoints
                    TileHit(tileHit);

                    if (hitObj.transform.tag == "Target")
                        //Keep changing directions
                        HeroGoToNextTile(hero, hitObj.position, playerDirection, 1, e.previousTile);
                    else
                        //Keep changing directions
                        HeroGoToNextTile(hero, hitObj.position, playerDirection, 1, tileHit);
                }
            }
            else if (hitObj.transform.tag == "Bomb")
            {
                TileHit(tileHit);
                HeroFinishedTurn(hero);
            }
        }

        /// <summary>
        /// Updates the scorePoints count and sets the tile as destroied
        /// </summary>
        /// <param name="tile"></param>
        private void TileHit(Tile tile)
        {
            int points = 0;
            // TilesTotalHitOnShot is this hit's position within the shot (1 for the first tile)
            // and goes to ComputeTileHitPoints along with the tile's score.
            TilesTotalHitOnShot++;
            if (tile.tileType == Tile.TileType.BonusTarget)
                TotalBonusHit++;
            // Trap tiles count as trap hits and earn no points here; their penalty is computed
            // once per turn in HeroFinishedTurn.
            if (tile.tileType == Tile.TileType.Bomba)
            {
                TotalTrapHit++;
            }
            else
                points = LevelSettings.Challenge.ComputeTileHitPoints(tile.scorePoints, TilesTotalHitOnShot, 0);

            tile.Hit(points);
            TotalPlayPoints += points;
        }

        /// <summary>
        /// Busca todas as bombas que chegaram a linha 0 e computa os pontos
        /// </summary>
        private void ComputeTrapsArrivedOnLastRow()
        {
            // Only active children are searched. Each trap still standing on row 0 gets its
            // scorePoints sign flipped and is then counted as a trap hit through TileHit.
            GameObject groupContainer = GameObject.Find("PanelBody");
            Tile[] currentTiles = groupContainer.transform.GetComponentsInChildren<Tile>();
            Tile[] trapTiles = currentTiles.Where(ch => ch.destroied == false && ch.tileType == Tile.TileType.Bomba && ch.boardPosition.row == 0).ToArray();
            for (int i = 0; i < trapTiles.Length; i++)
            {
                trapTiles[i].scorePoints *= -1;
                TileHit(trapTiles[i]);
            }
        }


        /// <summary>
        /// Turn-level bonus and penalty, set in HeroFinishedTurn and cleared in EndOfTurn.
        /// </summary>
        int BonusHitTotalPoints { get; set; }
        int TrapHitTotalLostPoints { get; set; }

        private void HeroFinishedTurn(HeroView hero)
        {
            hero.Hide(true);

            //Faz o cálculo de bonus(Se houver) e penalidades(Se houver)
            ComputeTrapsArrivedOnLastRow();

            // Runs after the row-0 trap check, so those traps are already included in
            // TotalTrapHit. The bonus is derived from this turn's play points and the number of
            // bonus tiles hit.
            if (TotalBonusHit > 0)
                BonusHitTotalPoints = LevelSettings.Challenge.ComputeTileHitPoints(TotalPlayPoints, TotalBonusHit, 0);

            // The trap penalty passes -300 as the base value together with the trap count.
            if (TotalTrapHit > 0)
                TrapHitTotalLostPoints = LevelSettings.Challenge.ComputeTileHitPoints(-300, TotalTrapHit, 0);

            var updateArgs = new UpdateChallengeEventArgs()
            {
                Challenge = LevelSettings.Challenge
            };
            // The event args hold the same Challenge object, so subscribers already see this
            // removed move.
            LevelSettings.Challenge.RemoveMovement(1);
            onUpdateChallenge(this, updateArgs);


            // A win is checked before game over, so a final move that reaches the goal counts as a
            // win. Only when neither applies is the board refilled, which also ends the turn and
            // resets the counters.
            if (LevelSettings.Challenge.HasWinner())
            {
                Won();
            }
            else if (LevelSettings.Challenge.IsGameOver())
            {
                GameOver();
            }
            else
            {
                FillEmptySpaces();
            }

            HeroPlaying = false;
        }

        private int TotalPlayPoints;
        private bool HeroPlaying;

        public void UpdateChallengeTime(int timeInSecondsRemaining)
        {
            LevelSettings.Challenge.UpdateTime(timeInSecondsRemaining);
            // A timeout during a shot is left to HeroFinishedTurn, which checks IsGameOver after
            // scoring the shot.
            if (!LevelSettings.Challenge.HasWinner() && !HeroPlaying && LevelSettings.Challenge.IsGameOver())
                GameOver();
        }

        private void GameOver()
        {
            // EnableAds advances the shared play counter on every game over and every win.
            var eventArgs = new GameOverEventArgs()
            {
                Level = LevelSettings,
                ShowAds = EnableAds()
            };
            this.onGameOver(this, eventArgs);
        }

        private void Won()
        {
            // Level stats are saved before the win is announced. PlayerHistoricSynchronized is
            // then cleared to mark the player history as not yet synchronized.
            IPlayerRepository repository = new PlayerRepository();
            Player playerBusiness = new Player();
            playerBusiness.Repository = repository;

            playerBusiness.SavePlayerLevelStats(LevelSettings);

            var eventArgs = new HeroWonEventArgs()
            {
                LevelSettings = LevelSettings,
                ShowAds = EnableAds()
            };
            SceneParameter.instance.PlayerHistoricSynchronized = false;
            this.onHeroWon(this, eventArgs);
        }
        //Usar a thread para realizar a sincronizaçãoo pois se o objeto está iniciando mas não concluidp, a outra thread nao deve ser iniciada
        private void StartSynchronization()
        {
            string persPath = Application.persistentDataPath;
            if (thSyncHist != null && thSyncHist.IsAlive)
                thSyncHist.Abort();

            thSyncHist = new System.Threading.Thread(() => { Sync(persPath); });
            thSyncHist.Start();
            Debug.Log("After sync: " + DateTime.Now);
        }

        /// <summary>
        /// Repeats SynchronizePlayerHistoric until it returns true; the three-minute sleep runs
        /// only after a successful attempt, just before the loop ends.
        /// </summary>
        public void Sync(string persistentDataPath)
        {
            MagicArrow.Domain.Player playerBusiness = new Player();
            playerBusiness.Repository = new PlayerRepository(persistentDataPath);
            playerBusiness.AccountRepository = new AccountRepository();

            do
            {
                if (!SceneParameter.instance.PlayerHistoricSynchronized)
                {
                    SceneParameter.instance.PlayerHistoricSynchronized = playerBusiness.SynchronizePlayerHistoric();
                    if (SceneParameter.instance.PlayerHistoricSynchronized)
                        System.Threading.Thread.Sleep(1000 * 60 * 3);//aguarda 3 minutos para rodar novamente
                }
            }
            while (!SceneParameter.instance.PlayerHistoricSynchronized);
        }

        #endregion

        #region Helpers
        /// <param name="position"></param>
        /// <returns>Retorna a escala da sela</returns>
        public static float ReturnPositionWithScale(float position)
        {
            // For example, position 3 becomes 6 with CellScaleSize 2.
            return position * CellScaleSize;
        }
        #endregion

        #endregion


    }
}
