/*
 * The internal choice among store, fast and slow deflate; Store is zero.
 */
namespace BestHTTP.Decompression.Zlib
{
    #region enum DeflateFlavor

    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }
    #endregion
}
