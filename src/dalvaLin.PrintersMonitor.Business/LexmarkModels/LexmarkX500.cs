/*
 * Reads supply levels and page counters for the X340 and X342 models. SetSupplies turns counts of
 * coloured blocks on a status page into levels for the toner supplies already in the list. It also
 * appends fuser, transfer and belt supplies found the same way. LoadCountersList records SNMP
 * totals first, then downloads the English counter page. When the page yields enough numbers, it
 * records print, copy and fax counters from fixed positions in the resulting buffer.
 */
using global::dalvaLin.Monitor.Business;
using global::dalvaLin.Monitor.Business.Counters;
using global::dalvaLin.Monitor.Business.Supplies;
using global::dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Interfaces;
using global::dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using global::dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using global::FensaTra.SDK.Setup;
using global::System;
using global::System.Collections.Generic;
using global::System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;
[Model("X340, X342")]
public sealed class LexmarkX500 : LexmarkStatistics, ILexmarkSupplySetter
{
	/// <summary>
	/// Colour codes passed to HtmlHelper.CountOccurrencys; Gray is passed with every lookup
	/// alongside the supply's own colour.
	/// </summary>
	private const string Gray = "#cccccc";

	private const string Green = "#00ff00";

	private const string Magenta = "#ff00ff";

	private const string Cyan = "#00ffff";

	private const string Yellow = "#ffff00";

	private const string Black = "#000000";

	public LexmarkX500(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	public void SetSupplies(HtmlHelper parser, List<Supply> supplies)
	{
		int? num = null;
		// Only supplies whose lowercased description is black, cyan, magenta or yellow are looked
		// up; other supplies keep their values.
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("black", Black);
		dictionary.Add("cyan", Cyan);
		dictionary.Add("magenta", Magenta);
		dictionary.Add("yellow", Yellow);
		foreach (Supply supply in supplies)
		{
			string text = supply.Description.ToLower();
			if (dictionary.ContainsKey(text))
			{
				num = parser.CountOccurrencys(supply.Description, dictionary[text], Gray);
				if (num.HasValue)
				{
					// Black gets a capacity of 3000 and the other colours 2000. Each counted block
					// is worth 20, so 3 blocks give StatusRemain 60.
					supply.MaxCapacity = ((text == "black") ? 3000 : 2000);
					supply.StatusRemain = num.Value * 20;
					CalculatePercent(supply);
				}
			}
			num = default(int?);
		}
		// Fuser, transfer and belt entries are built from green blocks; a null result means no
		// count was found, and that entry is skipped.
		Supply[] array = new Supply[3]
		{
			CreateFromOccurrency(parser, "fuser", "Fusor", 60000, SupplyType.FuserKit, Green),
			CreateFromOccurrency(parser, "transfer", "Unidade FC", 120000, SupplyType.MaintenanceKit, Green),
			CreateFromOccurrency(parser, "belt cartridge", "Belt Unit", 60000, SupplyType.DrumCartridge, Green)
		};
		foreach (Supply supply2 in array)
		{
			if (supply2 != null)
			{
				supplies.Add(supply2);
			}
		}
	}

	private void CalculatePercent(Supply target)
	{
		// Integer arithmetic multiplies before dividing, e.g. StatusRemain 60 with capacity 3000
		// gives Level 1800, where dividing first would truncate 60/100 to 0.
		target.Level = target.StatusRemain * target.MaxCapacity / 100;
	}

	private Supply CreateFromOccurrency(HtmlHelper parser, string reference, string assignName, int maxCapacity, SupplyType type, string colorBlock)
	{
		int? num = parser.CountOccurrencys(reference, colorBlock, Gray);
		if (num.HasValue)
		{
			Supply supply = new Supply();
			supply.Description = assignName;
			supply.Type = type;
			supply.StatusRemain = num.Value * 20;
			supply.MaxCapacity = maxCapacity;
			CalculatePercent(supply);
			return supply;
		}
		return null;
	}

	public override void LoadCountersList()
	{
		HTMLSplitter hTMLSplitter = new HTMLSplitter();
		UriBuilder uriBuilder = new UriBuilder();
		uriBuilder.Host = printerDevice.IpAddressResolved;
		uriBuilder.Scheme = "http";
		uriBuilder.Path = "counter.asp";
		uriBuilder.Query = "Lang=en-us";
		// SNMP counters are recorded before the web page is read, so they remain even when the
		// download or buffer lookup returns early.
		Counter counter = new Counter(CounterType.All);
		counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
		counter.Mono = counter.Total;
		counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.3.0", printerDevice);
		// Colour is read from a separate OID. When it is positive, mono is the total minus colour,
		// e.g. 1000 total and 250 colour give 750 mono; otherwise mono equals the total.
		if (counter.Color > 0)
		{
			counter.Mono = counter.Total - counter.Color;
		}
		Statistic.AddCounter(printerDevice, counter);
		if (!hTMLSplitter.Download(uriBuilder.Uri, forcePost: false, new Cookie[] { HtmlHelper.CreateLangCookie(Enums.LexmarkLangbar.English) }))
		{
			return;
		}
		hTMLSplitter.Content = hTMLSplitter.Content.Replace(">", ">|");
		hTMLSplitter = new HTMLSplitter(hTMLSplitter.Content, doRegisterTags: true);
		if (!hTMLSplitter.GetPassBuffer("print", out var passBuffer))
		{
			return;
		}
		// Three counters read consecutive triples at offsets 0, 3 and 6, which needs indices up to
		// 8, hence a length above 8.
		if (passBuffer.Length > 8)
		{
			Counter[] array = new Counter[3]
			{
				new Counter(CounterType.PrintBlack),
				new Counter(CounterType.PrintColor),
				new Counter(CounterType.CopyBlack)
			};
			int num = 0;
			Counter[] array2 = array;
			foreach (Counter counter2 in array2)
			{
				PassBuffer(passBuffer, num, counter2);
				Statistic.AddCounter(printerDevice, counter2);
				num += 3;
			}
		}
		// The fax values sit at indices 10 and 11, so at least 12 entries are needed; index 9 is
		// not read.
		if (passBuffer.Length <= 11)
		{
			return;
		}
		Counter counter3 = new Counter(CounterType.FaxTransmited);
		counter3.Total = passBuffer[10];
		// The transmitted-fax counter is recorded only when positive, while the received-duplex
		// counter is always recorded.
		if (counter3.Total > 0)
		{
			Statistic.AddCounter(printerDevice, counter3);
		}
		Counter counter4 = new Counter(CounterType.FaxPrintDuplex);
		counter4.Total = passBuffer[11];
		Statistic.AddCounter(printerDevice, counter4);
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
	}

	private void PassBuffer(int[] buffer, int offset, Counter counter)
	{
		// Each triple is ordered total, colour, mono; offset 3 reads indices 3, 4 and 5.
		counter.Total = buffer[offset];
		counter.Color = buffer[offset + 1];
		counter.Mono = buffer[offset + 2];
	}
}
