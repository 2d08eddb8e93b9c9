/*
 * Reads the page and job counters of a device over SNMP and records each one as a Counter.
 * LoadCountersList first calls GetSubUnit, which walks the device table with GET-NEXT and sorts
 * row indexes into copy, fax, internet fax and scanner roles by their description text. Those
 * indexes are spliced into the vendor counter OIDs. Blocks tied to a role are read only when that
 * role was found, while reads on the fixed row 1 happen on every call. For a few model names it
 * then appends colour-level counters from a model-specific IColorLevelBehavior, and every read
 * goes through Device, which the constructor sets.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;

using FensaTra.SDK.Setup;

using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;
public class XeroxWorkCentre5855: XeroxStatistics
{
    /// <summary>
    /// Stores the device that every later SNMP read targets and logs which device is being read;
    /// nothing is queried here.
    /// </summary>
    public XeroxWorkCentre5855(PrinterDevice printerDevice)
    {
        Device = printerDevice;
        AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
    }

    /// <summary>
    /// Walks the SNMP table under the given OID with GET-NEXT and returns sub-unit indexes by role:
    /// [0] copy, [1] fax, [2] internet fax, [3] scanner, [4] other fax. A role that is not found
    /// keeps an empty string.
    /// </summary>
    private string[] GetSubUnit(string hrDesc)
    {
        // Keeps the start OID, because hrDesc is overwritten by each GET-NEXT and the table prefix
        // is still needed to tell when the walk has left the table.
        string hrDescTemp = hrDesc;
        string cValor = string.Empty;
        string[] array = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        int i = 0;
        Dictionary<int, string> dictionary = new Dictionary<int, string>();
        // The loop has no condition and ends only by break, which any exception in the first or
        // third try also triggers.
        while (true)
        {
            try
            {
                // hrDesc is passed by ref, and the walk relies on the helper replacing it with the
                // following OID, so each pass moves one row past the last.
                SnmpHelpers.SnmpHelper.GetNextResponse(ref hrDesc, Device);
                // The stop test drops the last arc of the start OID, so for 1.3.6.1.2.1.25.3.2.1.3
                // it looks for 1.3.6.1.2.1.25.3.2.1 anywhere in the returned OID; OIDs of later
                // columns under that prefix still pass.
                if (hrDesc.IndexOf(hrDescTemp.Substring(0, hrDescTemp.LastIndexOf("."))) == -1)
                {
                    break;
                }

                // Takes the text after the last dot as the row index: for
                // 1.3.6.1.2.1.25.3.2.1.3.12 the part before the last dot is removed, leaving .12,
                // and Remove(0, 1) drops the dot to give 12. A non-numeric tail makes ToInt32
                // throw, and the catch ends the walk.
                i = System.Convert.ToInt32(hrDesc.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "").Remove(0, 1));
            } catch
            {
                break;
            }

            try
            {
                // Index 0 skips the GET, so cValor keeps the description from the previous pass
                // (empty on the first pass), and that value is what is stored under key 0.
                if (i != 0)
                {
                    cValor = SnmpHelpers.SnmpHelper.GetResponse("." + hrDesc, Device).ToString();
                }
            } catch
            {
                // A failed description GET nulls hrDesc so the store step skips this row; the next
                // GET-NEXT then starts from that null value.
                hrDesc = null;
            }

            try
            {
                if (hrDesc != null)
                {
                    // Add throws on a key already present, so the first repeated index ends the
                    // loop through the catch.
                    dictionary.Add(i, cValor);
                }
            } catch
            {
                break;
            }
        }

        // The order of the checks matters. "copy" and "scann" win over "fax", so a description
        // that names both is counted once. The last branch can never match, because the two fax
        // branches before it already cover both cases, so [4] stays empty. When several rows match
        // one role, the last one enumerated wins.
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
    /// <summary>
    /// Sub-unit indexes from GetSubUnit are copied in as they are. Because GetSubUnit leaves
    /// unmatched roles empty, the Length &gt; 0 tests below skip the roles the device lacks.
    /// </summary>
    public override void LoadCountersList()
    {
        string[] itensReference = new string[6];
        // The main unit is fixed at row 1; only the sub-unit ids come from the table walk.
        string idCopyUnit = "1";
        string idCopySubUnit = string.Empty;
        string idFaxUnit = string.Empty;
        string idFaxInternetUnit = string.Empty;
        string idScanUnit = string.Empty;
        string idOther = string.Empty;
        // The walk starts at the device description column of the host resources device table, and
        // GetSubUnit reads the rows that follow it.
        string hrDesc_Partition_Initial = "1.3.6.1.2.1.25.3.2.1.3";

        // Replaces the six-slot array with the five-slot one GetSubUnit builds, so only indexes 0
        // to 4 are read below.
        itensReference = GetSubUnit(hrDesc_Partition_Initial);
        if (itensReference[0] != null && itensReference[0].Length > 0)
        {
            idCopySubUnit = itensReference[0];
        }

        if (itensReference[1] != null && itensReference[1].Length > 0)
        {
            idFaxUnit = itensReference[1];
        }

        if (itensReference[2] != null && itensReference[2].Length > 0)
        {
            idFaxInternetUnit = itensReference[2];
        }

        if (itensReference[3] != null && itensReference[3].Length > 0)
        {
            idScanUnit = itensReference[3];
        }

        if (itensReference[4] != null && itensReference[4].Length > 0)
        {
            idOther = itensReference[4];
        }

        Counter total = new Counter((CounterType)20);
        // This counter sets only Total, read from OidGeneral.
        total.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, Device);
        Statistic.AddCounter(Device, total);

        // Mono sums three row-1 arcs and Color sums two. For example, readings 100, 20 and 5 plus
        // 30 and 2 give Mono 125, Color 32 and Total 157.
        Counter mono = new Counter((CounterType)1);
        mono.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.7", Device);
        mono.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.73", Device);
        mono.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.74", Device);
        mono.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.29", Device);
        mono.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.72", Device);
        mono.Total = mono.Mono + mono.Color;
        Statistic.AddCounter(Device, mono);

        Counter faxMono;
        List<Counter> countersList;
        // Read only when a copy row was found, because its index is spliced into the OID.
        if (idCopySubUnit.Length > 0)
        {
            Counter fax = new Counter((CounterType)2);
            fax.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopySubUnit + ".20.3", Device);
            fax.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopySubUnit + ".20.25", Device);
            fax.Total = fax.Mono + fax.Color;
            Statistic.AddCounter(Device, fax);
        }

        Counter copy = new Counter((CounterType)12);
        // With a copy sub-unit, its readings seed Mono and Color and the row-1 arcs 9 and 31 are
        // added on top. Without one, the += below adds the row-1 readings to whatever the new
        // Counter starts with.
        if (idCopySubUnit.Length > 0)
        {
            copy.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopySubUnit + ".20.5", Device);
            copy.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopySubUnit + ".20.27", Device);
        }
        copy.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.9", Device);
        copy.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.31", Device);
        copy.Total = copy.Mono + copy.Color;
        Statistic.AddCounter(Device, copy);

        Counter monoA3Large = new Counter((CounterType)39);
        monoA3Large.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.44", Device);
        monoA3Large.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.43", Device);
        monoA3Large.Total = monoA3Large.Mono + monoA3Large.Color;
        Statistic.AddCounter(Device, monoA3Large);

        if (idCopySubUnit.Length > 0)
        {
            Counter totalCopy = new Counter((CounterType)65);
            totalCopy.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopySubUnit + ".20.6", Device);
            totalCopy.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopySubUnit + ".20.28", Device);
            totalCopy.Total = totalCopy.Mono + totalCopy.Color;
            Statistic.AddCounter(Device, totalCopy);
        }

        faxMono = new Counter((CounterType)72);
        faxMono.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.10", Device);
        faxMono.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idCopyUnit + ".20.32", Device);
        faxMono.Total = faxMono.Mono + faxMono.Color;
        Statistic.AddCounter(Device, faxMono);


        // Runs when any fax-type id is set. The sum adds arc 14 of the fax, internet-fax and other
        // rows, arcs 16, 17 and 19 of the fax row, and arcs 14 and 15 of the fixed row 104.
        if (idFaxUnit.Length > 0 || idFaxInternetUnit.Length > 0 || idOther.Length > 0)
        {
            Counter totalScan = new Counter((CounterType)3);
            totalScan.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idFaxUnit + ".20.14", Device);
            totalScan.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idFaxInternetUnit + ".20.14", Device);
            totalScan.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idOther + ".20.14", Device);
            totalScan.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idFaxUnit + ".20.16", Device);
            totalScan.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idFaxUnit + ".20.17", Device);
            totalScan.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idFaxUnit + ".20.19", Device);
            totalScan.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.14", Device);
            totalScan.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.15", Device);
            Statistic.AddCounter(Device, totalScan);
        }

        // Only arc 17 of the internet-fax row is read, so this counter is added only when that
        // role was found.
        if (idFaxInternetUnit.Length > 0)
        {
            Counter totalfaxInternet = new Counter((CounterType)19);
            totalfaxInternet.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idFaxInternetUnit + ".20.17", Device);
            Statistic.AddCounter(Device, totalfaxInternet);
        }

        // Arc 13 is summed over the fax and internet-fax rows plus the fixed rows 138, 139 and
        // 104; the fixed rows are read only when one of those two roles exists.
        if (idFaxUnit.Length > 0 || idFaxInternetUnit.Length > 0)
        {
            Counter TotalMail = new Counter((CounterType)13);
            TotalMail.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idFaxUnit + ".20.13", Device);
            TotalMail.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idFaxInternetUnit + ".20.13", Device);
            TotalMail.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.138.20.13", Device);
            TotalMail.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.139.20.13", Device);
            TotalMail.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", Device);
            Statistic.AddCounter(Device, TotalMail);
        }

        // Both counters depend on the scanner row: the first adds its arcs 11, 12 and 21, and the
        // second reads arc 66 alone.
        if (idScanUnit.Length > 0)
        {
            Counter totalPrints = new Counter((CounterType)35);
            totalPrints.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idScanUnit + ".20.11", Device);
            totalPrints.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idScanUnit + ".20.12", Device);
            totalPrints.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idScanUnit + ".20.21", Device);
            Statistic.AddCounter(Device, totalPrints);

            Counter totalA4 = new Counter((CounterType)34);
            totalA4.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + idScanUnit + ".20.66", Device);
            Statistic.AddCounter(Device, totalA4);
        }

        // Model names are lowercased and matched by substring. The else-if chain stops at the
        // first branch that matches, so a name containing two of these strings uses the earlier
        // branch.
        countersList = new List<Counter>();
        if (Device.Model.ToLower().Contains("colorqube 8900") || Device.Model.ToLower().Contains("colorqube 9201") || Device.Model.ToLower().Contains("colorqube 9203"))
        {
            countersList = GetColorLevelListCounters(ColorLevelType.ColorQube8900Type);
            // The colour-level list is appended only when it is non-empty and its first counter's
            // Total is positive; otherwise nothing is added.
            if (countersList.Count > 0 && countersList[0].Total > 0)
            {
                Device.CountersList.AddRange(countersList);
                return;
            }
        } else
            if (Device.Model.ToLower().Contains("colorqube 8570dn"))
        {
            countersList = GetColorLevelListCounters(ColorLevelType.ColorQube8570Type);
            if (countersList.Count > 0 && countersList[0].Total > 0)
            {
                Device.CountersList.AddRange(countersList);
                return;
            }
        } else
            if (Device.Model.ToLower().Contains("phaser 8860"))
        {
            countersList = GetColorLevelListCounters(ColorLevelType.Phaser8860Type);
            if (countersList.Count > 0 && countersList[0].Total > 0)
            {
                Device.CountersList.AddRange(countersList);
                return;
            }
        } else
            if (Device.Model.ToLower().Contains("phaser 8560"))
        {
            countersList = GetColorLevelListCounters(ColorLevelType.PhaserNormalType);
            if (countersList.Count > 0 && countersList[0].Total > 0)
            {
                Device.CountersList.AddRange(countersList);
            }
        }
    }

    /// <summary>
    /// Maps the model group to the class that reads its colour levels. The default arm covers
    /// PhaserNormalType and any other value, so a behaviour object exists before the call below.
    /// </summary>
    private List<Counter> GetColorLevelListCounters(ColorLevelType type)
    {
        IColorLevelBehavior colorLevelBehavior = null;
        switch (type)
        {
            case ColorLevelType.ColorQube8570Type:
                colorLevelBehavior = new XeroxColorqube8570dn(Device);
                break;
            case ColorLevelType.ColorQube8900Type:
                colorLevelBehavior = new XeroxColorQube8900S(Device);
                break;
            case ColorLevelType.Phaser8860Type:
                colorLevelBehavior = new XeroxPhaser8860(Device);
                break;
            default:
                colorLevelBehavior = new XeroxPhaser8560DN(Device);
                break;
        }

        return colorLevelBehavior.GetColorLevelListCounters();
    }


}
