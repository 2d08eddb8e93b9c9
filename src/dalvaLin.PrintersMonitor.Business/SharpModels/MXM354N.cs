/*
 * Reads one printer model's counters over SNMP into the inherited Statistic and leaves supplies to
 * the base class. Page and copy counters take Total and Mono from separate indices. The two scan
 * counters fill Total, Mono and Color from three indices of one row each. Each counter is added to
 * Statistic right after its reads, so if a later read throws, the earlier counters have already
 * been passed on.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

/// <summary>
/// MXM354N
/// </summary>
public class MXM354N : SharpStatistics
{
	/// <summary>
	/// Construtora da classe <see cref="MXM354N" />.
	/// </summary>
	/// <param name="printerDevice"></param>
	public MXM354N(PrinterDevice printerDevice)
	{
		// Must precede the log call, whose message reads properties of PrinterDevice.
		PrinterDevice = printerDevice;
		FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
	}

	/// <summary>
	/// Popula a lista de contadores e mapeados.
	/// </summary>
	public override void LoadCountersList()
	{
		// Generic Total
		var c = new Counter(CounterType.GenericCounter);
		c.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
		Statistic.AddCounter(PrinterDevice, c);

		// Specific
		// PageCount
		var pageCount = new Counter(CounterType.PageCount);
		// Total (.60) and Mono (.61) are two separate requests on the same row, so they can differ
		// by pages printed between them.
		pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", PrinterDevice);
		pageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, pageCount);

		// copyGeneral
		var copyGeneral = new Counter(CounterType.CopyPageCount);
		copyGeneral.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", PrinterDevice);
		copyGeneral.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, copyGeneral);

		// chromaticCountBlackHole (PageCount x Preto)
		var chromaticCountBlackHole = new Counter(CounterType.PageCountBlackAndWhite);
		chromaticCountBlackHole.Total = chromaticCountBlackHole.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, chromaticCountBlackHole);

		// scannedGeneral
		var scannedGeneral = new Counter(CounterType.ScannedPageCount);
		// ScannedPageCount reads row …3.10.4, and ScannedPageCountColor below reads row …3.9.4.
		// Both use .50 for Total, .51 for Mono and .53 for Color.
		scannedGeneral.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", PrinterDevice);
		scannedGeneral.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", PrinterDevice);
		scannedGeneral.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, scannedGeneral);

		// copyFullColor (CopyPageCount x Cor)
		var copyFullColor = new Counter(CounterType.CopyPageCountColor);
		// Only Total is set for the colour copy counter, taken from index .61 on row …3.5.5.
		copyFullColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, copyFullColor);

		// ScannedColor (ScannedPageCount x Cor)
		var scannedColor = new Counter(CounterType.ScannedPageCountColor);
		scannedColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.50", PrinterDevice);
		scannedColor.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.51", PrinterDevice);
		scannedColor.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.53", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, scannedColor);
	}

	/// <summary>
	/// Monta a lista de suprimentos e a adiciona a propriedade Statistica da impressora.
	/// </summary>
	public override void LoadSuppliesList()
	{
		// Forwards to SharpStatistics unchanged.
		base.LoadSuppliesList();
	}
}
