/*
 * Fills the counter statistics of one printer model over SNMP. After the constructor binds the
 * device, LoadCountersList reads a generic total through the inherited OidGeneral. It then reads
 * page, copy and fax counters from the vendor-private subtree .1.3.6.1.4.1.2385, adding each to
 * the inherited Statistic as soon as it is read. Supplies and device flags stay with
 * SharpStatistics, since they are not overridden.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

/// <summary>
/// MXM310N
/// </summary>
internal class MXM310N : SharpStatistics
{
	/// <summary>
	/// Constructor classe <see cref="MXM310N" />
	/// </summary>
	/// <param name="printerDevice"></param>
	public MXM310N(PrinterDevice printerDevice)
	{
		// Assigned before the log call because the message reads PrinterDevice's Manufacturer,
		// Model and IpAddressResolved.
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
		// The generic counter fills only Total, and its OID comes from the base class rather than
		// from this model.
		c.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
		Statistic.AddCounter(PrinterDevice, c);

		// Specific

		// PageCount
		var pageCount = new Counter(CounterType.PageCount);
		// A chained assignment makes one SNMP read and stores the same value in both Total and
		// Mono.
		pageCount.Total = pageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, pageCount);

		// chromaticCountBlackHole (PageCount x Preto)
		var chromaticCountBlackHole = new Counter(CounterType.PageCountBlackAndWhite);
		chromaticCountBlackHole.Total = chromaticCountBlackHole.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, chromaticCountBlackHole);

		// copyGeneral
		var copyGeneral = new Counter(CounterType.CopyPageCount);
		copyGeneral.Total = copyGeneral.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, copyGeneral);

		// chromaticCountFullColor (PageCount x Cor)
		var chromaticCountFullColor = new Counter(CounterType.PageCountColor);
		chromaticCountFullColor.Total = chromaticCountFullColor.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.70", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, chromaticCountFullColor);

		// copyBlackAndWhite (CopyPageCount x Preto)
		var copyBlackAndWhite = new Counter(CounterType.CopyPageCountBlackAndWhite);
		copyBlackAndWhite.Total = copyBlackAndWhite.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.50", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, copyBlackAndWhite);

		// faxBlackAndWhite (FaxPageCount x Preto)
		var faxBlackAndWhite = new Counter(CounterType.FaxPageCountBlackAndWhite);
		// Both fax counters read the same row (…3.8.4) and differ only in the last index, 50
		// versus 60; each is a separate device request.
		faxBlackAndWhite.Total = faxBlackAndWhite.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.50", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, faxBlackAndWhite);

		// faxGeneral
		var faxGeneral = new Counter(CounterType.FaxPageCount);
		faxGeneral.Total = faxGeneral.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.60", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, faxGeneral);
	}
}
