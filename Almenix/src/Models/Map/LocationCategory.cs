namespace Almenix.Models.Map
{
    public enum PinIconType
    {
        Default,
        BarrierIcon,
        FontIcon,
    }

    public class LocationCategory
    {
        #region Properties

        public string Name { get; set; }

        /// <summary>
        /// "#RRGGBB" colours: Color1 for the light theme, Color2 for night mode.
        /// </summary>
        public string Color1 { get; set; }
        public string Color2 { get; set; }

        #endregion
    }
}
