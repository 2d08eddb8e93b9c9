/*
 * Reads counters and supplies from a printer over SNMP and hands each result to Statistic helpers,
 * together with the PrinterDevice stored by the constructor. Counters are four single reads with
 * no zero filter. Supplies are found by walking the Printer MIB supply description column with
 * GET-NEXT. For each row index found, colorant, capacity, unit, category and level are read by
 * appending that index to the other column OIDs.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class MinoltaBizhubPress1250P : KonicaStatistics
    {

        public MinoltaBizhubPress1250P(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Total Geral
            Counter counter2 = new Counter(CounterType.CopyTotal);
            // Each counter goes to Statistic.AddCounter whatever its value, zero included.
            counter2.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter2);

            counter2 = new Counter(CounterType.CopyTotalCopier);
            // The chained assignment stores one reading in both Total and Mono, so these counters
            // carry no color part.
            counter2.Mono = counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter2);

            counter2 = new Counter(CounterType.PrintTotal);
            counter2.Mono = counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter2);

            counter2 = new Counter(CounterType.CopyTotalBW);
            counter2.Mono = counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter2);

        }

        public override void LoadSuppliesList()
        {

            // The list is created only when it is null, so any supplies already present are kept.
            printerDevice.SuppliesList ??= new List<Supply>();

            // Only oidDescription is a full OID; it starts at the column and is advanced by each
            // GET-NEXT. The other strings end with a dot so that the row index can be appended.
            string oidDescription = ".1.3.6.1.2.1.43.11.1.1.6.1";

            string oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            string oidColorant = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            string oidMaximo = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string oidAtual = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oidCategory = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            // Walks prtMarkerSuppliesDescription with GET-NEXT. oidDescription is advanced by ref,
            // and the loop ends once the returned OID leaves that column.
            while (true)
            {
                Supply sup = new()
                {
                    Description = SnmpHelper.GetNextResponse(ref oidDescription, printerDevice).ToString()
                };

                if (!oidDescription.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    break;

                // The row index is the last OID segment, e.g. ".1.3.6.1.2.1.43.11.1.1.6.1.3" gives
                // 3; a non-numeric segment makes Convert.ToInt32 throw and ends the method.
                var contador = Convert.ToInt32(oidDescription.Substring(oidDescription.LastIndexOf(".") + 1));

                sup.ClientControlID = contador.ToString();
                sup.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorantIndex + Convert.ToString(contador), printerDevice);
                // ClientControlID ends up as the description OID plus the row index, without the
                // leading dot.
                sup.ClientControlID = $"1.3.6.1.2.1.43.11.1.1.6.1.{Convert.ToString(contador)}";

                // With colorant index 0 there is no colorant row to read, so the color is taken
                // from words in the description, checked in the order black, cyan, magenta,
                // yellow, with "NoApply" when none match.
                if (sup.ColorantIndex == 0)
                {
                    if (sup.Description.ToLower().IndexOf("black") > -1 ||
                        sup.Description.ToLower().Contains("negro") ||
                        sup.Description.ToLower().Contains("preto"))
                    {
                        sup.ColorantValue = "black";
                    }
                    else if (sup.Description.ToLower().IndexOf("cyan") > -1 ||
                             sup.Description.ToLower().Contains("ciano"))
                    {
                        sup.ColorantValue = "cyan";
                    }
                    else if (sup.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        sup.ColorantValue = "magenta";
                    }
                    else if (sup.Description.ToLower().IndexOf("yellow") > -1 ||
                             sup.Description.ToLower().Contains("amarillo") ||
                             sup.Description.ToLower().Contains("amarelo"))
                    {
                        sup.ColorantValue = "yellow";
                    }
                    else
                    {
                        sup.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    // A failed colorant read is swallowed and leaves ColorantValue unset.
                    try
                    {

                        sup.ColorantValue =
                            SnmpHelper.GetResponse(oidColorant + sup.ColorantIndex, printerDevice).ToString();
                    }
                    catch { }
                }
                sup.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaximo + Convert.ToString(contador), printerDevice);

                sup.Unit = SnmpHelper.GetResponseInt32(oidUnit + Convert.ToString(contador), printerDevice);

                // For unit 19, MaxCapacity is forced to -2, and below StatusRemain is copied from
                // Level instead of calling CalcStatusSupply.
                if (sup.Unit == 19)
                    sup.MaxCapacity = -2;

                // The category integer is cast straight to SupplyType, so the enum values must
                // match the numbers the device returns.
                sup.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidCategory + Convert.ToString(contador), printerDevice);
                sup.Level = SnmpHelper.GetResponseInt32(oidAtual + Convert.ToString(contador), printerDevice);

                if(sup.Unit != 19)
                    sup.CalcStatusSupply();
                else
                    sup.StatusRemain = sup.Level;

                // For models whose name contains "series printer", the raw Level overrides
                // whatever CalcStatusSupply set.
                if (printerDevice.Model.ToLower().IndexOf("series printer") > -1)
                    sup.StatusRemain = sup.Level;

                Statistic.AddSupply(printerDevice, sup);
            }
        }
    }
}
