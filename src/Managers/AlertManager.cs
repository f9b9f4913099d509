using MelvoTix.Xamarin.Base.Base;
using System;
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Managers
{
    public class AlertManager : BaseSingleton<AlertManager>
    {
        private AlertManager(){}

        /// <summary>
        /// Show alert Dialog.
        /// </summary>
        /// <param name="message">Message of the acknowlodgemnet.</param>
        /// <param name="title">Title of the Alert.</param>
        /// <param name="accept">Text to be shown in Confirmation button.</param>
        /// <param name="cancel">Text to be shown in cancel button.</param>
        /// <param name="action">Custom method to set the Result.</param>
        public void ShowAlert(string message, string title, string accept, string cancel, EventHandler action = null)
        {
			// Runs on the main thread, so this method returns before the user answers.
			Device.BeginInvokeOnMainThread(async () =>
			{
				bool result = false;
				// A null or empty cancel text shows a single-button alert, whose result stays
				// false.
				if (cancel?.Equals(String.Empty)??true)
				{
					// A null or empty accept text falls back to "Aceptar".
					await Application.Current.MainPage.DisplayAlert(title, message, accept?.Equals(String.Empty)??true ? "Aceptar" : accept);
				}
				else
				{
					result = await Application.Current.MainPage.DisplayAlert(title, message, accept?.Equals(String.Empty)??true ? "Aceptar" : accept, cancel);
				}
				// The bool result is passed as the sender, not in the event args; handlers must
				// cast sender to read it.
				action?.Invoke(result, EventArgs.Empty);
			});
		}
		/// <summary>
        /// Show alert Dialog.
        /// </summary>
        /// <param name="message">Message of the acknowlodgemnet.</param>
        /// <param name="title">Title of the Alert.</param>
        /// <param name="accept">Text to be shown in Confirmation button.</param>
        /// <param name="action">Custom method to set the Result.</param>
        public void ShowAlert(string message, string title, string accept, EventHandler action = null)
        {
            ShowAlert(message, title, accept, null, action);
        }
    }
}
