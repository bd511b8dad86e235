using System;

namespace BestHTTP.Statistics
{
    /// <summary>
    /// Bit flags enum. Describe which statistics we want to get from BestHTTP.Statistics.
    /// </summary>
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        /// <summary>
        /// Get only connection related informations. 
        /// </summary>
        Connections = 0x01,

        /// <summary>
        /// Get only cache related informations. 
        /// </summary>
        Cache = 0x02,

        /// <summary>
        /// Get only cookie related informations. 
        /// </summary>
        Cookies = 0x04,

        /// <summary>
        /// All flags set.
        /// </summary>
        All = 0xFF
    }
}
