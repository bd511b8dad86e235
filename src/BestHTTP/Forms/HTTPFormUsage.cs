namespace BestHTTP.Forms
{
    /// <summary>
    /// Determine the used form's content type based on the form's fields.
    /// </summary>
    public enum HTTPFormUsage
    {
        /// <summary>
        /// The plugin will search for unity's WWWForm in the parent's type hierarchy. If it found, it will choose an HTTPUnityForm instance, if not it will choose an URLEncoded form.
        /// </summary>
        Automatic,

        /// <summary>
        /// The "application/x-www-form-urlencoded" encoded form. Fields must be added by the AddField(string fieldName, string value) method.
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// The "multipart/form-data" encoded form. This form can contain binary data. Fields must be added by the AddField(string fieldName, string value), or by the AddBinaryData(string fieldName, byte[] content, string fileName = null, string mimeType = null) methods.
        /// </summary>
        Multipart,

        /// <summary>
        /// Unity's own form. Fields can be added by the AddField(), AddBinaryData(), AddBinaryData methods.
        /// </summary>
        Unity
    }
}
