/*
 * Reads the page and job counters of a device over SNMP, mostly from the fixed rows 1, 10 and 12
 * of a vendor counter table. LoadCountersList runs GetSubUnit first, which walks the device
 * description table with GET-NEXT and returns row indexes by role. Only the copy index is used:
 * the fax readings and the sub-unit half of copy are taken only when it was found, and every other
 * counter is read and added on each call.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

using FensaTra.SDK.Setup;

using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxWorkCentre5875 : XeroxStatistics
{
    /// <summary>
    /// Binds the device that all later reads go to and logs it; no SNMP traffic happens here.
    /// </summary>
    public XeroxWorkCentre5875(PrinterDevice printerDevice)
    {
        Device = printerDevice;
        AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        string[] subUnitCopy = new string[6];
        string idCopyUnit = string.Empty;
        string hrDesc_Partition_Initial = "1.3.6.1.2.1.25.3.2.1.3";

        // Only slot [0] is used. An unmatched copy role stays empty, so the sub-unit blocks are
        // skipped.
        subUnitCopy = GetSubUnit(hrDesc_Partition_Initial);
        if (subUnitCopy[0] != null && subUnitCopy[0].Length > 0)
        {
            idCopyUnit = subUnitCopy[0];
        }

        Counter total = new Counter((CounterType)20);
        // The chained assignment puts the OidGeneral value in both Total and Mono, and the next
        // line replaces Mono with row 1 arc 34, so Total here is not Mono plus Color.
        total.Total = total.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, Device);
        total.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", Device);
        total.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33", Device);
        Statistic.AddCounter(Device, total);

        Counter mono = new Counter((CounterType)1);
        // Three row-1 arcs go into Mono and two into Color, and Total is their sum.
        mono.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", Device);
        mono.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.73", Device);
        mono.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.74", Device);
        mono.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", Device);
        mono.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.72", Device);
        mono.Total = mono.Mono + mono.Color;
        Statistic.AddCounter(Device, mono);

        Counter faxMono, monoA3, totalCopy, TotalMail, totalPrints, monoA3Large;
        // Fax and the sub-unit half of copy need the copy row index; without it, copy holds only
        // the row-1 arcs 9 and 31 added to the Counter's starting values.
        if (idCopyUnit.Length > 0)
        {
            Counter fax = new Counter((CounterType)2);
            fax.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.3", Device);
            fax.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.25", Device);
            fax.Total = fax.Mono + fax.Color;
            Statistic.AddCounter(Device, fax);
        }

        Counter copy = new Counter((CounterType)12);
        if (idCopyUnit.Length > 0)
        {
            copy.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.5", Device);
            copy.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.27", Device);
        }
        copy.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", Device);
        copy.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.31", Device);
        copy.Total = copy.Mono + copy.Color;
        Statistic.AddCounter(Device, copy);

        // Each of the next four counters takes one arc of the fixed row 12, sets Total only, and
        // runs without a role check.
        monoA3 = new Counter((CounterType)13);
        monoA3.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.13", Device);
        Statistic.AddCounter(Device, monoA3);

        faxMono = new Counter((CounterType)3);
        faxMono.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.14", Device);
        Statistic.AddCounter(Device, faxMono);

        totalCopy = new Counter((CounterType)106);
        totalCopy.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.16", Device);
        Statistic.AddCounter(Device, totalCopy);

        TotalMail = new Counter((CounterType)79);
        TotalMail.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.17", Device);
        Statistic.AddCounter(Device, TotalMail);

        // Adds arcs 11 and 12 of the fixed row 10.
        totalPrints = new Counter((CounterType)35);
        totalPrints.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.11", Device);
        totalPrints.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.12", Device);
        Statistic.AddCounter(Device, totalPrints);

        monoA3Large = new Counter((CounterType)39);
        monoA3Large.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.44", Device);
        monoA3Large.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.43", Device);
        monoA3Large.Total = monoA3Large.Mono + monoA3Large.Color;
        Statistic.AddCounter(Device, monoA3Large);
    }
    /// <summary>
    /// Uses the same walk as XeroxWorkCentre5855.GetSubUnit. GET-NEXT starts from the given OID,
    /// the trailing arc of each returned OID is parsed as the row index, and its description is
    /// fetched and stored. Roles are then assigned by keyword into a five-slot array. The walk
    /// stops on leaving the table, on any parse or GET-NEXT exception, or on a repeated index.
    /// </summary>
    private string[] GetSubUnit(string hrDesc)
    {
        string hrDescTemp = hrDesc;
        string oidGeneral_Result = string.Empty;
        string[] array = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        int num = 0;
        Dictionary<int, string> dictionary = new Dictionary<int, string>();
        while (true)
        {
            try
            {
                SnmpHelpers.SnmpHelper.GetNextResponse(ref hrDesc, Device);
                if (hrDesc.IndexOf(hrDescTemp.Substring(0, hrDescTemp.LastIndexOf("."))) == -1)
                {
                    break;
                }

                num = System.Convert.ToInt32(hrDesc.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "").Remove(0, 1));
            } catch
            {
                break;
            }

            try
            {
                // Index 0 skips the fetch, so the previous description is stored again under 0.
                if (num != 0)
                {
                    oidGeneral_Result = SnmpHelpers.SnmpHelper.GetResponse("." + hrDesc, Device).ToString();
                }
            } catch
            {
                // A failed fetch drops the row, because the null makes the store step skip it.
                hrDesc = null;
            }

            try
            {
                if (hrDesc != null)
                {
                    dictionary.Add(num, oidGeneral_Result);
                }
            } catch
            {
                break;
            }
        }

        // For example, a row 11 described as Copy Controller sets [0] to "11", and a row 13
        // described as Internet Fax sets [2] to "13". A description containing both copy and fax
        // counts only as copy.
        foreach (KeyValuePair<int, string> keyValuePair in dictionary)
        {
            if (keyValuePair.Value.ToLower().IndexOf("copy") > -1)
            {
                array[0] = keyValuePair.Key.ToString();
            } else if (keyValuePair.Value.ToLower().IndexOf("scann") > -1)
            {
                array[3] = keyValuePair.Key.ToString();
            } else if (keyValuePair.Value.ToLower().IndexOf("fax") > -1 && keyValuePair.Value.ToLower().IndexOf("internet") == -1)
            {
                array[1] = keyValuePair.Key.ToString();
            } else if (keyValuePair.Value.ToLower().IndexOf("fax") > -1 && keyValuePair.Value.ToLower().IndexOf("internet") > -1)
            {
                array[2] = keyValuePair.Key.ToString();
            } else if (keyValuePair.Value.ToLower().IndexOf("fax") > -1)
            {
                array[4] = keyValuePair.Key.ToString();
            }
        }
        return array;
    }
}
