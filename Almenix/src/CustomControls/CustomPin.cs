/*
 * A map pin carrying extra icon, category and link data. Scale starts at 1, while the rest start
 * unset.
 */
using Almenix.Models.Map;
using Xamarin.Forms.Maps;

namespace Almenix.CustomControls
{
    public class CustomPin : Pin
    {
        public PinIconType PinIconType { get; set; }
        public string PinGlyph { get; set; }
        public float Scale { get; set; } = 1;
        public LocationCategory LocationCategory { get; set; }
        public string Url { get; set; }
        public string Remark { get; set; }
    }
}
