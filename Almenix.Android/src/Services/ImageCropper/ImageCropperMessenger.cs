/*
 * Broadcasts a crop result as a "cropped" message through MessagingCenter; a null path means
 * failure.
 */
using Xamarin.Forms;

namespace Almenix.Android.Services.ImageCropper
{
    public class ImageCropperMessenger
    {
        public void SendCropped(string path)
        {
            MessagingCenter.Send(this, "cropped", path);
        }
    }
}
