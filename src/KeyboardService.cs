using System;
using System.Threading.Tasks;
using Android.Views;
using Android.Views.InputMethods;
using MelvoTix.Xamarin.Base.Droid;
using MelvoTix.Xamarin.Base.Interfaces;
using EventHandler = System.EventHandler;

[assembly: Xamarin.Forms.Dependency(typeof(MelvoTix.Xamarin.Base.KeyboardService))]

namespace MelvoTix.Xamarin.Base
{
    /// <summary>
    /// Listens to layout changes of the current activity's window and raises KeyboardToggleAction
    /// with true when the keyboard opens and false on a layout pass while it is hidden.
    /// </summary>
    internal class KeyboardService : Java.Lang.Object,IKeyboardService, global::Android.Views.ViewTreeObserver.IOnGlobalLayoutListener
    {
        /// <summary>
        /// Set by GetInputMethodManager. Until it is set, IsCurrentlyShown always returns false.
        /// </summary>
        private InputMethodManager inputMethodManager;
        /// <summary>
        /// Remembers the last state so that only a change from hidden to shown raises true.
        /// </summary>
        private bool wasShown;

        public event EventHandler KeyboardToggleAction;

        public KeyboardService()
        {
            
        }
        /// <summary>
        /// async void, so a fault in this method cannot reach the caller.
        /// </summary>
        public async void OnGlobalLayout()
        {
            // Each branch awaits IsCurrentlyShown again, so every test waits another 150 ms and
            // can see a different state.
            if (await IsCurrentlyShown() && !wasShown)
            {
                // The bool is passed as the event's sender argument. Handlers read the state from
                // sender, not from the EventArgs.
                KeyboardToggleAction?.Invoke(true, EventArgs.Empty);
                wasShown = true;
            }
            else if (!await IsCurrentlyShown())
            {
                KeyboardToggleAction?.Invoke(false, EventArgs.Empty);
                wasShown = false;
            }
        }
        private async Task<bool> IsCurrentlyShown()
        {
            try
            {
                // Waits so the keyboard state settles after the layout pass before it is read.
                await Task.Delay(150);
                if (inputMethodManager != null)
                    return inputMethodManager.IsAcceptingText;
            }
            catch
            {
            }

            return false;
        }
        private void GetInputMethodManager()
        {
            // Gets a fresh manager when there is none yet or when its Java handle has been
            // released.
            if (inputMethodManager == null || inputMethodManager.Handle == IntPtr.Zero)
            {
                inputMethodManager = (InputMethodManager)Config.Context.GetSystemService(global::Android.Content.Context.InputMethodService);
            }
            else
            {
                inputMethodManager = InputMethodManager.FromContext(Config.Context);
            }
        }
        /// <summary>
        /// Removes the handler and detaches from the current window. This should match the window
        /// the listener was added to.
        /// </summary>
        public void ClearKeyboardToggleAction()
        {
            KeyboardToggleAction = null;
            Config.Context.Window.DecorView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
        }

        /// <summary>
        /// Replaces any earlier handler instead of adding to it, and registers this object as the
        /// layout listener once, however often it is called.
        /// </summary>
        public void SetKeyboardToggleAction(EventHandler keyboardToggleAction)
        {
            KeyboardToggleAction = keyboardToggleAction;
            Config.Context.Window.DecorView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
            Config.Context.Window.DecorView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            GetInputMethodManager();
        }
    }
}
