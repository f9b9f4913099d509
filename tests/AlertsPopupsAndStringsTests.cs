/*
 * Tests the library's alerts, popups and localized strings on the shared App fixture. Alerts are
 * answered by subscribing to the page's alert message, as the platform does. Popups are checked
 * through the native Dialog that Dialog.Shown records as shown last. Strings are checked as a
 * culture name is sent through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using MelvoTix.Xamarin.Base.Managers;
using MelvoTix.Xamarin.Base.Popup;
using MelvoTix.Xamarin.Base.Shared.Supports;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Application = Xamarin.Forms.Application;

namespace Tests
{
    [Collection("App")]
    public class AlertsPopupsAndStringsTests
    {
        /// <summary>
        /// Plays the platform, which shows the main page and its alerts, and the person, who taps
        /// accept when the alert has it and tapAccept is set.
        /// </summary>
        static AlertArguments Answer(Action show, bool tapAccept)
        {
            AlertArguments shown = null;
            var subscriber = new object();
            // The page sends an alert through MessagingCenter at once only when it is on the
            // platform, so without this the subscription below would see nothing.
            Application.Current.MainPage.IsPlatformEnabled = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, alert) =>
            {
                shown = alert;
                // SetResult completes the alert's task, with true meaning accept; an alert with no
                // Accept button answers false, as a tap on its only button would.
                alert.SetResult(alert.Accept != null && tapAccept);
            });
            show();
            // Unsubscribing before returning keeps this handler from answering alerts in later
            // tests.
            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            return shown;
        }

        [Fact]
        public void AlertAnswersReachTheAction()
        {
            var answers = new List<object>();
            EventHandler action = (sender, e) => answers.Add(sender);

            var alert = Answer(() => AlertManager.Instance.ShowAlert("Delete?", "Notes", "Yes", "No", action), true);
            // ShowAlert takes the message before the title, so "Delete?" arrives as Message and
            // "Notes" as Title.
            Assert.Equal(("Notes", "Delete?", "Yes", "No"), (alert.Title, alert.Message, alert.Accept, alert.Cancel));
            Answer(() => AlertManager.Instance.ShowAlert("Delete?", "Notes", "Yes", "No", action), false);

            alert = Answer(() => AlertManager.Instance.ShowAlert("Saved", "Notes", "", action), true);
            Assert.Null(alert.Accept);
            // An empty button text leaves Accept null and makes Aceptar the single, cancel button.
            Assert.Equal("Aceptar", alert.Cancel);

            // The action's sender is the answer, in order: accept tapped (true), accept not tapped
            // (false), and the one-button alert with nothing to accept (false).
            Assert.Equal(new object[] { true, false, false }, answers);
        }

        [Fact]
        public async Task PopupShowsInANativeDialogUntilClosed()
        {
            var page = Application.Current.MainPage;
            var popup = new PopupView { Content = new Label { Text = "Hi" } };

            // The task completes when the popup closes; passing true makes the dialog cancelable.
            var result = page.DisplayPopup(popup, true);
            var dialog = Dialog.Shown;
            var native = (IVisualElementRenderer)dialog.ContentView;
            Assert.True(dialog.IsShowing && dialog.Cancelable);
            Assert.Same(page, popup.Parent);
            Assert.Same(popup, native.Element);
            // The 1080 x 1920 pixel screen at density 3 gives 360 x 640, both for the native
            // view's layout parameters and for the popup's bounds.
            Assert.Equal((360, 640), (native.View.LayoutParameters.Width, native.View.LayoutParameters.Height));
            Assert.Equal(new Rectangle(0, 0, 360, 640), popup.Bounds);
            var window = dialog.Window;
            Assert.Equal((ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent), (window.Attributes.Width, window.Attributes.Height));
            Assert.Equal(WindowManagerFlags.ForceNotFullscreen, window.Attributes.Flags);
            Assert.Equal(Android.Graphics.Color.Transparent.Argb, ((ColorDrawable)window.Background).Color.Argb);
            Assert.Equal(SoftInput.AdjustPan, window.SoftInputMode);
            // Still pending while the popup is open.
            Assert.False(result.IsCompleted);

            popup.Close();
            Assert.False(dialog.IsShowing);
            Assert.Null(popup.Parent);
            // Closing the popup removes it from the page and completes the task with true.
            Assert.True(await result);

            var shownByItself = new PopupView();
            // Show, without a page, parents the popup to the main page and opens a new dialog that
            // is not cancelable.
            shownByItself.Show();
            Assert.NotSame(dialog, Dialog.Shown);
            Assert.False(Dialog.Shown.Cancelable);
            Assert.Same(page, shownByItself.Parent);
            shownByItself.Close();
            Assert.False(Dialog.Shown.IsShowing);

            // The person closes a cancelable popup with the back key.
            var cancelled = page.DisplayPopup(new PopupView(), true);
            // Cancel raises CancelEvent and then dismisses, which completes the task at once with
            // true.
            Dialog.Shown.Cancel();
            Assert.True(cancelled.IsCompleted && await cancelled);

            var last = Dialog.Shown;
            Action showNothing = () => page.DisplayPopup(null, true);
            // A null popup throws before any dialog is made, so Dialog.Shown does not change.
            Assert.Throws<ArgumentNullException>(showNothing);
            Assert.Same(last, Dialog.Shown);
        }

        [Fact]
        public void StringsFollowTheCultureMessage()
        {
            // The strings start in Spanish, read from the Tests.Strings resources of this
            // assembly.
            var strings = new LocalizedResources(new ResourceManager("Tests.Strings", typeof(AlertsPopupsAndStringsTests).Assembly), new CultureInfo("es"));
            var changed = new List<string>();
            strings.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            Assert.Equal("Adiós", strings["Farewell"]);

            // Sending a culture name under SubscribeName switches the strings to that culture.
            MessagingCenter.Send<object, string>(this, LocalizedResources.SubscribeName, "en");

            Assert.Equal("Goodbye", strings["Farewell"]);
            // The change raises a single PropertyChanged, for Item, the indexer's name, so a
            // binding to any key reads its new text.
            Assert.Equal(new[] { "Item" }, changed);
        }
    }
}
