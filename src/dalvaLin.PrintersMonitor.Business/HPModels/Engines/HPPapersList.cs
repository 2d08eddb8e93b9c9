/*
 * Builds a list of HpPaper entries for a device from an SNMP walk. GetNextResponse steps through
 * the subtree below the start OID, and each entry whose arcs pass a shape check becomes a paper
 * through GetPaper, which maps three arcs to color, media type and paper type. Five fixed OIDs are
 * then read with single gets and appended with PaperType and Color set to "Scan". The class keeps
 * no state between calls.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

public class HpPapersList
{
    public List<HpPaper> GetPaperList(PrinterDevice printerDevice)
    {
        FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP 9 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);

        var list = new List<HpPaper>();

        string currentOid = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.1";
        // GetNextResponse moves currentOid forward by ref, so the loop ends when the returned OID
        // leaves the subtree or no value comes back.
        var result = SnmpHelper.GetNextResponse(ref currentOid, printerDevice);
        while (currentOid.Contains("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16"))
        {
            if (result == null)
                break;

            // For an OID in the same leading-dot form as the start value, index 16 is the first
            // arc after the ...1.16 prefix, and 18 and 19 are the third and fourth. The length
            // check ensures index 19 exists before GetPaper reads it, and only a first arc of 1 or
            // 3 is kept.
            var vect = currentOid.Split('.');
            if (vect.Length > 19)
            {
                if (vect[16] == "1" || vect[16] == "3")
                {
                    list.Add(GetPaper(currentOid, result));
                }
            }
            result = SnmpHelper.GetNextResponse(ref currentOid, printerDevice);
        }

        var paper = new HpPaper();
        paper.OID = "1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.2.1.1";
        paper.Value = SnmpHelper.GetResponse(paper.OID, printerDevice).ToString();
        paper.MediaType = "Simplex";
        paper.PaperType = "Scan";
        paper.Color = "Scan";
        list.Add(paper);

        var paperdu = new HpPaper();
        paperdu.OID = "1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.2.1.3";
        paperdu.Value = SnmpHelper.GetResponse(paperdu.OID, printerDevice).ToString();
        paperdu.MediaType = "Duplex";
        paperdu.PaperType = "Scan";
        paperdu.Color = "Scan";
        list.Add(paperdu);

        var paper3 = new HpPaper();
        paper3.OID = "1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.2.2";
        paper3.Value = SnmpHelper.GetResponse(paper3.OID, printerDevice).ToString();
        paper3.MediaType = "ALL";
        paper3.PaperType = "Scan";
        paper3.Color = "Scan";
        list.Add(paper3);

        var paperto = new HpPaper();
        paperto.OID = "1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.89";
        paperto.Value = SnmpHelper.GetResponse(paperto.OID, printerDevice).ToString();
        paperto.MediaType = "To-Folder";
        paperto.PaperType = "Scan";
        paperto.Color = "Scan";
        list.Add(paperto);

        var paperfs = new HpPaper();
        paperfs.OID = "1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.62";
        paperfs.Value = SnmpHelper.GetResponse(paperfs.OID, printerDevice).ToString();
        paperfs.MediaType = "fax/send";
        paperfs.PaperType = "Scan";
        paperfs.Color = "Scan";
        list.Add(paperfs);


        return list;
    }

    private HpPaper GetPaper(string currentOid, object result)
    {

        var paper = new HpPaper() { OID = currentOid, Value = result.ToString() };

        var vect = currentOid.Split('.');
        // GetColor maps an arc of 1 to Mono, so the other kept value, 3, becomes Color.
        paper.Color = GetColor(vect[16]);
        paper.MediaType = GetMediaType(vect[18]);
        paper.PaperType = GetPaperType(vect[19]);

        return paper;
    }

    private string GetPaperType(string value)
    {
        // A number with no named Enums.Papers member comes back as its digits; a non-numeric arc
        // makes Convert.ToInt32 throw, and nothing in this class catches it.
        return ((Enums.Papers)Convert.ToInt32(value)).ToString();
    }

    private string GetColor(string value)
    {
        return value == "1" ? "Mono" : "Color";
    }

    private string GetMediaType(string value)
    {
        if (value == "1")
        {
            return "Simplex";
        }

        // Any value other than 1 or 3 yields the text "Dimplex".
        return value == "3" ? "Duplex" : "Dimplex";
    }
}
