/*
 * Console driver for the app on AndroidHost's phone. It boots the host, applies the dark theme
 * when asked and launches MainActivity. It then loops, printing new phone log lines and the screen
 * with tappable entries numbered. Typing a number taps that entry, "back" goes back, and end of
 * input quits.
 */
using System;
using System.Linq;
using StandIn;
using SyleRix.Droid;
using Xamarin.Essentials;

namespace SyleRix.Example
{
    // Plays the phone; see README.md, Start.
    public static class Program
    {
        public static void Main(string[] args)
        {
            AndroidHost.Boot();
            if (args.Contains("dark"))
                Phone.Theme = AppTheme.Dark;
            AndroidHost.Launch<MainActivity>();

            var logged = 0;
            while (true)
            {
                // logged counts the entries already printed, so each round shows only new ones.
                foreach (var entry in Phone.Log.Skip(logged))
                    Console.WriteLine("phone: " + entry);
                logged = Phone.Log.Count;

                var screen = Screen.Read();
                var tappables = screen.Where(e => e.Tap != null).ToList();
                Console.WriteLine($"--- {Screen.TopPage.GetType().Name}, background {Screen.TopPage.BackgroundColor.ToHex()}{(AndroidHost.Alert != null ? ", alert" : "")} ---");
                foreach (var (text, tap) in screen)
                    Console.WriteLine(tap == null ? "    " + text : $"[{tappables.FindIndex(t => t.Tap == tap) + 1}] {text}");
                Console.Write("> ");

                var line = Console.ReadLine()?.Trim();
                if (line == null)
                    return;
                // Other input, such as 0 or a number above the count, just redraws the screen.
                if (line == "back")
                    Screen.Back();
                else if (int.TryParse(line, out var number) && number >= 1 && number <= tappables.Count)
                    tappables[number - 1].Tap();
            }
        }
    }
}
