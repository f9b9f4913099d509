namespace MelvoTix.Xamarin.Base.Base
{
    /// <summary>
    /// Arguments a page hands to its view model's Load and Refresh.
    /// </summary>
    public class BasePageArgs
    {
    }
}
