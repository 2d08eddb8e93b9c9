/*
 * Derives a client class from BaseApi, adding no members and passing the constructor's arguments
 * straight to the base constructor.
 */
using System;
using System.Net.Http;
using FensaTra.SDK.Common.Base;

namespace dalvaLin.DCA.SdkBaseApi
{
    public class SdkBaseApi : BaseApi
    {
        /// <summary>
        /// The factory, base URI and tenant name reach BaseApi unchanged and unchecked.
        /// </summary>
        public SdkBaseApi(IHttpClientFactory httpClientFactory, Uri baseUri, string tenantName)
        : base(httpClientFactory, baseUri, tenantName)
        {
        }
    }
}
