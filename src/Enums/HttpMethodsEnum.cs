namespace MelvoTix.Xamarin.Base.Enums
{
    /// <summary>
    /// Values are numbered explicitly, so reordering members keeps each number; PUT, not GET, is
    /// zero and therefore the default.
    /// </summary>
    public enum HttpMethodsEnum
    {
        /// <summary>
        /// Método HTTP PUT
        /// </summary>
        PUT = 0,

        /// <summary>
        /// Método HTTP GET
        /// </summary>
        GET = 1,

        /// <summary>
        /// Método HTTP DELETE
        /// </summary>
        DELETE = 2,

        /// <summary>
        /// Método HTTP POST
        /// </summary>
        POST = 3,

        /// <summary>
        /// Método HTTP PATCH
        /// </summary>
        PATCH = 4
    }
}
