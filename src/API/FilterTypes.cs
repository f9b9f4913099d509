/*
 * Holds the short operator codes, such as "eq" or "gte", as compile-time string constants for
 * naming filter comparisons.
 */
namespace MelvoTix.Xamarin.Base.API
{
    public static class FilterTypes
    {
        public const string Equal = "eq";
        public const string NotEquals = "neq";
        public const string GreaterThan = "gt";
        public const string LowerThan = "lt";
        public const string GreaterThanEquals = "gte";
        public const string LowerThanEquals = "lte";
        public const string Like = "like";
        public const string Between = "between";
    }
}
