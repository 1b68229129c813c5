// Stand-in for Xamarin.Forms.Platform.Android (not served here): Forms.Init, the activity that
// runs the app's lifecycle and alerts, and renderers made from the registrations.
using System;
using System.Reflection;
using Android.OS;
using StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Context = Android.Content.Context;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Button), typeof(ButtonRenderer))]

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            if (IsInitialized)
                return;

            IsInitialized = true;
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PlatformServices : IPlatformServices
        {
            static Exception None => new NotSupportedException();

            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => Phone.Theme == Xamarin.Essentials.AppTheme.Dark ? OSAppTheme.Dark : OSAppTheme.Light;

            /// <summary>
            /// Runs the action at once on the calling thread, whereas Xamarin.Forms on Android
            /// posts it to the main looper and returns before it runs.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            /// <summary>
            /// Every named size gives 14 here, whatever the size or element type; Xamarin.Forms
            /// returns a different size for each NamedSize.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            /// <summary>
            /// Only logs the URI; Xamarin.Forms starts an activity to view it.
            /// </summary>
            public void OpenUriAction(Uri uri) => Phone.Log.Add("open " + uri);
            /// <summary>
            /// From here on each service throws NotSupportedException in this stub, while
            /// Xamarin.Forms implements them.
            /// </summary>
            public Ticker CreateTicker() => throw None;
            public string GetHash(string input) => throw None;
            public string GetMD5Hash(string input) => throw None;
            public System.Threading.Tasks.Task<System.IO.Stream> GetStreamAsync(Uri uri, System.Threading.CancellationToken cancellationToken) => throw None;
            public IIsolatedStorageFile GetUserStoreForApplication() => throw None;
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw None;
            public void QuitApplication() => throw None;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw None;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application _application;
        bool _started;

        // Each page shown is platform-enabled; its alerts wait for an answer.
        protected void LoadApplication(Application application)
        {
            _application = application;
            application.MainPage.IsPlatformEnabled = true;
            application.DescendantAdded += (sender, e) =>
            {
                if (e.Element is Page page)
                    page.IsPlatformEnabled = true;
            };
            // An alert is only stored in AndroidHost.Alert, which a newer alert overwrites; no
            // dialog is shown, unlike Xamarin.Forms, which opens an Android alert dialog.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, arguments) => AndroidHost.Alert = arguments);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!_started)
                _application.SendStart();
            _started = true;
        }

        protected override void OnPause()
        {
            base.OnPause();
            _application.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_started)
                _application.SendResume();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = (IVisualElementRenderer)Activator.CreateInstance(Registrar.Registered.GetHandlerType(element.GetType()), context);
            renderer.SetElement(element);
            return renderer;
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer, IEffectControlProvider
        where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
            Element.IsPlatformEnabled = true;
            ((IElementController)Element).EffectControlProvider = this;
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (Control == null && e.NewElement != null)
                Control = CreateNativeControl();
        }

        /// <summary>
        /// Builds the control by reflection with the context, whereas the Xamarin.Forms base method
        /// returns default.
        /// </summary>
        protected virtual TNativeView CreateNativeControl() => (TNativeView)Activator.CreateInstance(typeof(TNativeView), Context);

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(this);
                platformEffect.SetControl(Control);
            }
        }
    }

    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, AView>
    {
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context) { }
    }

    public class EditorRenderer : ViewRenderer<Editor, global::Android.Widget.EditText>
    {
        public EditorRenderer(Context context) : base(context) { }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, global::Android.Widget.SearchView>
    {
        public SearchBarRenderer(Context context) : base(context) { }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context) { }
    }
}
