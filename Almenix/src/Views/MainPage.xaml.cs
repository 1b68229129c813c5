/*
 * Shows the selected item's content. When the bound MainViewModel's SelectedItem changes,
 * ShowContent replaces ContentArea with a web view for Link items. For other types it uses a
 * template from the page resources named after the item type, such as HomeContent. Web views hand
 * intent: links to IArService, and the shot-and-send button opens ShotAndSendPage on the item's
 * model.
 */
using System;
using Almenix.Models;
using Almenix.Services;
using Almenix.ViewModels;
using Xamarin.Forms;

namespace Almenix.Views
{
    /// <summary>
    /// Navigation bar, tab bar and, between them, the content of the selected item.
    /// </summary>
    public partial class MainPage : ContentPage
    {
        #region Constructors

        public MainPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Overridden Methods

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (!(BindingContext is MainViewModel mainViewModel))
                return;

            // The handler is added on each binding-context change and never removed, so every
            // assignment of a MainViewModel adds another handler.
            mainViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(MainViewModel.SelectedItem))
                    ShowContent(mainViewModel.SelectedItem);
            };
            // Renders the current selection right away, since no change event has fired for it
            // yet.
            ShowContent(mainViewModel.SelectedItem);
        }

        #endregion

        #region Methods

        void ShowContent(ItemViewModel item)
        {
            var content = item.ItemType == ItemType.Link
                ? CreateWebView(item.Url)
                : (View)((DataTemplate)Resources[item.ItemType + "Content"]).CreateContent();
            content.BindingContext = item;
            ContentArea.Content = content;
        }

        /// <summary>
        /// An intent: URL that the page navigates to goes to the AR service; a fallback URL it
        /// returns is loaded here instead.
        /// </summary>
        WebView CreateWebView(string url)
        {
            var webView = new WebView { Source = url };
            webView.Navigating += (sender, e) =>
            {
                if (!e.Url.StartsWith("intent:"))
                    return;

                // Cancelling stops the web view from loading the intent: URL itself.
                e.Cancel = true;
                DependencyService.Get<IArService>().TryOpenArUrl(e.Url, out string fallbackUrl);
                if (fallbackUrl != null)
                    webView.Source = fallbackUrl;
            };
            return webView;
        }

        async void OnShotAndSendClicked(object sender, EventArgs e)
        {
            var item = (ItemViewModel)((BindableObject)sender).BindingContext;
            await Navigation.PushAsync(new ShotAndSendPage { BindingContext = new ShotAndSendViewModel(item.Item) });
        }

        #endregion
    }
}
