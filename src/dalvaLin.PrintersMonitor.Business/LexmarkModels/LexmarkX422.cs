/*
 * Reads page counters for one printer model, preferring its device statistics web page and falling
 * back to SNMP. LoadCountersList downloads the page with the device's HTTP credentials and passes
 * it to the Portuguese-label parser. Any exception from the download or the parser sends it to the
 * SNMP path instead. The parser cuts one section out of the page and reads each counter from the
 * text after a label marker. Each counter has its own try block, so one missing counter doesn't
 * drop the others. If even the overall total can't be read, the base class's counter loading is
 * used.
 */
using global::dalvaLin.Monitor.Business;
using global::dalvaLin.Monitor.Business.Counters;
using global::dalvaLin.Monitor.Business.Supplies;
using global::dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using global::dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using global::FensaTra.SDK.Setup;
using global::System;
using global::System.Collections.Generic;
using global::System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;
[Model("X422 MFP")]
public class LexmarkX422 : LexmarkStatistics
{
	private string _urlGeneralSettings;

	private string _urlDeviceStatistics;

	public LexmarkX422(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		_urlGeneralSettings = "http://" + this.printerDevice.IpAddressResolved + "/cgi-bin/dynamic/config/gen/general.html";
		_urlDeviceStatistics = "http://" + this.printerDevice.IpAddressResolved + "/cgi-bin/dynamic/config/reports/devicestatistics.html";
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
	}

	public override void LoadCountersList()
	{
		// The inspector is built outside the try, so only the request and the parsing are guarded
		// by the SNMP fallback.
		HttpInspector httpInspector = new HttpInspector(_urlDeviceStatistics, printerDevice.HttpCredential.UserName, printerDevice.HttpCredential.Password);
		try
		{
			string response = httpInspector.RequestHTML();
			printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(response);
		}
		catch
		{
			// Any exception from the request or the parser lands here, and the SNMP result
			// replaces whatever the page gave.
			printerDevice.CountersList = GetCounterDefault();
		}
	}

	private List<Counter> GetCounterDefault()
	{
		List<Counter> list = new List<Counter>();
		Counter counter = new Counter(CounterType.All);
		counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
		Statistic.AddCounter(printerDevice, counter);
		// When the general OID gives zero or less, the OIDs ending .1.0, .2.0 and .3.0 are tried
		// in turn, stopping at the first positive value; each attempt is also passed to
		// Statistic.AddCounter.
		if (counter.Total <= 0)
		{
			for (int i = 1; i <= 3; i++)
			{
				string str = string.Format(".1.3.6.1.4.1.641.2.1.5.{0}.0", i);
				counter.Total = SnmpHelper.GetResponseInt32(str, printerDevice);
				Statistic.AddCounter(printerDevice, counter);
				if (counter.Total > 0)
				{
					break;
				}
			}
		}
		// On a mono device the whole total counts as mono; colour devices leave Mono unset here.
		if (!printerDevice.IsColor)
		{
			counter.Mono = counter.Total;
		}
		counter = new Counter(CounterType.CopyBlack);
		counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.4.7", printerDevice);
		// Copy and fax counters are recorded only when their OID returns a positive value.
		if (counter.Total > 0)
		{
			if (!printerDevice.IsColor)
			{
				counter.Mono = counter.Total;
			}
			Statistic.AddCounter(printerDevice, counter);
		}
		counter = new Counter(CounterType.FaxTransmited);
		counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.5.0", printerDevice);
		if (counter.Total > 0)
		{
			if (!printerDevice.IsColor)
			{
				counter.Mono = counter.Total;
			}
			Statistic.AddCounter(printerDevice, counter);
		}
		return list;
	}

