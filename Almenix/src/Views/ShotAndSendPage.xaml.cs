/*
 * A XAML-built page that MainPage pushes bound to a new ShotAndSendViewModel.
 */
using Xamarin.Forms;

namespace Almenix.Views
{
    public partial class ShotAndSendPage : ContentPage
    {
        public ShotAndSendPage()
        {
            InitializeComponent();
        }
    }
}
