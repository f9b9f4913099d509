using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Popup
{
    /// <summary>
    /// Page extension.
    /// </summary>
    public static class PageExtension
    {
        /// <summary>
        /// Displays the popup.
        /// </summary>
        /// <returns>A task to set the Popup result.</returns>
        /// <param name="page">Page in which the popup will be showed.</param>
        /// <param name="popup">Popup view to be showed.</param>
        /// <param name="isCancelable">If set to <c>true</c> allows the popup to be closed manually.</param>
        public static Task<bool> DisplayPopup(this Page page, PopupView popup, bool isCancelable)
        {
            // Checked here so a null popup fails before any platform code runs.
            if (popup == null)
                throw new ArgumentNullException("popup");

            // Page is passed on unchecked.
            return CustomPopups.ShowPopup(page, popup, isCancelable);
        }
    }
}
