/*
 * Serializable audio settings, mute flags and volumes for music and effects, kept in their own
 * file.
 */
using System;
using UnityEngine;

namespace MagicArrow.Repository.DTO
{
    /// <summary>
    /// Player Settings
    /// </summary>
    [Serializable]
    public class PlayerSettingsDTO
    {
        public bool MusicMute { get; set; }
        public float MusicVolume { get; set; }
        public bool SfxMute { get; set; }
        public float SfxVolume { get; set; }

    }
}
