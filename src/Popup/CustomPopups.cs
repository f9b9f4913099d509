/*
 * Shows a popup through the platform ICustomPickerActions service and returns a task that
 * completes once a result is set on the PopupArguments handed to that service.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Popup
{
    public static class CustomPopups
    {
        public static Task<bool> ShowPopup(Page page, PopupView popup, bool isCancelable)
        {
            var arguments = new PopupArguments(popup);

            DependencyService.Get<ICustomPickerActions>().Show(page, arguments, isCancelable);
            return arguments.Result.Task;
        }
    }
}
