/*
 * Sync states with fixed values 0 to 3; None is default.
 */
namespace MelvoTix.Xamarin.Base.Enums
{
    public enum SynchronizedState
    {
        None = 0,
        Sending = 1,
        NotSynchronized = 2,
        Synchronized = 3
    }
}
