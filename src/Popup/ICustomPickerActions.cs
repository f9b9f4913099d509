/*
 * Shows a picker popup on a page, with a cancelable flag.
 */
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Popup
{
    public interface ICustomPickerActions
    {
        void Show(Page page, PopupArguments args, bool isCancelable);
    }
}
