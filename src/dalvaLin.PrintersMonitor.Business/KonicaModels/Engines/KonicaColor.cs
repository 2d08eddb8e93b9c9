/*
 * Reads a Konica colour device's counters over SNMP and stores them on the device as a list of
 * Counter objects. The constructor keeps the PrinterDevice that every later SNMP read targets.
 * LoadCountersList sends one GetResponse per OID and parses each reply as an int. It mostly keeps
 * positive values, and a counter joins the list only when its Total ends up above zero. Several
 * slots are summed to build totals and mono and colour splits, and a closing loop maps up to ten
 * indexed slots to counter types by a code read from the device. Supplies come unchanged from the
 * base class.
 */
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines
{
    /// <summary>
    /// Counter engine for colour Konica devices; the SNMP reads and list building live in
    /// LoadCountersList, and supplies are left to KonicaStatistics.
    /// </summary>
    public class KonicaColor : KonicaStatistics
    {
        /// <summary>
        /// Stores the device in _thisDevice, the one shared field every SNMP read in this class
        /// uses, then logs the model and resolved IP.
        /// </summary>
        public KonicaColor(PrinterDevice printerDevice)
        {
            _thisDevice = printerDevice;
            AgentSDK.Log.Debug($"Engine: Konica 4 requested from printer => {_thisDevice.Model} with ip => {_thisDevice.IpAddressResolved}");
        }
        public override void LoadCountersList()
        {
            // Built fresh on each call and assigned to the device only at the end, so a call
            // replaces the whole previous list rather than merging into it.
            var countersList = new List<Counter>();
			
			// int.TryParse sets responseInt to 0 when parsing fails, and the positive check below
			// then leaves Total at its default. The counter is skipped unless Total is above zero.
			var counter = new Counter(CounterType.TotalGeneral);
			if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, _thisDevice).ToString(), out var responseInt))
				if (responseInt > 0)
					counter.Total = responseInt;
			if(counter.Total > 0)
                countersList.Add(counter);

            // Mono is the sum of two slots and Color the sum of six. Each slot is added only when
            // it parses to a positive number, so a failed or zero read just contributes nothing.
            counter = new Counter(CounterType.PrintGeneral);

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Mono = responseInt;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Mono += responseInt;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color = responseInt;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color += responseInt;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color += responseInt;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color += responseInt;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color += responseInt;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color += responseInt;

            // Total is derived, not read. For example, mono slots 100 and 20 with six colour slots
            // of 5 each give Mono 120, Color 30 and Total 150.
            counter.Total = counter.Mono + counter.Color;

			if(counter.Total > 0)
                countersList.Add(counter);

            // Only Total decides whether Scanned is listed. Mono and Color come from their own
            // slots and are not summed into Total, so they can be set while Total stays zero and
            // the counter is dropped.
            counter = new Counter(CounterType.Scanned);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Total = responseInt;
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Mono = responseInt;
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color = responseInt;
			if (counter.Total > 0)
				countersList.Add(counter);

			// Set when any of the three fax reads below is positive; it gates the SentFaxPages
			// fallback further down.
			var faxTotal = false;
			var counterSubscription = new Counter(CounterType.TotalFax);
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
				{
					faxTotal = true;
					counterSubscription.Total = responseInt;
					if (counterSubscription.Total > 0)
						countersList.Add(counterSubscription);
				}

			counter = new Counter(CounterType.SentFax);
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
				{
					faxTotal = true;
					counter.Total = responseInt;
					if (counter.Total > 0)
						countersList.Add(counter);
				}
			// Reassigning counterSubscription does not affect the TotalFax instance, which is
			// already in the list if it was added.
			counterSubscription = new Counter(CounterType.ReceivedFax);
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
				{
					faxTotal = true;
					counterSubscription.Total = responseInt;
					if (counterSubscription.Total > 0)
						countersList.Add(counterSubscription);
				}
			// SentFaxPages is read only when TotalFax, SentFax and ReceivedFax all failed to give
			// a positive value.
			if (!faxTotal)
			{
				var pageAcumulatedTtlCounter = new Counter(CounterType.SentFaxPages);
				if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", _thisDevice).ToString(), out responseInt))
					if (responseInt > 0)
					{
						pageAcumulatedTtlCounter.Total = responseInt;
						if (pageAcumulatedTtlCounter.Total > 0)
							countersList.Add(pageAcumulatedTtlCounter);
					}

			}
			
			// These two copy counters are filled while CopyTotalJobs is built but added to the
			// list later, after PrintTotalPages.
			var counterTotalCopy = new Counter(CounterType.CopyTotalPages);
			var counterBlackCopy = new Counter(CounterType.CopyMonoPages);
			counter = new Counter(CounterType.CopyTotalJobs);
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Total = responseInt;
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Total += responseInt;

			// Takes whatever responseInt holds after the .5.2.2 read: the parsed value, or 0 if
			// parsing failed.
			counterTotalCopy.Total = responseInt;
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Total += responseInt;

			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Total += responseInt;

			// CopyMonoPages takes the black copy slot .5.1.2, which is read again here.
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", _thisDevice).ToString(), out responseInt))
				counterBlackCopy.Total = responseInt;
			// Color sums slots .5.2.2, .5.3.2 and .5.4.2, the same slots that fed Total apart from
			// .5.1.2.
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color = responseInt;
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color += responseInt;
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color += responseInt;

			// Mono is whatever is left of Total after Color. For example, .5.1.2=60, .5.2.2=30,
			// .5.3.2=10 and .5.4.2=0 give Total 100, Color 40 and Mono 60, which matches the
			// .5.1.2 slot when all reads are positive.
			counter.Mono = counter.Total - counter.Color;

			if (counter.Total > 0)
				countersList.Add(counter);


			var counterPageTotal = new Counter(CounterType.TotalPages);
			// TotalPages and TotalJobs read the .1 instances of the same columns whose .0
			// instances gave SentFax and ReceivedFax.
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counterPageTotal.Total = responseInt;

			if (counterPageTotal.Total > 0)
				countersList.Add(counterPageTotal);

			var counterJobTotal = new Counter(CounterType.TotalJobs);
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counterJobTotal.Total = responseInt;

			if (counterJobTotal.Total > 0)
				countersList.Add(counterJobTotal);
			
			// PrintTotal, PrintMono and PrintColor are set while PrintTotalPages is summed and are
			// added after it.
			var counterPrintTotal = new Counter(CounterType.PrintTotal);
			var counterPrintMonoTotal = new Counter(CounterType.PrintMono);
			var counterPrintColorTotal = new Counter(CounterType.PrintColor);
			counter = new Counter(CounterType.PrintTotalPages);

			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Total = responseInt;

			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
				{
					counter.Total += responseInt;
					// PrintTotal gets only the .5.2.1 slot, not the running sum in counter.Total.
					counterPrintTotal.Total = responseInt;
				}

			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Total += responseInt;

			// Takes responseInt as left by the .5.3.1 read, which is 0 when parsing failed.
			counterPrintColorTotal.Total = responseInt;

			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Total += responseInt;

			// PrintMono takes the black print slot .5.1.1, which is read again here.
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", _thisDevice).ToString(), out responseInt))
				counterPrintMonoTotal.Total = responseInt;

			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", _thisDevice).ToString(), out responseInt))
				if (responseInt > 0)
					counter.Color = responseInt;
			// Unlike the earlier reads, these two add any parsed value with no positive check.
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", _thisDevice).ToString(), out responseInt))
				counter.Color += responseInt;
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", _thisDevice).ToString(), out responseInt))
				counter.Color += responseInt;

			// Same derivation as for copies: Mono is Total minus the colour slots .5.2.1, .5.3.1
			// and .5.4.1.
			counter.Mono = counter.Total - counter.Color;

			if (counter.Total > 0)
				countersList.Add(counter);

			// Order of the list so far is general, print, scan, fax, copy jobs, pages, jobs, print
			// pages, and then these extras.
			if (counterTotalCopy.Total > 0)
				countersList.Add(counterTotalCopy);
			if (counterBlackCopy.Total > 0)
				countersList.Add(counterBlackCopy);
			if (counterPrintTotal.Total > 0)
				countersList.Add(counterPrintTotal);
			if (counterPrintColorTotal.Total > 0)
				countersList.Add(counterPrintColorTotal);
			if (counterPrintMonoTotal.Total > 0)
				countersList.Add(counterPrintMonoTotal);

			// Scans table indices 1 through 10. Column .4.1.4.1.i gives a code and column
			// .4.1.5.1.i gives that entry's count; an index whose code does not parse is skipped.
			for (var i = 1;i <= 10; i++)
			{ 
				if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1.{i}", _thisDevice).ToString(), out responseInt)) 
					continue;
				// Codes not listed match no case and add nothing. If the same code shows up at two
				// indices, two counters of that type are added.
				switch (responseInt.ToString())
				{
					case "1":
						counter = new Counter(CounterType.SheetsPaperLoaded);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total = responseInt;
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "260":
						counter = new Counter(CounterType.Tray1);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total = responseInt;
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "259":
						counter = new Counter(CounterType.MainTray);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total = responseInt;
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "261": 
						counter = new Counter(CounterType.Tray2);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total = responseInt;
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "516":
						counter = new Counter(CounterType.ManualFeed);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total = responseInt;
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "517":
						counter = new Counter(CounterType.ManualFeed2);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total = responseInt;
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "1541":
						counter = new Counter(CounterType.MonocomponentScanner);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						// The counter is new, so += gives the same result as a plain assignment.
						counter.Total += responseInt;
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "1540":
						// This is a second PrintGeneral instance, so the list can hold two
						// PrintGeneral entries when this code appears.
						counter = new Counter(CounterType.PrintGeneral);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total += responseInt;
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "1551":
						counter = new Counter(CounterType.Scanned2sd);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total = responseInt;
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "1547":
						counter = new Counter(CounterType.CircularAutomatice);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total = responseInt; 
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "1559":
						counter = new Counter(CounterType.ImageProcessor);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total = responseInt; 
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
					case "1553":
						counter = new Counter(CounterType.ScannerFeeder);
						if (!int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", _thisDevice).ToString(), out responseInt))
							continue;
						counter.Total = responseInt; 
						if (counter.Total > 0)
							countersList.Add(counter);
						break;
				}
			}
			// Publishes the list on the device, replacing any earlier one.
			_thisDevice.CountersList = countersList;
		}

		/// <summary>
		/// Adds nothing and defers to KonicaStatistics.
		/// </summary>
		public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
