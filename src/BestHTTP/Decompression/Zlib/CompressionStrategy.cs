/*
 * Compression strategies with fixed values 0 to 2; Default is zero.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionStrategy
		{
			Default = 0,
			Filtered = 1,
			HuffmanOnly = 2
		}
}
