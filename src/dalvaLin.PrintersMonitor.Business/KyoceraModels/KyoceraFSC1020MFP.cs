/*
 * Reads another printer model's counters from a different OID set, and builds its supply list
 * entirely through SNMP instead of the base class. The supply descriptions are probed at
 * increasing indexes until a read fails or returns an empty description. Three passes over
 * SuppliesList then use each supply's position j as table index j + 1 to fill in the colorant
 * index, colorant name, type and level. A final pass sets the capacity values. Every pass works by
 * list position, so the supplies must stay in the order the probe added them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using torrelio.SharedKernel.Exceptions;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Classe das impressoras Kyocera FSC 1020 MFP
/// </summary>
public class KyoceraFSC1020MFP : KyoceraStatistics
{
    #region Constructor
    /// <summary>
    /// Construtor da classe
    /// </summary>
    /// <param name="printerDevice"></param>
    public KyoceraFSC1020MFP(PrinterDevice printerDevice)
    {
        // Both load methods read from and record into this device, so it must be set before they
        // are called.
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    #endregion

    #region public methods        

    /// <summary>
    /// Carrega a lista de todos os contadores da impressora
    /// </summary>
    public override void LoadCountersList()
    {
        #region Counter Total                        

        var counterTotal = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPrinted)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
        };
        Statistic.AddCounter(printerDevice, counterTotal);

        #endregion

        #region Counter Total x Mono                

        // The CounterType argument decides what is recorded, so this variable holds a
        // Scanned_Sheet counter with its total, color and mono values read from separate OIDs.
        var counterMono = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Scanned_Sheet)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.2.0", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice)
        };
        Statistic.AddCounter(printerDevice, counterMono);

        #endregion

        #region Counter Total x Scan            

        // Despite the variable name, this is a Mono_Printed counter that also takes separate color
        // and mono values.
        var scanCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Mono_Printed)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice)
        };
        Statistic.AddCounter(printerDevice, scanCounter);

        #endregion

        #region Counter Total x Copy            

        var copyCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Copies_Printed)
        {
            Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.367.3.2.1.2.17.2.0", printerDevice)
        };
        // The copy total is a single value, so Mono copies it and Color keeps its default.
        copyCounter.Mono = copyCounter.Total;
        Statistic.AddCounter(printerDevice, copyCounter);

        #endregion

        #region Counter Total x Send            

        // Only Total is read for sent pages.
        var sendCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Pages_Sent)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.3.0", printerDevice)
        };
        Statistic.AddCounter(printerDevice, sendCounter);

        #endregion
    }

    /// <summary>
    /// Carrega a lista dos suprimentos da impressora
    /// </summary>
    public override void LoadSuppliesList()
    {
        // The probe index starts at 1 and is appended to OidDescriptionInitial. The loop ends at
        // the first failed read or the first empty description, so one gap stops the listing of
        // any later supplies.
        int digit = 1;
        while (true)
        {

            Supply supply = new Supply();
            try
            {
                object content = SnmpHelper.GetResponse(OidDescriptionInitial + digit.ToString(), printerDevice);

                if (content is string stringContent)
                {
                    supply.Description = content.ToString();
                    // The same character replacement is applied to both string and OctetString
                    // responses: "?" and "‡" become "ç", and "Æ" becomes "ã".
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                else if (content is OctetString octetStringContent)
                {
                    if (octetStringContent is not null)
                    {
                        // An OctetString response is converted to text with the inherited
                        // HexToString helper.
                        supply.Description = HexToString(content);
                    }
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }

            }
            catch
            {
                break;
            }

            if (supply.Description.Length == 0)
                break;

            // Each supply is added in probe order, which sets the position j that the later passes
            // turn into table index j + 1.
            Statistic.AddSupply(printerDevice, supply);
            digit++;
        }

        string numberOid = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
        {
            var supplie = printerDevice.SuppliesList[j];
            try
            {
                // For the third supply (j = 2), the read targets ".1.3.6.1.2.1.43.11.1.1.3.1.3".
                // ClientControlID is assigned only after this read succeeds. A failed read leaves
                // ColorantIndex at 0, which sends the next pass to the description-based fallback.
                supplie.ColorantIndex = SnmpHelper.GetResponseInt32(numberOid + (Convert.ToString(j + 1)), printerDevice);
                supplie.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + (Convert.ToString(j + 1));
            }
            catch
            {
                supplie.ColorantIndex = 0;
            }
        }

        string numberOid1 = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
        {
            var supplie = printerDevice.SuppliesList[j];
            try
            {
                // With no colorant index, the colour is guessed from the description. The keywords
                // are checked in order: black, cyan, magenta and yellow. Any other description
                // without "waste" becomes black, and "Waste Toner Box" becomes NoApply.
                if (supplie.ColorantIndex == 0)
                {
                    if (supplie.Description.ToLower().IndexOf("black") > -1)
                    {
                        supplie.ColorantValue = "black";
                        supplie.MaxCapacity = 6500;
                    }
                    else if (supplie.Description.ToLower().IndexOf("cyan") > -1)
                    {
                        supplie.ColorantValue = "cyan";
                        supplie.MaxCapacity = 6000;
                    }
                    else if (supplie.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supplie.ColorantValue = "magenta";
                        supplie.MaxCapacity = 6000;
                    }
                    else if (supplie.Description.ToLower().IndexOf("yellow") > -1)
                    {
                        supplie.ColorantValue = "yellow";
                        supplie.MaxCapacity = 6000;
                    }
                    else if (supplie.Description.ToLower().IndexOf("waste") == -1)
                        supplie.ColorantValue = "black";
                    else
                        supplie.ColorantValue = "NoApply";
                }
                else
                {
                    // Otherwise the colorant name is read at the row given by ColorantIndex. An
                    // empty name at index 1 falls back to black, and a failed read gives NoApply.
                    supplie.ColorantValue = SnmpHelper.GetResponse(numberOid1 + supplie.ColorantIndex.ToString(), printerDevice).ToString();
                    if (supplie.ColorantValue == "" && supplie.ColorantIndex == 1)
                    {
                        supplie.ColorantValue = "black";
                    }
                }
            }
            catch
            {
                supplie.ColorantValue = "NoApply";
            }
        }

        string numberOidKyo = ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.";
        string numberOid2 = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
        {
            var supplie = printerDevice.SuppliesList[j];
            try
            {
                // The integer response is cast straight to SupplyType, and a failed read gives
                // unknown.
                supplie.Type = (SupplyType)SnmpHelper.GetResponseInt32(numberOid2 + (Convert.ToString(j + 1)), printerDevice);
            }
            catch
            {
                supplie.Type = SupplyType.unknown;
            }

            try
            {
                supplie.Level = SnmpHelper.GetResponseInt32(numberOidKyo + (Convert.ToString(j + 1)), printerDevice);
            }
            catch
            {
                // A failed level read stores -999. StatusRemain then copies Level either way.
                supplie.Level = -999;
            }
            supplie.StatusRemain = supplie.Level;
        }


        foreach (var supplie in printerDevice.SuppliesList)
        {
            // Every supply ends up with MaxCapacity -2, which replaces the capacities set in the
            // colorant pass. Waste toner instead gets MaxCapacity 2, with Level and StatusRemain
            // set to -2.
            supplie.MaxCapacity = -2;

            if (supplie.Type == SupplyType.wasteToner)
            {
                supplie.MaxCapacity = 2;
                supplie.Level = -2;
                supplie.StatusRemain = -2;
            }
        }
    }
    #endregion
}
