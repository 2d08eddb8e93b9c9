/*
 * Reads one Okidata multifunction model whose counters come from a Toshiba engine. Supplies are
 * walked from the standard supply table, reading type, colorant, level, capacity and unit per
 * index. Free-text colorant names are mapped to fixed color names.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using System;
using System.Collections.Generic;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
	public class ES7470MFP : OkidataStatistics
	{
		/// <summary>
		/// Keeps the device shared with the Toshiba engine and the supply loader, and logs which
		/// device is being read.
		/// </summary>
		public ES7470MFP(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		public override string GetFirmwareVersion()
		{
			// The firmware string is the text of a single vendor OID.
			return SnmpHelper.GetResponse(".1.3.6.1.4.1.1129.2.3.50.1.2.4.1.62.1.1", printerDevice).ToString();
		}

		public override void LoadCountersList()
		{
			// Counters are delegated entirely to ToshibaDefaultEngine2, built on the same device;
			// no base loader runs.
			new ToshibaDefaultEngine2(printerDevice).LoadCountersList();
		}

		public override void LoadSuppliesList()
		{
			// Starting from a fresh list means repeated calls do not accumulate supplies from
			// earlier reads.
			printerDevice.SuppliesList = new List<Supply>();
			string currentOIDToAnalyse = ".1.3.6.1.2.1.43.11.1.1.6.1";
			while (true)
			{
				Supply supplyTemp = new Supply();
				supplyTemp.Description = SnmpHelper.GetNextResponse(ref currentOIDToAnalyse, printerDevice).ToString();
				// The walk stops once the returned OID no longer contains the description column
				// prefix.
				if (!currentOIDToAnalyse.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
				{
					break;
				}
				int lastIndex = Convert.ToInt32(currentOIDToAnalyse.Substring(currentOIDToAnalyse.LastIndexOf(".") + 1));
				supplyTemp.ClientControlID = lastIndex.ToString();
				supplyTemp.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + lastIndex.ToString(), printerDevice);
				supplyTemp.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.12.1.1.4.1." + lastIndex.ToString(), printerDevice).ToString());
				supplyTemp.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + lastIndex.ToString(), printerDevice);
				supplyTemp.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + lastIndex.ToString(), printerDevice);
				supplyTemp.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + lastIndex.ToString(), printerDevice);
				// With unit 19 the raw level becomes StatusRemain and MaxCapacity is set to -2.
				// Any other unit goes through CalcStatusSupply.
				if (supplyTemp.Unit != 19)
				{
					supplyTemp.CalcStatusSupply();
				}
				else
				{
					supplyTemp.StatusRemain = supplyTemp.Level;
				}
				if (supplyTemp.Unit == 19)
				{
					supplyTemp.MaxCapacity = -2;
				}
				// Models whose name contains "series printer", in any letter case, report the raw
				// level as StatusRemain whatever the unit.
				if (printerDevice.Model.ToLower().IndexOf("series printer") > -1)
				{
					supplyTemp.StatusRemain = supplyTemp.Level;
				}
				Statistic.AddSupply(printerDevice, supplyTemp);
			}
		}

		/// <summary>
		/// Maps a colorant name to a fixed color by case-insensitive substring. It checks black,
		/// cyan, magenta, yellow, white, red, green and blue in that order, together with words
		/// such as negro, preto or amarelo, and returns the first match. For example, "Toner Preto"
		/// gives Black, and anything unmatched gives NoApply.
		/// </summary>
		private string GetColorantValue(string lexColorValue)
		{
			if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
			{
				return "Black";
			}
			if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
			{
				return "Cyan";
			}
			if (lexColorValue.ToLower().IndexOf("magenta") > -1)
			{
				return "Magenta";
			}
			if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
			{
				return "Yellow";
			}
			if (lexColorValue.ToLower().IndexOf("white") > -1)
			{
				return "White";
			}
			if (lexColorValue.ToLower().IndexOf("red") > -1)
			{
				return "Red";
			}
			if (lexColorValue.ToLower().IndexOf("green") > -1)
			{
				return "Green";
			}
			if (lexColorValue.ToLower().IndexOf("blue") > -1)
			{
				return "Blue";
			}
			return "NoApply";
		}
	}
}
