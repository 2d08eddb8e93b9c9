/*
 * Holds configuration values as public fields, with gateway and proxy sub-settings, and formats
 * them into a one-line summary string.
 */
using dalvaLin.DCA.Domain.Features.Proxy;

namespace dalvaLin.DCA.Domain.Features.Appsettings
{
    public class Appsettings
    {
        public string FolderLocation;
        public bool IsEnabled;
        public string ApiAddress;
        public string Tenant;
        public string OrganizationId;
        public GatewaySettings Gateway;
        public ProxySettings Proxy;

        /// <summary>
        /// Creates both sub-settings objects, so Gateway and Proxy are non-null after construction
        /// unless reassigned.
        /// </summary>
        public Appsettings()
        {
            Gateway = new GatewaySettings();
            Proxy = new ProxySettings();
        }

        public override string ToString()
        {
            return $"Api address: {ApiAddress} - Tenant: {Tenant} - OrgId: {OrganizationId} - Gateway settings: {Gateway} - Proxy settings: {Proxy}";
        }
    }
}
