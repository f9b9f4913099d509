/*
 * Contract for page view models: a page title, load and refresh with optional page arguments, and
 * resume, notification and back hooks.
 */
using MelvoTix.Xamarin.Base.Base;
using MelvoTix.Xamarin.Base.Enums;

namespace MelvoTix.Xamarin.Base.Interfaces
{
    public interface IViewModel
    {
        string TitlePage { get; set; }
        void Load(BasePageArgs args = null);
        void Refresh(BasePageArgs args = null);
        void OnResume();
        void OnNotificationReceived();
        void OnBackAction();
    }
}
