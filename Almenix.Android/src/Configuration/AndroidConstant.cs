/*
 * Holds the file names of the adaptive launcher icon and its background layer.
 */
namespace Almenix.Android.Configuration
{
    public static class AndroidConstant
    {
        public static string IconAdaptive = "icon_adaptive.png";
        public static string IconAdaptiveBackground = "icon_adaptive_background.png";
    }
}
