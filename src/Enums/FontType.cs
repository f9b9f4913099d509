/*
 * Lists font styles, with None as the default zero value.
 */
namespace MelvoTix.Xamarin.Base.Enums
{
    public enum FontType
    {
        None,
        Regular,
        Medium,
        Bold,
        BoldCondensed,
        Light,
        Italic
    }
}
