/*
 * Reads page counters for one printer model from its device statistics web page, which is
 * requested with a language cookie and parsed by Portuguese labels. The parser lowercases a
 * section that starts at the side-count heading and ends at the next table close, then reads the
 * overall total from it. Print, fax and copy counters are read in separate try blocks, so a
 * failure only logs a warning. Mono and colour detail blocks are cut out and handed to
 * CountersWebParser, and scanner counters are read from the full page. If the overall total can't
 * be read, the base class's counter loading is used instead.
 */
using global::dalvaLin.Monitor.Business;
using global::dalvaLin.Monitor.Business.Counters;
using global::dalvaLin.Monitor.Business.Supplies;
using global::dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.LexmarkWebParser;
using global::dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using global::FensaTra.SDK.Setup;
using global::System;
using global::System.Collections.Generic;
using global::System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;
[Model("X463de MFP")]
public class LexmarkX463DE : LexmarkStatistics
{
	private string _urlDeviceStatistics;

	public LexmarkX463DE(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		// The URL uses AddressName, while the log line below reports IpAddressResolved.
		_urlDeviceStatistics = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
	}

	public override void LoadCountersList()
	{
		// The request carries a lexlang cookie set to 16, and an exception from it isn't caught in
		// this method.
		HttpInspector httpInspector = new HttpInspector(_urlDeviceStatistics, new Cookie[] { new Cookie("lexlang", "16") });
		string response = httpInspector.RequestHTML();
		printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(response);
	}

	private List<Counter> GetCountersListHtmlParserInPortuguese(string html)
	{
		List<Counter> list = new List<Counter>();
		int num = 0;
		int num2 = 0;
		string value = string.Empty;
		try
		{
			// The start is found in a lowercased copy and the slice is lowercased too, so every
			// later search uses lowercase markers. Only the length of each offset string is used,
			// so its casing has no effect.
			num = html.ToLower().IndexOf("contagem lados de");
			num2 = html.ToLower().IndexOf("</table>", num);
			value = html.Substring(num, num2 - num).ToLower();
			num = value.IndexOf("lados selecionados") + "lados selecionados</p></td><td><p>".Length;
			num2 = value.IndexOf("</p></td>", num);
			string value2 = value.Substring(num, num2 - num).Replace(" ", "");
			Counter counter = new Counter(CounterType.All);
			counter.Total = Convert.ToInt32(value2);
			list.Add(counter);
		}
		catch
		{
			base.LoadCountersList();
			return printerDevice.CountersList;
		}
		try
		{
			num = value.IndexOf("<b>imprimir</b>");
			// The block end is pushed 60 characters past the total label so that the total's value
			// cell lies inside the slice. If the page ends sooner, Substring throws and only a
			// warning is logged.
			num2 = value.IndexOf("total</p></td><td><p>", num) + 60;
			string value3 = value.Substring(num, num2 - num);
			num = value3.IndexOf("monocrom") + "Monocrom?tica</p></td><td><p>".Length;
			num2 = value3.IndexOf("</p></td>", num);
			string value4 = value3.Substring(num, num2 - num).Replace(" ", "").Replace(">", "");
			num = value3.IndexOf("total</p></td>") + "Total</p></td><td><p>".Length;
			num2 = value3.IndexOf("</p></td>", num);
			string value5 = value3.Substring(num, num2 - num).Replace(" ", "");
			Counter counter = new Counter(CounterType.PrintBlack);
			counter.Total = Convert.ToInt32(value5);
			counter.Mono = Convert.ToInt32(value4);
			// Colour is the remainder, e.g. a total of 1500 with 1200 mono gives 300; the counter
			// is kept only when the total is positive.
			counter.Color = counter.Total - counter.Mono;
			if (counter.Total > 0)
			{
				list.Add(counter);
			}
		}
		catch
		{
			AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Print Counter by Parser Web");
		}
		try
		{
			num = value.IndexOf("<b>fax</b></p></td>");
			// The fax block ends where the next heading ending in "pia</b></p>" starts, so its
			// total is the first one after the fax heading.
			num2 = value.IndexOf("pia</b></p>", num);
			string value6 = value.Substring(num, num2 - num);
			num = value6.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
			num2 = value6.IndexOf("</p></td>", num);
			string value7 = value6.Substring(num, num2 - num).Replace(" ", "");
			Counter counter = new Counter(CounterType.FaxTransmited);
			counter.Total = Convert.ToInt32(value7);
			counter.Mono = counter.Total;
			list.Add(counter);
		}
		catch
		{
			AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture FaxReceived Counter by Parser Web");
		}
		try
		{
			num = value.IndexOf("pia</b></p></td>");
			num2 = value.IndexOf("total</p></td>", num) + 60;
			string value8 = value.Substring(num, num2 - num);
			num = value8.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
			num2 = value8.IndexOf("</p></td>", num);
			string value9 = value8.Substring(num, num2 - num).Replace(" ", "");
			Counter counter = new Counter(CounterType.CopyBlack);
			counter.Total = Convert.ToInt32(value9);
			counter.Mono = counter.Total;
			list.Add(counter);
		}
		catch
		{
			AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Copy Counter by Parser Web");
		}
		string primaryOccurrency = "";
		string secondOccurrency = "";
		// Each detail block runs from its heading to the next total label. A failed search leaves
		// that string empty, and both strings are still passed to CountersWebParser.
		try
		{
			try
			{
				num = value.IndexOf("ticos impressos</b></p></td><td><p>");
				num2 = value.ToLower().IndexOf("total</p></td>", num);
				primaryOccurrency = value.Substring(num, num2 - num);
			}
			catch
			{
				AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Specific Counter Mono by Parser Web");
			}
			try
			{
				num = value.IndexOf("lados coloridos impressos</b></p></td><td><p>");
				num2 = value.ToLower().IndexOf("total</p></td>", num);
				secondOccurrency = value.Substring(num, num2 - num);
			}
			catch
			{
				AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Specific Counter Color by Parser Web");
			}
		}
		catch
		{
			return list;
		}
		list.AddRange(new CountersWebParser().ParseCounters(primaryOccurrency, secondOccurrency));
		string value10 = "uso de digitaliza";
		// The network, direct USB and local scanner labels all record CounterType.ScanNetwork.
		GetCounterInHtmlWhere(html, value10, "pia", CounterType.ScanScanBlack, false, false, list);
		GetCounterInHtmlWhere(html, value10, "fax", CounterType.ScanFax, false, false, list);
		GetCounterInHtmlWhere(html, value10, "rede", CounterType.ScanNetwork, false, false, list);
		GetCounterInHtmlWhere(html, value10, "usb direta", CounterType.ScanNetwork, false, false, list);
		GetCounterInHtmlWhere(html, value10, "local", CounterType.ScanNetwork, false, false, list);
		return list;
	}
}
