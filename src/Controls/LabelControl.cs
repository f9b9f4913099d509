/*
 * Label subclass that picks its Style from the application's resources by a FontType value.
 * Setting FontType runs the change callback, which maps each listed font type to the resource key
 * of the same name and assigns that Style to the label.
 */
using System;
using MelvoTix.Xamarin.Base.Enums;
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Controls
{
    public class LabelControl : Label
    {
        /// <summary>
        /// The default is FontType.None, which has no case in the callback, so a label that never
        /// sets FontType keeps whatever Style it was given.
        /// </summary>
        public static readonly BindableProperty FontTypeProperty =
            BindableProperty.Create(nameof(FontType), typeof(FontType), typeof(LabelControl), FontType.None, BindingMode.OneTime, propertyChanged: FontTypePropertyChanged);

        public FontType FontType
        {
            get => (FontType)GetValue(FontTypeProperty);
            set => SetValue(FontTypeProperty, value);
        }

        private static void FontTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A missing resource key, a resource that is not a Style, or a bindable that is not a
            // LabelControl throws inside this try and is ignored, so the label keeps its previous
            // Style.
            try
            {
                LabelControl label = bindable as LabelControl;
                switch ((FontType)newValue)
                {
                    case FontType.Regular:
                        // Assigning Style replaces the whole style, not only the font settings.
                        label.Style = (Style)Application.Current.Resources["Regular"];
                        break;
                    case FontType.Medium:
                        label.Style = (Style)Application.Current.Resources["Medium"];
                        break;
                    case FontType.Bold:
                        label.Style = (Style)Application.Current.Resources["Bold"];
                        break;
                    case FontType.BoldCondensed:
                        label.Style = (Style)Application.Current.Resources["BoldCondensed"];
                        break;
                    case FontType.Light:
                        label.Style = (Style)Application.Current.Resources["Light"];
                        break;
                    case FontType.Italic:
                        label.Style = (Style)Application.Current.Resources["Italic"];
                        break;

                }
            }catch(Exception)
            {

            }
        }
    }
}
