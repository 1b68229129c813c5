/*
 * A XAML-built page that ShotAndSendViewModel pushes bound to itself.
 */
using Xamarin.Forms;

namespace Almenix.Views
{
    public partial class SendPhotosPage : ContentPage
    {
        public SendPhotosPage()
        {
            InitializeComponent();
        }
    }
}
