namespace BestHTTP
{
    /// <summary>
    /// Supported HTTP methods.
    /// </summary>
    public enum HTTPMethods : byte
    {
        /// <summary>
        /// The GET method means retrieve whatever information (in the form of an entity) is identified by the Request-URI.
        /// </summary>
        Get,

        /// <summary>
        /// The HEAD method is identical to GET except that the server MUST NOT return a message-body in the response.
        /// </summary>
        Head,

        /// <summary>
        /// The POST method is used to request that the origin server accept the entity enclosed in the request as a new subordinate
        /// of the resource identified by the Request-URI in the Request-Line.
        /// </summary>
        Post,

        /// <summary>
        /// The PUT method is used to request that the enclosed entity be stored under the supplied Request-URI.
        /// </summary>
        Put,

        /// <summary>
        /// The DELETE method is used to request that the origin server delete the resource identified by the Request-URI.
        /// </summary>
        Delete,

        /// <summary>
        /// The PATCH method is used to apply partial modifications to a resource.
        /// </summary>
        Patch
    }
}
