/*
 * An Editor that adds a bindable BorderColor property defaulting to gray; nothing in this class
 * draws it.
 */
using Xamarin.Forms;

namespace Almenix.CustomControls
{
    public class CustomEditor : Editor
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomEditor), Color.Gray);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }
}
