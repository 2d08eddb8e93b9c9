/*
 * Collects one printer model's counters over SNMP and keeps the inherited supply handling.
 * LoadCountersList registers a generic total from OidGeneral on the inherited Statistic. It also
 * registers page, copy, fax and scan counters read from fixed vendor OIDs. LoadSuppliesList only
 * forwards to SharpStatistics.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

/// <summary>
/// MXM350N.
/// </summary>
public class MXM350N : SharpStatistics
{
	/// <summary>
	/// Constructor classe <see cref="MXM350N" />.
	/// </summary>
	/// <param name="printerDevice"></param>
	public MXM350N(PrinterDevice printerDevice)
	{
		// Assigned before the log call because the message interpolates properties of
		// PrinterDevice.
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
		// Page, copy and fax totals use a chained assignment, so one read fills both Total and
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

		// faxGeneral
		var faxGeneral = new Counter(CounterType.FaxPageCount);
		faxGeneral.Total = faxGeneral.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.60", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, faxGeneral);

		// faxBlackAndWhite (FaxPageCount x Preto)
		var faxBlackAndWhite = new Counter(CounterType.FaxPageCountBlackAndWhite);
		// From here on only Total is set; this code never assigns Mono or Color on the remaining
		// three counters.
		faxBlackAndWhite.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.50", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, faxBlackAndWhite);

		// scannedGeneral
		var scannedGeneral = new Counter(CounterType.ScannedPageCount);
		// The scan total reads row …3.8.4 while the fax counters above read row …3.7.4. MXM310N's
		// fax counters read row …3.8.4 instead, so these OIDs cannot be copied between the two
		// models.
		scannedGeneral.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.50", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, scannedGeneral);

		// copyBlackAndWhite (CopyPageCount x Preto)
		var copyBlackAndWhite = new Counter(CounterType.CopyPageCountBlackAndWhite);
		copyBlackAndWhite.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50", PrinterDevice);
		Statistic.AddCounter(PrinterDevice, copyBlackAndWhite);
	}

	/// <summary>
	/// Monta a lista de suprimentos e a adiciona a propriedade Statistica da impressora.
	/// </summary>
	public override void LoadSuppliesList()
	{
		// Only calls the base implementation, so supplies come from SharpStatistics exactly as if
		// this override were absent.
		base.LoadSuppliesList();
	}
}
