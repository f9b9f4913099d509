/*
 * Pairs a popup view with the completion source whose task the DisplayPopup caller awaits.
 */
using System.Threading.Tasks;

namespace MelvoTix.Xamarin.Base.Popup
{
    public class PopupArguments
    {
        public TaskCompletionSource<bool> Result { get; }
        public PopupView Popup { get; }

        public PopupArguments(PopupView popup)
        {
            Popup = popup;
            this.Result = new TaskCompletionSource<bool>();
        }

        public void SetResult(bool result)
        {
            // TrySetResult lets only the first result complete the task, and later calls return
            // false instead of throwing.
            this.Result.TrySetResult(result);
        }
    }
}
