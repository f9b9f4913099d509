/*
 * Wraps ActivityIndicator with two bindable properties whose change callbacks copy each new value
 * onto the indicator's own members: IsLoading into IsRunning, PointColor into Color.
 */
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Controls
{
    /// <summary>
    /// The spinner that DataLayout overlays: IsLoading runs or stops it and PointColor colours it.
    /// </summary>
    public class LoadingControl : ActivityIndicator
    {
        public static readonly BindableProperty IsLoadingProperty =
            BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(LoadingControl), false, propertyChanged: IsLoadingPropertyChanged);

        /// <summary>
        /// With Color.Default as the default, the change callback runs only once a different colour
        /// is set, so until then the indicator keeps its own Color.
        /// </summary>
        public static readonly BindableProperty PointColorProperty =
            BindableProperty.Create(nameof(PointColor), typeof(Color), typeof(LoadingControl), Color.Default, propertyChanged: PointColorPropertyChanged);

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public Color PointColor
        {
            get => (Color)GetValue(PointColorProperty);
            set => SetValue(PointColorProperty, value);
        }

        /// <summary>
        /// The cast assumes the property is only set on a LoadingControl, which holds because the
        /// property is registered for that type.
        /// </summary>
        static void IsLoadingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((LoadingControl)bindable).IsRunning = (bool)newValue;
        }

        static void PointColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((LoadingControl)bindable).Color = (Color)newValue;
        }
    }
}
