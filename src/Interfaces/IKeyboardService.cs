/*
 * Sets or clears a handler for keyboard toggle events; internal only.
 */
using System;

namespace MelvoTix.Xamarin.Base.Interfaces
{
    internal interface IKeyboardService
    {
        void SetKeyboardToggleAction(EventHandler keyboardToggleAction);

        void ClearKeyboardToggleAction();
    }
}
