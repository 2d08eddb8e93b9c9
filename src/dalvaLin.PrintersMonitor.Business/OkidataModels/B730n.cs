using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
	/// <summary>
	/// Model B730n works by reusing the functionality of Z013 and Es6150
	/// </summary>
	public class B730n : OkidataStatistics
	{
		#region lifecycle

		/// <summary>
		/// Builder
		/// </summary>
		/// <param name="printerDevice"> The printer to be monitored</param>
		public B730n(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;

			AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		#endregion lifecycle

		public override void LoadCountersList()
		{
			// obtem os valores com base no Z013 e força o BlackPages como 0
			new Z013(printerDevice).LoadCountersList();
			foreach (Counter counter in PrinterDevice.CountersList)
			{
				if (counter.Type == CounterType.TotalPages)
				{
					counter.Mono = 0;
				}
			}
		}

		public override void LoadSuppliesList()
		{
			// obtem os valores com base no Es6150 e força o tipo de Drum para Fuser
			new Es6150(printerDevice).LoadSuppliesList();
			foreach (Supply supply in printerDevice.SuppliesList)
			{
				if (supply.Type == SupplyType.Drum)
				{
					supply.Type = SupplyType.Fuser;
				}
			}
		}
	}
}
