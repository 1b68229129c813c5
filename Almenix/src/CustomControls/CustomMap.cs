/*
 * A Map that carries a list of CustomPin objects, empty at start.
 */
using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace Almenix.CustomControls
{
    public class CustomMap : Map
    {
        public List<CustomPin> CustomPins { get; set; } = new List<CustomPin>();
    }
}
