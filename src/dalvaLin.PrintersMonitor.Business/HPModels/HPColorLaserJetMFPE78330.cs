/*
 * Describes one HP colour multifunction model to the monitoring agent. Capability flags are set to
 * true without querying the device, and firmware comes from two SNMP values joined with "¬".
 * Counters are handed to four engine classes. LoadSuppliesList first lets the base call build
 * DevicePrinter.SuppliesList, then rewrites types, colorants and part numbers from multilingual
 * description keywords, and then adds five pickup-roller entries read directly over SNMP. Every
 * method works on the DevicePrinter set in the constructor, the only state they share.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetMFPE78330 : HPStatistics
	{
		/// <summary>
		/// DevicePrinter must be assigned before the debug log, because the log line reads its
		/// manufacturer, model and resolved address.
		/// </summary>
		public HPColorLaserJetMFPE78330(PrinterDevice printerDevice)
		{
			this.DevicePrinter = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.DevicePrinter.Manufacturer}, {this.DevicePrinter.Model}, {this.DevicePrinter.IpAddressResolved}");
        }

        /// <summary>
        /// Copier, duplex, colour, fax and scan flags are all set unconditionally for this model;
        /// no SNMP query is made.
        /// </summary>
        public override void GetIsCopier()
		{
			this.DevicePrinter.IsCopier = true;
		}

		public override void GetIsDuplex()
		{
			this.DevicePrinter.IsDuplex = true;
		}

		public override void GetIsColor()
		{
			this.DevicePrinter.IsColor = true;
		}

        public override void GetIsFax()
        {
            this.DevicePrinter.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.DevicePrinter.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // Remove(0, 2) strips the first two characters of each reply. A reply shorter than two
            // characters, or any failed SNMP read, throws and is caught here, so the method
            // returns an empty string instead of propagating the error.
            try
			{
				string valRcvd = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", this.DevicePrinter).ToString().Remove(0, 2);
				string valRcvd2 =SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this.DevicePrinter).ToString().Remove(0, 2);

				// Example: replies "..FW1" and "..FW2" yield "FW1¬FW2".
				return valRcvd + "¬" + valRcvd2;
            }
			catch
			{
				return string.Empty;
			}			 
        }

        public override void LoadCountersList()
        {
            // The four engines run in this order, and each is given the same device object.
            new HPFutureSmartDefault(this.DevicePrinter).LoadCountersList();
            new HPAccentCountersRule(this.DevicePrinter).LoadCountersList();
			new HPScan(this.DevicePrinter).LoadCountersList();
			new HPDuplexEngine(this.DevicePrinter).LoadCountersList();
		}

		public override void LoadSuppliesList()
		{
			// The loop below rewrites the list left by the base call. The five entries built after
			// the loop never pass through this reclassification.
			base.LoadSuppliesList();

            foreach (Supply snpSupply in this.DevicePrinter.SuppliesList)
			{
				// This tests the type as it came from the base call, before the renames below.
				// Maintenance kits therefore get no parsed part number, even though they become
				// FUSER_KIT further down.
				if (snpSupply.Type != SupplyType.OPC_IMAGE_DEVELOPING_UNIT && snpSupply.Type != SupplyType.MAINTENANCE_KIT)
				{					
					snpSupply.PartNumber = HPStatistics.GetPartNumberFromDescription(snpSupply.Description);
				}

				// Matching lowercases the description first, so keywords are case-insensitive. The
				// three keyword checks are independent ifs, so a later match overrides an earlier
				// one. For example, a description containing both "transfer roller" and
				// "separation" ends up as PICKUPROLLER.
				if (snpSupply.Description.ToLower().Contains("transfer belt") || snpSupply.Description.ToLower().Contains("courroie de transfert") || snpSupply.Description.ToLower().Contains("overdracht riem") || snpSupply.Description.ToLower().Contains("cinta de transferencia"))
				{
					snpSupply.Type = SupplyType.TRANSFER_BELT;
				}

				if (snpSupply.Description.ToLower().Contains("transfer roller") || snpSupply.Description.ToLower().Contains("rouleau de transfert") || snpSupply.Description.ToLower().Contains("transferrol") || snpSupply.Description.ToLower().Contains("rodillo de transferencia"))
				{
					snpSupply.Type = SupplyType.TRANSFER_ROLLER;
				}

				if (snpSupply.Description.ToLower().Contains("pickup roller") || snpSupply.Description.ToLower().Contains("rouleau de ramassage") || snpSupply.Description.ToLower().Contains("pick-up rol") || snpSupply.Description.ToLower().Contains("pickup rol") || snpSupply.Description.ToLower().Contains("pick up rol") || snpSupply.Description.ToLower().Contains("rodillo de recogida") || snpSupply.Description.ToLower().Contains("separation") || snpSupply.Description.ToLower().Contains("séparation") || snpSupply.Description.ToLower().Contains("scheiding") || snpSupply.Description.ToLower().Contains("separación"))
				{
					snpSupply.Type = SupplyType.PICKUPROLLER;
				}

				// This tests the type after the keyword checks. A maintenance kit whose
				// description matched a keyword above keeps that new type instead of becoming
				// FUSER_KIT.
				if (snpSupply.Type == SupplyType.MAINTENANCE_KIT)
				{					
					snpSupply.Type = SupplyType.FUSER_KIT;
				}
				else if (snpSupply.Type == SupplyType.OPC_IMAGE_DEVELOPING_UNIT)
				{
					// The else-if chain takes the first colour found, in the order black, cyan,
					// magenta, yellow. If none matches, ColorantValue keeps its earlier value.
					if (snpSupply.Description.ToLower().Contains("black") || snpSupply.Description.ToLower().Contains("negro") || snpSupply.Description.ToLower().Contains("preto") || snpSupply.Description.ToLower().Contains("noir") || snpSupply.Description.ToLower().Contains("zwart"))
					{
						snpSupply.ColorantValue = "Black";
					}
					else if (snpSupply.Description.ToLower().Contains("cyan") || snpSupply.Description.ToLower().Contains("ciano") || snpSupply.Description.ToLower().Contains("cyaan") || snpSupply.Description.ToLower().Contains("cian"))
					{
						snpSupply.ColorantValue = "Cyan";
					}
					else if (snpSupply.Description.ToLower().Contains("magenta"))
					{
						snpSupply.ColorantValue = "Magenta";
					}
					else if (snpSupply.Description.ToLower().Contains("yellow") || snpSupply.Description.ToLower().Contains("amarillo") || snpSupply.Description.ToLower().Contains("amarelo") || snpSupply.Description.ToLower().Contains("jaune") || snpSupply.Description.ToLower().Contains("geel"))
					{
						snpSupply.ColorantValue = "Yellow";
					}
				}				
			}

			// Entries 23 to 27 are read one by one. In each OID pair the description and level
			// OIDs differ only in the column before the index. Level and StatusRemain receive the
			// same integer.
			Supply supply = new Supply(SupplyType.PICKUPROLLER);
			supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this.DevicePrinter).ToString();
			supply.Level = supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", this.DevicePrinter);
			// Only this first entry gets a part number parsed from its description; the other four
			// leave PartNumber as constructed.
			supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
			supply.MaxCapacity = -2;
			supply.ColorantValue = "NoApply";
			Statistic.AddSupply(this.DevicePrinter, supply);

			Supply supply2 = new Supply(SupplyType.PICKUPROLLER);
			supply2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", this.DevicePrinter).ToString();
			supply2.Level = supply2.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", this.DevicePrinter);
			supply2.MaxCapacity = -2;
			supply2.ColorantValue = "NoApply";
			Statistic.AddSupply(this.DevicePrinter, supply2);

			Supply supply3 = new Supply(SupplyType.PICKUPROLLER);
			supply3.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", this.DevicePrinter).ToString();
			supply3.Level = supply3.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", this.DevicePrinter);
			supply3.MaxCapacity = -2;
			supply3.ColorantValue = "NoApply";
			Statistic.AddSupply(this.DevicePrinter, supply3);

			Supply supply4 = new Supply(SupplyType.PICKUPROLLER);
			supply4.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", this.DevicePrinter).ToString();
			supply4.Level = supply4.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.26", this.DevicePrinter);
			supply4.MaxCapacity = -2;
			supply4.ColorantValue = "NoApply";
			Statistic.AddSupply(this.DevicePrinter, supply4);

			Supply supply5 = new Supply(SupplyType.PICKUPROLLER);
			supply5.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", this.DevicePrinter).ToString();
			supply5.Level = supply5.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.27", this.DevicePrinter);
			supply5.MaxCapacity = -2;
			supply5.ColorantValue = "NoApply";
			Statistic.AddSupply(this.DevicePrinter, supply5);
		}
	}
}
