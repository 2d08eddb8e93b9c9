/*
 * Sets fixed capability flags for a colour model and cuts its firmware from the SNMP system
 * description. Counters are delegated to the VersaLink engine. After the base class loads
 * supplies, one supply is relabelled as a maintenance kit.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
	public class XeroxVersaLinkC400 : XeroxStatistics
	{
		public XeroxVersaLinkC400(Monitor.Business.PrinterDevice printerDevice)
		{
			printer = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
		}

		#region OVERRIDE

		public override void GetIsColor() => printer.IsColor = true;

		public override void GetIsDuplex() => printer.IsDuplex = true;

		public override void GetIsFax() => printer.IsFax = false;

		public override void GetIsScan() => printer.IsScan = false;

		public override void GetIsCopier() => printer.IsCopier = false;

		public override string GetFirmwareVersion()
		{
			try
			{
				var systemInfo = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer)}";
				// Takes 19 characters starting at the first comma and deletes the commas. With no
				// comma, or fewer than 19 characters left, Substring throws and an empty string is
				// returned.
				return systemInfo.Substring((systemInfo.IndexOf(",")), 19).Replace(",", "");
			}
			catch
			{
				return string.Empty;
			}
		}

		public override void LoadCountersList() => new XeroxVersaLinkEngine(printer).LoadCountersList();

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();

			foreach (var item in printer.SuppliesList)
			{
				// The break stops at the first Cartridge or Spanish maintenance-kit entry, so at
				// most one supply is reclassified.
				if (item.Type == SupplyType.Cartridge || item.Description.ToLower().Contains("kit de mantenimiento"))
				{
					item.Type = SupplyType.MaintenanceKit;
					break;
				}
			}
		}

		#endregion
	}
}
