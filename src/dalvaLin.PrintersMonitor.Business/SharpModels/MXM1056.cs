/*
 * Collects status data for one printer model over SNMP. The constructor binds the device,
 * GetFirmwareVersion reads one standard Printer MIB value, and LoadSuppliesList builds nine supply
 * records from fixed Printer MIB supply indices. Each record is registered on the inherited
 * Statistic for the same PrinterDevice. Counter collection is handed to SharpDefaultEngine. The
 * constructor must run first, because every other method reads the PrinterDevice it stores.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

/// <summary>
/// MXM1056
/// </summary>
public class MXM1056 : SharpStatistics
{
	/// <summary>
	/// Constructor classe <see cref="MXM1056" />
	/// </summary>
	/// <param name="printerDevice"></param>
	public MXM1056(PrinterDevice printerDevice)
	{
		// The device is stored before logging because the log message interpolates the inherited
		// PrinterDevice property; swapping these two lines would read that property before it
		// holds the device.
		PrinterDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
	}

	/// <summary>
	/// Obtem o firmware (versionString) da impressora.
	/// </summary>
	/// <returns></returns>
	public override string GetFirmwareVersion()
	{
		// Reads the Printer MIB interpreter version column (prtInterpreterVersion) at device index
		// 1, interpreter index 1, and returns its string form; the row is fixed, not discovered.
		return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", PrinterDevice).ToString();
	}

	/// <summary>
	/// Monta a lista de suprimentos e a adiciona a propriedade Statistica da impressora.
	/// </summary>
	public override void LoadSuppliesList()
	{
		// Each block reads two columns of the Printer MIB supplies table at the same fixed supply
		// index (suffix .1.4 here: device 1, supply 4), column 6 for the description and column 9
		// for the remaining level. The type-to-index pairing holds only if the device numbers its
		// supplies this way.
		var s = new Supply(SupplyType.BlackCartridge)
		{
			Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", PrinterDevice).ToString(),
			StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", PrinterDevice)
		};
		// Level receives the same raw value as StatusRemain, without scaling. MaxCapacity is the
		// constant -2 rather than a value read from the device. A change to either rule must be
		// repeated in all nine blocks.
		s.Level = s.StatusRemain;
		s.MaxCapacity = -2;
		s.ColorantValue = "Black";
		Statistic.AddSupply(PrinterDevice, s);

		// The variable s is reused, so each block must call AddSupply before s is reassigned, or
		// the previous supply is never registered.
		s = new Supply(SupplyType.OtherCartridge)
		{
			Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", PrinterDevice).ToString(),
			StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", PrinterDevice)
		};
		s.Level = s.StatusRemain;
		s.MaxCapacity = -2;
		s.ColorantValue = "NoApply";
		Statistic.AddSupply(PrinterDevice, s);
		s = new Supply(SupplyType.Drum)
		{
			Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", PrinterDevice).ToString(),
			StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", PrinterDevice)
		};
		s.Level = s.StatusRemain;
		s.MaxCapacity = -2;
		s.ColorantValue = "Black";
		Statistic.AddSupply(PrinterDevice, s);

		s = new Supply(SupplyType.Fexer)
		{
			Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", PrinterDevice).ToString(),
			StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", PrinterDevice)
		};
		s.Level = s.StatusRemain;
		s.MaxCapacity = -2;
		s.ColorantValue = "Black";
		Statistic.AddSupply(PrinterDevice, s);

		s = new Supply(SupplyType.StaplerCartridge)
		{
			Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", PrinterDevice).ToString(),
			StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", PrinterDevice)
		};
		s.Level = s.StatusRemain;
		s.MaxCapacity = -2;
		s.ColorantValue = "NoApply";
		Statistic.AddSupply(PrinterDevice, s);

		s = new Supply(SupplyType.SaddleStaplerCartridge)
		{
			Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", PrinterDevice).ToString(),
			StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", PrinterDevice)
		};
		s.Level = s.StatusRemain;
		s.MaxCapacity = -2;
		s.ColorantValue = "NoApply";
		Statistic.AddSupply(PrinterDevice, s);

		s = new Supply(SupplyType.PunchWaste)
		{
			Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", PrinterDevice).ToString(),
			StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", PrinterDevice)
		};
		s.Level = s.StatusRemain;
		s.MaxCapacity = -2;
		s.ColorantValue = "NoApply";
		Statistic.AddSupply(PrinterDevice, s);

		s = new Supply(SupplyType.HeatRoller)
		{
			Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.21", PrinterDevice).ToString(),
			StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.21", PrinterDevice)
		};
		s.Level = s.StatusRemain;
		s.MaxCapacity = -2;
		s.ColorantValue = "NoApply";
		Statistic.AddSupply(PrinterDevice, s);

		s = new Supply(SupplyType.FaserOil)
		{
			Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", PrinterDevice).ToString(),
			StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.28", PrinterDevice)
		};
		s.Level = s.StatusRemain;
		s.MaxCapacity = -2;
		s.ColorantValue = "Black";
		Statistic.AddSupply(PrinterDevice, s);
	}

	/// <summary>
	/// Monta a informação de contadores no objeto da impressora.
	/// </summary>
	public override void LoadCountersList()
	{
		// Counters come from a fresh SharpDefaultEngine built on this device, not from
		// model-specific OIDs.
		new SharpDefaultEngine(PrinterDevice).LoadCountersList();
	}
}
