/*
 * Builds a rectangle at 0,0 sized to the whole screen in density-independent units, using the same
 * pixel-over-density division as DeviceService. PickerCustom passes it as the layout size for
 * popups.
 */
using Android.Content;
using MelvoTix.Xamarin.Base.Droid;
using Xamarin.Forms;
using Application = Android.App.Application;

namespace MelvoTix.Xamarin.Base
{
    internal static class DisplayHelper
    {
        public static Rectangle GetSize()
        {
            var width = (int)(Application.Context.Resources.DisplayMetrics.WidthPixels / Application.Context.Resources.DisplayMetrics.Density);
            var height = (int)(Application.Context.Resources.DisplayMetrics.HeightPixels / Application.Context.Resources.DisplayMetrics.Density);
            return new Rectangle(0, 0, width, height);
        }
    }
}
