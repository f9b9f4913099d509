/*
 * Checks the shared Xamarin.Forms controls through their child views: the data layout that
 * switches between a loader, a message label and the caller's content, the label whose font type
 * picks an application style, and the icon button whose inner view depends on the runtime
 * platform. Each test builds a control directly, takes its children by position and asserts on
 * them, so the tests depend on the order in which the controls add those children. Two tests
 * replace shared state, Application.Current.Resources and the runtime platform. Tests in one xUnit
 * collection do not run in parallel, so these changes do not overlap.
 */
using MelvoTix.Xamarin.Base.Controls;
using MelvoTix.Xamarin.Base.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests
{
    [Collection("App")]
    public class ControlsTests
    {
        [Fact]
        public void DataLayoutShowsTheLoaderThenTheLabelOrTheContent()
        {
            var content = new Label();
            var layout = new DataLayout { Content = content };
            // Casting to ContentView reaches a different Content from the one set above: the inner
            // view is an AbsoluteLayout holding the loader first and the message label second.
            var children = ((AbsoluteLayout)((ContentView)layout).Content).Children;
            var loader = (LoadingControl)children[0];
            var label = (LabelControl)children[1];

            // While loading, only the running loader shows, whatever the data state.
            layout.IsLoading = true;
            Assert.True(loader.IsVisible && loader.IsRunning);
            Assert.False(label.IsVisible || content.IsVisible);

            // Loading done with no data shows only the label, and the loader also stops running.
            layout.IsLoading = false;
            Assert.False(loader.IsVisible || loader.IsRunning || content.IsVisible);
            Assert.True(label.IsVisible);

            // Setting HasData during loading keeps the content hidden; it appears only once
            // IsLoading goes false.
            layout.IsLoading = true;
            layout.HasData = true;
            Assert.False(content.IsVisible);
            layout.IsLoading = false;
            Assert.True(content.IsVisible);
            Assert.False(label.IsVisible || loader.IsVisible);

            // Swapping the content removes the old view from the inner children, and the new view
            // is shown at once because the state already says loaded with data.
            var replacement = new Label();
            layout.Content = replacement;
            Assert.DoesNotContain(content, children);
            Assert.True(replacement.IsVisible);

            // As when a binding sets the state before the content.
            var bound = new DataLayout { IsLoading = true, HasData = true };
            bound.IsLoading = false;
            // The content arrives after both flags are set, so the layout has to apply the current
            // state when content is assigned, not only when a flag changes.
            bound.Content = content;
            Assert.True(content.IsVisible);
        }

        /// <summary>
        /// Installs a new dictionary as the application resources, with an empty Label style under
        /// each given key, and returns it so tests can compare styles by reference.
        /// </summary>
        static ResourceDictionary AppStyles(params string[] names)
        {
            var styles = new ResourceDictionary();
            foreach (var name in names)
                styles.Add(name, new Style(typeof(Label)));
            return Application.Current.Resources = styles;
        }

        [Fact]
        public void DataLayoutPassesTextAndColoursOn()
        {
            var styles = AppStyles("Bold");
            var layout = new DataLayout
            {
                Text = "Nothing yet",
                TextColor = Color.Red,
                FontType = FontType.Bold,
                TextSize = 18,
                LoaderColor = Color.Blue
            };
            var children = ((AbsoluteLayout)((ContentView)layout).Content).Children;
            var loader = (LoadingControl)children[0];
            var label = (LabelControl)children[1];

            Assert.Equal("Nothing yet", label.Text);
            Assert.Equal(Color.Red, label.TextColor);
            // The Bold font type resolves to the application style stored under the key "Bold".
            Assert.Same(styles["Bold"], label.Style);
            Assert.Equal(18, label.FontSize);
            // The single LoaderColor value is passed to both colour properties of the loader.
            Assert.Equal(Color.Blue, loader.PointColor);
            Assert.Equal(Color.Blue, loader.Color);
        }

        [Fact]
        public void LabelControlTakesTheAppStyleOfItsFontType()
        {
            var styles = AppStyles("Regular", "Medium", "Bold", "BoldCondensed", "Light");
            var label = new LabelControl();
            foreach (var name in new[] { "Regular", "Medium", "Bold", "BoldCondensed", "Light" })
            {
                // The style keys are the enum member names, so parsing each key gives the font
                // type that should select it.
                label.FontType = (FontType)System.Enum.Parse(typeof(FontType), name);
                Assert.Same(styles[name], label.Style);
            }

            // While no "Italic" style exists, Italic falls back to the "Light" style.
            label.FontType = FontType.Italic;
            Assert.Same(styles["Light"], label.Style);
            styles.Add("Italic", new Style(typeof(Label)));
            // Setting Italic again right away would not be a change, so the value is moved to
            // Regular first so that the style is looked up again now that "Italic" exists.
            label.FontType = FontType.Regular;
            label.FontType = FontType.Italic;
            Assert.Same(styles["Italic"], label.Style);
        }

        [Fact]
        public void IconButtonOnAndroidIsATappableImage()
        {
            // Under the default Android platform the control wraps an Image that takes the icon
            // file and size.
            var control = new IconButtonControl { Icon = "icon.png", IconWidth = 24, IconHeight = 32 };
            var clicks = 0;
            control.OnClick += (sender, e) => clicks++;
            var image = (Image)control.Children[0];
            Assert.Equal("icon.png", ((FileImageSource)image.Source).File);
            Assert.Equal(24, image.WidthRequest);
            Assert.Equal(32, image.HeightRequest);

            ((TapGestureRecognizer)image.GestureRecognizers[0]).SendTapped(image);
            Assert.Equal(1, clicks);

            object ran = null;
            control.Command = new Command(parameter => ran = "run");
            // Setting Command must not add a second recognizer. The one tap runs the command and
            // also raises OnClick, which brings clicks to 2.
            var tap = (TapGestureRecognizer)Assert.Single(image.GestureRecognizers);
            tap.SendTapped(image);
            Assert.Equal("run", ran);
            Assert.Equal(2, clicks);
        }

        [Fact]
        public void IconButtonOnIosIsAButtonAndElsewhereNothing()
        {
            // The finally block puts Android back so that later tests see the default platform.
            var platform = (AndroidPlatformServices)Device.PlatformServices;
            try
            {
                platform.RuntimePlatform = Device.iOS;
                object ran = null;
                var control = new IconButtonControl { Icon = "icon.png", IconWidth = 24, IconHeight = 32, Command = new Command(() => ran = "run") };
                var clicks = 0;
                control.OnClick += (sender, e) => clicks++;
                var button = (Button)control.Children[0];
                Assert.Equal("icon.png", ((FileImageSource)button.ImageSource).File);
                Assert.Equal(24, button.WidthRequest);
                Assert.Equal(32, button.HeightRequest);
                button.SendClicked();
                Assert.Equal("run", ran);
                Assert.Equal(1, clicks);

                // On a platform other than Android or iOS the control adds no child at all.
                platform.RuntimePlatform = Device.UWP;
                var other = new IconButtonControl { Icon = "icon.png", IconWidth = 24, IconHeight = 32, Command = new Command(() => { }) };
                Assert.Empty(other.Children);
            }
            finally
            {
                platform.RuntimePlatform = Device.Android;
            }
        }
    }
}
