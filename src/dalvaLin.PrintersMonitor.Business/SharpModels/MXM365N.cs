namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

/// <summary>
/// MXM365N
/// </summary>
public class MXM365N : SharpStatistics
{
	/// <summary>
	/// Construtora da classe <see cref="MXM365N"/>
	/// </summary>
	/// <param name="printerDevice"></param>
	public MXM365N(PrinterDevice printerDevice)
	{
		// The constructor stores the device and logs it without reading anything.
		PrinterDevice = printerDevice;
		FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
	}

	#region Functions


	/// <summary>
	/// Este metodo verifica se a impressora é um equipamento copiador.
	/// </summary>
	public override void GetIsCopier()
	{
		// Copier, duplex and scan are fixed to true and fax is fixed to false, with no SNMP query
		// behind them.
		PrinterDevice.IsCopier = true;
	}

	/// <summary>
	/// Este metodo obtem o atributo do equipamento que relata se a impressora possui recurso de Duplex.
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
	/// Este metodo verifica se a impressora possui recurso de fax.
	/// </summary>
	public override void GetIsFax()
	{
		// Fax is always reported as absent on this model.
		PrinterDevice.IsFax = false;
	}

	/// <summary>
	/// Popula a lista de contadores e mapeados.
	/// </summary>
	public override void LoadCountersList()
	{
		// Counters are delegated entirely to the shared default engine.
		new SharpDefaultEngine(PrinterDevice).LoadCountersList();
	}

	#endregion
}
