/*
 * Reports two supplies at fixed OIDs, a black toner and a fuser unit, plus one page counter. For
 * each supply, -3 is turned into -100, and the level is then checked against capacity before
 * StatusRemain is set.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
	public class Es6150 : OkidataStatistics
	{
		public Es6150(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		public override void LoadSuppliesList()
		{
			// The toner description arrives either as a string or as an OctetString decoded by
			// HexToString. In both cases ?, ‡ and Æ are replaced with ç or ã.
			Supply supply = new Supply(SupplyType.TonerBlack);
			int lastIndex = 1;
			object response = SnmpHelper.GetResponse(OidDescriptionInitial + lastIndex.ToString(), printerDevice);
			if (response is string)
			{
				supply.Description = response.ToString();
				supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
			}
			else if (response is OctetString)
			{
				if (response as OctetString != default(OctetString))
				{
					supply.Description = HexToString(response);
				}
				supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
			}
			supply.ClientControlID = OidDescriptionInitial + lastIndex.ToString();
			supply.ColorantValue = "black";
			supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
			supply.Unit = 7;
			supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.1", printerDevice);
			// Turning -3 into -100 before the range check lets it pass through as one of the
			// copied sentinels.
			if (supply.Level == -3)
			{
				supply.Level = -100;
			}
			// A level above capacity or below zero is out of range, and -1, -2 and -100 are then
			// copied as they are. For example, capacity 100 and level 150 on the toner give
			// StatusRemain 0. An in-range level is copied directly.
			if (supply.Level > supply.MaxCapacity || supply.Level < 0)
			{
				if (supply.Level == -1 || supply.Level == -2 || supply.Level == -100)
				{
					supply.StatusRemain = supply.Level;
				}
				// Otherwise a waste item gets -2 and any other out-of-range toner gets 0.
				else if (supply.Type == SupplyType.WasteTonerBox || supply.Description.ToLower().IndexOf("waste") > -1)
				{
					supply.StatusRemain = -2;
				}
				else
				{
					supply.StatusRemain = 0;
				}
			}
			else
			{
				supply.StatusRemain = supply.Level;
			}
			Statistic.AddSupply(printerDevice, supply);
			// The fuser has a fixed description and ClientControlID, and its capacity and level
			// come from vendor OIDs.
			supply = new Supply(SupplyType.FusingUnit);
			supply.Description = "Fuser Unit OKI DATA CORP";
			supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.2";
			supply.ColorantValue = "black";
			supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.4.1", printerDevice);
			supply.Unit = 7;
			supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.3.1", printerDevice);
			if (supply.Level == -3)
			{
				supply.Level = -100;
			}
			if (supply.Level > supply.MaxCapacity || supply.Level < 0)
			{
				if (supply.Level == -1 || supply.Level == -2 || supply.Level == -100)
				{
					supply.StatusRemain = supply.Level;
				}
				else
				{
					supply.StatusRemain = 0;
				}
			}
			else
			{
				// Unlike the toner, an in-range fuser level goes through CalcStatusSupply with
				// capacity and level rather than being copied.
				supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);
			}
			Statistic.AddSupply(printerDevice, supply);
		}

		public override void LoadCountersList()
		{
			// Only a general page counter is reported, with Mono set equal to Total.
			Counter counter = new Counter(CounterType.General_Pages);
			counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			counter.Mono = counter.Total;
			Statistic.AddCounter(printerDevice, counter);
		}
	}
}
