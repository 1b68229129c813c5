/*
 * Opens a crop activity for an image file and turns its result into a task. CropImageAsync starts
 * cropping, then waits for a "cropped" message from ImageCropperMessenger, whose path becomes the
 * task result. StartCropping sets shape, aspect ratio, title and rotation. On any failure it sends
 * a null path, so the waiting task still completes.
 */
using System;
using System.Threading.Tasks;
using Com.Theartofdev.Edmodo.Cropper;
using Plugin.CurrentActivity;
using Almenix.Models;
using Almenix.Resources;
using Almenix.Services;
using Xamarin.Forms;
using AndroidUri = Android.Net.Uri;

[assembly: Dependency(typeof(Almenix.Android.Services.ImageCropper.ImageCropperService))]

namespace Almenix.Android.Services.ImageCropper
{
    public class ImageCropperService : IImageCropperService
    {
        #region Methods

        public void StartCropping(CropShapeType shapeType, int AspectRatioY, int AspectRatioX, string imageFile)
        {
            try
            {
                var activityBuilder = CropImage.Activity(AndroidUri.FromFile(new Java.IO.File(imageFile)));

                if (shapeType == CropShapeType.Oval)
                    activityBuilder.SetCropShape(CropImageView.CropShape.Oval);
                else
                    activityBuilder.SetCropShape(CropImageView.CropShape.Rectangle);

                // Both parts must be positive to lock the ratio; for example, X=4 and Y=3 fixes a
                // 4:3 box. A zero or negative part leaves the ratio free. The parameters arrive Y
                // first but are passed on X first.
                if (AspectRatioX > 0 && AspectRatioY > 0)
                {
                    activityBuilder.SetFixAspectRatio(true);
                    activityBuilder.SetAspectRatio(AspectRatioX, AspectRatioY);
                }
                else
                    activityBuilder.SetFixAspectRatio(false);

                activityBuilder.SetActivityTitle(AppResources.ImageCropperServiceActivityTitle);

                activityBuilder.SetAllowRotation(true);
                activityBuilder.Start(CrossCurrentActivity.Current.Activity);
            }
            catch (Exception)
            {
                // The send is queued on the main thread rather than made at once, so it can reach
                // the subscription that CropImageAsync registers after StartCropping returns.
                Device.BeginInvokeOnMainThread(() => new ImageCropperMessenger().SendCropped(null));
            }
        }

        public Task<string> CropImageAsync(CropShapeType shapeType, int AspectRatioY, int AspectRatioX, string imageFile)
        {
            var taskCompletionSource = new TaskCompletionSource<string>();

            StartCropping(shapeType, AspectRatioY, AspectRatioX, imageFile);

            // A null source accepts the message from any ImageCropperMessenger, and an empty path
            // resolves the task with null. Unsubscribing after the first message stops a second
            // SetResult, which would throw.
            MessagingCenter.Subscribe<ImageCropperMessenger, string>(this, "cropped", (sender, path) =>
            {
                if (string.IsNullOrEmpty(path))
                    taskCompletionSource.SetResult(null);
                else
                    taskCompletionSource.SetResult(path);

                MessagingCenter.Unsubscribe<ImageCropperMessenger, string>(this, "cropped");
            }, null);

            return taskCompletionSource.Task;
        }

        #endregion
    }
}
