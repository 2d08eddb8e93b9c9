/*
 * Reads page and usage counters over SNMP for the device held in PrinterDevice and reports each
 * one through Statistic.AddCounter, while supplies are loaded through an HL5340D loader.
 * LoadCountersList first builds the total counter, whose colour and mono split comes from the
 * maintenance byte string via SetMonoFromHex. It then builds the A4, Letter and Legal counters, a
 * duplex sum, and finally one life counter for each recognised code in an indexed table of codes
 * and values. The constructor must set PrinterDevice before either loader runs, since every SNMP
 * call targets it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Globalization;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class MFC_9460cdn : BrotherStatistics
{
    /// <summary>
    /// Stores the device that every later SNMP read is sent to, then logs its manufacturer, model
    /// and resolved address.
    /// </summary>
    public MFC_9460cdn(PrinterDevice printerDevice)
    {
        PrinterDevice = printerDevice;

        AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        AgentSDK.Log.Debug(PrinterDevice.Model + " using HL5340D's supplies loader");

        // Supplies are loaded by an HL5340D instance built on the same PrinterDevice, so this
        // class reads no supply OIDs itself.
        var hl5340D = new HL5340D(PrinterDevice);

        hl5340D.LoadSuppliesList();
    }

    public override void LoadCountersList()
    {
        // The total comes from the base class's OidGeneral, and SetMonoFromHex fills in its colour
        // and mono split before the counter is added.
        var printerCounter = new Counter(CounterType.PrintedTotal)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice)
        };

        SetMonoFromHex(printerCounter);

        Statistic.AddCounter(PrinterDevice, printerCounter);

        var counterA4 = new Counter(CounterType.PrintedA4)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", PrinterDevice),
            Color = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", PrinterDevice)
        };
        // Mono is derived, not read: a Total of 1200 with Color 300 gives Mono 900. Letter and
        // Legal below follow the same pattern, each with its own pair of OIDs.
        counterA4.Mono = counterA4.Total - counterA4.Color;

        Statistic.AddCounter(PrinterDevice, counterA4);

        var counterLetter = new Counter(CounterType.PrintedLetter)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", PrinterDevice),

            Color = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", PrinterDevice)
        };
        counterLetter.Mono = counterLetter.Total - counterLetter.Color;

        Statistic.AddCounter(PrinterDevice, counterLetter);

        var counterLegal = new Counter(CounterType.PrintedLegal)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", PrinterDevice),
            Color = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", PrinterDevice)
        };
        counterLegal.Mono = counterLegal.Total - counterLegal.Color;

        Statistic.AddCounter(PrinterDevice, counterLegal);

        var counterDuplex = new Counter(CounterType.PrintedDuplex)
        {
            Total = 0
        };

        // Adds the values at suffixes .1, .2 and .3 of the same table into one duplex counter that
        // starts from 0.
        for (var i = 1; i < 4; i++)
        {
            counterDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3." + i, PrinterDevice);
        }

        Statistic.AddCounter(PrinterDevice, counterDuplex);

        // Probes the code column at index 1, 2, 3 and so on until a read comes back empty. Because
        // of the pre-increment, errors ends one past the last filled row: rows 1 to 4 filled
        // leaves errors at 5.
        int errors = 0;
        while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + ++errors, PrinterDevice).ToString()))
        {
        }

        int value;
        // Walks only the filled rows 1 to errors−1. For each row it reads the code and, for a
        // known code, the value at the same index i in the .52.1.1.3 column.
        for (int i = 1; i < errors; i++)
        {
            var error = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i, PrinterDevice);

            if (!int.TryParse(error.ToString(), out value)) continue;

            // Several codes share one counter type, so two rows whose codes fall in the same case
            // each add their own counter of that type. Codes not listed are ignored.
            switch (value)
            {
                case 999: // fuser
                    var counterFuser = new Counter(CounterType.FuserLifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterFuser);
                    break;
                case 898:   // Premature Pick-up Roller Life ended
                case 26:    // Pick-up Roller Unit life end
                case 893:   // Feeder Kit Life end
                case 894:   // Feeder Kit Newar Life end
                    var counterPickUpRollerUnit = new Counter(CounterType.Pickup1LifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterPickUpRollerUnit);
                    break;
                case 27:    // Belt Unit Life End
                    var counterBelt = new Counter(CounterType.BeltLifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterBelt);
                    break;
                case 25:    // Toner Fulls Life end
                case 910:   // Toner fulls Near Life End
                    var counterToner = new Counter(CounterType.TonerAelL1LifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterToner);
                    break;
                case 46:
                    var counterTransfer = new Counter(CounterType.TransferLifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterTransfer);
                    break;
                case 45:    // Drum end
                case 100:   // Drum Unit Life end            
                case 899:   // Drum Unit Near Life End
                    var counterDrumLife = new Counter(CounterType.DrumLifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterDrumLife);
                    break;
                case 890:   // Laser Unit Life End                                
                    var counterLaserUnit = new Counter(CounterType.LasserLifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterLaserUnit);
                    break;
                case 891:   // Waste Toner Box life end
                    var counterWasteToner = new Counter(CounterType.WasteL1LifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterWasteToner);
                    break;
                case 2:     // Toner Almost needs replacing    
                case 892:   // Waste Toner Box Near life end
                    var counterWasteKitLife = new Counter(CounterType.KitMP1LifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterWasteKitLife);
                    break;
                case 3:
                case 909:
                    var counterDevelop = new Counter(CounterType.DevelopLifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterDevelop);
                    break;
                case 1:     // Cartridge is low	                   
                case 895:   // Toner low
                    var counter = new Counter(CounterType.CartridgesLifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counter);
                    break;
                case 903:   // Paper tray 3 is empty
                    var counterTray3Empty = new Counter(CounterType.Tray3EmptyLifeTotal)
                    {
                        Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, PrinterDevice)
                    };
                    Statistic.AddCounter(PrinterDevice, counterTray3Empty);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Reads the maintenance string as hyphen-separated hex fields and joins fields 10 to 13, in
    /// order, into one hex number used as the colour count.
    /// </summary>
    private void SetMonoFromHex(Counter counter)
    {
        var brInfoMaintenance = SnmpHelper.GetResponse(
            ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", PrinterDevice).ToString();        
        if(brInfoMaintenance!=null)
        {
            var values = brInfoMaintenance.Split('-');
            string totalHex = string.Empty;
            
            // The fields are joined only when at least 14 exist. Otherwise totalHex stays empty,
            // TryParse fails, and Color and Mono are left untouched.
            if (values.Length > 13)
                for (int i = 10; i <= 13; i++)                            
                    totalHex += values[i];
            
            // Example: fields 00, 00, 01 and F4 give "000001F4" = 500, so with Total 1200 the
            // counter ends with Color 500 and Mono 700.
            if (int.TryParse(totalHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int total))
            {
                counter.Color = total;
                counter.Mono = counter.Total - counter.Color;
            }
        }        
    }
}
