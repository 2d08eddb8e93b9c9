using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;

/// <summary>
/// Engine for Toshiba models with no dedicated handler; counters and supplies both come from the
/// shared ToshibaStatistics logic unchanged.
/// </summary>
public class ToshibaDefaultModel : ToshibaStatistics
{
	
	public ToshibaDefaultModel(PrinterDevice printerDevice)
	{
        // printerDevice must be set before the debug log below, which reads its model and resolved IP.
        this.printerDevice = printerDevice;
        
        AgentSDK.Log.Debug($"Engine: Toshiba 3 requested from printer => {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
    }
    
    public override void LoadCountersList()
    {
	    base.LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
	    base.LoadSuppliesList();
    }
}
