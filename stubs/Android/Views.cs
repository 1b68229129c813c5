// Stand-in for Android's views, widgets, graphics and web view (no Android SDK here). Nothing is
// drawn; text measures a square of its size per character; the screen is 1080 by 1920.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using StandIn;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class View
    {
        public View(Context context) => Context = context;

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public Drawable Background { get; set; }
        public Resources Resources => Context.Resources;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int MeasuredWidth { get; protected set; }
        public int MeasuredHeight { get; protected set; }

        /// <summary>
        /// The base Measure leaves MeasuredWidth and MeasuredHeight at zero here, while Android's
        /// default onMeasure sets them from the suggested minimum size and the spec.
        /// </summary>
        public virtual void Measure(int widthMeasureSpec, int heightMeasureSpec) { }
        /// <summary>
        /// Layout ignores its bounds in this stub, whereas Android positions the view and, for a
        /// group, its children.
        /// </summary>
        public void Layout(int l, int t, int r, int b) { }
        /// <summary>
        /// Draw paints nothing here and only records the view on the canvas's bitmap, where tests
        /// read it back through DrawnFrom.
        /// </summary>
        public void Draw(Canvas canvas) => canvas.Bitmap.DrawnFrom = this;
        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public virtual View FindViewById(int id) => Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }

        public List<View> Children { get; } = new List<View>();

        public override View FindViewById(int id) => base.FindViewById(id) ?? Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

        public class LayoutParams
        {
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { }
        }
    }

    public class LayoutInflater
    {
        readonly Context _context;

        public LayoutInflater(Context context) => _context = context;

        /// <summary>
        /// The root argument is ignored here; Android's Inflate attaches the new view to a non-null
        /// root and returns that root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root) => Create(XElement.Load(ResourceTable.FileOf(resource)));

        View Create(XElement element)
        {
            var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName), _context);
            var id = (string)element.Attribute(AndroidHost.AndroidXml + "id");
            if (id != null)
                view.Id = ResourceTable.IdOf("id", id.Substring(id.IndexOf('/') + 1));
            if (view is ViewGroup group)
                group.Children.AddRange(element.Elements().Select(Create));
            return view;
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public class Display : IWindowManager
    {
        public Display DefaultDisplay => this;

        /// <summary>
        /// The metrics are fixed at 1080 by 1920, while Android reports the actual display.
        /// </summary>
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.WidthPixels = 1080;
            outMetrics.HeightPixels = 1920;
        }
    }
}

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class TextView : View
    {
        Color _textColor = Color.Black;

        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        public float TextSize { get; set; } = 14;
        public Typeface Typeface { get; set; }
        public int CurrentTextColor => (int)_textColor;

        public void SetTextColor(Color color) => _textColor = color;

        public override void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasuredWidth = (int)(TextSize * (Text?.Length ?? 0));
            MeasuredHeight = (int)TextSize;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }

        public bool IsAllCaps { get; private set; } = true;

        public void SetAllCaps(bool allCaps) => IsAllCaps = allCaps;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context) => Children.Add(new View(context) { Id = Resources.SearchPlateId });
    }
}

namespace Android.Graphics
{
    public readonly record struct Color(int R, int G, int B, int A = 255)
    {
        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
        public static Color Transparent => new Color(0, 0, 0, 0);

        public static implicit operator int(Color color) => color.A << 24 | color.R << 16 | color.G << 8 | color.B;
    }

    public record Typeface(string Name);

    public record Bitmap(int Width, int Height)
    {
        public object DrawnFrom { get; internal set; }

        public static Bitmap CreateBitmap(int width, int height, Config config) =>
            width > 0 && height > 0 ? new Bitmap(width, height) : throw new ArgumentException("width and height must be > 0");

        public sealed class Config
        {
            public static Config Argb8888 { get; } = new Config();
        }
    }

    public record Canvas(Bitmap Bitmap);
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public int IntrinsicWidth { get; protected set; } = -1;
        public int IntrinsicHeight { get; protected set; } = -1;

        /// <summary>
        /// Bounds are dropped in this stub; Android keeps them and draws within them.
        /// </summary>
        public void SetBounds(int left, int top, int right, int bottom) { }
        public void Draw(Canvas canvas) => canvas.Bitmap.DrawnFrom = this;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) => Color = color;

        public Color Color { get; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(int width, int height)
        {
            IntrinsicWidth = width;
            IntrinsicHeight = height;
        }
    }

    public class GradientDrawable : Drawable
    {
        public int FillColor { get; private set; }
        public float CornerRadius { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }

        public void SetColor(int argb) => FillColor = argb;
        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        // The size of a PNG is in its header.
        public static Drawable GetDrawable(Context context, int id)
        {
            // Only the PNG header's width and height are read, at byte offsets 16 and 20; Android
            // decodes the image and scales it for screen density.
            var png = File.ReadAllBytes(ResourceTable.FileOf(id));
            int Read(int offset) => png[offset] << 24 | png[offset + 1] << 16 | png[offset + 2] << 8 | png[offset + 3];
            return new BitmapDrawable(Read(16), Read(20));
        }
    }
}

namespace Android.Webkit
{
    public class WebView : View
    {
        WebViewClient _client;

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
        public WebChromeClient WebChromeClient { get; private set; }
        public string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client) => _client = client;
        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

        // A link tapped in the page; with multiple windows on, a new-window link goes to the window
        // that the chrome client gives.
        public void FollowLink(string url, bool newWindow = false)
        {
            if (newWindow && Settings.MultipleWindows && WebChromeClient != null)
            {
                var transport = new WebViewTransport();
                WebChromeClient.OnCreateWindow(this, false, true, new Message { Obj = transport, Target = m => transport.WebView?.FollowLink(url) });
            }
            else if (_client?.ShouldOverrideUrlLoading(this, url) != true)
                Url = url;
        }

        public class WebViewTransport
        {
            public WebView WebView { get; set; }
        }
    }

    public class WebSettings
    {
        internal bool MultipleWindows { get; private set; }

        public void SetSupportMultipleWindows(bool support) => MultipleWindows = support;
    }

    public class WebChromeClient
    {
        public virtual bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg) => false;
    }

    public class WebViewClient
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }
}
