using System;
using Almenix.ViewModels;
using Xamarin.Forms;

namespace Almenix.Views
{
    /// <summary>
    /// Lists an expanding item's items; a choice closes the sheet and runs that item.
    /// </summary>
    public partial class ActionSheetPage : ContentPage
    {
        readonly MainViewModel _mainViewModel;

        public ActionSheetPage(MainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
            InitializeComponent();
        }

        async void OnItemClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
            _mainViewModel.SelectItem((ItemViewModel)((BindableObject)sender).BindingContext);
        }

        async void OnBackClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
