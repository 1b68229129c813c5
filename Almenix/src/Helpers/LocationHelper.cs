using System.Globalization;

namespace Almenix.Helpers
{
    public class LocationHelper
    {
        #region Methods

        /// <summary>
        /// Decimal degrees with six places, latitude first, e.g. "53.155329, 8.166604".
        /// </summary>
        public string FormatCoordinates(double latitude, double longitude)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.000000}, {1:0.000000}", latitude, longitude);
        }

        #endregion
    }
}
