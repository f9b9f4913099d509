/*
 * Content view that can show itself as a popup on the application's main page, and that closes by
 * detaching from its parent and raising CloseRequest.
 */
using System;
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Popup
{
    public class PopupView : ContentView
    {
        /// <summary>
        /// Starts with an empty delegate, so raising the event needs no null check when nothing has
        /// subscribed.
        /// </summary>
        public event EventHandler CloseRequest = delegate { };

        public PopupView()
        {
        }
        /// <summary>
        /// Close this instance.
        /// </summary>
        public void Close()
        {
            // Parent is cleared before CloseRequest fires, so handlers see the view already
            // detached.
            this.Parent = null;
            this.RaiseCloseRequest();
        }
        private void RaiseCloseRequest()
        {
            this.CloseRequest(this, EventArgs.Empty);
        }

        /// <summary>
        /// The popup's bool result is awaited here but not returned to the caller.
        /// </summary>
        public async void Show(bool isCancelable = false)
        { 
            await Application.Current.MainPage.DisplayPopup(this, isCancelable);
        }
    }
}
