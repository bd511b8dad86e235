using System.Collections.Generic;

namespace BestHTTP
{
    /// <summary>
    /// For header enumeration.
    /// </summary>
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
}
