/*
 * Internal stream wrapper kinds; values start at 1950, so zero matches none.
 */
namespace BestHTTP.Decompression.Zlib
{
    #region enum ZlibStreamFlavor

    internal enum ZlibStreamFlavor
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
    #endregion
}
