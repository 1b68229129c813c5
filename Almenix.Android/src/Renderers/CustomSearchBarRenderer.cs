/*
 * Clears the background of the search bar's inner plate view to transparent whenever a native
 * control exists after an element change.
 */
using Android.Content;
using Android.Graphics;
using Almenix.CustomControls;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomSearchBar), typeof(Almenix.Android.Renderers.CustomSearchBarRenderer))]

namespace Almenix.Android.Renderers
{
    public class CustomSearchBarRenderer : SearchBarRenderer
    {
        private Context _context;

        public CustomSearchBarRenderer (Context context) : base (context)
        {
            _context = context;
        }

        protected override void OnElementChanged (ElementChangedEventArgs<Xamarin.Forms.SearchBar> e)
        {
            base.OnElementChanged (e);

            if (Control != null) {
                // The plate's id is resolved by name at runtime from the framework's resources,
                // and the view is then found inside the native control.
                var id = this.Resources.GetIdentifier ("android:id/search_plate", null, null);
                var plate = Control.FindViewById (id);
                plate.SetBackgroundColor (Color.Transparent);
            }
        }
    }
}
