/*
 * Only holds references to the in-game menu's five buttons; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenuModal : MonoBehaviour 
{
    public Button buttonContinue;

    public Button buttonRestart;

    public Button buttonShowAudioSettings;

    public Button buttonReturnToLevel;

    public Button buttonShowInstructions;
}
