// Stand-in for Google Play services' maps and the Xamarin.Forms.Maps Android renderer (neither is
// served here): a map that holds markers and an info window adapter, and raises the info window's
// long click. No map is drawn.
using System;
using System.Collections.Generic;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;

namespace Android.Gms.Maps
{
    public class MapView : Views.View
    {
        public MapView(Content.Context context) : base(context) { }

        public GoogleMap Map { get; internal set; }
    }

    public class GoogleMap
    {
        IInfoWindowAdapter _infoWindowAdapter;

        public event EventHandler<InfoWindowLongClickEventArgs> InfoWindowLongClick;

        public List<Marker> Markers { get; } = new List<Marker>();

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(options.Position, options.Title, options.Snippet, options.Icon);
            Markers.Add(marker);
            return marker;
        }

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => _infoWindowAdapter = adapter;

        // The user taps a marker: its info window, or null for the map's default bubble.
        public Views.View ShowInfoWindow(Marker marker) => _infoWindowAdapter?.GetInfoWindow(marker) ?? _infoWindowAdapter?.GetInfoContents(marker);

        // The user long-clicks a marker's info window.
        public void LongClickInfoWindow(Marker marker) => InfoWindowLongClick?.Invoke(this, new InfoWindowLongClickEventArgs(marker));

        public interface IInfoWindowAdapter
        {
            Views.View GetInfoContents(Marker marker);
            Views.View GetInfoWindow(Marker marker);
        }

        public class InfoWindowLongClickEventArgs : EventArgs
        {
            public InfoWindowLongClickEventArgs(Marker marker) => Marker = marker;

            public Marker Marker { get; }
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public record LatLng(double Latitude, double Longitude);

    public record BitmapDescriptor(Bitmap Bitmap);

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor(image);
    }

    public class MarkerOptions
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position) => Set(() => Position = position);
        public MarkerOptions SetTitle(string title) => Set(() => Title = title);
        public MarkerOptions SetSnippet(string snippet) => Set(() => Snippet = snippet);
        public MarkerOptions SetIcon(BitmapDescriptor icon) => Set(() => Icon = icon);

        MarkerOptions Set(Action set)
        {
            set();
            return this;
        }
    }

    public record Marker(LatLng Position, string Title, string Snippet, BitmapDescriptor Icon);
}

namespace Xamarin.Forms.Maps.Android
{
    // The map is ready as soon as the element is set; each pin then gets a marker.
    public class MapRenderer : ViewRenderer<Map, MapView>
    {
        public MapRenderer(global::Android.Content.Context context) : base(context) { }

        protected GoogleMap NativeMap { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            if (NativeMap == null && e.NewElement != null)
                OnMapReady(Control.Map = new GoogleMap());
        }

        protected virtual void OnMapReady(GoogleMap map)
        {
            NativeMap = map;
            foreach (var pin in Element.Pins)
                map.AddMarker(CreateMarker(pin));
        }

        protected virtual MarkerOptions CreateMarker(Pin pin) =>
            new MarkerOptions().SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude)).SetTitle(pin.Label).SetSnippet(pin.Address);
    }
}
