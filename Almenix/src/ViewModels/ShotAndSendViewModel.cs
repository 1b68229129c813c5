/*
 * Drives the photo-by-e-mail pages. RequestCommand takes a first photo and, only if one was taken,
 * pushes SendPhotosPage bound to this same view model. On that page, more photos can be added, and
 * SendCommand composes an e-mail to the item's address with the message and every photo attached.
 * Photo paths build up in Photos for the life of this view model.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Almenix.Foundation;
using Almenix.Models;
using Almenix.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Almenix.ViewModels
{
    /// <summary>
    /// Shot and send: photos taken with the camera are sent with a message by e-mail.
    /// </summary>
    public class ShotAndSendViewModel : ViewModel
    {
        #region Constant Fields

        public const string EncryptionWarningHiddenKey = "ShotAndSendEncryptionWarningHidden";

        #endregion

        #region Private Fields

        string _message;

        #endregion

        #region Constructors

        public ShotAndSendViewModel(Item item)
        {
            Item = item;
            // CloseCommand pops whatever page is on top of the main navigation stack.
            CloseCommand = new Command(async () => await Navigation.PopAsync());
            RequestCommand = new Command(ExecuteRequest);
            AddPhotoCommand = new Command(async () => await TakePhoto());
            SendCommand = new Command(ExecuteSend);
        }

        #endregion

        #region Properties

        public Item Item { get; }

        public ObservableCollection<string> Photos { get; } = new ObservableCollection<string>();

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        public ICommand CloseCommand { get; }
        public ICommand RequestCommand { get; }
        public ICommand AddPhotoCommand { get; }
        public ICommand SendCommand { get; }

        /// <summary>
        /// This is read on each use, so it follows whatever MainPage is current.
        /// </summary>
        static INavigation Navigation => Application.Current.MainPage.Navigation;

        #endregion

        #region Methods

        async void ExecuteRequest()
        {
            if (await TakePhoto())
                await Navigation.PushAsync(new SendPhotosPage { BindingContext = this });
        }

        /// <summary>
        /// Returns false when MediaPicker gives null, as on a cancelled capture; only a captured
        /// photo's path is kept.
        /// </summary>
        async Task<bool> TakePhoto()
        {
            var photo = await MediaPicker.CapturePhotoAsync();
            if (photo == null)
                return false;

            Photos.Add(photo.FullPath);
            return true;
        }

        async void ExecuteSend()
        {
            // Cancel is the "do not show again" answer.
            if (!Preferences.Get(EncryptionWarningHiddenKey, false))
            {
                // DisplayAlert returns true for the ShotAndSendEncryptionWarningOk button and
                // false for the other one; either way, sending continues.
                var ok = await Application.Current.MainPage.DisplayAlert(Item.ShotAndSendEncryptionWarningTitle,
                    Item.ShotAndSendEncryptionWarningText, Item.ShotAndSendEncryptionWarningOk, Item.ShotAndSendEncryptionWarningDoNotShow);
                if (!ok)
                    Preferences.Set(EncryptionWarningHiddenKey, true);
            }

            // Every collected photo is attached. With none, the list is empty and the e-mail has
            // no attachments.
            var message = new EmailMessage
            {
                To = { Item.ShotAndSendEmailAddress },
                Subject = Item.ShotAndSendEmailTitle,
                Body = Message,
                Attachments = Photos.Select(p => new EmailAttachment(p)).ToList(),
            };
            await Email.ComposeAsync(message);
        }

        #endregion
    }
}
