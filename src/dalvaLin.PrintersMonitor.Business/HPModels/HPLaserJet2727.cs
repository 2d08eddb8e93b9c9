/*
 * Builds a single supply record by scraping part and serial numbers from the printer's supplies
 * status web page. It then fills description, colorant, capacity, type and level over SNMP from
 * the printer supplies table at index 1. Which HTML layout is parsed depends on marker strings
 * found in the page, and several offsets are fixed character counts. Counters come entirely from
 * SNMP, one or two queries per value.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPLaserJet2727 : HPStatistics
{
	private string _urlSupplySettings;

	public HPLaserJet2727(PrinterDevice printerDevice)
	{
		Device = printerDevice;
		_urlSupplySettings = "http://" + printerDevice.IpAddressResolved + "/hp/device/info_suppliesStatus.html";

		AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
	}

	#region LoadSupplyPartAndSerialNumber

	public override void LoadSuppliesList()
	{

		string html = string.Empty;

		// Requested without credential arguments. A failed request is rethrown before the supply
		// list is reset.
		HttpInspector clientHTML = new HttpInspector(_urlSupplySettings);

		AgentSDK.Log.Debug($"{Device.Model} ({Device.IpAddressResolved}) Using a web parser supplies loader. Url: {_urlSupplySettings}");

		try
		{

			html = clientHTML.RequestHTML();

		}
		catch (Exception)
		{

			throw;

		}


		// The device's supply list is reset before parsing; the one supply built here is handed to
		// Statistic.AddSupply at the end.
		Device.SuppliesList = new List<Supply>();
		Supply supply = new();
		List<Supply> listsuply = new List<Supply>();

		// Without "Estado consumibles", there are three cases: a page with "pedir pe", else one
		// without "HP Part Number", else one with it. With "Estado consumibles", the last branch
		// applies.
		if (html.IndexOf("Estado consumibles") == -1)
		{

			if (html.ToLower().IndexOf("pedir pe") > -1)
			{
				// The part number starts a fixed 15 characters after the match and runs to the
				// next </td>.
				int i1 = html.ToLower().IndexOf("pedir pe") + 15;
				int i2 = html.ToLower().IndexOf("</td>", i1);
				string _numeropeca = html.Substring(i1, i2 - i1);
				supply.PartNumber = _numeropeca.Trim();

				i1 = html.ToLower().IndexOf("mero de s") + "Número de série:</td>".Length;
				i2 = html.ToLower().IndexOf("</td>", i1);
				string _serialNumber = html.Substring(i1, i2 - i1);
				// Only the digit characters of the cell are kept, so markup or letters inside it
				// vanish; for example "<b>AB 123-45" gives "12345".
				StringBuilder digitsOnly = new StringBuilder();
				foreach (char c in _serialNumber)
				{
					if (Char.IsDigit(c))
					{
						digitsOnly.Append(c);
					}
				}
				supply.SerialNumber = digitsOnly.ToString();
			}
			else if (html.IndexOf("HP Part Number") == -1)
			{
				int i1 = html.ToLower().IndexOf("order hp part") + 15;
				int i2 = html.ToLower().IndexOf("</td>", i1);
				string resultado = html.Substring(i1, i2 - i1);
				supply.PartNumber = resultado.Trim();

				i1 = html.ToLower().IndexOf("serial number") + "Serial number:</td>".Length;
				i2 = html.ToLower().IndexOf("</td>", i1);
				string _serialNumber = html.Substring(i1, i2 - i1);
				StringBuilder digitsOnly = new StringBuilder();
				foreach (char c in _serialNumber)
				{
					if (Char.IsDigit(c))
					{
						digitsOnly.Append(c);
					}
				}
				supply.SerialNumber = digitsOnly.ToString();
			}
			else
			{
				int i1 = html.IndexOf("HP Part Number") + 16;
				int i2 = html.IndexOf("</font>", i1);
				string resultado = html.Substring(i1, i2 - i1);
				supply.PartNumber = resultado.Trim();

				// Takes a fixed offset of 156 from the label, then exactly 7 characters with any
				// "..." removed. A page too short for that throws.
				i1 = html.ToLower().IndexOf("serial number:") + 156;

				string serialText = html.Substring(i1, 7);
				supply.SerialNumber = serialText.Replace("...", "").Trim();


			}
		}
		else
		{
			// Fixed offsets: the part number starts 13 characters after its match. The serial is 8
			// characters starting 53 after its label, with angle brackets stripped.
			int i1 = html.IndexOf("pieza HP n") + 13;
			int i2 = html.IndexOf("</td>", i1);
			string resultado = html.Substring(i1, i2 - i1);

			supply.PartNumber = resultado;

			i1 = html.IndexOf("de serie") + 53;

			string texte = html.Substring(i1, 8).Replace("<", "");

			supply.SerialNumber = texte.Replace(">", "").Trim();
		}

		// Index 1 is appended to OidDescriptionInitial. A failure to read the description only
		// logs a warning, and the supply is still processed.
		int i = 1;

		try
		{
			object response = SnmpHelper.GetResponse(OidDescriptionInitial + i.ToString(), Device);

			if (response is string)
			{
				supply.Description = response.ToString();
				// Replaces certain characters in the SNMP text with ç or ã before storing.
				supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
			}

			else if (response is OctetString)
			{
				if ((OctetString)response != null)
					supply.Description = HexToString(response);

				supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
			}
		}
		catch
		{
			AgentSDK.Log.Warning("Warning => " + Device.Model + " failed to capture supply description");
		}

		// The list holds only this one supply, so each loop below runs once, with SNMP index 1.
		listsuply.Add(supply);

		var OidSupplyColorant = ".1.3.6.1.2.1.43.11.1.1.3.1.";

		for (int n = 0; n < listsuply.Count; n++)
		{
			supply = listsuply[n];
			try
			{
				// A failed read sets ColorantIndex to 0, which the next loop turns into "NoApply"
				// without a query.
				supply.ColorantIndex = SnmpHelper.GetResponseInt32(OidSupplyColorant + Convert.ToString(n + 1), Device);
			}
			catch
			{
				supply.ColorantIndex = 0;
			}
		}

		var OidSupplyColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";

		for (int n = 0; n < listsuply.Count; n++)
		{
			supply = listsuply[n];
			try
			{
				if (supply.ColorantIndex == 0)
				{
					supply.ColorantValue = "NoApply";
				}
				else
				{
					supply.ColorantValue = SnmpHelper.GetResponse(OidSupplyColorantValue + supply.ColorantIndex.ToString(), Device).ToString();
				}
			}
			catch
			{
				supply.ColorantValue = "NoApply";
			}
		}


		var oidSupplyMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
		var oidSupplyLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
		var OidSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";

		var oidSupplyUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

		for (int n = 0; n < listsuply.Count; n++)
		{
			supply = listsuply[n];
			try
			{
				supply.MaxCapacity = SnmpHelper.GetResponseInt32((oidSupplyMaxCapacity + Convert.ToString(n + 1)), Device);
				supply.Unit = SnmpHelper.GetResponseInt32((oidSupplyUnit + Convert.ToString(n + 1)), Device);

				// For unit 18, capacity is divided by 2612.464 and rounded by Convert.ToInt32; for
				// example 26124 becomes 10. For unit 19, capacity is set to -2. Any failure sets
				// -999.
				if (supply.Unit == 18)
				{
					double calc = (Convert.ToDouble(supply.MaxCapacity) / 2612.464);

					supply.MaxCapacity = Convert.ToInt32(calc);

				}
				else if (supply.Unit == 19)
				{

					supply.MaxCapacity = -2;

				}
			}
			catch
			{
				supply.MaxCapacity = -999;
			}

			try
			{
				supply.Type = (SupplyType)SnmpHelper.GetResponseInt32((OidSupplyType + Convert.ToString(n + 1)), Device);
			}
			catch
			{
				supply.Type = SupplyType.Unknown;
			}

			try
			{
				supply.Level = SnmpHelper.GetResponseInt32((oidSupplyLevel + Convert.ToString(n + 1)), Device);
				// Level is scaled the same way for unit 18; a failure sets -999.
				if (supply.Unit == 18)
				{

					double calc2 = (Convert.ToDouble(supply.Level) / 2612.464);

					supply.Level = Convert.ToInt32(calc2);

				}
			}
			catch
			{
				supply.Level = -999;
			}


			// Unit 19 supplies are not passed to CalcStatusSupply or AddSupply, so they are not
			// recorded.
			if (supply.Unit != 19)
			{
				supply.CalcStatusSupply();
				Statistic.AddSupply(Device, supply);
			}

		}


	}
	#endregion

	#region LoadCountersList
	/// <summary>
	/// Each counter is one SNMP read, or two summed for the copy counters. There is no error
	/// handling, so an exception from any read propagates and skips the counters after it.
	/// </summary>
	public override void LoadCountersList()
	{

		Counter _counter = new Counter(CounterType.PrintMediaSheetsCount);
		_counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
		_counter.Mono = _counter.Total;
		Statistic.AddCounter(Device, _counter);

		_counter = new Counter(CounterType.PrintCount);
		_counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.5.0", Device);
		_counter.Mono = _counter.Total;

		Statistic.AddCounter(Device, _counter);

		_counter = new Counter(CounterType.ScanCount);
		_counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", Device);
		Statistic.AddCounter(Device, _counter);

		_counter = new Counter(CounterType.CopyMonoCount);
		_counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.44.0", Device);
		_counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.74.0", Device);
		Statistic.AddCounter(Device, _counter);

		_counter = new Counter(CounterType.CopyColorCount);
		_counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.45.0", Device);
		_counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.73.0", Device);
		Statistic.AddCounter(Device, _counter);

		_counter = new Counter(CounterType.ScanToJobCount);
		_counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.3.7.1.31.0", Device);
		Statistic.AddCounter(Device, _counter);


	}
	#endregion

}
