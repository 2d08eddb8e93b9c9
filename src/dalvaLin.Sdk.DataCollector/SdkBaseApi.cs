/*
 * Passes the factory, base URI and tenant name through to BaseApi, with fixed arguments 2 and a
 * ten-second timeout.
 */
using System.Net.Http;
using FensaTra.SDK.Common.Base;

namespace dalvaLin.Sdk.DataCollector
{
    public class SdkBaseApi: BaseApi
    {
        public SdkBaseApi(IHttpClientFactory httpClientFactory, Uri baseUri, string tenantName) : base(httpClientFactory, baseUri, tenantName, 2, TimeSpan.FromSeconds(10))
        {
        }
    }
}
