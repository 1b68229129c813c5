/*
 * Boots the host, runs the optional set-up, launches MainActivity, and reads or taps the screen by
 * label. Parallel test runs are off because the phone and host state are static and shared.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using SyleRix.Droid;
using SyleRix.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyleRix.Tests
{
    /// <summary>A fresh stand-in phone with the app started from MainActivity, tapped as a user taps.</summary>
    static class TestPhone
    {
        public static MainActivity Start(System.Action setUp = null)
        {
            AndroidHost.Boot();
            setUp?.Invoke();
            return AndroidHost.Launch<MainActivity>();
        }

        public static List<string> Texts => Screen.Read().Select(e => e.Text).ToList();

        public static List<string> Tappables => Screen.Read().Where(e => e.Tap != null).Select(e => e.Text).ToList();

        /// <summary>
        /// Picks the index-th tappable element whose text starts with the label; with no such
        /// element, ElementAt throws.
        /// </summary>
        public static void Tap(string label, int index = 0) =>
            Screen.Read().Where(e => e.Tap != null && e.Text.StartsWith(label)).ElementAt(index).Tap();
    }
}
