/*
 * Base for the screen controllers: subscribes to the base view's upload-check and audio-save
 * events and forwards both to the base model. The synchronization result goes back to the view
 * through the event args' IsSynchronized flag.
 */
using MagicArrow.Domain;
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;

namespace MagicArrow.Presentation.Controller
{
    public class BaseController
    {
        public BaseView BaseView;
        public BaseModel BaseModel;

        public BaseController(BaseModel baseModel, BaseView baseView)
        {
            BaseView = baseView;
            BaseModel = baseModel;
            BaseView.onCheckUpload += View_OnCheckUpload;
            BaseView.onAudioSettingsSave += GameSettings_OnAudioSettingsSave;
        }

        void GameSettings_OnAudioSettingsSave(object sender, AudioSettingsSaveEventArgs e)
        {
            BaseModel.SaveAudioSettings(e.PlayerSettingsVM);
        }

        void View_OnCheckUpload(object sender, View.CheckUploadEventArgs e)
        {
            e.IsSynchronized = BaseModel.CheckSynchronization();
        }
    }
}
