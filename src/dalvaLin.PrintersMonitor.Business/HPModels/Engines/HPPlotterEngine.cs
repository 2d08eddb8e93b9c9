/*
 * Handles plotter-type devices over SNMP on top of the HP statistics base. The supply loader takes
 * the base class supply list, adjusts colorant names, reads capacity and level for each supply by
 * its position in the list, and rebuilds part numbers and descriptions. The counter loader sums
 * eight area readings into a square-metre Printed counter, and uses that total as the life count
 * when the device reports none. GetFirmwareVersion joins two decoded firmware strings.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

public class HPPlotterEngine : HPStatistics
{
    private const string OID_MAX_CAPACITY = ".1.3.6.1.2.1.43.11.1.1.8.1.";
    private const string OID_LEVEL = ".1.3.6.1.2.1.43.11.1.1.9.1.";

    public HPPlotterEngine(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        LoadModelNamePlotters();
        FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP 10 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);

    }

    public override string GetFirmwareVersion()
    {

        var oidMainboard = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0";
        var oidCPU = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0";

        try
        {
            // Each response is decoded with HexToString and its first two characters are dropped;
            // the two parts are joined with "¬". Any exception, including a decoded string shorter
            // than two characters, makes the method return an empty string.
            var firmwareMainboard = this.HexToString(SnmpHelper.GetResponse(oidMainboard, this.printerDevice).ToString()).Remove(0, 2);
            var firmwareCPU = this.HexToString(SnmpHelper.GetResponse(oidCPU, this.printerDevice).ToString()).Remove(0, 2);
            return firmwareMainboard + "¬" + firmwareCPU;
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // Position counter for the supply table: the pre-increment below makes the first supply
        // read row 1 and the second row 2, so values are matched to supplies purely by list order.
        var index = 0;

        base.LoadSuppliesList();

        foreach (var supply in this.printerDevice.SuppliesList)
        {
            // A marker kit with no colorant is labelled gray, which gives the description prefix
            // below a color word.
            if (supply.ColorantValue.ToLower().Equals("noapply"))
            {
                if (supply.Type.Equals(SupplyType.MarkerKit))
                {
                    supply.ColorantValue = "gray";
                }
            }

            if (supply.ColorantValue.ToLower().Equals("black"))
            {
                // The second and third supplies reported as black are renamed photo and matte
                // black, so this depends on the device listing supplies in that order; positions the
                // device does not report are skipped.
                if (this.printerDevice.SuppliesList.Count() > 1 && this.printerDevice.SuppliesList[1].Equals(supply))
                {
                    supply.ColorantValue = "photoBlack";
                }

                if (this.printerDevice.SuppliesList.Count() > 2 && this.printerDevice.SuppliesList[2].Equals(supply))
                {
                    supply.ColorantValue = "matteBlack";
                }
            }

            supply.MaxCapacity = SnmpHelper.GetResponseInt32(OID_MAX_CAPACITY + ++index, this.printerDevice);
            supply.Level = SnmpHelper.GetResponseInt32(OID_LEVEL + index, this.printerDevice);
            supply.CalcStatusSupply();
            // Read before the description is rebuilt, so the part number comes from the unprefixed
            // text.
            supply.PartNumber = GetPartNumber(supply.Description);
            // Prefixes the colorant with its first letter capitalised, e.g. "photoBlack" with "Ink
            // (AB 12)" gives "PhotoBlack Ink (AB 12)". An empty ColorantValue makes First() throw,
            // and this method does not catch it.
            supply.Description = supply.ColorantValue.First().ToString().ToUpper() + supply.ColorantValue.Substring(1) + " " + supply.Description;

        }
    }

    public override void LoadCountersList()
    {
        var value = 0;

        // The eight readings are summed as ints first and converted to square metres only once.
        value = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.12.2.5.1.0", this.printerDevice);
        var value2 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.12.2.5.2.0", this.printerDevice);
        value += value2;

        var value3 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.12.2.5.3.0", this.printerDevice);
        value += value3;

        var value4 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.12.2.5.4.0", this.printerDevice);
        value += value4;

        var value5 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.12.2.5.5.0", this.printerDevice);
        value += value5;

        var value6 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.12.2.5.6.0", this.printerDevice);
        value += value6;

        var value7 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.12.2.5.7.0", this.printerDevice);
        value += value7;

        var value8 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.12.2.5.8.0", this.printerDevice);
        value += value8;

        #region m²

        var counterAm2 = new Counter(CounterType.Printed);
        counterAm2.Total = this.ConvertToSquareMeters(value);


        Statistic.AddCounter(this.printerDevice, counterAm2);

        var counterLife = new Counter(CounterType.PrinterLifeCount);
        counterLife.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
        // A life count of zero or less falls back to the square-metre total, so a PrinterLifeCount
        // counter is added on both paths.
        if (counterLife.Total > 0)
        {
            Statistic.AddCounter(this.printerDevice, counterLife);
        }
        else
        {
            counterLife.Total = counterAm2.Total;
            Statistic.AddCounter(this.printerDevice, counterLife);
        }


        #endregion
    }

    private int ConvertToSquareMeters(int value)
    {
        const decimal squareInchToSquareMeter = 0.00064516M;
        // The cast truncates toward zero: 1,550,000 times 0.00064516 is 999.998, stored as 999.
        return (int)Decimal.Multiply(value, squareInchToSquareMeter);
    }

    /// <summary>
    /// Retorna o PartNumber contido entre parênteses na descrição do suprimento, sem espaços
    /// </summary>
    /// <param name="description">Descrição do Suprimento</param>
    private static string GetPartNumber(string description)
    {
        try
        {
            // Example: "Ink (AB 12)" gives begin 5 and end 10, so Substring(5, 5) is "AB 12" and
            // the result is "AB12". With no '(' begin is 0. With no ')' end is -1, the length goes
            // negative, Substring throws and an empty string is returned.
            var begin = description.IndexOf('(') + 1;
            var end = description.LastIndexOf(')');
            return description.Substring(begin, end - begin).Replace(" ", string.Empty);
        }
        catch
        {
            return string.Empty;
        }
    }
}
