/*
 * Turns a Xamarin.Forms view into a native Android view. It creates the view's renderer with the
 * current activity, gives it the requested size as layout parameters, and lays out both the Forms
 * view and the native view.
 */
using Android.Content;
using Android.Views;
using MelvoTix.Xamarin.Base.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Popup
{
    internal static class FormsViewHelper
    {
        public static Android.Views.View ConvertFormsToNative(Xamarin.Forms.View view, Rectangle size)
        {
            var vRenderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(view, Config.Context);
            var viewGroup = vRenderer.View;

            vRenderer.Tracker.UpdateLayout();

            var layoutParams = new ViewGroup.LayoutParams((int)size.Width, (int)size.Height);
            viewGroup.LayoutParameters = layoutParams;

            // The Forms view is laid out to the full rectangle passed in.
            view.Layout(size);

            // The native bounds come from the view's WidthRequest and HeightRequest, while the
            // Forms layout above used size.
            viewGroup.Layout(0, 0, (int)view.WidthRequest, (int)view.HeightRequest);

            return viewGroup;
        }
    }
}
