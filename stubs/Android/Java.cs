// Stand-in for Mono.Android's Java.Lang.Object and the small Android types that only carry a value:
// Android.OS.Bundle, Android.Runtime.GeneratedEnumAttribute, Android.Graphics.Color and
// Android.Graphics.Drawables. Not the real Android API.
using System;
using System.Threading;

namespace Java.Lang
{
    /// <summary>
    /// Base of every Android object; Handle stands for the Java peer and is never zero here.
    /// </summary>
    public class Object
    {
        static long lastHandle;

        public IntPtr Handle { get; } = new IntPtr(Interlocked.Increment(ref lastHandle));
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            Argb = argb;
        }

        public int Argb { get; }

        public static Color Transparent => new Color(0);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}
