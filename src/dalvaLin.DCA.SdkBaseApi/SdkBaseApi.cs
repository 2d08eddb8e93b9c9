/*
 * Passes the caller's HTTP client factory, base URI and tenant name on to BaseApi, adding fixed
 * settings.
 */
using System;
using System.Net.Http;
using FensaTra.SDK.Common.Base;

namespace dalvaLin.DCA.SdkBaseApi
{
    public class SdkBaseApi : BaseApi
    {
        /// <summary>
        /// Always passes 2 and a ten-second TimeSpan to BaseApi, so callers cannot change either
        /// value.
        /// </summary>
        public SdkBaseApi(IHttpClientFactory httpClientFactory, Uri baseUri, string tenantName) 
            : base(httpClientFactory, baseUri, tenantName, 2, TimeSpan.FromSeconds(10))
        {
        }
    }
}
