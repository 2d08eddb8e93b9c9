/*
 * Wraps BaseApi as its own class, passing the HTTP client factory, base URI and tenant name
 * straight to its constructor.
 */
using System;
using System.Net.Http;
using FensaTra.SDK.Common.Base;

namespace dalvaLin.PrinterDataCollector.SDKBaseApi
{
    public class SdkBaseApi : BaseApi
    {
        public SdkBaseApi(IHttpClientFactory httpClientFactory, Uri baseUri, string tenantName)
            : base(httpClientFactory, baseUri, tenantName)
        {
        }
    }
}
