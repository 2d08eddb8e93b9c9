/*
 * Adapts the shared HPStatistics behaviour to another model. Fixed capability flags are set on the
 * stored printer object. Supplies are loaded by the base class and then get part numbers and type
 * overrides from multilingual description keywords. Counters are built in a fixed order: base
 * load, pruning of service and other page counts, three HP engines, then three single-value SNMP
 * counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
	/// <summary>
	/// The constructor must set the inherited printer field before any override runs.
	/// </summary>
	public class HPColorLaserJetM751 : HPStatistics
	{
		public HPColorLaserJetM751(PrinterDevice printerDevice)
		{
			printer = printerDevice;
			
				AgentSDK.Log.Debug($@"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
		}
		#region Overrides

		public override void GetIsColor()
		{
			printer.IsColor = true;
		}

		public override void GetIsDuplex()
		{
			printer.IsDuplex = true;
		}

		public override void GetIsFax()
		{
			printer.IsFax = false;
		}

		public override void GetIsScan()
		{
			printer.IsScan = false;
		}

		public override void GetIsCopier()
		{
			printer.IsCopier = false;
		}

		/// <summary>
		/// Uses the same two SNMP values as the M750 class but in the opposite order: .5.0 first,
		/// then .6.0, joined by "¬".
		/// </summary>
		public override string GetFirmwareVersion()
		{
			return HexToString(SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printer).ToString()).Remove(0, 2) + "¬" + HexToString(SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printer).ToString()).Remove(0, 2);
		}

		public override void LoadSuppliesList()
		{
			// Everything below adjusts the list the base class fills, so it must run after the
			// base load.
			base.LoadSuppliesList();
			foreach (Supply supply in printer.SuppliesList)
			{
				if (supply.Type == SupplyType.PrintCartridge)
				{
					// Only print cartridges with a black, cyan, magenta or yellow keyword in
					// English, Spanish, Portuguese, French or Italian get a part number from their
					// description.
					if ((supply.Description.ToLower().Contains("negro")) || (supply.Description.ToLower().Contains("preto")) || (supply.Description.ToLower().Contains("black")) || (supply.Description.ToLower().Contains("noir")) || (supply.Description.ToLower().Contains("nero")))
					{
						supply.PartNumber = GetPartNumberOnSupply(supply.Description);
					}
					if ((supply.Description.ToLower().Contains("cian")) || (supply.Description.ToLower().Contains("ciano")))
					{
						supply.PartNumber = GetPartNumberOnSupply(supply.Description);
					}
					if ((supply.Description.ToLower().Contains("magenta")))
					{
						supply.PartNumber = GetPartNumberOnSupply(supply.Description);
					}
					if ((supply.Description.ToLower().Contains("amarillo")) || (supply.Description.ToLower().Contains("amarelo")) || (supply.Description.ToLower().Contains("yellow")) || (supply.Description.ToLower().Contains("jaune")) || (supply.Description.ToLower().Contains("giallo")))
					{
						supply.PartNumber = GetPartNumberOnSupply(supply.Description);
					}

				}
				// Checks run in sequence on the same supply, so later matches override earlier
				// Type or PartNumber values. A transfer kit gets a part number here and type 107
				// further down.
				if (supply.Description.ToLower().Contains("kit de transferencia") || supply.Description.ToLower().Contains("transfer kit"))
				{
					supply.PartNumber = GetPartNumberOnSupply(supply.Description);
				}
				if (supply.Description.ToLower().Contains("unidad de recogida") || supply.Description.ToLower().Contains("unidade de coleta") || supply.Description.ToLower().Contains("collection unit") || supply.Description.ToLower().Contains("unité de collecte"))
				{
					supply.Type = SupplyType.WasteTonerCartridge;
					supply.PartNumber = GetPartNumberOnSupply(supply.Description);

				}
				if (supply.Description.ToLower().Contains("kit de fusor") || supply.Description.ToLower().Contains("fuser kit") || supply.Description.ToLower().Contains("kit de fusion"))
				{
					supply.Type = (SupplyType)108;
				}
				if (supply.Description.ToLower().Contains("rodillos de transferencia") || supply.Description.ToLower().Contains("rolos de transferência") || supply.Description.ToLower().Contains("transfer roller") || supply.Description.ToLower().Contains("rouleaux de transfert"))
				{
					supply.Type = SupplyType.TransferUnit;
					// -2 marks the capacity as unknown, as in the unit 19 handling of the M750
					// class.
					supply.MaxCapacity = -2; //Unknown
				}
				if (supply.Description.ToLower().Contains("unidad limpieza") || supply.Description.ToLower().Contains("unidade de limpeza") || supply.Description.ToLower().Contains("cleaning unit") || supply.Description.ToLower().Contains("unité de nettoyage"))
				{
					supply.Type = SupplyType.CleanerUnit;
					supply.MaxCapacity = -2; //Unknown
				}
				if (supply.Description.ToLower().Contains("kit de transferencia") || supply.Description.ToLower().Contains("kit de transferência") || supply.Description.ToLower().Contains("transfer kit") || supply.Description.ToLower().Contains("kit de transfert"))
				{
					supply.Type = (SupplyType)107;
				}
				// Runs last, so a drum supply ends with no part number even if an earlier check
				// set one.
				if (supply.Description.ToLower().Contains("tambor") || supply.Description.ToLower().Contains("drum") || supply.Description.ToLower().Contains("tambour"))
				{
					supply.PartNumber = string.Empty;
				}
			}
		}

		public override void LoadCountersList()
		{
			base.LoadCountersList();
			// Uses a ToList snapshot so removal is allowed during the loop. The loop stops at the
			// first OtherPageCount, so ServicePageCount entries listed after it are not visited.
			foreach (Counter counter in printer.CountersList.ToList())
			{
				if (counter.Type == CounterType.ServicePageCount)
				{
					printer.CountersList.Remove(counter);
				}
				if (counter.Type.Equals(CounterType.OtherPageCount))
				{
					printer.CountersList.Remove(counter);
					break;
				}
			}
			// The engines run after the pruning, so counters they add are not removed by the loop
			// above.
			new HPFutureSmartDefault(printer).LoadCountersList();
			new HPDuplexEngine(printer).LoadCountersList();
			new HPAccentCountersRule(printer).LoadCountersList();

			// Each of these three counters gets only its Total from a single SNMP read.
			Counter digitalScan = new Counter(CounterType.DigitalScan);
			digitalScan.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", printer);
			Statistic.AddCounter(printer, digitalScan);
			Counter faxRetain = new Counter(CounterType.FaxSent);

			faxRetain.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", printer);
			Statistic.AddCounter(printer, faxRetain);
			Counter trayMono = new Counter(CounterType.TrayMono);
			trayMono.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", printer);
			Statistic.AddCounter(printer, trayMono);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Returns the text after the first "hp", case-insensitively, trimmed. For example,
		/// "Cartucho preto HP 658X" gives "658X". Descriptions without "hp" give an empty string.
		/// </summary>
		private string GetPartNumberOnSupply(string description)
		{
			if (description.ToLower().Contains("hp"))
			{
				return description.Substring(description.ToLower().IndexOf("hp") + 2).Trim();
			}
			else
			{
				return string.Empty;
			}
		}
		#endregion
	}
}
