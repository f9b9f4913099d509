// Stand-in for Mono.Android's Android.Views and Android.Views.InputMethods: native views with their
// layout, a window with its attributes, the view tree observer that dispatches layout passes, and the
// input method manager. Whether the soft keyboard is open is set by whoever plays the device.
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }

        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
        }
    }

    public class ViewGroup : View
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public interface IOnGlobalLayoutListener
        {
            void OnGlobalLayout();
        }

        readonly List<IOnGlobalLayoutListener> listeners = new List<IOnGlobalLayoutListener>();

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
            listeners.Add(listener);
        }

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// A layout pass of the view tree: every listener is told of it.
        /// </summary>
        public void DispatchOnGlobalLayout()
        {
            foreach (var listener in listeners.ToArray())
                listener.OnGlobalLayout();
        }
    }

    public class Window : Java.Lang.Object
    {
        public View DecorView { get; } = new ViewGroup();

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public Drawable Background { get; private set; }

        public SoftInput SoftInputMode { get; private set; }

        public void SetBackgroundDrawable(Drawable drawable)
        {
            Background = drawable;
        }

        public void SetSoftInputMode(SoftInput mode)
        {
            SoftInputMode = mode;
        }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public WindowManagerFlags Flags { get; set; }

        public void CopyFrom(WindowManagerLayoutParams o)
        {
            Width = o.Width;
            Height = o.Height;
            Flags = o.Flags;
        }
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    [Flags]
    public enum WindowManagerFlags
    {
        ForceNotFullscreen = 0x800
    }

    [Flags]
    public enum SoftInput
    {
        AdjustPan = 0x20
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// True while the soft keyboard is open; set by whoever plays the device.
        /// </summary>
        public bool IsAcceptingText { get; set; }

        public static InputMethodManager FromContext(Android.Content.Context context)
        {
            return (InputMethodManager)context.GetSystemService(Android.Content.Context.InputMethodService);
        }
    }
}
