/*
 * Singleton facade that passes a keyboard toggle handler to the platform IKeyboardService,
 * resolved through the dependency service on each call. SetEvent replaces any earlier handler, and
 * ClearKeyboardToggleActions drops it and stops listening.
 */
using MelvoTix.Xamarin.Base.Base;
using MelvoTix.Xamarin.Base.Interfaces;
using Xamarin.Forms;
using EventHandler = System.EventHandler;

namespace MelvoTix.Xamarin.Base.Services
{
    public class KeyboardService:BaseSingleton<KeyboardService>
    {
        private KeyboardService() { }

        public void SetEvent(EventHandler keyboardToggleAction) { global::Xamarin.Forms.DependencyService.Get<IKeyboardService>().SetKeyboardToggleAction(keyboardToggleAction); }
        public void ClearKeyboardToggleActions() { global::Xamarin.Forms.DependencyService.Get<IKeyboardService>().ClearKeyboardToggleAction(); }
    }
}
