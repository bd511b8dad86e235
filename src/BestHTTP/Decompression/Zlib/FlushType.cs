namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// The flush is the action performed when the deflate compressor is finished with a portion of the data being compressed. Kind of a meta-signal.
    /// </summary>
    public enum FlushType
    {

        /// <summary>
        /// Empty type
        /// </summary>
        None = 0,

        /// <summary>
        /// The partial
        /// </summary>
        Partial,

        /// <summary>
        /// sync type
        /// </summary>
        Sync,

        /// <summary>
        /// full type
        /// </summary>
        Full,

        /// <summary>
        /// finish
        /// </summary>
        Finish,
    }
}
