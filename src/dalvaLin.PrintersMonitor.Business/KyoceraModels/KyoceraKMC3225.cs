/*
 * Reads usage counters from two printer models over SNMP and registers each counter with the
 * shared statistics store. Each class is given its PrinterDevice in the constructor and keeps it
 * in the inherited printerDevice field, which every later SnmpHelper.GetResponseInt32 query
 * targets. LoadCountersList builds one Counter per CounterType, fills Total, Mono and Color from
 * one or more OID readings, and passes it to Statistic.AddCounter before building the next.
 * LoadSuppliesList relies on the base class, and the second model then fills in missing part
 * numbers from descriptions. The two LoadCountersList methods differ only in how the first,
 * BlackAndWhite, counter is filled.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using JalvaTec.Core.Net.Protocols.SNMP;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

#nullable disable
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	/// <summary>
	/// Model whose BlackAndWhite counter splits the general total into mono and color, using the
	/// mono readings of the copy, impression and fax groups as the mono share.
	/// </summary>
	public class KyoceraKMC3225 : KyoceraStatistics
	{
		/// <summary>
		/// Stores the device that every SNMP query in this class reads from, so the load methods
		/// depend on this assignment. The debug line logs manufacturer, model and resolved address
		/// each time an instance is created.
		/// </summary>
		public KyoceraKMC3225(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		/// <summary>
		/// Reads each OID in source order and passes each Counter to Statistic.AddCounter as soon
		/// as it is filled; no counter is touched again after it is added. Two OID tables are used.
		/// Under 42.3.1.2.1.1, the second-last arc selects a group (1 for copies, 2 for all
		/// impressions, 3 for fax); last arc 1 is read as mono, and arcs 2 and 3 are summed as
		/// color. Under 42.2.1.1.1, arc 6, 7 or 8 feeds Total, Mono or Color, and the final arc, 1
		/// to 12, selects the counter.
		/// </summary>
		public override void LoadCountersList()
		{
			Counter generalCounter = new Counter(CounterType.BlackAndWhite);
			generalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
			// Mono sums the last-arc-1 reading of all three groups, the same three values read one
			// by one later for BlackCopies, AllImpressions and FaxCopies.
			generalCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", this.printerDevice);
			// Color is set as the remainder only when Total exceeds the mono sum, so it cannot be
			// negative here. With Total 1000 and mono readings of 300, 400 and 100, Mono is 800
			// and Color is 200. With Total 700, Color is not assigned and keeps the value the
			// Counter constructor gave it.
			if (generalCounter.Total > generalCounter.Mono)
			{
				generalCounter.Color = generalCounter.Total - generalCounter.Mono;
			}
			Statistic.AddCounter(this.printerDevice, generalCounter);
			// Uses group 2: last arc 1 as mono and arcs 3 and 2 summed as color. Total is computed
			// as Mono plus Color rather than read from the device.
			Counter impressionsCounter = new Counter(CounterType.AllImpressions);
			impressionsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", this.printerDevice);
			impressionsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", this.printerDevice);
			impressionsCounter.Total = impressionsCounter.Mono + impressionsCounter.Color;
			Statistic.AddCounter(this.printerDevice, impressionsCounter);
			// Uses group 1 with the same mono/color layout, and Total is again Mono plus Color.
			Counter copiesCounter = new Counter(CounterType.BlackCopies);
			copiesCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", this.printerDevice);
			copiesCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", this.printerDevice);
			copiesCounter.Total = copiesCounter.Mono + copiesCounter.Color;
			// When the group 1 readings sum to zero, Total and Mono are both replaced by one
			// reading from the 43.18.4 subtree, and Color keeps the value assigned above. For
			// example, readings of 0, 0 and 0 followed by a fallback of 5000 give Total 5000, Mono
			// 5000 and Color 0.
			if (copiesCounter.Total == 0L)
			{
				copiesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.18.4.1.2.1.1", this.printerDevice);
				copiesCounter.Mono = copiesCounter.Total;
			}
			Statistic.AddCounter(this.printerDevice, copiesCounter);
			// Uses group 3 with the same layout as AllImpressions. Total is Mono plus Color, and
			// there is no zero fallback for this counter.
			Counter faxCounter = new Counter(CounterType.FaxCopies);
			faxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", this.printerDevice);
			faxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", this.printerDevice);
			faxCounter.Total = faxCounter.Mono + faxCounter.Color;
			Statistic.AddCounter(this.printerDevice, faxCounter);
			// The three scan counters carry only Total; Mono and Color are not assigned for them.
			Counter scannedCounter = new Counter(CounterType.TotalDocumentsScanned);
			scannedCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, scannedCounter);
			Counter scanToEmailCounter = new Counter(CounterType.ScanToEmail);
			scanToEmailCounter.Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.1347.42.3.1.3.1.1.4", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, scanToEmailCounter);
			Counter scanToFolderCounter = new Counter(CounterType.ScanToFolder);
			scanToFolderCounter.Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.1347.42.3.1.3.1.1.3", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, scanToFolderCounter);
			// From here on, each counter reads one row of the category table: Total from arc 6,
			// Mono from arc 7 and Color from arc 8, with the final arc as the row. Total is the
			// device's own figure and is not recomputed, so it need not equal Mono plus Color.
			Counter printsCounter = new Counter(CounterType.Prints);
			printsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
			printsCounter.Mono = printsCounter.Total;
			printsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
			printsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, printsCounter);
			// Rows 2 through 10 repeat the prints pattern. Only the final arc changes, rising by
			// one per counter in CounterType order as listed here, so moving a block changes which
			// row feeds which type.
			Counter monoImpressionsCounter = new Counter(CounterType.MonochromeImpressions);
			monoImpressionsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
			monoImpressionsCounter.Mono = monoImpressionsCounter.Total;
			monoImpressionsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.printerDevice);
			monoImpressionsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, monoImpressionsCounter);
			Counter colorImpressionsCounter = new Counter(CounterType.ColorImpressions);
			colorImpressionsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
			colorImpressionsCounter.Mono = colorImpressionsCounter.Total;
			colorImpressionsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.printerDevice);
			colorImpressionsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, colorImpressionsCounter);
			Counter bwCopiesCounter = new Counter(CounterType.BwCopies);
			bwCopiesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
			bwCopiesCounter.Mono = bwCopiesCounter.Total;
			bwCopiesCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.printerDevice);
			bwCopiesCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, bwCopiesCounter);
			Counter colorCopiesCounter = new Counter(CounterType.ColorCopies);
			colorCopiesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
			colorCopiesCounter.Mono = colorCopiesCounter.Total;
			colorCopiesCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
			colorCopiesCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, colorCopiesCounter);
			Counter faxImpressionsCounter = new Counter(CounterType.FaxImpressions);
			faxImpressionsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
			faxImpressionsCounter.Mono = faxImpressionsCounter.Total;
			faxImpressionsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
			faxImpressionsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, faxImpressionsCounter);
			Counter faxPrintsCounter = new Counter(CounterType.FaxPrints);
			faxPrintsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
			faxPrintsCounter.Mono = faxPrintsCounter.Total;
			faxPrintsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
			faxPrintsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, faxPrintsCounter);
			Counter monoPrintedCounter = new Counter(CounterType.MonoPrintedPages);
			monoPrintedCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
			monoPrintedCounter.Mono = monoPrintedCounter.Total;
			monoPrintedCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice);
			monoPrintedCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, monoPrintedCounter);
			Counter colorPrintedCounter = new Counter(CounterType.ColorPrintedPages);
			colorPrintedCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
			colorPrintedCounter.Mono = colorPrintedCounter.Total;
			colorPrintedCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);
			colorPrintedCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, colorPrintedCounter);
			Counter otherCounter = new Counter(CounterType.OtherImpressions);
			otherCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.printerDevice);
			otherCounter.Mono = otherCounter.Total;
			otherCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", this.printerDevice);
			otherCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, otherCounter);
			Counter scannedPagesCounter = new Counter(CounterType.ScannedPages);
			// ScannedPages merges rows 11 and 12. Total adds both arc-6 values, and Mono and Color
			// start from row 11 and then add row 12. For example, row 11 reading 40, 30 and 10 on
			// arcs 6, 7 and 8, and row 12 reading 60, 50 and 10, gives Total 100, Mono 80 and
			// Color 20.
			scannedPagesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.printerDevice);
			scannedPagesCounter.Mono = scannedPagesCounter.Total;
			scannedPagesCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", this.printerDevice);
			scannedPagesCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", this.printerDevice);
			// The += adds onto the row 11 values set just above, so these two lines must stay
			// after the row 11 reads.
			scannedPagesCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", this.printerDevice);
			scannedPagesCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, scannedPagesCounter);
		}

		/// <summary>
		/// Uses the supplies list built by the base class as it is, with no changes specific to
		/// this model.
		/// </summary>
		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();
		}
	}
	/// <summary>
	/// Model that reads the same counter table as the first class, except that BlackAndWhite
	/// carries only the general total. After the base supplies load, it copies descriptions into
	/// empty part numbers.
	/// </summary>
	public class KyoceraKMC3232 : KyoceraStatistics
	{
		/// <summary>
		/// Stores the device queried by both load methods and logs manufacturer, model and resolved
		/// address, as in the first class.
		/// </summary>
		public KyoceraKMC3232(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		/// <summary>
		/// Reads the same OIDs in the same order and registers the same counter types as the first
		/// model. Only the first counter is filled differently.
		/// </summary>
		public override void LoadCountersList()
		{
			Counter generalCounter = new Counter(CounterType.BlackAndWhite);
			// Only Total is set here; Mono and Color are not derived from the group readings for
			// this model.
			generalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
			Statistic.AddCounter(this.printerDevice, generalCounter);
			Counter impressionsCounter = new Counter(CounterType.AllImpressions);
			// Group 2 of the first table: last arc 1 is mono, arcs 3 and 2 are summed as color,
			// and Total is their sum.
			impressionsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", this.printerDevice);
			impressionsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", this.printerDevice);
			impressionsCounter.Total = impressionsCounter.Mono + impressionsCounter.Color;
			Statistic.AddCounter(this.printerDevice, impressionsCounter);
			Counter copiesCounter = new Counter(CounterType.BlackCopies);
			copiesCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", this.printerDevice);
			copiesCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", this.printerDevice);
			copiesCounter.Total = copiesCounter.Mono + copiesCounter.Color;
			// Same zero-sum fallback as the first model: Total and Mono both take the 43.18.4
			// reading when the group 1 readings add to zero.
			if (copiesCounter.Total == 0L)
			{
				copiesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.18.4.1.2.1.1", this.printerDevice);
				copiesCounter.Mono = copiesCounter.Total;
			}
			Statistic.AddCounter(this.printerDevice, copiesCounter);
			Counter faxCounter = new Counter(CounterType.FaxCopies);
			// Group 3 with the same mono/color split; Total is the computed sum, with no fallback.
			faxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", this.printerDevice);
			faxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", this.printerDevice);
			faxCounter.Total = faxCounter.Mono + faxCounter.Color;
			Statistic.AddCounter(this.printerDevice, faxCounter);
			// The scan counters, including the two below, set only Total.
			Counter scannedCounter = new Counter(CounterType.TotalDocumentsScanned);
			scannedCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, scannedCounter);
			Counter scanToEmailCounter = new Counter(CounterType.ScanToEmail);
			scanToEmailCounter.Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.1347.42.3.1.3.1.1.4", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, scanToEmailCounter);
			Counter scanToFolderCounter = new Counter(CounterType.ScanToFolder);
			scanToFolderCounter.Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.1347.42.3.1.3.1.1.3", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, scanToFolderCounter);
			// Category rows 1 to 12 follow the same arc 6/7/8 mapping to Total, Mono and Color as
			// in the first model, and Total is not checked against Mono plus Color.
			Counter printsCounter = new Counter(CounterType.Prints);
			printsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
			printsCounter.Mono = printsCounter.Total;
			printsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
			printsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, printsCounter);
			Counter monoImpressionsCounter = new Counter(CounterType.MonochromeImpressions);
			monoImpressionsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
			monoImpressionsCounter.Mono = monoImpressionsCounter.Total;
			monoImpressionsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.printerDevice);
			monoImpressionsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, monoImpressionsCounter);
			Counter colorImpressionsCounter = new Counter(CounterType.ColorImpressions);
			colorImpressionsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
			colorImpressionsCounter.Mono = colorImpressionsCounter.Total;
			colorImpressionsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.printerDevice);
			colorImpressionsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, colorImpressionsCounter);
			Counter bwCopiesCounter = new Counter(CounterType.BwCopies);
			bwCopiesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
			bwCopiesCounter.Mono = bwCopiesCounter.Total;
			bwCopiesCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.printerDevice);
			bwCopiesCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, bwCopiesCounter);
			Counter colorCopiesCounter = new Counter(CounterType.ColorCopies);
			colorCopiesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
			colorCopiesCounter.Mono = colorCopiesCounter.Total;
			colorCopiesCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
			colorCopiesCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, colorCopiesCounter);
			Counter faxImpressionsCounter = new Counter(CounterType.FaxImpressions);
			faxImpressionsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
			faxImpressionsCounter.Mono = faxImpressionsCounter.Total;
			faxImpressionsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
			faxImpressionsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, faxImpressionsCounter);
			Counter faxPrintsCounter = new Counter(CounterType.FaxPrints);
			faxPrintsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
			faxPrintsCounter.Mono = faxPrintsCounter.Total;
			faxPrintsCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
			faxPrintsCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, faxPrintsCounter);
			Counter monoPrintedCounter = new Counter(CounterType.MonoPrintedPages);
			monoPrintedCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
			monoPrintedCounter.Mono = monoPrintedCounter.Total;
			monoPrintedCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice);
			monoPrintedCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, monoPrintedCounter);
			Counter colorPrintedCounter = new Counter(CounterType.ColorPrintedPages);
			colorPrintedCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
			colorPrintedCounter.Mono = colorPrintedCounter.Total;
			colorPrintedCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);
			colorPrintedCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, colorPrintedCounter);
			Counter otherCounter = new Counter(CounterType.OtherImpressions);
			otherCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.printerDevice);
			otherCounter.Mono = otherCounter.Total;
			otherCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", this.printerDevice);
			otherCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, otherCounter);
			Counter scannedPagesCounter = new Counter(CounterType.ScannedPages);
			// Rows 11 and 12 are merged as in the first model: both totals are added, and row 12's
			// mono and color are added onto row 11's.
			scannedPagesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.printerDevice);
			scannedPagesCounter.Mono = scannedPagesCounter.Total;
			scannedPagesCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", this.printerDevice);
			scannedPagesCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", this.printerDevice);
			scannedPagesCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", this.printerDevice);
			scannedPagesCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", this.printerDevice);
			Statistic.AddCounter(this.printerDevice, scannedPagesCounter);
		}

		/// <summary>
		/// The base load has to run first, because the loop below walks the SuppliesList that the
		/// base call leaves on the device. Entries are edited in place, and the list itself is not
		/// replaced.
		/// </summary>
		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();
			// Supply must be a reference type, since assigning a property on a foreach variable
			// compiles only for classes. Each assignment therefore updates the entry held in the
			// device's list.
			foreach (Supply supplies in this.printerDevice.SuppliesList)
			{
				// Matching is case-insensitive through ToLower, so TK, Tk and tk anywhere in the
				// text all qualify. A non-empty PartNumber is never overwritten. Description must
				// be non-null here, because ToLower is called on it directly.
				if (supplies.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supplies.PartNumber))
				{
					// The whole description becomes the part number, not just the matched text.
					// For example, a supply described as "TK black" with an empty part number ends
					// up with PartNumber "TK black".
					supplies.PartNumber = supplies.Description;
				}
			}
		}
	}
}
