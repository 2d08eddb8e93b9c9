/*
 * Holds the SDK's connection settings, filled through chained setters that each assign one value
 * and return the same instance. Validate then reports the first of AgentToken, DeviceType and
 * TenantName that is null or empty.
 */
using System.Net;
using DDDCodeError = dalvaLin.DCA.Domain.Exceptions.Codes.Error;
using DCASDKException = dalvaLin.Sdk.DataCollector.Exceptions.Specifics;
using dalvaLin.Infra.Results;

namespace dalvaLin.Sdk.DataCollector.Domain;

public class Settings
{
    public string AgentToken { get; private set; } = string.Empty;
    public string TenantName { get; private set; } = string.Empty;
    public string DeviceType { get; private set; } = string.Empty;
    public string OrganizationId { get; private set; } = string.Empty;
    public string ApiAddress { get; private set; } = string.Empty;
    /// <summary>
    /// Unlike the string properties, which start empty, this stays null when SetProxy is never
    /// called.
    /// </summary>
    public IWebProxy WebProxy { get; private set; }

    public Settings SetApiAddress(string apiAddress)
    {
        this.ApiAddress = apiAddress;
        return this;
    }

    public Settings SetOrganizationId(string organizationId)
    {
        this.OrganizationId = organizationId;
        return this;
    }

    public Settings SetDeviceType(string deviceType)
    {
        this.DeviceType = deviceType;
        return this;
    }

    public Settings SetTenantName(string tenantName)
    {
        this.TenantName = tenantName;
        return this;
    }

    public Settings SetAgentToken(string agentToken)
    {
        this.AgentToken = agentToken;
        return this;
    }
    
    public Settings SetProxy(IWebProxy webProxy)
    {
        this.WebProxy = webProxy;
        return this;
    }

    /// <summary>
    /// Only three of the five strings are checked, so ApiAddress and OrganizationId may stay empty.
    /// </summary>
    internal Result<Exception, Unit> Validate()
    {
        var propertyName = new[]
            {
                (AgentToken, nameof(AgentToken)),
                (DeviceType, nameof(DeviceType)),
                (TenantName, nameof(TenantName))
            }
            .Where(property => string.IsNullOrEmpty(property.Item1))
            .Select(property => property.Item2)
            .FirstOrDefault();
        // With nothing empty, propertyName is null and the result is success. If AgentToken is set
        // but DeviceType and TenantName are empty, the error names DeviceType.
        return propertyName switch
        {
            null => Unit.Successful,
            _ => new ArgumentException("Cannot be a null or empty value", propertyName)
        };
    }
}
