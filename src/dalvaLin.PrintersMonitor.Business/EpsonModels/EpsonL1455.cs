/*
 * Reports this model as copier, fax, color, duplex and scan capable, and reads its firmware and
 * serial number through EpsonDefaultEngine. LoadCountersList lets the engine load its counters,
 * strips printed_pages and engine_cycles from the device list, and adds four counters read from
 * rows 1 to 4 of a pair of OID columns. LoadSuppliesList creates five named supplies and fills
 * them in over several passes keyed by list position. Its last pass cuts part numbers down by
 * removing the color and cartridge wording.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using JalvaTec.Core.Net.Protocols.SNMP;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonL1455 : EpsonStatistics
    {
        public EpsonL1455(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags are set unconditionally; no SNMP read decides them.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Delegates to a new EpsonDefaultEngine built on the same device for each call.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return new Manufacturers.EpsonModels.Engines.EpsonDefaultEngine(printerDevice).GetFirmwareVersion();
        }

        public override string GetSerialNumber()
        {
            return new Manufacturers.EpsonModels.Engines.EpsonDefaultEngine(printerDevice).GetSerialNumber();
        }


        public override void LoadCountersList()
        {

            new Manufacturers.EpsonModels.Engines.EpsonDefaultEngine(printerDevice).LoadCountersList();

            // Iterates a ToList copy because entries are removed from CountersList inside the
            // loop. Only the engine's other counters then remain alongside the four added below.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.printed_pages)
                {
                    printerDevice.CountersList.Remove(counter);
                }

                if (counter.Type == CounterType.engine_cycles)
                {
                    printerDevice.CountersList.Remove(counter);
                }

            }
            // For each counter, Mono is Total minus the Color read from the same row. For example,
            // Total 1000 and Color 600 give Mono 400. A Color larger than Total gives a negative
            // Mono.
            var total = new Counter(CounterType.total_impressions);
            total.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.1", printerDevice);
            total.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.1.1", printerDevice);
            total.Mono = total.Total - total.Color;
            Statistic.AddCounter(printerDevice, total);

            var mono = new Counter(CounterType.total_impressions_mono);
            mono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.2", printerDevice);
            mono.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.1.2", printerDevice);
            mono.Mono = mono.Total - mono.Color;
            Statistic.AddCounter(printerDevice, mono);

            var color = new Counter(CounterType.total_impressions_large_format);
            color.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.3", printerDevice);
            color.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.1.3", printerDevice);
            color.Mono = color.Total - color.Color;
            Statistic.AddCounter(printerDevice, color);

            var other = new Counter(CounterType.total_impressions_black_large_format);
            other.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.4", printerDevice);
            other.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.1.4", printerDevice);
            other.Mono = other.Total - other.Color;
            Statistic.AddCounter(printerDevice, other);
        }

		public override void LoadSuppliesList()
		{
			string oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
			string supplies_marker_typeentry = ".1.3.6.1.2.1.43.11.1.1.5.1.";
			string supplies_unit_Code = ".1.3.6.1.2.1.43.11.1.1.7.1.";

			string suppliesStatusRemainingPage = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.";
			string supplies_description = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.";

			// Ensures a list exists before AddSupply and the index loops below touch it.
			if (this.printerDevice.SuppliesList == null)
				this.printerDevice.SuppliesList = new List<Supply>();

			// Creates five entries with fixed English descriptions in the order black, cyan,
			// magenta, yellow, maintenance. Later passes rely on these descriptions for the colour
			// fallback, the type override and the part-number cleanup.
			for (int i = 0; i < 5; i++)
			{
				Supply supply = new Supply();
				if (i == 0)
					supply.Description = "Black Ink Cartridge";
				if (i == 1)
					supply.Description = "Cyan Ink Cartridge";
				if (i == 2)
					supply.Description = "Magenta Ink Cartridge";
				if (i == 3)
					supply.Description = "Yellow Ink Cartridge";
				if (i == 4)
					supply.Description = "Maintenance Cartridge";

				Statistic.AddSupply(printerDevice, supply);
			}
			string consumablesColor_entry = ".1.3.6.1.2.1.43.11.1.1.3.1.";
			// Each pass pairs list position i with OID row i + 1. The SNMP data lines up with the
			// five entries only while they sit at the front of the list in creation order.
			for (int i = 0; i < this.printerDevice.SuppliesList.Count; i++)
			{
				Supply tr = this.printerDevice.SuppliesList[i];
				tr.ColorantIndex = SnmpHelper.GetResponseInt32((consumablesColor_entry + Convert.ToString(i + 1)), printerDevice);
				tr.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
			}

			string consumablesColorValue_entry = ".1.3.6.1.2.1.43.12.1.1.4.1.";
			for (int i = 0; i < this.printerDevice.SuppliesList.Count; i++)
			{
				Supply tr = this.printerDevice.SuppliesList[i];
				// A colorant index of 0 falls back to keywords in the description: "Cyan Ink
				// Cartridge" gives "cyan", and "Maintenance Cartridge" gives "NoApply". Any other
				// index is looked up as a row of the colorant value column.
				if (tr.ColorantIndex==0)
				{
					if (tr.Description.ToLower().IndexOf("black") >-1 || tr.Description.ToLower().Contains("negro") || tr.Description.ToLower().Contains("preto"))
					{
						tr.ColorantValue = "black";
					}
					else if (tr.Description.ToLower().IndexOf("cyan") > -1 || tr.Description.ToLower().Contains("ciano"))
					{
						tr.ColorantValue = "cyan";
					}
					else if (tr.Description.ToLower().IndexOf("magenta") > -1)
					{
						tr.ColorantValue = "magenta";
					}
					else if (tr.Description.ToLower().IndexOf("yellow") > -1 || tr.Description.ToLower().Contains("amarillo") || tr.Description.ToLower().Contains("amarelo"))
					{
						tr.ColorantValue = "yellow";
					}
					else
					{
						tr.ColorantValue = "NoApply";
					}
				}
				else
				{
					tr.ColorantValue = SnmpHelper.GetResponse((consumablesColorValue_entry + tr.ColorantIndex.ToString()), this.printerDevice).ToString();
				}

			}

			for (int i = 0; i < this.printerDevice.SuppliesList.Count; i++)
			{

				Supply tr = this.printerDevice.SuppliesList[i];
				tr.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaxCapacity + Convert.ToString(i + 1), this.printerDevice);
				tr.PartNumber = SnmpHelper.GetResponse(supplies_description + Convert.ToString(i + 1), this.printerDevice).ToString();
				tr.Unit = SnmpHelper.GetResponseInt32(supplies_unit_Code + Convert.ToString(i + 1), this.printerDevice);
				if (tr.Unit == 19)
				{
					tr.MaxCapacity = -2;
				}

				// The device's integer is cast directly to SupplyType. It is then replaced by
				// mantenanceUnit when the description names the maintenance cartridge.
				tr.Type = (SupplyType)SnmpHelper.GetResponseInt32(supplies_marker_typeentry + Convert.ToString(i + 1), this.printerDevice);
				if (tr.Description.ToLower().Contains("maintenance cartridge"))
				{
					tr.Type = SupplyType.mantenanceUnit;
				}
				// Level is read from row i + 1 and copied into StatusRemain. MaxCapacity is set to
				// -2 last, whatever the Unit check chose.
				tr.Level = SnmpHelper.GetResponseInt32(suppliesStatusRemainingPage + Convert.ToString(i + 1), this.printerDevice);
				tr.StatusRemain = tr.Level;
				tr.MaxCapacity = -2;
			}

			// Part numbers are cleaned from the raw OID text read above. For example, "Black Ink
			// Cartridge T1" with ColorantValue "black" becomes "BLACK INK CARTRIDGE T1", then "
			// INK CARTRIDGE T1", then "  T1", and is trimmed to "T1". Maintenance entries only
			// lose "MAINTENANCE CARTRIDGE" and are not trimmed. Descriptions containing "initial",
			// or matching neither case, get an empty part number.
			foreach (var supply in this.printerDevice.SuppliesList)
			{
				if (!supply.Description.ToLower().Contains("initial"))
				{
					if (supply.Description.ToLower().Contains("maintenance cartridge"))
					{
						supply.PartNumber = supply.PartNumber.ToUpper().Replace("MAINTENANCE CARTRIDGE", "");
					}
					else if (supply.Description.ToLower().Contains("ink cartridge"))
					{
						supply.PartNumber = supply.PartNumber.ToUpper().Replace(supply.ColorantValue.ToUpper(), "");
						supply.PartNumber = supply.PartNumber.ToUpper().Replace("INK CARTRIDGE", "").Trim();
					}
					else
					{
						supply.PartNumber = string.Empty;
					}
				}
				else
				{
					supply.PartNumber = string.Empty;
				}
			}

		}
	}
}
