/*
 * Contract for building a WebProxy from proxy or gateway settings. Each method returns either the
 * proxy or the exception explaining why it could not be built.
 */
using System;
using System.Net;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Application.Features.Proxy
{
    public interface IWebProxyService
    {
        Result<Exception, WebProxy> GetProxy(ProxySettings proxySettings);
        Result<Exception, WebProxy> GetGateway(GatewaySettings gatewaySettings);
    }
}
