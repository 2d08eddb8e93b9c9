/*
 * Reads one printer model's counters over SNMP into the inherited Statistic. Several counters make
 * separate requests for Total and Mono, and the scanned counter also fills Color. One
 * LoadCountersList call therefore issues ten SNMP reads: one generic, two each for page and copy,
 * one each for the black-and-white page and colour copy counters, and three for scans.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

/// <summary>
/// MXM314N
/// </summary>
public class MXM314N : SharpStatistics
{
	/// <summary>
	/// Constructor classe <see cref="MXM314N" />
	/// </summary>
	/// <param name="printerDevice"></param>
	public MXM314N(PrinterDevice printerDevice)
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
		// Total and Mono come from neighbouring indices (.60 and .61) of one row in two separate
		// requests, so the pair is not read as one snapshot.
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

		// copyFullColor (CopyPageCount x Cor)
		var copyFullColor = new Counter(CounterType.CopyPageCountColor);
		copyFullColor.Total = copyFullColor.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, copyFullColor);

		// scannedGeneral
		var scannedGeneral = new Counter(CounterType.ScannedPageCount);
		// The scanned counter takes three indices of one row: .50 for Total, .51 for Mono and .53
		// for Color. No check ties Total to the sum of the other two.
		scannedGeneral.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.50", PrinterDevice);
		scannedGeneral.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.51", PrinterDevice);
		scannedGeneral.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.53", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, scannedGeneral);
	}
}
