/*
 * Reads a detailed set of page counters and adjusts the supply data loaded by the base
 * implementation, for one device over SNMP. LoadSuppliesList lets the base fill
 * printerDevice.SuppliesList first, then edits each supply in place. It recomputes status for
 * waste and transfer items without a colorant, marks most capacities -2, and inverts the status of
 * belt and fuser items. LoadCountersList adds counters in a fixed order, and the duplex counter is
 * computed from the sheets counter read just before it.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class OkidataC711 : OkidataStatistics
    {
        /// <summary>
        /// Stores the device and logs it; nothing is read until a Load method runs.
        /// </summary>
        public OkidataC711(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // The base must run first, because the loop below only edits supplies already in the
            // list.
            base.LoadSuppliesList();

            //condição criada pois o belt na ES4191 para imprimir 300 mil quando chega no fim da vida útil ele zera no snmp
            //quando o belt chega no fim de vida o ago para de imprimir entao forçaremos o belt zerar quando ele chegar no fim de vida util também para cliente não ficar confuso
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.wasteWaterContainer)
                {
                    // ColorantValue is lowercased before comparing, so "NoApply" in any casing
                    // matches.
                    if (supply.ColorantValue.ToLower() == "noapply")
                    {
                        // This uses the MaxCapacity the supply still holds, because the -2
                        // override below comes later in the same iteration.
                        supply.StatusRemain = supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);
                    }
                }

                if (supply.Type == SupplyType.transferKit)
                {
                    if (supply.ColorantValue.ToLower() == "noapply")
                    {
                        supply.StatusRemain = supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);
                    }
                }

                // Every supply whose Unit is not 7, except ink cartridges, ends with MaxCapacity
                // -2, after its status has already been set.
                if (supply.Unit != 7 && supply.Type != SupplyType.inkCartridge)
                {
                    supply.MaxCapacity = -2;
                }

                // Descriptions containing "belt" or "fuser" in any case get their status flipped
                // against 100, so 30 becomes 70. This runs last, so it also flips a status
                // recomputed just above.
                if (supply.Description.ToLower().Contains("belt") || supply.Description.ToLower().Contains("fuser"))
                {
                    supply.StatusRemain = (100 - supply.StatusRemain);
                }
            }
        }

        public override void LoadCountersList()
        {
            //total de páginas
            Counter counter = new(CounterType.Total);
            // The overall total comes from OidGeneral, and only Total is set.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice, 0);
            Statistic.AddCounter(printerDevice, counter);

            //total de impressões 
            //.1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1 (C711)
            counter = new(CounterType.PrintTotal);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", printerDevice, 0);
            // Total is the sum of the color and mono reads, as for every two-part counter below.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //modificação SHEETS        
            Counter tCounter = new(CounterType.Sheets);
            tCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3", printerDevice, 0);
            tCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3", printerDevice, 0);
            tCounter.Total = tCounter.Mono + tCounter.Color;

            // The sheets counter is kept in tCounter because the duplex step reuses its Color and
            // Mono.
            Statistic.AddCounter(printerDevice, tCounter);


            //Duplex
            //caso tenha impresso nao atualizará pois precisamos atualizar apenas a partir da info da leitura necessária imprimir pelo menos 1 vez em cada modo para atualizar os contadores
            //mono modo duplex
            Counter dCounter = new(CounterType.DuplexSheets);
            dCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.3", printerDevice, 0);
            dCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3", printerDevice, 0);
            // Duplex color is (sheets color minus the sum of the two reads) times 2. With 500
            // color sheets and reads of 300 and 100, Color becomes (500 - 400) * 2 = 200. This
            // needs tCounter filled first.
            dCounter.Color = (tCounter.Color - dCounter.Color) * 2;

            dCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.3", printerDevice, 0);
            dCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3", printerDevice, 0);
            // Mono follows the same rule, using its own two reads and tCounter.Mono.
            dCounter.Mono = (tCounter.Mono - dCounter.Mono) * 2;

            dCounter.Total = dCounter.Mono + dCounter.Color;
            Statistic.AddCounter(printerDevice, dCounter);

            //scan
            counter = new(CounterType.Scan);
            // Unlike the surrounding reads, the two scan reads pass no third argument.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //color1Sided
            counter = new(CounterType.ColorSingleSide);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1", printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1", printerDevice, 0);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //monoSingleSide
            counter = new(CounterType.MonoSingleSide);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1", printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1", printerDevice, 0);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //color2Side
            counter = new(CounterType.ColorDuplex);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1", printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1", printerDevice, 0);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //dupColor2side
            counter = new(CounterType.MonoDuplex);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1", printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1", printerDevice, 0);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //copyMono
            counter = new(CounterType.CopiesMono);
            // The copy and fax counters hold only Total.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1", printerDevice, 0);
            Statistic.AddCounter(printerDevice, counter);

            //copyColor
            counter = new(CounterType.CopiesColor);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", printerDevice, 0);
            Statistic.AddCounter(printerDevice, counter);

            //fax
            counter = new(CounterType.Fax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.24.1", printerDevice, 0);
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
