/*
 * Flattens what is shown into texts, each with a tap action or null. While an alert is up, only
 * its title, message and two buttons appear. Otherwise the top page, either the last popup or the
 * navigation page's current page, is walked depth first. Back pops a popup first and sends the
 * back button to the main page only when no popup is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Almenix.ViewModels;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;

namespace SyleRix.Example
{
    // Reads the stand-in phone's screen: the texts of the top page, or of the alert over it, in
    // order, each tappable with the action of a tap.
    public static class Screen
    {
        public static Page TopPage => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? ((NavigationPage)Application.Current.MainPage).CurrentPage;

        public static List<(string Text, Action Tap)> Read()
        {
            var entries = new List<(string Text, Action Tap)>();
            var alert = AndroidHost.Alert;
            if (alert == null)
            {
                Visit(TopPage, entries);
                return entries;
            }

            // The alert is cleared before it is answered, so an alert raised while the answer is
            // handled is not wiped afterwards.
            void Answer(bool accepted)
            {
                AndroidHost.Alert = null;
                alert.SetResult(accepted);
            }
            entries.Add((alert.Title, null));
            entries.Add((alert.Message, null));
            // Accept answers true and Cancel answers false, matching DisplayAlert's result.
            entries.Add((alert.Accept, () => Answer(true)));
            entries.Add((alert.Cancel, () => Answer(false)));
            return entries;
        }

        public static void Back()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            else
                Application.Current.MainPage.SendBackButtonPressed();
        }

        static void Visit(Element element, List<(string Text, Action Tap)> entries)
        {
            // An invisible element hides its whole subtree.
            if (element is VisualElement visualElement && !visualElement.IsVisible)
                return;

            // Buttons, labels, editors, images and web views are leaves: their children, if any,
            // are not visited.
            switch (element)
            {
                case Button button:
                    entries.Add((Name(button), () => ((IButtonController)button).SendClicked()));
                    return;
                case Label label:
                    entries.Add((Glyphs(label.Text), null));
                    return;
                case Editor editor:
                    entries.Add(("editor: " + (string.IsNullOrEmpty(editor.Text) ? editor.Placeholder : editor.Text), null));
                    return;
                case Image image:
                    // Only file images name their file; other sources print "photo " alone.
                    entries.Add(("photo " + Path.GetFileName((image.Source as FileImageSource)?.File), null));
                    return;
                case WebView webView:
                    entries.Add(("web page " + (webView.Source as UrlWebViewSource)?.Url, null));
                    return;
            }

            foreach (var child in ((IElementController)element).LogicalChildren)
                Visit(child, entries);
        }

        // A glyph-only button is named by its AutomationId, or its item's Name or ItemType.
        static string Name(Button button)
        {
            var text = Glyphs(button.Text);
            // Any letter in the text means it reads as is, while a lone private-use glyph falls
            // through to the naming below.
            if ((button.Text ?? "").Any(char.IsLetter))
                return text;

            var item = button.BindingContext as ItemViewModel;
            // The fallback order is AutomationId, then the item's Name, then its ItemType. A
            // button with neither an item nor an AutomationId shows only its glyph.
            return $"{button.AutomationId ?? item?.Name ?? item?.ItemType.ToString()} {text}{(item?.IsSelected == true ? " (selected)" : "")}";
        }

        static string Glyphs(string text) =>
            string.Concat((text ?? "").Select(c => c >= '\uE000' && c <= '\uF8FF' ? $"<{(int)c:X4}>" : c.ToString()));
    }
}
