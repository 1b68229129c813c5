// Stand-in for Xamarin.Forms.Maps (not served here): the map control and its pins, no drawing.
using System.Collections.Generic;

namespace Xamarin.Forms.Maps
{
    public readonly record struct Position(double Latitude, double Longitude);

    public class Pin : Element
    {
        public string Label { get; set; }
        public string Address { get; set; }
        public Position Position { get; set; }
    }

    public class Map : View
    {
        public IList<Pin> Pins { get; } = new List<Pin>();
    }
}
