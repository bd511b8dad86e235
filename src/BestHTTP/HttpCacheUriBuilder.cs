/*
 * A single-method contract that maps one Uri to another for caching.
 */
using System;

namespace BestHTTP
{
    using BestHTTP.PlatformSupport.TypeWrappers;

    namespace Caching
    {
        public interface HttpCacheUriBuilder
        {
            Uri BuildCacheUri(Uri uri);
        }
    }
}
