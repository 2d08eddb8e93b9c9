/*
 * Groups three string settings, ApiAddress, OrganizationId and SendReadingUrl, and the constructor
 * starts each as an empty string, so none is null on a new instance.
 */
using System.Diagnostics;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.PrinterNetwork;

[DebuggerDisplay($"{nameof(ApiAddress)}: {{{nameof(ApiAddress)}}}, {nameof(OrganizationId)}: {{{nameof(OrganizationId)}}}, {nameof(SendReadingUrl)}: {{{nameof(SendReadingUrl)}}}")]
public class PrinterAgentSdkSettings
{
    public string ApiAddress { get; set; }
    public string OrganizationId { get; set; }
    public string SendReadingUrl { get; set; }

    public PrinterAgentSdkSettings()
    {
        ApiAddress = string.Empty;
        OrganizationId = string.Empty;
        SendReadingUrl = string.Empty;
    }
}
