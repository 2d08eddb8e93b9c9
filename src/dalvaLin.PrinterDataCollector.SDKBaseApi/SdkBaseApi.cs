using System;
using System.Net.Http;
using FensaTra.SDK.Common.Base;

namespace dalvaLin.PrinterDataCollector.SDKBaseApi
{
    /////////////////////////////////////////////////////////////////////////////
    // The base API implementation.
    /////////////////////////////////////////////////////////////////////////////
    public class SdkBaseApi : BaseApi
    {
        /// <summary>
        /// Adds no behaviour of its own; it fixes the base client's extra arguments to 2 and a
        /// ten-second TimeSpan (10000 ms), so every instance shares those settings and callers
        /// cannot change them through this constructor.
        /// </summary>
        public SdkBaseApi(
            // The HTTP client factory.
            IHttpClientFactory httpClientFactory,
            // The base URI.
            Uri baseUri,
            // The tenant name.
            string tenantName) : base(
                // Pass the HTTP client factory to the base class.
                httpClientFactory,
                // Pass the base URI to the base class.
                baseUri,
                // Pass the tenant name to the base class.
                tenantName,
                2,
                TimeSpan.FromMilliseconds(10000)
                )
        {
            // Remain empty; just call the base class.
        }
    }
}
