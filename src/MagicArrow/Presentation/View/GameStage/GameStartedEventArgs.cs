/*
 * Event data that carries no fields; the event itself is the signal.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MagicArrow.Presentation.View.GameStage
{
    public class GameStartedEventArgs : EventArgs
    {

    }
}
