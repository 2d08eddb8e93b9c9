/*
 * Describes another HP colour multifunction model. Capability flags are set to true, and firmware
 * comes from two SNMP replies decoded with HexToString and joined with "¬". Counters come from two
 * engine classes. LoadSuppliesList lets the base call build DevicePrinter.SuppliesList, then
 * remaps enum types and assigns colorants, types and part numbers from multilingual description
 * keywords. It then adds three pickup-roller entries read over SNMP. All methods act on the
 * DevicePrinter assigned in the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetMFPE78625 : HPStatistics
	{
		/// <summary>
		/// DevicePrinter is assigned before logging because the log line reads from it.
		/// </summary>
		public HPColorLaserJetMFPE78625(PrinterDevice printerDevice)
		{
			this.DevicePrinter = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.DevicePrinter.Manufacturer}, {this.DevicePrinter.Model}, {this.DevicePrinter.IpAddressResolved}");
        }

        /// <summary>
        /// These flags are fixed for this model rather than queried from the device.
        /// </summary>
        public override void GetIsCopier()
		{
			this.DevicePrinter.IsCopier = true;
		}

		public override void GetIsFax()
		{
			this.DevicePrinter.IsFax = true;
		}

		public override void GetIsColor()
		{
			this.DevicePrinter.IsColor = true;
		}

		public override void GetIsDuplex()
		{
			this.DevicePrinter.IsDuplex = true;
		}

		public override void GetIsScan()
		{
			this.DevicePrinter.IsScan = true;
		}

		public override string GetFirmwareVersion()
		{
			// There is no try/catch here. A failed SNMP read, a failed HexToString conversion, or
			// decoded text shorter than two characters throws to the caller. Remove(0, 2) runs on
			// the decoded text, not on the raw reply.
			string valRcvd, valRcvd2;

			valRcvd = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", this.DevicePrinter).ToString()).Remove(0, 2);
			valRcvd2 = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this.DevicePrinter).ToString()).Remove(0, 2);

			return valRcvd + "¬" + valRcvd2;
		}

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();

			foreach (Supply supply in this.DevicePrinter.SuppliesList)
			{
				// The three enum remaps are independent ifs run in this order. FEEDER_CASSETTE
				// becomes PICKUPROLLER, which is a different member from PICKUP_ROLLER, so it is
				// not then turned into TONER by the first check.
				if (supply.Type == SupplyType.PICKUP_ROLLER)
					supply.Type = SupplyType.TONER;

				if (supply.Type == SupplyType.MAXIMUM_CAPACITY)
					supply.Type = SupplyType.TRANSFER_BELT;

				if (supply.Type == SupplyType.FEEDER_CASSETTE)
					supply.Type = SupplyType.PICKUPROLLER;

				// Colour checks are independent ifs on the lowercased description, so the last
				// match wins: text containing both "cyan" and "yellow" gets Yellow. Black is
				// assigned only to OPC units, further down.
				if (supply.Description.ToLower().Contains("cyan") || supply.Description.ToLower().Contains("cian") || supply.Description.ToLower().Contains("ciano") || supply.Description.ToLower().Contains("cyjan"))
					supply.ColorantValue = "Cyan";

				if (supply.Description.ToLower().Contains("magenta"))
					supply.ColorantValue = "Magenta";

				if (supply.Description.ToLower().Contains("yellow") || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo") || supply.Description.ToLower().Contains("żółty") || supply.Description.ToLower().Contains("gul") || supply.Description.ToLower().Contains("groc") || supply.Description.ToLower().Contains("giallo") || supply.Description.ToLower().Contains("jaune"))
					supply.ColorantValue = "Yellow";

				if (supply.Description.ToLower().Contains("transfer roller") ||
					supply.Description.ToLower().Contains("rodillos de transferencia") ||
					supply.Description.ToLower().Contains("rolos de transferencia") ||
					supply.Description.ToLower().Contains("rolki transferowe") ||
					supply.Description.ToLower().Contains("overføringsruller") ||
					supply.Description.ToLower().Contains("overførselsruller") ||
					supply.Description.ToLower().Contains("rodets de transferència") ||
					supply.Description.ToLower().Contains("rulli di trasferimento") ||
                    supply.Description.ToLower().Contains("rouleaux de transfert"))
				{
					supply.Type = SupplyType.TRANSFER_ROLLER;
				}

				// Feeder kits keep their type but get a part number parsed from the description.
				if (supply.Description.ToLower().Contains("kit alimentador") ||
					supply.Description.ToLower().Contains("feeder kit") ||
					supply.Description.ToLower().Contains("voerset") ||
					supply.Description.ToLower().Contains("trealamh friothálacha") ||
					supply.Description.ToLower().Contains("kit d'alimentation") ||
					supply.Description.ToLower().Contains("kit alimentatore"))
				{
					supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
				}

				// A fuser keyword retypes the supply whatever its earlier type, including one just
				// set by the transfer-roller check.
				if (supply.Description.ToLower().Contains("fuser kit") ||
					supply.Description.ToLower().Contains("kit de fusor") ||
					supply.Description.ToLower().Contains("kit fusor") ||
					supply.Description.ToLower().Contains("zestaw utrwalający") ||
					supply.Description.ToLower().Contains("fikseringssett") ||
					supply.Description.ToLower().Contains("kit fusore") ||
					supply.Description.ToLower().Contains("kit de fusion"))
				{
					supply.Type = SupplyType.FUSER_KIT;
				}

				// Only an OPC unit with a black keyword gets Black and a part number here. OPC
				// units of other colours get a colorant above but no part number in this method.
				if (supply.Type == SupplyType.OPC_IMAGE_DEVELOPING_UNIT)
				{
					if (supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto") || supply.Description.ToLower().Contains("black") ||
						supply.Description.ToLower().Contains("noir") || supply.Description.ToLower().Contains("zwart") || supply.Description.ToLower().Contains("dubh") ||
						supply.Description.ToLower().Contains("negre") || supply.Description.ToLower().Contains("negre"))
					{
                        supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
                        supply.ColorantValue = "Black";
					}
				}

				// This check runs after all remaps. A supply that arrived as PICKUP_ROLLER (now
				// TONER), or one retyped by the transfer-roller keywords, also gets its part
				// number parsed.
				if (supply.Type == SupplyType.TONER ||
					supply.Type == SupplyType.TRANSFER_KIT ||
					supply.Type == SupplyType.TRANSFER_BELT ||
					supply.Type == SupplyType.ETB ||
					supply.Type == SupplyType.TRANSFER_ROLLER ||
					supply.Type == SupplyType.IMAGING_UNIT)
				{
					supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
				}
			}

			// Entries 23, 24 and 25 are read with description and level OIDs that differ only in
			// the column. The parameterless Supply constructor is used, so Type is set explicitly
			// before each entry is added.
			Supply oSupply = new Supply();
			oSupply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this.DevicePrinter).ToString();
			oSupply.StatusRemain = oSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", this.DevicePrinter);
			// Only the first entry gets a parsed part number; the second and third get an empty
			// string.
			oSupply.PartNumber = HPStatistics.GetPartNumberFromDescription(oSupply.Description);
			oSupply.MaxCapacity = -2;
			oSupply.ColorantValue = "NoApply";
			oSupply.Type = SupplyType.PICKUPROLLER;
			Statistic.AddSupply(DevicePrinter, oSupply);

			Supply oSupply2 = new Supply();
			oSupply2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", this.DevicePrinter).ToString();
			oSupply2.StatusRemain = oSupply2.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", this.DevicePrinter);
			oSupply2.PartNumber = "";
			oSupply2.MaxCapacity = -2;
			oSupply2.ColorantValue = "NoApply";
			oSupply2.Type = SupplyType.PICKUPROLLER;
			Statistic.AddSupply(DevicePrinter, oSupply2);

			Supply oSupply3 = new Supply();
			oSupply3.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", this.DevicePrinter).ToString();
			oSupply3.StatusRemain = oSupply3.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", this.DevicePrinter);
			oSupply3.PartNumber = "";
			oSupply3.MaxCapacity = -2;
			oSupply3.ColorantValue = "NoApply";
			oSupply3.Type = SupplyType.PICKUPROLLER;
			Statistic.AddSupply(DevicePrinter, oSupply3);
		}

		public override void LoadCountersList()
		{
			// Counters come from the default HP engine and then the duplex engine, both run on the
			// same device object.
			new HPDefaultModel(this.DevicePrinter).LoadCountersList();
			new HPDuplexEngine(this.DevicePrinter).LoadCountersList();
		}
	}
}
