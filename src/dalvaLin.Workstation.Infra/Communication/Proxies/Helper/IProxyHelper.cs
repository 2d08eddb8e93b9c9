/*
 * Contract for building the outbound WebProxy, or an Exception on failure.
 */
using dalvaLin.Infra.Results;
using System.Net;

namespace dalvaLin.Workstation.Infra.Communication.Proxies.Helper
{ 
    public interface IProxyHelper
    {
        Result<Exception, WebProxy> ConfigureProxy();
    }
}
