/*
 * Fetches raw response text from fixed paths on a device's web server, with one public method per
 * path. Each method goes through GetResponse, which uses the device's HTTP credentials. Nothing is
 * parsed or cached, so each call makes a new request.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser
{
    public class HPJsonHelper
    {
        private readonly PrinterDevice _printerDevice;

        public HPJsonHelper(PrinterDevice printerDevice)
        {
            // A null device throws ArgumentNullException here, so every later method can use
            // _printerDevice without checks.
            _printerDevice = printerDevice ?? throw new ArgumentNullException(nameof(printerDevice));
            AgentSDK.Log.Debug("HPJsonHelper requested requested from printer => " + _printerDevice.Model + " with ip => " + _printerDevice.IpAddressResolved);
        }

        public string GetSuppliesPublic()
        {
            // Each URL is plain http built from IpAddressResolved, and the returned text is
            // whatever the inspector downloads.
            string url = string.Format("http://{0}/cdm/supply/v1/suppliesPublic", _printerDevice.IpAddressResolved);
            return GetResponse(url);
        }

        public string GetLifetimeCounters()
        {
            string url = string.Format("http://{0}/cdm/deviceUsage/v1/lifetimeCounters", _printerDevice.IpAddressResolved);
            return GetResponse(url);
        }

        public string GetServicesDiscovery()
        {
            string url = string.Format("http://{0}/cdm/servicesDiscovery", _printerDevice.IpAddressResolved);
            return GetResponse(url);
        }

        public string GetIdentity()
        {
            string url = string.Format("http://{0}/cdm/system/v1/identity", _printerDevice.IpAddressResolved);
            return GetResponse(url);
        }

        public string GetAlerts()
        {
            string url = string.Format("http://{0}/cdm/alert/v1/alerts", _printerDevice.IpAddressResolved);
            return GetResponse(url);
        }

        /// <summary>
        /// A new HttpInspector is created for each call, carrying the user name and password from
        /// the device's HttpCredential.
        /// </summary>
        private string GetResponse(string url)
        {
            AgentSDK.Log.Debug("Downloading content from " + url);
            var inspector = new HttpInspector(url, _printerDevice.HttpCredential.UserName, _printerDevice.HttpCredential.Password);
            return inspector.RequestHTML();
        }
    }
}
