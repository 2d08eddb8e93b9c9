namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

/// <summary>
/// MXM363N
/// </summary>
public class MXM363N : SharpStatistics
{
	/// <summary>
	/// Construtora da classe <see cref="MXM363N"/>
	/// </summary>
	/// <param name="printerDevice"></param>
	public MXM363N(PrinterDevice printerDevice)
	{
		// The constructor stores the device and logs it; feature flags are set later by the
		// overrides.
		PrinterDevice = printerDevice;
		FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
	}


	/// <summary>
	/// Este metodo verifica se a impressora é um equipamento copiador.
	/// </summary>
	public override void GetIsCopier()
	{
		// The feature overrides below hardcode their flags instead of querying the device, so the
		// flags never change between polls.
		PrinterDevice.IsCopier = true;
	}

	/// <summary>
	/// Este metodo verifica se a impressora possui recurso de fax.
	/// </summary>
	public override void GetIsFax()
	{
		PrinterDevice.IsFax = false;
	}

	/// <summary>
	/// Este metodo obtem o atributo do equipamento que relata se a impressora imprime somente em tons de cinza ou em cores tambem.
	/// </summary>
	public override void GetIsColor()
	{
		// The model is always reported as monochrome, whatever the device returns.
		PrinterDevice.IsColor = false;
	}

	/// <summary>
	/// Este metodo obtem o atributo do equipamento que relata se a impressora realiza impressão em frente e verso (duplex).
	/// </summary>
	public override void GetIsDuplex()
	{
		PrinterDevice.IsDuplex = true;
	}

	/// <summary>
	/// Este metodo obtem o atributo do equipamento que relata se a impressora possui recurso de Scan.
	/// </summary>
	public override void GetIsScan()
	{
		PrinterDevice.IsScan = true;
	}

	/// <summary>
	/// Popula a lista de contadores e mapeados.
	/// </summary>
	public override void LoadCountersList()
	{
		// Counters come from the shared default engine, the same as on the MXM1056.
		new SharpDefaultEngine(PrinterDevice).LoadCountersList();
	}
}
