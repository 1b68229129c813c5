/*
 * A Rg.Plugins popup page; only its XAML-built content is set up here.
 */
using Rg.Plugins.Popup.Pages;

namespace Almenix.Android.Services.RatingApp
{
    public partial class RatingAppPopup : PopupPage
    {
        public RatingAppPopup()
        {
            InitializeComponent();
        }
    }
}
