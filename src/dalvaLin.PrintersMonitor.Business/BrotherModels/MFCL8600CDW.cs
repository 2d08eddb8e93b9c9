/*
 * Reports monitoring data for a color multifunction device, combining BrotherStatistics base
 * results with values read by SNMP from device-specific OIDs. GetFirmwareVersion joins the base
 * firmware string with eight more values, each cut down to the text after its equals sign.
 * LoadSuppliesList decodes a maintenance byte block through PrivateMibInfoMaintenance, borrows
 * MaxCapacity values from the base supply list, and then puts the decoded list on the device in
 * place of the base one. LoadCountersList lets the base build the counters, then overwrites the
 * copy and print entries with direct reads.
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
    public class MFCL8600CDW : BrotherStatistics
    {
        #region Properties

        #endregion
        
        /// <summary>
        /// Stores the device in the inherited field that every override reads and writes, then logs
        /// which device is being read.
        /// </summary>
        public MFCL8600CDW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        #region Methods     
        /// <summary>
        /// Each extra value keeps only the part from its first equals sign onward. Quotes and
        /// equals signs become spaces and the result is trimmed, so a response ending in ="1.15"
        /// yields 1.15. With no equals sign, IndexOf returns -1 and Remove throws, which is not
        /// caught here. The result pairs values with spaces and separates the groups with ¬:
        /// base¬f2 f3¬f4 f5¬f6 f7¬f8 f9.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string firmware1 = base.GetFirmwareVersion();
            string firmware2 = SnmpHelper.GetResponse(@".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", printerDevice).ToString();
            firmware2 = firmware2.Remove(0, firmware2.IndexOf('=')).Replace('"', ' ').Replace('=', ' ').Trim();

            string firmware3 = SnmpHelper.GetResponse(@".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", printerDevice).ToString();
            firmware3 = firmware3.Remove(0, firmware3.IndexOf('=')).Replace('"', ' ').Replace('=', ' ').Trim();

            string firmware4 = SnmpHelper.GetResponse(@".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.9", printerDevice).ToString();
            firmware4 = firmware4.Remove(0, firmware4.IndexOf('=')).Replace('"', ' ').Replace('=', ' ').Trim();

            string firmware5 = SnmpHelper.GetResponse(@".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.10", printerDevice).ToString();
            firmware5 = firmware5.Remove(0, firmware5.IndexOf('=')).Replace('"', ' ').Replace('=', ' ').Trim();

            string firmware6 = SnmpHelper.GetResponse(@".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.11", printerDevice).ToString();
            firmware6 = firmware6.Remove(0, firmware6.IndexOf('=')).Replace('"', ' ').Replace('=', ' ').Trim();

            string firmware7 = SnmpHelper.GetResponse(@".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.12", printerDevice).ToString();
            firmware7 = firmware7.Remove(0, firmware7.IndexOf('=')).Replace('"', ' ').Replace('=', ' ').Trim();

            string firmware8 = SnmpHelper.GetResponse(@".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.13", printerDevice).ToString();
            firmware8 = firmware8.Remove(0, firmware8.IndexOf('=')).Replace('"', ' ').Replace('=', ' ').Trim();

            string firmware9 = SnmpHelper.GetResponse(@".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.14", printerDevice).ToString();
            firmware9 = firmware9.Remove(0, firmware9.IndexOf('=')).Replace('"', ' ').Replace('=', ' ').Trim();

            return firmware1 + "¬" + firmware2 + " " + firmware3 + "¬" + firmware4 + " " + firmware5 + "¬" + firmware6 + " " + firmware7 + "¬" + firmware8 + " " + firmware9;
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
        /// A blank response falls back to the base supply list as it is. Otherwise the decoded list
        /// takes its place. Any exception from the parsing reaches the caller unchanged through the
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
                    // As with the other Brother models here, the replacements run longest pattern
                    // first. On 01-04-20-20-20 this gives 01-04-00-00-00; the single-byte rule
                    // alone would leave 01-04-00-20-20.
                    privateValueSupplyLevel = privateValueSupplyLevel.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00"); //00 [20 20 20 20...]
                    privateValueSupplyLevel = privateValueSupplyLevel.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00"); //00 [20 20 20 20...]
                    privateValueSupplyLevel = privateValueSupplyLevel.Replace("01-02-20", "01-02-00"); //00 [20 20 20 20...]
                }

                //Tentativa de split com '-'
                split = privateValueSupplyLevel.Trim().Split('-');

                // Text without dashes comes back as one piece, so it is split on spaces instead.
                // For example, 0A 1B FF gives three tokens.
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
                    // The loop walks a copy because removing items from the list being enumerated
                    // would throw. Entries whose description contains ink or unit, in any case,
                    // are dropped before any retyping. So an entry described as Laser Unit is
                    // removed rather than becoming LaserUnit.
                    if (supply.Description.ToLower().Contains("ink") || supply.Description.ToLower().Contains("unit"))
                    {
                        infoMaintenance.SuppliesList.Remove(supply);
                        continue;
                    }

                    if (supply.Description.ToLower().Contains("belt"))
                        supply.Type = SupplyType.TransferBelt;

                    // The checks run in order and a later one overwrites an earlier one. A
                    // description containing both belt and laser therefore ends up as LaserUnit.
                    if (supply.Description.ToLower().Contains("laser"))
                        supply.Type = SupplyType.LaserUnit;

                    if (supply.Description.ToLower().Contains("pf kit"))
                        supply.Type = SupplyType.PaperFeedingKit;
                }
                #endregion  

                // The base list is loaded only as a source of MaxCapacity values. Its entries are
                // dropped when the decoded list is assigned below.
                base.LoadSuppliesList();

                #region Converts some maintenance information (maxcapacity and level)

                foreach (Supply supply in printerDevice.SuppliesList)
                {
                    //Get MaxCapacity
                    if (supply.Type == SupplyType.Revelator)
                    {
                        // Find returns the first Stopper entry, and a miss leaves the decoded list
                        // as it is. If several Revelator supplies exist, the last one visited sets
                        // the capacity.
                        Supply supplyRevelator = infoMaintenance.SuppliesList.Find(x => x.Type == SupplyType.Stopper);

                        if (supplyRevelator != null)
                            supplyRevelator.MaxCapacity = supply.MaxCapacity;
                    }

                    // Only base entries still typed Other whose description contains Belt Unit
                    // feed the TransferBelt capacity. This match is case-sensitive, unlike the
                    // checks above.
                    if (supply.Description.Contains("Belt Unit") && supply.Type == SupplyType.Other)
                    {
                        Supply supplyRevelator = infoMaintenance.SuppliesList.Find(x => x.Type == SupplyType.TransferBelt);

                        if (supplyRevelator != null)
                            supplyRevelator.MaxCapacity = supply.MaxCapacity;
                    }
                }

                printerDevice.SuppliesList = infoMaintenance.SuppliesList;

                foreach (Supply supply in printerDevice.SuppliesList)
                {
                    // Only the first WasteToner entry is changed, because the break ends the loop
                    // after it.
                    if (supply.Type == SupplyType.WasteToner)
                    {
                        supply.StatusRemain = -3; //-3 = STANDARD BROTHER INK LEVEL 
                        break;
                    }
                }

                #endregion
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Relies on the base pass to create the Copy, Copy1, Print and General entries. Types the
        /// base does not add are not filled. Each matching entry has its Total, Color and Mono
        /// replaced by three consecutive OID reads.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (Counter dataItem in printerDevice.CountersList)
            {
                if (dataItem.Type == CounterType.Copy)
                {
                    dataItem.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
                    dataItem.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
                    dataItem.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
                }
                if (dataItem.Type == CounterType.Copy1)
                {
                    dataItem.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
                    dataItem.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5 ", printerDevice);
                    dataItem.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
                }
                if (dataItem.Type == CounterType.Print)
                {
                    // Every Print entry is retyped before its values are set, so none remain typed
                    // Print after this loop. Because the ifs run in sequence, the retyped entry is
                    // not matched again by the General check.
                    dataItem.Type = CounterType.CopierPaperRoll1;
                    dataItem.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
                    dataItem.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
                    dataItem.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
                }
                // General keeps only its total.
                if (dataItem.Type == CounterType.General)
                {
                    dataItem.Mono = 0;
                    dataItem.Color = 0;
                }
            }
        }
        #endregion
    }
}
