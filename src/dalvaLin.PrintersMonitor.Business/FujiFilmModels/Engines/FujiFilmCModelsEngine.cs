/*
 * Reads a FujiFilm model family over SNMP, with its own serial, firmware, counter and supply
 * handling. The serial number and firmware reads catch any exception and return an empty string.
 * Supplies start from the base loader, and then MaxCapacity is filled in from fixed slot numbers
 * chosen by supply type and color. Counters are built without the base loader: an engine total,
 * print and copy counters that each sum separate mono and color reads, and a scan total.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.FujiFilmModels.Engines;

public class FujiFilmCModelsEngine : FujiFilmStatistics
{
    public FujiFilmCModelsEngine(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Engine: FujiFilm C Default requested from printer => {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
    }

    public override string GetSerialNumber()
    {
        // Any exception from the read leads to string.Empty, so callers cannot tell a failed read
        // from an empty serial.
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.121.960.1.3.0", printerDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override string GetFirmwareVersion()
    {
        // This uses the same catch-all fallback as the serial number.
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.81.1.1.2.1", printerDevice).ToString();
        }
        catch 
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        //Ajustando os valores max capacity faltantes dos suprimentos da Fujifilm
        foreach (Supply supply in this.printerDevice.SuppliesList) 
        {
            string colorantValueLower = supply.ColorantValue.ToLower();
            string descriptionLower = supply.Description.ToLower();
                    
            // Ajustes para Fujifilm toners e drum (máximo )
            if (supply.Type.Equals(SupplyType.Toner))
            {
                if (colorantValueLower.Contains("black"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", this.printerDevice); //Fujifilm
                }
                else if (colorantValueLower.Contains("cyan"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", this.printerDevice); //Fujifilm
                }
                else if (colorantValueLower.Contains("magenta"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", this.printerDevice); //Fujifilm
                }
                else if (colorantValueLower.Contains("yellow"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", this.printerDevice); //Fujifilm
                }
            }
            else if (supply.Type.Equals(SupplyType.Drum))
            {
                // Drums are matched on description instead, using slots 6 to 9 in the order black,
                // yellow, magenta, cyan, and their colorant is rewritten as a capitalized name.
                // For example, a description containing "cyan" reads slot 9 and sets "Cyan".
                if (descriptionLower.Contains("black"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", this.printerDevice); //Fujifilm
                    supply.ColorantValue = "Black";
                }
                else if (descriptionLower.Contains("cyan"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", this.printerDevice); //Fujifilm
                    supply.ColorantValue = "Cyan";
                }
                else if (descriptionLower.Contains("magenta"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", this.printerDevice); //Fujifilm
                    supply.ColorantValue = "Magenta";
                }
                else if (descriptionLower.Contains("yellow"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", this.printerDevice); //Fujifilm
                    supply.ColorantValue = "Yellow";
                }
            }
            else if (supply.Type.Equals(SupplyType.ImageUnit))
            {
                // Any image unit takes its capacity from slot 5, with no color check.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", this.printerDevice); //Fujifilm
            }
        }
    }

    /// <summary>
    /// This override does not call the base loader, so these four counters are the only ones this
    /// method adds.
    /// </summary>
    public override void LoadCountersList()
    {
        // Contadores
        Counter countGeneral = new Counter(CounterType.ENGINEPAGES);
        countGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, countGeneral);

        Counter countPrint = new Counter(CounterType.PRINT);
        countPrint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.8", printerDevice);
        countPrint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.7", printerDevice);
        // For example, 800 mono and 200 color give a print total of 1000; the copy counter below
        // is summed the same way.
        countPrint.Total = countPrint.Mono + countPrint.Color;
        Statistic.AddCounter(printerDevice, countPrint);

        Counter countCopy = new Counter(CounterType.COPIES);
        countCopy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.29", printerDevice);
        countCopy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.28", printerDevice);
        countCopy.Total = countCopy.Mono + countCopy.Color;
        Statistic.AddCounter(printerDevice, countCopy);

        Counter countScan = new Counter(CounterType.SCAN);
        countScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.21", printerDevice);
        Statistic.AddCounter(printerDevice, countScan);
    }
}
