/*
 * Adds an OKI B6500 fuser reading to whatever supplies the base class loads, and replaces the
 * inherited counters with three totals read over SNMP. The fuser is built with a fixed description
 * and outside any try block, so a throwing read ends LoadSuppliesList before AddSupply runs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
	// B6500 Monochromatic, only the Fuser values supply and Black for o environmental impact.
	/// <summary>
	/// Class referring to OKI printers, model B6500
	/// </summary>
	public class B6500 : OkidataStatistics
	{
		#region lifecycle

		/// <summary>
		/// Builder
		/// </summary>
		/// <param name="printerDevice">The printer to be monitored</param>
		public B6500(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;

			AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		#endregion lifecycle

		public override void LoadSuppliesList()
		{
			//Create Fuser from the OKI B6500
			base.LoadSuppliesList();
			// Created only after base.LoadSuppliesList returns, so it is added after any supplies
			// that call adds.
			Supply spl = new Supply(SupplyType.Fuser);
			spl.Description = "Fuser";
			spl.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.2";
			spl.ColorantValue = "black";
			spl.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.4.1", printerDevice);
			spl.Unit = 7;
			spl.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.3.1", printerDevice);
			if (spl.Level == -3)
			{
				spl.Level = -100;
			}
			// Out-of-range levels keep -1, -2 and -100 (from -3) and otherwise become 0, while an
			// in-range level goes with MaxCapacity to CalcStatusSupply.
			if (spl.Level > spl.MaxCapacity || spl.Level < 0)
			{
				if (spl.Level == -1 || spl.Level == -2 || spl.Level == -100)
				{
					spl.StatusRemain = spl.Level;
				}
				else
				{
					spl.StatusRemain = 0;
				}
			}
			else
			{
				spl.CalcStatusSupply(spl.MaxCapacity, spl.Level);
			}
			Statistic.AddSupply(printerDevice, spl);
		}

		/// <summary>
		/// Valor total de Paginas B/W
		/// </summary>
		public override void LoadCountersList()
		{
			Counter totalPagesCounter = new Counter(CounterType.TotalPages);
			// TotalPages and TotalImpressoes each read OidGeneral separately, so the two may
			// differ if a page prints between the reads.
			totalPagesCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			Statistic.AddCounter(printerDevice, totalPagesCounter);

			Counter jointPagesPrinted = new Counter(CounterType.TotalImpressoes);
			jointPagesPrinted.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			jointPagesPrinted.Mono = jointPagesPrinted.Total;
			Statistic.AddCounter(printerDevice, jointPagesPrinted);

			Counter impressions = new Counter(CounterType.Impressoes);
			// Impressoes comes from its own OID, and Mono copies Total here just as for
			// TotalImpressoes.
			impressions.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1", printerDevice);
			impressions.Mono = impressions.Total;
			Statistic.AddCounter(printerDevice, impressions);
		}
	}
}
