/*
 * Holds compile-time constants shared across the game: scene names, object tags, string formats,
 * parameter keys, service and login settings, and paging and timing numbers.
 */
namespace MagicArrow.Common
{
    using UnityEngine;

    public class GlobalSettings
    {
        /// <summary>
        /// As const fields, these values are built into each caller when it is compiled, so a
        /// change only takes effect once the callers are rebuilt.
        /// </summary>
        public const string SceneHomeName = "Main";
        public const string SceneMapName = "Map";                
        public const string SceneGameStageName = "GameLevel";
        public const string SceneConnectGameName = "Connect";               
        public const string TagTarget = "Target";
        public const string TagEnemy = "Enemy";
        public const string TagWall = "Wall";
        public const string TagBomb = "Bomb";
        public const string BoardName = "GameBoard(Clone)";
        public const string LevelPanelName = "Content Panel";
        public const string BlockingLayerName = "BlockingLayer";
        /// <summary>
        /// Used as a .NET custom numeric format, each zero pads with a leading zero, so 42 becomes
        /// 000042 here and 7 becomes 07 with MovesFormat.
        /// </summary>
        public const string ScoreFormat = "000000";
        public const string MovesFormat = "00";
        public const string ParameterLevelName = "Level";
        public const string ParameterPageIndex = "PageIndexSelected";
        public const string ParameterRetryLevel = "RetryLevel"; 
        public const string ParameterLoadNextLevel = "LoadNextLevel";   
        public const string ParameterQtyGameStagePlayed = "QtyGameStagePlayed";
        public const string WebApiURL = "http://services.puzzle-host.example/";
        public const int MaxPage = 4;
        public const int RowsByPage = 15;
        public const int EnableAdsAfterPlayed = 3;    
        public const string LoginAutoEmailSuffix = "@puzzle-host.example";
        public const string LoginAutoPwdSuffix = "PASSWORD_SUFFIX_PLACEHOLDER";
        public const int TimeoutLogin = 10;
    }
}
