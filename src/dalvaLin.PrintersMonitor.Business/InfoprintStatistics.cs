/*
 * Reads an Infoprint device's general counter over SNMP, rescales it according to a unit code read
 * as text from a second OID, and adds it to the device. Supplies are left to the shared Statistic
 * logic.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.InfoprintModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;

public abstract class InfoprintStatistics : Statistic
{
    /// <summary>
    /// The model name is loaded onto the device first, but every model gets the same
    /// InfoprintDefaultModel instance.
    /// </summary>
    internal static InfoprintStatistics GetInfoprintInstance(PrinterDevice printerDevice)
    {
        LoadModelName(ref printerDevice);

        return new InfoprintDefaultModel(printerDevice);
    }

    public override void LoadCountersList()
    {
        DoMention($"{printerDevice.Identify()} using Infoprint's counter loader.");

        var lexCounterGeneral = new Counter(CounterType.General);
        lexCounterGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        var lexMeasure = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.10.2.1.3.1.1", printerDevice).ToString();
        // The counter is only added when the total is above zero, so a zero or negative reading
        // leaves the device without a general counter.
        if (lexCounterGeneral.Total > 0)
        {
            // An empty unit code, or any code other than the four cases below, keeps the raw total
            // unchanged.
            if (lexMeasure != string.Empty)
            {
                switch (lexMeasure)
                {
                    case "3":
                        // If conversion throws, the catch shows a message and Total keeps its
                        // unconverted value, which is still added below.
                        try
                        {
                            // Ten-thousandths of inches become inches, then meters: 1234560
                            // becomes 123.456 inches, then 123.456 * 0.0254 = 3.1357824, and the
                            // result rounds to 3.
                            var value = lexCounterGeneral.Total / 10000.0 * 0.0254;
                            lexCounterGeneral.Total = Convert.ToInt32(Convert.ToDouble(value));
                        }
                        catch
                        {
                            ShowErrorMessage($"Couldn't convert{printerDevice.Model} general counter's total by measure 3.");
                        }

                        break;
                    
                    case "4":
                        // Integer division truncates, so 2,500,000 becomes 2.
                        lexCounterGeneral.Total = lexCounterGeneral.Total / 1000000;
                        break;
                    
                    case "15":
                        // Integer division again, so 19,999 becomes 1.
                        lexCounterGeneral.Total = lexCounterGeneral.Total / 10000;
                        break;
                    
                    case "16":
                        try
                        {
                            // Multiplying by 0.3048 produces a double, so 1000 feet becomes 304.8
                            // meters and rounds to 305.
                            lexCounterGeneral.Total = Convert.ToInt32(Convert.ToDouble(lexCounterGeneral.Total * 0.3048));
                        }
                        catch
                        {
                            ShowErrorMessage($"Couldn't convert{printerDevice.Model} general counter's total by measure 16.");
                        }

                        break;
                }
            }

            AddCounter(printerDevice, lexCounterGeneral);
        }

    }

    /// <summary>
    /// Adds nothing to the base supply loading.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
