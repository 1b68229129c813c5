/*
 * Exposes Android's Geocoder presence check as a Xamarin.Forms dependency service, so shared code
 * can ask whether geocoding is possible here.
 */
using Android.Locations;
using Almenix.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Almenix.Android.Services.GeocoderService))]

namespace Almenix.Android.Services
{
    public class GeocoderService : IGeocoderService
    {
        #region Methods

        public bool IsPresent()
        {
            // Reports whether the device provides a geocoder backend.
            return Geocoder.IsPresent;
        }

        #endregion
    }
}
