using System;

namespace MelvoTix.Xamarin.Base.Base
{
    /// <summary>
    /// One shared instance per T, created on first use through T's private constructor.
    /// </summary>
    public abstract class BaseSingleton<T> where T : class
    {
        static readonly Lazy<T> instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        public static T Instance => instance.Value;
    }
}
