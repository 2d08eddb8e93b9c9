/*
 * Builds the supply and counter lists for one Okidata multifunction model straight from SNMP,
 * without calling the base loaders. Supplies are found by walking the supply description column
 * one index at a time. Each index then drives reads of colorant, capacity, type and level from
 * standard and vendor OIDs. Counters are a fixed set read from one vendor subtree, each pairing a
 * total with a mono value.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using System;
using System.Linq;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
	public class ES7170MFP : OkidataStatistics
	{
		/// <summary>
		/// Keeps the device that the loaders read from and fill, and logs which device is being
		/// read.
		/// </summary>
		public ES7170MFP(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		public override void LoadSuppliesList()
		{
			string currentOIDToAnalyse = ".1.3.6.1.2.1.43.11.1.1.6.1";
			string OIDColorantValueToAnalyse = ".1.3.6.1.2.1.43.11.1.1.3.1.";
			string OIDPigmentTypeToAnalyse = ".1.3.6.1.2.1.43.12.1.1.4.1.";
			string OIDNorthAmericaToAnalyse = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
			string OIDLevelToAnalyse = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.";
			string OIDTypeToAnalyse = ".1.3.6.1.2.1.43.11.1.1.5.1.";
			// Each pass asks for the OID after currentOIDToAnalyse, and GetNextResponse advances
			// it by ref. The loop ends once the returned OID no longer lies under the description
			// column.
			while (true)
			{
				Supply supplyTemp = new Supply();
				supplyTemp.Description = SnmpHelper.GetNextResponse(ref currentOIDToAnalyse, printerDevice).ToString();
				if (!currentOIDToAnalyse.Contains("1.3.6.1.2.1.43.11.1.1.6.1."))
				{
					break;
				}
				// The index is the last OID component, so ...6.1.3 gives 3. It keys every
				// per-supply read below.
				int lastIndex = Convert.ToInt32(currentOIDToAnalyse.Substring(currentOIDToAnalyse.LastIndexOf(".") + 1));
				supplyTemp.ClientControlID = lastIndex.ToString();
				supplyTemp.ColorantIndex = SnmpHelper.GetResponseInt32(OIDColorantValueToAnalyse + lastIndex.ToString(), printerDevice);
				try
				{
					// A colorant index of 0, or any exception while reading the pigment name,
					// leaves ColorantValue as NoApply.
					if (supplyTemp.ColorantIndex == 0)
					{
						supplyTemp.ColorantValue = "NoApply";
					}
					else
					{
						supplyTemp.ColorantValue = SnmpHelper.GetResponse(OIDPigmentTypeToAnalyse + supplyTemp.ColorantIndex.ToString(), printerDevice).ToString();
					}
				}
				catch
				{
					supplyTemp.ColorantValue = "NoApply";
				}
				supplyTemp.MaxCapacity = SnmpHelper.GetResponseInt32(OIDNorthAmericaToAnalyse + lastIndex.ToString(), printerDevice);
				supplyTemp.Unit = 7;
				// A non-positive capacity from the vendor OID falls back to the standard capacity
				// column.
				if (supplyTemp.MaxCapacity <= 0)
				{
					supplyTemp.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + lastIndex.ToString(), printerDevice);
					supplyTemp.Unit = 19;
				}
				supplyTemp.Type = (SupplyType)SnmpHelper.GetResponseInt32(OIDTypeToAnalyse + lastIndex.ToString(), printerDevice);
				supplyTemp.Level = SnmpHelper.GetResponseInt32(OIDLevelToAnalyse + lastIndex.ToString(), printerDevice);
				// Vendor levels below -3 other than -100 become -2, and -3 on black toner becomes
				// -100. For example, -7 turns into -2 and then, being non-positive, triggers the
				// standard-level read below.
				if (supplyTemp.Level < -3 && supplyTemp.Level != -100)
				{
					supplyTemp.Level = -2;
				}
				else if (supplyTemp.Level == -3 && supplyTemp.Type == SupplyType.TonerBlack)
				{
					supplyTemp.Level = -100;
				}
				// Unit is reset here, so the unit chosen alongside the capacity does not reach the
				// status step. Only a non-negative level from the standard column switches it to
				// 7.
				supplyTemp.Unit = 19;
				if (supplyTemp.Level <= 0)
				{
					supplyTemp.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + lastIndex.ToString(), printerDevice);
					if (supplyTemp.Level == -3 && supplyTemp.Type == SupplyType.TonerBlack)
					{
						supplyTemp.Level = -100;
					}
					if (supplyTemp.Level >= 0)
					{
						supplyTemp.Unit = 7;
					}
				}
				// Status is computed while MaxCapacity still holds the value read above, just
				// before it is overwritten with -2.
				if (supplyTemp.Unit != 19)
				{
					supplyTemp.CalcStatusSupply();
				}
				else
				{
					supplyTemp.StatusRemain = supplyTemp.Level;
				}
				supplyTemp.MaxCapacity = -2;
				Statistic.AddSupply(printerDevice, supplyTemp);
			}
			// Sets MaxCapacity to -2 on every entry in SuppliesList, including any not added by
			// the loop above.
			foreach (Supply supply in printerDevice.SuppliesList)
			{
				supply.MaxCapacity = -2;
			}
		}

		public override void LoadCountersList()
		{
			Counter countTemp = new Counter();
			Counter result = new Counter(CounterType.General_Pages);
			// General_Pages takes only a total, from the inherited OidGeneral. Each later counter
			// reads Total from the .4 leaf and Mono from the .3 leaf of its row in the vendor
			// subtree.
			result.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			Statistic.AddCounter(printerDevice, result);
			result = new Counter(CounterType.Total);
			result.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.4", printerDevice);
			result.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, result);
			result = new Counter(CounterType.Larger);
			result.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.4", printerDevice);
			result.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, result);
			result = new Counter(CounterType.Orientation1PL);
			result.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.5.1.4", printerDevice);
			result.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.5.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, result);
			result = new Counter(CounterType.Orientation2PL);
			result.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.4", printerDevice);
			result.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, result);
			result = new Counter(CounterType.A4PDuplexImpressions_HDInch);
			result.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.4", printerDevice);
			result.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, result);
			result = new Counter(CounterType.A4PDuplexImpressions_PDL);
			result.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.4", printerDevice);
			result.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.3", printerDevice);
			// Only the PDL row also reads Color, from its .1 leaf.
			result.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.1", printerDevice);
			Statistic.AddCounter(printerDevice, result);
			result = new Counter(CounterType.A4PDuplexImpressions_Fax);
			result.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.4", printerDevice);
			result.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, result);
		}
	}
}
