/*
 * Builds plain-HTTP URLs from the device's resolved IP and loads XML documents from the printer's
 * web server. Four getters share GetXMl. GetEPrintConfigDyn instead reads through an XmlReader
 * whose resolver carries the device's HTTP credentials. Network and parse exceptions are not
 * caught here and reach the caller.
 */
using dalvaLin.Monitor.Business;
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;

public class HPXmlHelper
{
    private PrinterDevice _printerDevice;
    /// <summary>
    /// Replaced on every GetXMl call, so it holds only the last document loaded.
    /// </summary>
    private XmlDocument _xmlDoc;

    public HPXmlHelper(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP 16 requested from printer => " + _printerDevice.Model + " with ip => " + _printerDevice.IpAddressResolved);
    }

    internal XmlDocument GetEPrintConfigDyn()
    {
        XmlDocument doc = new XmlDocument();
        if (_printerDevice.HttpCredential != null)
        {
            // Needs at least one non-empty value. With no credential object, or both values empty,
            // nothing is fetched and an empty document is returned.
            if (_printerDevice.HttpCredential.UserName != string.Empty || _printerDevice.HttpCredential.Password != string.Empty)
            {
                NetworkCredential credentials = new NetworkCredential(_printerDevice.HttpCredential.UserName, _printerDevice.HttpCredential.Password);

                SafeXmlResolver resolver = new SafeXmlResolver();
                resolver.Credentials = credentials;

                var xmlPath = string.Format("http://" + _printerDevice.IpAddressResolved + "/ePrint/ePrintConfigDyn.xml");
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.XmlResolver = resolver;
                // The reader uses the resolver from settings to fetch the URL with the
                // credentials, and is disposed once the document is loaded.
                using (XmlReader reader = XmlReader.Create(xmlPath, settings))
                {
                    doc.Load(reader);
                }
            }
        }
        return doc;
    }

    internal XmlDocument GetProductUsageDyn()
    {
        var xmlPath = string.Format("http://" + _printerDevice.IpAddressResolved + "/DevMgmt/ProductUsageDyn.xml");
        return GetXMl(xmlPath);
    }

    internal XmlDocument GetOpenUsage()
    {
        var xmlPath = string.Format("http://" + _printerDevice.IpAddressResolved + "/hp/device/webAccess/open_usage.xml");
        return GetXMl(xmlPath);
    }
    internal XmlDocument GetProductConfigDyn()
    {
        var xmlPath = string.Format("http://" + _printerDevice.IpAddressResolved + "/DevMgmt/ProductConfigDyn.xml");
        return GetXMl(xmlPath);
    }

    internal XmlDocument GetConsumableConfigDyn()
    {
        var xmlPath = string.Format("http://" + _printerDevice.IpAddressResolved + "/DevMgmt/ConsumableConfigDyn.xml");
        return GetXMl(xmlPath);
    }

    private XmlDocument GetXMl(string xmlPath)
    {
        _xmlDoc = new XmlDocument();

        _xmlDoc.XmlResolver = null;

        _xmlDoc.Load(@xmlPath);
        return _xmlDoc;

    }
}

/// <summary>
/// Resolver that hands every entity request to XmlUrlResolver unchanged; it is used to carry
/// Credentials for the ePrint request.
/// </summary>
public class SafeXmlResolver : XmlUrlResolver
{
    public override object GetEntity(Uri absoluteUri,
     string role, Type ofObjectToReturn)
    {
        return base.GetEntity(absoluteUri, role, ofObjectToReturn);
    }
}
