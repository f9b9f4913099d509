// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): the renderer that
// stands for a Forms element as a native view. Nothing is drawn.
using global::Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public class Platform
    {
        /// <summary>
        /// Makes the native view for the element; the element is then on the platform.
        /// </summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            element.IsPlatformEnabled = true;
            return new VisualElementRenderer(element, context);
        }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        global::Android.Views.View View { get; }
        VisualElementTracker Tracker { get; }
    }

    /// <summary>
    /// The native view standing for one element.
    /// </summary>
    public class VisualElementRenderer : global::Android.Views.ViewGroup, IVisualElementRenderer
    {
        public VisualElementRenderer(VisualElement element, Context context)
        {
            Element = element;
            Tracker = new VisualElementTracker(this, context);
        }

        public VisualElement Element { get; }
        public global::Android.Views.View View => this;
        public VisualElementTracker Tracker { get; }
    }

    public class VisualElementTracker
    {
        readonly IVisualElementRenderer renderer;
        readonly Context context;

        public VisualElementTracker(IVisualElementRenderer renderer, Context context)
        {
            this.renderer = renderer;
            this.context = context;
        }

        /// <summary>
        /// Places the native view at the element's bounds, in pixels.
        /// </summary>
        public void UpdateLayout()
        {
            var density = context.Resources.DisplayMetrics.Density;
            var bounds = renderer.Element.Bounds;
            renderer.View.Layout((int)(bounds.X * density), (int)(bounds.Y * density), (int)(bounds.Right * density), (int)(bounds.Bottom * density));
        }
    }
}
