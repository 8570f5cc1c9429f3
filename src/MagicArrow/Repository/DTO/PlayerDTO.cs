/*
 * Serializable snapshot kept in the player file: token, sync and auto-login flags, and level
 * records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MagicArrow.Repository.DTO
{
    [Serializable]
    public class PlayerDTO
    {

        public string Token { get; set; }
        public bool PendingSynchronization { get; set; }
        public bool AutoLoginFailed { get; set; }

        public IList<PlayerLevelDTO> PlayerLevels { get; set; }

    }
}
