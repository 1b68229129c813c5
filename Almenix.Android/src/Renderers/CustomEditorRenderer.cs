/*
 * Gives the native editor a white rounded-rectangle background outlined in the Forms control's
 * BorderColor, rebuilt each time a new element is attached.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Almenix.CustomControls;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomEditor), typeof(Almenix.Android.Renderers.CustomEditorRenderer))]

namespace Almenix.Android.Renderers
{
    public class CustomEditorRenderer : EditorRenderer
    {
        private Context _context;

        public CustomEditorRenderer (Context context) : base (context)
        {
            _context = context;
        }

        protected override void OnElementChanged (ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged (e);

            // Nothing is styled when the element is only being detached.
            if (e.NewElement == null)
                return;
            var normalDrawable = new GradientDrawable ();
            normalDrawable.SetColor (Color.White);
            // Android takes the corner radius and stroke width in pixels, so the corners are 10 px
            // and the outline 2 px on every screen density.
            normalDrawable.SetCornerRadius (10);
            var formsEditor = (CustomEditor) e.NewElement;
            normalDrawable.SetStroke (2, formsEditor.BorderColor.ToAndroid ());
            Control.Background = normalDrawable;
        }
    }
}
