/*
 * Two statistics classes for specific multifunction models fill a shared PrinterDevice with fixed
 * capability flags, SNMP-read page, fax and scan counters, and a supplies list. Each instance
 * keeps the PrinterDevice given to its constructor, and every override writes its results onto
 * that object; counters are registered through Statistic.AddCounter. MFCJ6920DW builds its
 * supplies by reusing the HL5340D loader, then pruning and relabeling what it produced. MFCJ6935DW
 * reads a maintenance byte blob, rebuilds it into bytes for PrivateMibInfoMaintenance, and falls
 * back to the base loader when the device returns an empty answer.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System.Collections.Generic;
using System.Linq;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
	public class MFCJ6920DW : BrotherStatistics
	{
		/// <summary>
		/// Stores the device that every later override reads from and writes to, and logs which
		/// device is being read.
		/// </summary>
		public MFCJ6920DW(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		/// <summary>
		/// The capability flags in this class are fixed to true for this model; none of them
		/// queries the device.
		/// </summary>
		public override void GetIsCopier()
		{
			this.printerDevice.IsCopier = true;
		}

		public override void GetIsFax()
		{
			this.printerDevice.IsFax = true;
		}

		public override void GetIsColor()
		{
			this.printerDevice.IsColor = true;
		}

		public override void GetIsDuplex()
		{
			this.printerDevice.IsDuplex = true;
		}

		public override void GetIsScan()
		{
			this.printerDevice.IsScan = true;
		}

		public override void LoadSuppliesList()
		{
            FensaTra.SDK.Setup.AgentSDK.Log.Debug(this.printerDevice.Model + " using HL5340D's supplies loader");

            // This must run first, because it fills printerDevice.SuppliesList, which every loop below then
            // filters or edits.
            var HL5340D = new HL5340D(this.printerDevice);
            HL5340D.LoadSuppliesList();

            //Remover Toner/Ink
            List<Supply> lstNewSupply = new List<Supply>(this.printerDevice.SuppliesList);
            // Iterates the original list while removing from a copy, because removing from the
            // list being enumerated would throw on the next step; the match is case-insensitive
            // because the description is lowered first.
            foreach (var supply in this.printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().IndexOf("toner/ink") > -1)
                { lstNewSupply.Remove(supply); }

            }
            // Swaps in the filtered copy, so the loops below see the list without the "toner/ink"
            // entries.
            this.printerDevice.SuppliesList = lstNewSupply;

            //Remover fuser unit
            foreach (var supply in this.printerDevice.SuppliesList)
            {
                // Removes only the first fuser unit entry; the break is required because the list
                // is modified while being enumerated, and continuing the loop would throw.
                if (supply.Description.ToLower().IndexOf("fuser unit") > -1)
                { this.printerDevice.SuppliesList.Remove(supply); break; }
            }

            foreach (var supply in this.printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().IndexOf("drum") > -1)
                {
                    // Reads capacity and level for supply index 1.2, and applies them to every
                    // entry whose description contains "drum".
                    int maxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", this.printerDevice);
                    int level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", this.printerDevice);

                    // A zero or negative reading leaves the value from the HL5340D loader in
                    // place, so a failed or empty SNMP read does not wipe the drum data.
                    if (maxCapacity > 0)
                    { supply.MaxCapacity = maxCapacity; }

                    if (level > 0)
                    { supply.Level = level; }
                }
                // ToolKit entries are renamed to "Toner/Ink " plus their colorant and retyped as
                // Developer. This runs after the "toner/ink" removal above, so these renamed
                // entries stay in the list.
                if (supply.Type == SupplyType.ToolKit)
                {
                    supply.Description = "Toner/Ink " + supply.ColorantValue;
                    supply.Type = SupplyType.Developer;
                }
            }
        }

		public override void LoadCountersList()
		{
            var counter = new Counter(CounterType.AllIncludingMono);
            // OidGeneral comes from the BrotherStatistics base; this is the overall page count
            // with no mono or color split.
            counter.Total = SnmpHelper.GetResponseInt32((OidGeneral), this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.CopyAll);
            counter.Total = SnmpHelper.GetResponseInt32((".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1"), this.printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.FaxAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", this.printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.PrintAllMono);
            // The chained assignment gives Total and Mono the same reading, since this counter is
            // mono only.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.ScanAllImages);
            // The scan total is the sum of three device values, for example 100 + 20 + 5 gives
            // 125.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", this.printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", this.printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);
            
        }
	}

    public class MFCJ6935DW : BrotherStatistics
    {
		public MFCJ6935DW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// As in the other model, all five capability flags are fixed to true without a device
        /// query.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

		public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.AllIncludingMono);
            counter.Total = SnmpHelper.GetResponseInt32((OidGeneral), this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.CopyAll);
            counter.Total = SnmpHelper.GetResponseInt32((".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1"), this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", this.printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.FaxAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", this.printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.FaxRx);
            // Received faxes are the sum of three separate device values added into Total; Mono
            // and Color stay unset.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.11", this.printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.14", this.printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.23", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.PrintAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", this.printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.ScanAllImages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", this.printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", this.printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.BlackAndWhitePaperSheets);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", this.printerDevice);
            // Total is derived rather than read, for example 300 mono sheets and 200 color sheets
            // give 500.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.printerDevice, counter);

            // Unlike most counters here, Total, Mono and Color are each read from their own value
            // instead of being summed.
            counter = new Counter(CounterType.PaperTransferCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.2.1.3.7", this.printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.2.1.3.8", this.printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.2.1.3.9", this.printerDevice)
            };
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.OriginalScanned)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.2.1.3.16", this.printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.2.1.3.17", this.printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.2.1.3.18", this.printerDevice)
            };
            Statistic.AddCounter(this.printerDevice, counter);

        }

		#region Maintenance Information
		private const string OID_MAINTENANCE_INFO_LAST_DATA = ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0";

		public override void LoadSuppliesList()
		{
            // The maintenance data is first read as text so its form can be checked before any
            // byte parsing.
            string strReturn = SnmpHelper.GetResponse(OID_MAINTENANCE_INFO_LAST_DATA, this.printerDevice).ToString();
            // A blank answer means no maintenance data, so the generic base loader builds the
            // supplies list instead.
            if (strReturn.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[] strSplit = null;

                // When the text does not already contain hex pairs separated by " ff" or "-ff",
                // the raw bytes are fetched again and turned into a dash-separated hex string such
                // as "01-04-20".
                if (!strReturn.ToLower().Contains(" ff") && !strReturn.ToLower().Contains("-ff"))
                {
                    strReturn = BitConverter.ToString(SnmpHelper.GetResponseArray(OID_MAINTENANCE_INFO_LAST_DATA, this.printerDevice) as byte[]).Trim();
                    //Remove o 20 do Info Maintenance Last Data ASCII
                    strReturn = strReturn.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    strReturn = strReturn.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    strReturn = strReturn.Replace("01-02-20", "01-02-00"); //MFCJ6972
                    
                }
                // Dash separators are tried first; a single piece means the text used spaces, so
                // it is split again on spaces.
                strSplit = strReturn.Trim().Split('-');
                if (strSplit.Length == 1)
                { strSplit = strReturn.Trim().Split(' '); }
                List<byte> strRetorno = new List<byte>();
                foreach (string strTmp in strSplit)
                {
                    // Each token must be a valid hex byte. A malformed token makes byte.Parse
                    // throw, and the catch below rethrows it to the caller.
                    strRetorno.Add(byte.Parse(strTmp, System.Globalization.NumberStyles.HexNumber));
                }

                // DoParser reads the byte list and fills the parser's own SuppliesList, which is
                // filtered next.
                PrivateMibInfoMaintenance privateMibInfoMaintenance = new PrivateMibInfoMaintenance(strRetorno);
                privateMibInfoMaintenance.DoParser();

                // Loops over a copy so entries can be removed from the parser's list mid-loop.
                // Anything with "ink" or "unit" in its description is dropped.
                foreach (var supply in new List<Supply>(privateMibInfoMaintenance.SuppliesList))
                {
                    if (supply.Description.ToLower().Contains("ink") || supply.Description.ToLower().Contains("unit"))
                    { privateMibInfoMaintenance.SuppliesList.Remove(supply); }

                    // Replace is case-sensitive, so only the exact word "Toner" becomes "Ink",
                    // even though the check ignores case.
                    if (supply.Type == SupplyType.ToolKit && supply.Description.ToLower().Contains("toner"))
                    { supply.Description = supply.Description.Replace("Toner", "Ink"); }

                    // Every remaining ToolKit supply is reported as Developer, matching how the
                    // other model relabels them.
                    if (supply.Type == SupplyType.ToolKit)
                    { supply.Type = SupplyType.Developer; }
                }

                // Replaces the device's supplies list with the parsed one instead of merging into
                // it.
                this.printerDevice.SuppliesList = privateMibInfoMaintenance.SuppliesList;
            }
            catch { throw; }
        }
        #endregion
    }
}
