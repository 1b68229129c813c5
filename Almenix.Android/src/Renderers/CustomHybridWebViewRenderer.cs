using System;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Java.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Android.Webkit.WebView;

[assembly: ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(Almenix.Android.Renderers.CustomHybridWebViewRenderer))]

namespace Almenix.Android.Renderers
{
    /// <summary>
    /// Installs CustomWebChromeClient and lets pages open new windows, so a new-window link
    /// opens outside the app.
    /// </summary>
    public class CustomHybridWebViewRenderer : WebViewRenderer
    {
        public CustomHybridWebViewRenderer (Context context) : base (context)
        {
        }

        protected override void OnElementChanged (ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged (e);

            if (Control != null) {
                Control.SetWebChromeClient (new CustomWebChromeClient ());
                Control.Settings.SetSupportMultipleWindows (true);
            }
        }
    }

    /// <summary>
    /// When a page asks for a new window, a fresh WebView is handed back through the transport
    /// message, so the link lands in CustomWebViewClient.
    /// </summary>
    public class CustomWebChromeClient : WebChromeClient
    {
        public override bool OnCreateWindow (WebView view, bool isDialog, bool isUserGesture, Message resultMsg)
        {
            var newWebView = new WebView (view.Context);
            newWebView.SetWebViewClient (new CustomWebViewClient ());
            (resultMsg.Obj as WebView.WebViewTransport).WebView = newWebView;
            resultMsg.SendToTarget ();
            return true;
        }
    }

    /// <summary>
    /// Every navigation goes to an external ACTION_VIEW activity and returning true keeps the
    /// WebView itself from loading the URL; a link that no app can open is dropped.
    /// </summary>
    public class CustomWebViewClient : WebViewClient
    {
        public override bool ShouldOverrideUrlLoading (WebView view, string url)
        {
            var context = view.Context;
            var intent = new Intent (Intent.ActionView, global::Android.Net.Uri.Parse (url));
            try {
                context.StartActivity (intent);
            } catch (ActivityNotFoundException) {
            }
            return true;
        }
    }
}
