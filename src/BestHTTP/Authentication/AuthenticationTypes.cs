namespace BestHTTP.Authentication
{
    /// <summary>
    /// Known/Supported authentication types.
    /// </summary>
    public enum AuthenticationTypes
    {
        /// <summary>
        /// Lowest level of authentication.
        /// </summary>
        Unknown,

        /// <summary>
        /// Low level authentication.
        /// </summary>
        Basic,
        
        /// <summary>
        /// Extended authentication with hash functions.
        /// </summary>
        Digest
    }
}
