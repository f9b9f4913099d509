/*
 * Shows a Xamarin.Forms popup view inside a native Android dialog. PickerCustom makes the page the
 * popup's parent and hands the arguments to a PopupDialogContainer. The container converts the
 * popup to a native view sized to the screen and shows it in a full-window transparent dialog. It
 * closes on the popup's CloseRequest or the dialog's cancel; closing dismisses the dialog,
 * unsubscribes from the popup and sets the result to true.
 */
using Android.App;
using Popup;
using MelvoTix.Xamarin.Base.Droid;
using MelvoTix.Xamarin.Base.Popup;
using Xamarin.Forms;

[assembly: Dependency(typeof(MelvoTix.Xamarin.Base.PickerCustom))]

namespace MelvoTix.Xamarin.Base
{
    public class PickerCustom : ICustomPickerActions
    {
        public void Show(Page page,PopupArguments args,bool isCancelable)
        {
            args.Popup.Parent = page;
            
            var container = new PopupDialogContainer(args);
            container.Show(isCancelable);
        }
    }

    internal class PopupDialogContainer
    {
        private readonly PopupArguments _popupArguments;
        private readonly PopupView _popup;
        private readonly Dialog _dialog;

        public PopupDialogContainer(PopupArguments popupArguments)
        {
            _popupArguments = popupArguments;
            _popup = popupArguments.Popup;

            _dialog = new Dialog(Config.Context);
            // Without a title bar, only the popup content shows in the dialog.
            _dialog.RequestWindowFeature((int)global::Android.Views.WindowFeatures.NoTitle);

            _popup.CloseRequest+= OnCloseRequest;
            // The back key or a touch outside a cancelable dialog closes the popup the same way.
            _dialog.CancelEvent+= OnCloseRequest;
        }

        public void Show(bool isCancelable)
        {
            // The popup is laid out at the full screen size that DisplayHelper gives.
            var view = FormsViewHelper.ConvertFormsToNative(_popup, DisplayHelper.GetSize());
            _dialog.SetContentView(view);
            
            var matchparent = global::Android.Views.ViewGroup.LayoutParams.MatchParent;
            var layoutParams = new Android.Views.WindowManagerLayoutParams();
            layoutParams.CopyFrom(_dialog.Window.Attributes);
            layoutParams.Width = matchparent;
            layoutParams.Height = matchparent;
            // Assigning Flags replaces every flag copied from the existing attributes with
            // ForceNotFullscreen alone.
            layoutParams.Flags = Android.Views.WindowManagerFlags.ForceNotFullscreen;

            // The transparent window background leaves only the popup view's own drawing visible.
            _dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
            // AdjustPan pans the window instead of resizing it when the keyboard opens.
            _dialog.Window.SetSoftInputMode(Android.Views.SoftInput.AdjustPan);
            _dialog.Window.Attributes = layoutParams;
            // With false, the back key and outside touches do not cancel, so only the popup's
            // CloseRequest can close the dialog.
            _dialog.SetCancelable(isCancelable);
            _dialog.Show();
        }

        /// <summary>
        /// Completes the popup's result with true, also when the person cancels the dialog.
        /// </summary>
        public void Close()
        {
            _dialog.Dismiss();

            // After this, a later CloseRequest from the same popup view no longer reaches this
            // container.
            _popup.CloseRequest-= OnCloseRequest;
            _popupArguments.SetResult(true);
        }

        void OnCloseRequest(object sender, System.EventArgs e)
        {
            Close();
        }

 
    }
}
