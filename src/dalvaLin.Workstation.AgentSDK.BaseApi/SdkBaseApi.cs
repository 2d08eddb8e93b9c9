/*
 * Wraps the shared base API class so that callers supply only the HTTP client factory, base URI
 * and tenant name.
 */
using System;
using System.Net.Http;
using FensaTra.SDK.Common.Base;

namespace dalvaLin.Workstation.SDKBaseApi
{
    public class SdkBaseApi : FensaTra.SDK.Common.Base.BaseApi
    {
        /// <summary>
        /// The caller's three arguments pass straight to the base constructor, and this class fixes
        /// the other two: 2 and a ten-second TimeSpan.
        /// </summary>
        public SdkBaseApi(IHttpClientFactory httpClientFactory, Uri baseUri, string tenantName) : base(httpClientFactory, baseUri, tenantName, 2, TimeSpan.FromSeconds(10))
        {
        }

    }
}
