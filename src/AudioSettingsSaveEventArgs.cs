/*
 * Event data carrying a newly created PlayerSettingsVM to handlers of an audio-settings save.
 */
using MagicArrow.Domain;
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.UI;
using System;

public class AudioSettingsSaveEventArgs : EventArgs
{
    public PlayerSettingsVM PlayerSettingsVM;
    public AudioSettingsSaveEventArgs()
    {
        this.PlayerSettingsVM = new PlayerSettingsVM();
    }
}
