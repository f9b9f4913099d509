namespace MelvoTix.Xamarin.Base.Enums
{
    /// <summary>
    /// Members take implicit values from zero in declaration order, so inserting or reordering
    /// members shifts the numbers of later ones. Ok is zero and thus the default, and Other covers
    /// outcomes not listed.
    /// </summary>
    public enum ResponseStatusEnum
    {
        /// <summary>
        /// The status when the response is successful
        /// </summary>
        Ok,
        /// <summary>
        /// Status when there is no internet
        /// </summary>
        NoInternet,
        /// <summary>
        /// The status when a server error has occurred
        /// </summary>
        ServerError,
        /// <summary>
        /// The status when the response occurs a nonexistent resource
        /// </summary>
        NotFound,
        /// <summary>
        /// The status when the user is not authorized
        /// </summary>
        Unauthorized,
        /// <summary>
        /// The status when the user does not have permission to access the resource
        /// </summary>
        Forbidden,
        /// <summary>
        /// The status when version conflict has occurred
        /// </summary>
        Conflict,
        /// <summary>
        /// The status when an unknown error has occurred
        /// </summary>
        Other
    }
}
