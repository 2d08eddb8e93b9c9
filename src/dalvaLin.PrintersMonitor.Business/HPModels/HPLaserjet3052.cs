/*
 * Reads one toner supply of this printer over SNMP and delegates counter collection to
 * HPFutureSmartDefault.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPLaserjet3052 : HPStatistics
{
	#region CTOR
	public HPLaserjet3052(PrinterDevice printerDevice)
	{
		Device = printerDevice;

		AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
	}
	#endregion

	#region LoadSuppliesList
	/// <summary>
	/// Carrega a lista de suprimentos.
	/// </summary>
	public override void LoadSuppliesList()
	{
		// Resets the list and registers a single Toner supply. The loop then fills every entry in
		// Device.SuppliesList, reading SNMP index n+1 for entry n.
		Device.SuppliesList = new List<Supply>();

		Statistic.AddSupply(Device, new Supply()
		{
			Description = "Toner",
		});



		var oidSupplyMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
		var oidSupplyLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
		var OidSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";

		var oidSupplyUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

		for (int n = 0; n < Device.SuppliesList.Count; n++)
		{
			Supply supply = Device.SuppliesList[n];

			// No try/catch here: a failed SNMP read propagates and leaves the supply partly
			// filled.
			supply.MaxCapacity = SnmpHelper.GetResponseInt32((oidSupplyMaxCapacity + Convert.ToString(n + 1)), Device);

			supply.Type = (SupplyType)SnmpHelper.GetResponseInt32((OidSupplyType + Convert.ToString(n + 1)), Device);
			supply.Level = SnmpHelper.GetResponseInt32((oidSupplyLevel + Convert.ToString(n + 1)), Device);

			supply.Unit = SnmpHelper.GetResponseInt32((oidSupplyUnit + Convert.ToString(n + 1)), Device);
			// Colorant is fixed to black, and StatusRemain copies the raw level without scaling.
			supply.ColorantValue = "black";
			supply.StatusRemain = supply.Level;
		}

	}
	#endregion

	#region LoadCountersList
	/// <summary>
	/// Carrega a lista de contadores.
	/// </summary>
	public override void LoadCountersList()
	{
		// Counters are read by a new HPFutureSmartDefault built on this device.
		new HPFutureSmartDefault(Device).LoadCountersList();
	}
	#endregion
}
