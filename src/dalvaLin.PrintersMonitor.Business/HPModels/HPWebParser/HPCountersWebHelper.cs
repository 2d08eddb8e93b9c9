/*
 * Downloads one device web page in the constructor, keeps its text and a parsed copy, and answers
 * later lookups from them without further requests. GetCounterValue reads a numeric element by id,
 * and LanguageIndex maps keywords found in the page text to a small number.
 */
using System;
using System.Globalization;
using HtmlAgilityPack;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Versioning;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser
{
    public class HPCountersWebHelper
    {
        /// <summary>
        /// True when the page text contains imprimir after its first character; set once in the
        /// constructor.
        /// </summary>
        public bool UsePtBrHtml;
        public string Html;
        public HtmlDocument ResultAt = new HtmlDocument();

        public HPCountersWebHelper(PrinterDevice printerDevice)
        {
            AgentSDK.Log.Debug("Engine: HP 15 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
            // The request uses printerDevice.HttpCredential, and the page is parsed only after the
            // Html field has been filled and logged at trace level.
            var url = string.Format("http://" + printerDevice.IpAddressResolved + "/hp/device/InternalPages/Index?id=UsagePage");
            var inspector = new HttpInspector(url, printerDevice.HttpCredential.UserName, printerDevice.HttpCredential.Password);
            Html = inspector.RequestHTML();
            AgentSDK.Log.Trace("Downloaded html content from " + url + ":");
            AgentSDK.Log.Trace(Html);
            if (Html.ToLower().IndexOf("imprimir") > 0)
            {
                UsePtBrHtml = true;
            }
            ResultAt.LoadHtml(Html);
        }

        public int GetCounterValue(string id)
        {
            // Returns 0 when the id is missing or its text is not a number, and logs the error.
            // Fractional values are truncated, so 1234.9 gives 1234.
            int result = 0;
            try
            {
                result = (int)Convert.ToDouble(ResultAt.GetElementbyId(id).InnerText, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                AgentSDK.Log.Error("And error occurred while trying to get element for id: " + id + ".");
                AgentSDK.Log.Debug("Exception: " + ex.Message);
            }
            return result;
        }

        public int LanguageIndex()
        {
            // Keywords are tested in this order and the first hit wins, so a page with both
            // imprimir and print returns 1. IndexOf > 0 ignores a match at position 0, and a page
            // with none of the keywords also returns 1.
            if (Html.ToLower().IndexOf("imprimir") > 0)
            {
                return 1;
            }
            if (Html.ToLower().IndexOf("print") > 0)
            {
                return 2;
            }
            if (Html.ToLower().IndexOf("drucken") > 0)
            {
                return 3;
            }
            if (Html.ToLower().IndexOf("imprimer") > 0)
            {
                return 4;
            }
            if (Html.ToLower().IndexOf("stampa") > 0)
            {
                return 5;
            }
            return 1;
        }
    }
}
