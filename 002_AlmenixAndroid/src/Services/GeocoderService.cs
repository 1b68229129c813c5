using Android.Locations;
using Almenix.Services;

namespace Almenix.Android.Services
{
    public class GeocoderService : IGeocoderService
    {
        #region Methods

        public bool IsPresent()
        {
            // Reports whether the device provides a geocoder backend.
            var isGeocoderPresent = Geocoder.IsPresent;
            return isGeocoderPresent;
        }

        #endregion
    }
}
