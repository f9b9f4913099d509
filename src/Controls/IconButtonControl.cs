/*
 * Shows an image icon that behaves as a button, built differently per platform: a transparent
 * Button carrying the image on iOS, or an Image with a tap gesture recognizer on Android. Init
 * creates this single child in the constructor, using the property values at that moment. Later
 * changes to Icon, IconWidth, IconHeight and Command reach it through the change callbacks, which
 * address Children[0] and cast it to the type that platform created. On both platforms a click or
 * tap runs the bound Command and also raises OnClick through RaiseOnClick.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Controls
{
    public class IconButtonControl:StackLayout
    {
        public static BindableProperty IconProperty =
           BindableProperty.Create(nameof(Icon), typeof(string),typeof(IconButtonControl), string.Empty, BindingMode.TwoWay, propertyChanged:IconPropertyChanged);

        public static BindableProperty IconWidthProperty =
           BindableProperty.Create(nameof(IconWidth), typeof(double), typeof(IconButtonControl), 10.0, BindingMode.TwoWay, propertyChanged:IconWidthPropertyChanged);

        public static BindableProperty IconHeightProperty =
           BindableProperty.Create(nameof(IconHeight), typeof(double), typeof(IconButtonControl), 10.0, BindingMode.TwoWay, propertyChanged:IconHeightPropertyChanged);

        public static BindableProperty CommandProperty =
           BindableProperty.Create(nameof(Command),typeof(ICommand), typeof(IconButtonControl),null, BindingMode.TwoWay, propertyChanged:CommandPropertyChanged);

        public event EventHandler OnClick;
        
        public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty,value); }
        public double IconWidth { get => (double)GetValue(IconWidthProperty); set => SetValue(IconWidthProperty, value); }
        public double IconHeight { get => (double)GetValue(IconHeightProperty); set => SetValue(IconHeightProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        static void IconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (IconButtonControl)bindable;

            // Init adds no child on platforms other than iOS and Android, so for those platforms
            // this returns early.
            if (control.Children.Count == 0)
                return;

            // The cast below must match the child type Init created for the same platform.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    ((Button)control.Children[0]).Image = (FileImageSource)ImageSource.FromFile(newValue.ToString());
                    break;

                case Device.Android:
                    ((Image)control.Children[0]).Source = ImageSource.FromFile(newValue.ToString());
                    break;

                default:
                    break;
            }
        }

        static void IconWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (IconButtonControl)bindable;

            if (control.Children.Count == 0)
                return;

            // WidthRequest belongs to View, so this works for either child type without a platform
            // switch.
            control.Children[0].WidthRequest = (double)newValue;
        }

        static void IconHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (IconButtonControl)bindable;

            if (control.Children.Count == 0)
                return;

            control.Children[0].HeightRequest = (double)newValue;
        }

        static void CommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (IconButtonControl)bindable;

            if (control.Children.Count == 0)
                return;

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    ((Button)control.Children[0]).Command = (ICommand)newValue;
                    break;

                case Device.Android:
                    ((Image)control.Children[0]).GestureRecognizers.Clear();
                    var tapGestureRecognizer = new TapGestureRecognizer
                    {
                        Command = (ICommand)newValue
                    };
                    // The new recognizer needs its own subscription, because the handler attached
                    // in Init went away with the old recognizer.
                    tapGestureRecognizer.Tapped += control.RaiseOnClick;
                    ((Image)control.Children[0]).GestureRecognizers.Add(tapGestureRecognizer);
                    break;
            }
        }

        public IconButtonControl()
        {
            Init();
        }

        /// <summary>
        /// Subscribed by the child in place of OnClick itself, so handlers added after
        /// construction are raised too.
        /// </summary>
        void RaiseOnClick(object sender, EventArgs e)
        {
            OnClick?.Invoke(sender, e);
        }

        void Init()
        {

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    // At construction Icon is still string.Empty and Command is null. The actual
                    // file and command arrive later through IconPropertyChanged and
                    // CommandPropertyChanged.
                    var button = new Button
                    {
                        Image = (FileImageSource)ImageSource.FromFile(Icon),
                        HeightRequest = IconHeight,
                        WidthRequest = IconWidth,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        BackgroundColor = Color.Transparent,
                        Command = Command
                    };
                    // The Button runs its Command on click by itself, and this handler adds the
                    // OnClick notification on top of that.
                    button.Clicked += RaiseOnClick;
                    Children.Add(button);
                    break;
                case Device.Android:
                    var image = new Image
                    {
                        Source = ImageSource.FromFile(Icon),
                        HeightRequest = IconHeight,
                        WidthRequest = IconWidth,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                    };
                    // The recognizer runs Command on tap, and its Tapped event drives OnClick, the
                    // same pair of actions the iOS button gives.
                    var tapGestureRecognizer = new TapGestureRecognizer
                    {
                        Command = Command
                    };
                    tapGestureRecognizer.Tapped += RaiseOnClick;
                    image.GestureRecognizers.Add(tapGestureRecognizer);
                    Children.Add(image);

                    break;
            }
        }

    }
}
