namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// An enum to specify the direction of transcoding - whether to compress or decompress.  
    /// </summary>
    public enum CompressionMode {
            /// <summary>
            /// Used to specify that the codec should compress the input data.
            /// </summary>
            Compress,
            /// <summary>
            /// A constant used to specify that the codec should decompress the input data.
            /// </summary>
            Decompress }
}
