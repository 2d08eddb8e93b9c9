/*
 * Remote settings carrying three service URLs, which default to empty strings, and a download
 * interval that starts at DownloadIntervalPolicy.MissingRemoteFallback until something sets it.
 */
using System;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;

namespace dalvaLin.DCA.Domain.Features.RemoteSettings;
public class OrbixRemoteSettings
{
    public string DcaAndCloudConnectorUrl { get; set; }
    public string SendReadingUrl { get; set; }
    public string PrinterMonitoringUrl { get; set; }
    public TimeSpan DownloadInterval { get; set; } = DownloadIntervalPolicy.MissingRemoteFallback;
    public OrbixRemoteSettings()
    {
        DcaAndCloudConnectorUrl = string.Empty;
        SendReadingUrl = string.Empty;
        PrinterMonitoringUrl = string.Empty;
    }

    /// <summary>
    /// The "c" format prints the interval as [-][d.]hh:mm:ss, so 90 minutes shows as 01:30:00.
    /// </summary>
    public override string ToString() => $"OrbixUrl: {DcaAndCloudConnectorUrl}, SendUrl: {SendReadingUrl}, PrinterUrl: {PrinterMonitoringUrl}, DownloadInterval: {DownloadInterval:c}";
}
