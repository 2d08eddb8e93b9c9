/*
 * Reports monitoring data for a color multifunction device, mostly without the BrotherStatistics
 * base results. GetFirmwareVersion reads one SNMP value and keeps the text after its equals sign.
 * LoadSuppliesList decodes a maintenance byte block through PrivateMibInfoMaintenance and puts the
 * decoded list on the device. The base supply list is used only when the device returns a blank
 * value. LoadCountersList builds eight counters itself from direct SNMP reads instead of calling
 * the base loader. Every method works on the printerDevice field that the constructor sets.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL8610CDW : BrotherStatistics
    {
        #region Properties

        #endregion
        
        /// <summary>
        /// Stores the device in the inherited field that every override reads and writes, then logs
        /// which device is being read.
        /// </summary>
        public MFCL8610CDW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        #region Methods     
        /// <summary>
        /// For example, a response ending in ="1.08" returns 1.08. With no equals sign, IndexOf
        /// gives -1, Remove throws, and the catch returns the raw response unchanged.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string privateValue = SnmpHelper.GetResponse(@".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.10", printerDevice).ToString();

            try
            {
                return privateValue.Remove(0, privateValue.IndexOf('=')).Replace('"', ' ').Replace('=', ' ').Trim();
            }
            catch
            {
                return privateValue;
            }
        }

        /// <summary>
        /// All five capability flags are set to true without querying the device.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true; 
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true; 
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// A blank response keeps the base supply list. Otherwise the decoded list replaces it with
        /// no base capacities merged in. Parse errors reach the caller unchanged through the
        /// rethrow below.
        /// </summary>
        public override void LoadSuppliesList()
        {
            //brother6018 get ""
            string privateValueSupplyLevel = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            if(privateValueSupplyLevel.Trim() == String.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] split = null;

                //[2020-06-16] Ajuste para funcionar em outros modelos
                if (!privateValueSupplyLevel.ToLower().Contains(" ff") && !privateValueSupplyLevel.ToLower().Contains("-ff"))
                {
                    privateValueSupplyLevel = BitConverter.ToString(SnmpHelper.GetResponseArray(@".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    // The replacements run longest pattern first. On 01-04-20-20-20 this yields
                    // 01-04-00-00-00, whereas the single-byte rule alone would leave
                    // 01-04-00-20-20.
                    privateValueSupplyLevel = privateValueSupplyLevel.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00"); //00 [20 20 20 20...]
                    privateValueSupplyLevel = privateValueSupplyLevel.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00"); //00 [20 20 20 20...]
                    privateValueSupplyLevel = privateValueSupplyLevel.Replace("01-02-20", "01-02-00"); //00 [20 20 20 20...]
                }

                //Tentativa de split com '-'
                split = privateValueSupplyLevel.Trim().Split('-');

                // Text without dashes comes back as a single piece, so it is split on spaces
                // instead. For example, 0A 1B FF gives three tokens.
                if (split.Length == 1)
                    split = privateValueSupplyLevel.Trim().Split(' ');

                List<byte> listSupplyLevel = new List<byte>();
                foreach (string hex in split)
                {
                    // Tokens must be bare hex. A 0x prefix, a non-hex token or a value above FF
                    // makes byte.Parse throw.
                    listSupplyLevel.Add(byte.Parse(hex, NumberStyles.HexNumber));
                }
                
                PrivateMibInfoMaintenance infoMaintenance = new PrivateMibInfoMaintenance(listSupplyLevel);
                infoMaintenance.DoParser();
                                
                #region Converte
                //converte intervalo de manutenção em reveladores
                foreach (Supply supply in new List<Supply>(infoMaintenance.SuppliesList))
                {
                    // The loop iterates over a copy so that entries can be removed from the
                    // original without breaking the enumeration. Any description containing ink or
                    // unit, in any case, is dropped before the type checks run.
                    if (supply.Description.ToLower().Contains("ink") || supply.Description.ToLower().Contains("unit"))
                    {
                        infoMaintenance.SuppliesList.Remove(supply);
                        continue;
                    }

                    // These checks run in order, so the last match decides the type. For example,
                    // a description containing both belt and pf kit becomes PaperFeedingKit.
                    if (supply.Description.ToLower().Contains("belt"))
                        supply.Type = SupplyType.TransferBelt;

                    if (supply.Description.ToLower().Contains("laser"))
                        supply.Type = SupplyType.LaserUnit;

                    if (supply.Description.ToLower().Contains("pf kit"))
                        supply.Type = SupplyType.PaperFeedingKit;
                }
                #endregion
                                                
                // The surviving decoded entries become the device's whole list. No base supplies
                // are loaded on this path.
                printerDevice.SuppliesList = infoMaintenance.SuppliesList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The base loader is not called, so only the counters added here appear. Each AddCounter
        /// appends to the device's list in the order written.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter_GeralCount = new Counter(CounterType.General);
            // OidGeneral is inherited. General gets a total only, with Mono and Color left as
            // constructed.
            counter_GeralCount.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(this.printerDevice, counter_GeralCount);

            Counter counter_CopyCount = new Counter(CounterType.Copy);
            // Copy, Copy1, Print and FaxPag each take Total, Color and Mono from three consecutive
            // OIDs.
            counter_CopyCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            counter_CopyCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            counter_CopyCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            Statistic.AddCounter(this.printerDevice, counter_CopyCount);

            Counter counter_PrintCount = new Counter(CounterType.Copy1);
            counter_PrintCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            counter_PrintCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
            counter_PrintCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
            Statistic.AddCounter(this.printerDevice, counter_PrintCount);

            Counter counter_Scan = new Counter(CounterType.Print);
            counter_Scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.13", printerDevice);
            counter_Scan.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.14", printerDevice);
            counter_Scan.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.15", printerDevice);
            Statistic.AddCounter(this.printerDevice, counter_Scan);

            Counter counter_Fax_Pag = new Counter(CounterType.FaxPag);
            counter_Fax_Pag.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.17", printerDevice);
            counter_Fax_Pag.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.18", printerDevice);
            counter_Fax_Pag.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.19", printerDevice);
            Statistic.AddCounter(this.printerDevice, counter_Fax_Pag);

            Counter counter_PaperRoll1 = new Counter(CounterType.Tray1);
            // The three tray counters carry only a total, one OID each, and are stored as Tray1,
            // CopierBandeja2 and Tray3.
            counter_PaperRoll1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            Statistic.AddCounter(this.printerDevice, counter_PaperRoll1);

            Counter counter_PaperRoll2 = new Counter(CounterType.CopierBandeja2);
            counter_PaperRoll2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            Statistic.AddCounter(this.printerDevice, counter_PaperRoll2);

            Counter counter_PaperRoll3 = new Counter(CounterType.Tray3);
            counter_PaperRoll3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            Statistic.AddCounter(this.printerDevice, counter_PaperRoll3);

            Counter counter_Faxes = new Counter(CounterType.Faxes);
            // Each Faxes field adds two OIDs. For example, totals of 40 and 15 give a Faxes Total
            // of 55.
            counter_Faxes.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice) +
                                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.10", printerDevice);
            counter_Faxes.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice) +
                                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.11", printerDevice);
            counter_Faxes.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice) +
                                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.12", printerDevice);
            Statistic.AddCounter(this.printerDevice, counter_Faxes);
        }
        #endregion
    }
}
