/*
 * Both calls take AspectRatioY before AspectRatioX, so arguments must be passed in that order.
 */
using System.Threading.Tasks;
using Almenix.Models;

namespace Almenix.Services
{
    public interface IImageCropperService
    {
        void StartCropping(CropShapeType shapeType, int AspectRatioY, int AspectRatioX, string imageFile);

        Task<string> CropImageAsync(CropShapeType shapeType, int AspectRatioY, int AspectRatioX, string imageFile);
    }
}