	private List<Counter> GetCountersListHtmlParserInPortuguese(string html)
	{
		List<Counter> list = new List<Counter>();
		int num = 0;
		int num2 = 0;
		string value = string.Empty;
		Counter counter = new Counter();
		try
		{
			num = html.IndexOf("Estatsticas dispositivo");
			num2 = html.IndexOf("Trabalhos impressos", num);
			// The section runs from the statistics heading up to the printed-jobs heading; if
			// either heading is missing, IndexOf or Substring throws and the catch below falls
			// back.
			value = html.Substring(num, num2 - num);
			// Each value starts right after the label marker and ends at the next row close, e.g.
			// "Total</P></TD><TD><P>= 12 345</P></TR>" yields " 12 345", which becomes 12345 once
			// spaces are removed for Convert.ToInt32.
			num = value.IndexOf("Total</P></TD><TD><P>=") + "Total</P></TD><TD><P>=".Length;
			num2 = value.IndexOf("</P></TR>", num);
			string value2 = value.Substring(num, num2 - num).Replace(" ", "");
			counter.Type = CounterType.All;
			counter.Total = Convert.ToInt32(value2);
			list.Add(counter);
		}
		catch
		{
			// The base class fills printerDevice.CountersList, and that list is returned in place of the HTML
			// result.
			base.LoadCountersList();
			return printerDevice.CountersList;
		}
		try
		{
			// The search matches only the start of the label, while the offset adds the length of
			// the full label and cell markup, landing just past the "=".
			num = value.IndexOf("Impress") + "Impressao</P></TD><TD><P>=".Length;
			num2 = value.IndexOf("</P></TR>", num);
			string value3 = value.Substring(num, num2 - num);
			counter = new Counter();
			counter.Type = CounterType.PrintBlack;
			counter.Total = Convert.ToInt32(value3);
			counter.Mono = counter.Total;
			list.Add(counter);
		}
		catch
		{
			AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Print Counter by Parser Web");
		}
		try
		{
			num = value.IndexOf("Fax</P></TD><TD><P>=") + "Fax</P></TD><TD><P>= ".Length;
			num2 = value.IndexOf("</P></TR>", num);
			string value4 = value.Substring(num, num2 - num);
			// The received-fax value is searched in the whole page, not just the section. Both
			// slices are taken before either counter is built, so a missing marker adds neither. A
			// bad second number still leaves the transmitted counter in the list.
			num = html.IndexOf("Enviadas</P></TD><TD><P>=") + "Enviadas</P></TD><TD><P>= ".Length;
			num2 = html.IndexOf("</P></TR>", num);
			string value5 = html.Substring(num, num2 - num);
			counter = new Counter();
			counter.Type = CounterType.FaxTransmited;
			counter.Total = Convert.ToInt32(value4);
			counter.Mono = counter.Total;
			list.Add(counter);
			Counter counter2 = new Counter();
			counter2.Type = CounterType.FaxPrintDuplex;
			counter2.Total = Convert.ToInt32(value5);
			counter2.Mono = counter2.Total;
			list.Add(counter2);
		}
		catch
		{
			AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Fax Counter by Parser Web");
		}
		try
		{
			num = value.IndexOf("Cpia</P></TD><TD><P>=") + "Copia</P></TD><TD><P>=".Length;
			num2 = value.IndexOf("</P></TR>", num);
			string value6 = value.Substring(num, num2 - num);
			counter = new Counter();
			counter.Type = CounterType.CopyBlack;
			counter.Total = Convert.ToInt32(value6);
			counter.Mono = counter.Total;
			list.Add(counter);
		}
		catch
		{
			AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Copy Counter by Parser Web");
		}
		string value7 = "uso do digitalizador";
		// Scanner counters come from the scanner-usage part of the full page; the network, direct
		// USB and local labels all record CounterType.ScanNetwork.
		GetCounterInHtmlWhere(html, value7, "pia", CounterType.ScanScanBlack, false, false, list);
		GetCounterInHtmlWhere(html, value7, "fax", CounterType.ScanFax, false, false, list);
		GetCounterInHtmlWhere(html, value7, "rede", CounterType.ScanNetwork, false, false, list);
		GetCounterInHtmlWhere(html, value7, "usb direta", CounterType.ScanNetwork, false, false, list);
		GetCounterInHtmlWhere(html, value7, "local", CounterType.ScanNetwork, false, false, list);
		return list;
	}
}
