/*
 * Registers an Xamarin.Forms effect that turns off the automatic all-caps text of an Android
 * button. Shared code finds it as "Almenix.NoUppercaseEffect", built from the group name and
 * effect name below.
 */
using System;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ResolutionGroupName("Almenix")]
[assembly: Xamarin.Forms.ExportEffect(typeof(Almenix.Android.Effects.NoUppercaseEffect), nameof(Almenix.Android.Effects.NoUppercaseEffect))]

namespace Almenix.Android.Effects
{
    public class NoUppercaseEffect : Xamarin.Forms.Platform.Android.PlatformEffect
    {
        #region Overridden Methods

        protected override void OnAttached()
        {
            try
            {
                // The as cast yields null on a control that is not a Button. SetAllCaps then
                // throws, and the empty catch leaves the view unchanged.
                var button = Control as Button;
                button.SetAllCaps(false);
            }
            catch (Exception)
            {
            }
        }

        protected override void OnDetached()
        {
        }

        protected override void OnElementPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);
        }

        #endregion
    }
}
