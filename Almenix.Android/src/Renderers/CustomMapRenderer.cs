/*
 * Renders a CustomMap with Google Maps. CreateMarker builds each marker's icon from CustomPin
 * data: either a scaled vector drawable, or a glyph in the icons font colored for light or dark
 * mode from the pin category's hex colors, drawn into a bitmap. The renderer also acts as the
 * info-window adapter. GetInfoContents fills the MapInfoWindow layout, and a long click on the
 * info window opens the pin's Url. Both look a native marker up in CustomMap.CustomPins by its
 * position, using the map kept in _formsMap.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Almenix.CustomControls;
using Almenix.Helpers;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Application = Android.App.Application;
using GoogleMap = Android.Gms.Maps.GoogleMap;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomMap), typeof(Almenix.Android.Renderers.CustomMapRenderer))]

namespace Almenix.Android.Renderers
{
    public class CustomMapRenderer
        : MapRenderer
        , GoogleMap.IInfoWindowAdapter
    {
        /// <summary>
        /// Set from each new element; while it is null, GetCustomPin finds no pin.
        /// </summary>
        private CustomMap _formsMap;
        
        private readonly LocationHelper _locationHelper = new LocationHelper();

        public CustomMapRenderer (Context context) : base (context)
        {
        }

        protected override void OnElementChanged (ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged (e);
            // Removes the handler that OnMapReady added, so a replaced element's map no longer
            // reaches this renderer.
            if (e.OldElement != null) {
                NativeMap.InfoWindowLongClick -= this.OnInfoWindowLongClick;
            }

            if (e.NewElement != null) {
                _formsMap = (CustomMap) e.NewElement;
            }
        }

        /// <summary>
        /// The adapter and the long-click handler are set here, after base.OnMapReady has set up
        /// NativeMap.
        /// </summary>
        protected override void OnMapReady (GoogleMap map)
        {
            base.OnMapReady (map);
            NativeMap.InfoWindowLongClick += this.OnInfoWindowLongClick;
            NativeMap.SetInfoWindowAdapter (this);
        }

        protected override MarkerOptions CreateMarker (Pin pin)
        {
            // Keeps only the night bits of the configuration; the value is compared with
            // UiMode.NightYes below to choose Color2 in dark mode and Color1 otherwise.
            var uiMode = Context.Resources.Configuration.UiMode & UiMode.NightMask;
            
            // Position, title and snippet are set again from the pin; the snippet holds the
            // Address, which GetInfoContents later shows as the subtitle.
            var marker = base.CreateMarker (pin);
            marker.SetPosition (new LatLng (pin.Position.Latitude, pin.Position.Longitude));
            marker.SetTitle (pin.Label);
            marker.SetSnippet (pin.Address);

            if (pin is CustomPin customPin) {
                var iconType = customPin.PinIconType;
                var icon = customPin.PinGlyph;
                var scale = customPin.Scale;
                var category = customPin.LocationCategory;
                
                // Each color stays null when the pin has no category, or when its string is blank
                // or lacks a leading '#'.
                global::Android.Graphics.Color? color1 = null;
                global::Android.Graphics.Color? color2 = null;
                if (category != null) {
                    color1 = this.GetColorFromString (category.Color1);
                    color2 = this.GetColorFromString (category.Color2);
                }

                BitmapDescriptor markerIcon = null;
                {
                    // -1 means no drawable was chosen. Only BarrierIcon sets one; FontIcon takes
                    // the text path, and any other type builds no icon.
                    var iconResource = -1;
                    if (iconType == Models.Map.PinIconType.BarrierIcon) {
                        iconResource = Resource.Drawable.ic_barrier;
                    }
                    if (iconResource != -1) {
                        markerIcon = this.BitmapDescriptorFromVector (Context, iconResource, scale);
                    }
                    else if (iconType == Models.Map.PinIconType.FontIcon) {
                        var iconView = new TextView (Context);
                        // With no color for the current mode, the TextView keeps its default text
                        // color.
                        var color = uiMode == UiMode.NightYes ? color2 : color1;
                        if (color != null) {
                            iconView.SetTextColor (color.Value);
                        }
                        
                        const float iconSize = 48;
                        // TextSize is in scaled pixels, so a Scale of 0.5 gives 24 sp.
                        iconView.TextSize = iconSize * scale;
                        iconView.Typeface = Resources.GetFont (Resource.Font.icons);
                        iconView.Text = icon;
                        markerIcon = BitmapDescriptorFromView (Context, iconView);
                    }
                }
                // Without a built icon, the marker keeps the icon that base.CreateMarker produced.
                if (markerIcon != null) {
                    marker.SetIcon (markerIcon);
                }
            }

            return marker;
        }

        /// <summary>
        /// Throws when no CustomPin shares the marker's position. NewTask is added because the
        /// activity is started from the application context rather than from an activity.
        /// </summary>
        private void OnInfoWindowLongClick(object sender, GoogleMap.InfoWindowLongClickEventArgs e)
        {
            var customPin = this.GetCustomPin (e.Marker);
            if (customPin == null) {
                throw new Exception ("Custom pin not found");
            }
            
            if (!string.IsNullOrWhiteSpace (customPin.Url)) {
                var url = global::Android.Net.Uri.Parse (customPin.Url);
                var intent = new Intent (Intent.ActionView, url);
                intent.AddFlags (ActivityFlags.NewTask);
                Application.Context.StartActivity (intent);
            }
        }

        /// <summary>
        /// Returning null, as happens when no inflater is available, makes Google Maps draw its
        /// default contents. The returned view is placed inside the default window frame, because
        /// GetInfoWindow returns null.
        /// </summary>
        public global::Android.Views.View GetInfoContents (Marker marker)
        {
            var inflater = Application.Context.GetSystemService (Context.LayoutInflaterService) as LayoutInflater;
            if (inflater != null) {
                var customPin = this.GetCustomPin (marker);
                if (customPin == null) {
                    throw new Exception ("Custom pin not found");
                }

                global::Android.Views.View view;

                view = inflater.Inflate (Resource.Layout.MapInfoWindow, null);
                var infoWindowTitle = view.FindViewById<TextView> (Resource.Id.InfoWindowTitle);
                var infoWindowSubtitle = view.FindViewById<TextView> (Resource.Id.InfoWindowSubtitle);
                var infoWindowRemark = view.FindViewById<TextView> (Resource.Id.InfoWindowRemark);
                var infoWindowLocationCategory = view.FindViewById<TextView> (Resource.Id.InfoWindowLocationCategory);
                var infoWindowButton = view.FindViewById<Button> (Resource.Id.InfoWindowButton);
                
                // Title and snippet come from the marker, as set in CreateMarker; remark, url and
                // category come from the matched CustomPin.
                var title = marker.Title;
                var subtitle = marker.Snippet;
                var position = marker.Position;
                var remark = customPin.Remark;
                var url = customPin.Url;
                var category = customPin.LocationCategory;
                string categoryName = null;
                {
                    if(category != null)
                    {
                        categoryName = category.Name;
                        var color1 = GetColorFromString(category.Color1);
                        var color2 = GetColorFromString(category.Color2);
                    }
                }
                
                if (infoWindowTitle != null) {
                    infoWindowTitle.Text = title;
                }

                if (infoWindowSubtitle != null) {
                    var text = subtitle; 
                    // A blank address falls back to the marker's coordinates, formatted by
                    // LocationHelper.
                    if(string.IsNullOrWhiteSpace(text)) {
                        text = _locationHelper.FormatCoordinates(position.Latitude, position.Longitude);
                    }
                    infoWindowSubtitle.Text = text;
                }
                    
                // Each optional line is set to Gone when its text is blank, so it takes no space;
                // a view missing from the layout is skipped.
                if (infoWindowRemark != null) {
                    infoWindowRemark.Text = remark;
                    if(string.IsNullOrWhiteSpace(remark)) {
                        infoWindowRemark.Visibility = ViewStates.Gone;
                    }
                }

                if (infoWindowLocationCategory != null) {
                    infoWindowLocationCategory.Text = categoryName;
                    if(string.IsNullOrWhiteSpace(categoryName))
                    {
                        infoWindowLocationCategory.Visibility = ViewStates.Gone;
                    }
                }
                
                // The label is a glyph in the icons font. The button is hidden when there is no
                // Url, because the long-click handler then opens nothing.
                if (infoWindowButton != null) {
                    infoWindowButton.Text = "\ue90c";
                    infoWindowButton.Typeface = Resources.GetFont(Resource.Font.icons);
                    if (string.IsNullOrWhiteSpace (url)) {
                        infoWindowButton.Visibility = ViewStates.Gone;
                    }
                }

                return view;
            }

            return null;
        }

        public global::Android.Views.View GetInfoWindow (Marker marker)
        {
            return null;
        }

        /// <summary>
        /// Scans the list linearly and returns the first pin whose position equals the marker's, so
        /// the earlier of two pins at one spot wins. Returns null when the marker, the map or its
        /// CustomPins list is missing.
        /// </summary>
        private CustomPin GetCustomPin(global::Android.Gms.Maps.Model.Marker marker)
        {
            if (marker == null) {
                return null;
            }

            if (_formsMap == null) {
                return null;
            }
            
            var customPins = _formsMap.CustomPins;
            if (customPins == null) {
                return null;
            }

            var markerPosition = marker.Position;
            // Converting to a Forms Position lets latitude and longitude be compared exactly, with
            // no tolerance.
            var markerFormsPosition = new Xamarin.Forms.Maps.Position (markerPosition.Latitude, markerPosition.Longitude);
            foreach (var cpin in customPins) {
                if (cpin.Position == markerFormsPosition) {
                    return cpin;
                }
            }

            return null;
        }

        /// <summary>
        /// The bitmap is the drawable's intrinsic size times scale, truncated to whole pixels; for
        /// example, 24×24 at scale 1.5 becomes 36×36.
        /// </summary>
        private BitmapDescriptor BitmapDescriptorFromVector(Context context, int vectorDrawableResourceId, float scale = 1f)
        {
            var drawable = ContextCompat.GetDrawable(context, vectorDrawableResourceId);
            var scaledWidth = (int)(drawable.IntrinsicWidth * scale);
            var scaledHeight = (int)(drawable.IntrinsicHeight * scale);
            drawable.SetBounds(0, 0, scaledWidth, scaledHeight);
            var bitmap = Bitmap.CreateBitmap(scaledWidth, scaledHeight, Bitmap.Config.Argb8888);
            var canvas = new Canvas (bitmap);
            drawable.Draw (canvas);
            return BitmapDescriptorFactory.FromBitmap (bitmap);
        }

        private BitmapDescriptor BitmapDescriptorFromView(Context context, global::Android.Views.View view)
        {
            var width = view.MeasuredWidth;
            var height = view.MeasuredHeight;

            // A TextView created in CreateMarker has never been laid out, so it is measured and
            // laid out against the display size before its size is read.
            if (width == 0 || height == 0) {
                var metrics = new DisplayMetrics();
                ((global::Android.App.Activity) Context).WindowManager.DefaultDisplay.GetMetrics(metrics);
                view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                view.Measure(metrics.WidthPixels, metrics.HeightPixels);
                view.Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels);

                width = view.MeasuredWidth;
                height = view.MeasuredHeight;
            }

            // The view draws itself onto a bitmap of exactly its measured size, and that bitmap
            // becomes the marker icon.
            var bitmap = Bitmap.CreateBitmap (width, height, Bitmap.Config.Argb8888);
            var canvas = new Canvas (bitmap);
            view.Draw (canvas);
            return BitmapDescriptorFactory.FromBitmap (bitmap);
        }

        /// <summary>
        /// Reads "#RRGGBB" as an opaque color; for example, "#FF8000" gives r 255, g 128, b 0.
        /// Characters after the seventh are ignored.
        /// </summary>
        private global::Android.Graphics.Color? GetColorFromString(string hexColor)
        {
            if (string.IsNullOrWhiteSpace(hexColor)) {
                return null;
            }

            if (!hexColor.StartsWith('#')) {
                return null;
            }
            
            var r = Convert.ToByte(hexColor.Substring(1,2),16);
            var g = Convert.ToByte(hexColor.Substring(3,2),16);
            var b = Convert.ToByte(hexColor.Substring(5,2),16);
            return new global::Android.Graphics.Color(r, g, b);
        }
    }
}
