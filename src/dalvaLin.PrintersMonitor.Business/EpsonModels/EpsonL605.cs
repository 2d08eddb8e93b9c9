/*
 * Reads an Epson L605 over SNMP and fills the shared PrinterDevice with counters, supplies, serial
 * number and capability flags. LoadCountersList lets the default Epson engine fill the counter
 * list first. It then drops the engine's TotalColor entries and appends a TotalBlackAndColor
 * counter built from two vendor OIDs. LoadSuppliesList creates four ink supplies, then makes
 * several passes over the whole SuppliesList that pick SNMP table rows by list position plus one,
 * so list order decides which row each supply reads. The capability methods set their flags to
 * true without querying the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonL605 : EpsonStatistics
    {
        #region Constructors

        public EpsonL605(PrinterDevice printerDevice)
        {
            // Stores the device only; each later method reads from and writes into this same
            // instance.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Constructors

        #region Public Methods

        public override void LoadCountersList()
        {
            var engine = new Engines.EpsonDefaultEngine(printerDevice);
            engine.LoadCountersList();
            // Iterates a copy so that counters can be removed from CountersList inside the loop
            // without changing the collection being enumerated.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.TotalColor)
                {
                    // Removes every TotalColor counter the engine produced; the counter built
                    // below takes its place.
                    printerDevice.CountersList.Remove(counter);
                }
            }

            var standardCounter = new Counter();
            standardCounter.Type = CounterType.TotalBlackAndColor;
            standardCounter.Total = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.3", printerDevice).ToString());
            standardCounter.Color = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.3", printerDevice).ToString());
            // Mono is derived, so a total of 1200 with 300 colour gives 900 mono; Convert.ToInt32
            // throws if either reply text is not a number.
            standardCounter.Mono = standardCounter.Total - standardCounter.Color;
            Statistic.AddCounter(printerDevice, standardCounter);
        }

        public override string GetSerialNumber()
        {
            // The serial is stored on the device as well as returned.
            var key = printerDevice.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
            return key;
        }

        public override void LoadSuppliesList()
        {
            string inkColor;
            string oid;
            string oidMaxCapacity;
            string oidUnit;
            string oidType;
            string oid5;

            // An existing list is kept as it is, so the passes below walk every entry in it, not
            // only the four supplies created here.
            if (printerDevice.SuppliesList == null)
                printerDevice.SuppliesList = new List<Supply>();

            // Positions 0 to 3 get the Black, Cyan, Magenta and Yellow descriptions, and each
            // supply is handed to Statistic.AddSupply.
            for (int x = 0; x < 4; x++)
            {
                var supply = new Supply();
                if (x == 0)
                {
                    supply.Description = "Black Ink Cartridge";
                }
                else if (x == 1)
                {
                    supply.Description = "Cyan Ink Cartridge";
                }
                else if (x == 2)
                {
                    supply.Description = "Magenta Ink Cartridge";
                }
                else if (x == 3)
                {
                    supply.Description = "Yellow Ink Cartridge";
                }

                Statistic.AddSupply(printerDevice, supply);
            }

            oid = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            // The table row is the list index plus one, so the first supply reads row .1 and the
            // fourth reads .4; ClientControlID keeps the matching level-column OID without its
            // leading dot.
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(oid + Convert.ToString(i + 1), printerDevice);
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
            }

            inkColor = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int x = 0; x < printerDevice.SuppliesList.Count; x++)
            {
                var supply = printerDevice.SuppliesList[x];

                // With a colorant index of 0 no colorant lookup is made: the colour is inferred
                // from English, Spanish or Portuguese colour words in the description, and
                // "NoApply" is used when none match.
                if (supply.ColorantIndex == 0)
                {
                    if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "yellow";
                    }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    // Otherwise the colorant table row named by ColorantIndex supplies the colour
                    // text.
                    supply.ColorantValue = SnmpHelper.GetResponse(inkColor + supply.ColorantIndex.ToString(), printerDevice).ToString();
                }
            }

            oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            oid = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.";
            oid5 = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];

                // MaxCapacity and Unit come from the standard Printer MIB supplies table, but
                // MaxCapacity is set to -2 again at the end of each pass, so the value read here
                // does not survive.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaxCapacity + Convert.ToString(i + 1), printerDevice);
                supply.PartNumber = SnmpHelper.GetResponse(oid5 + Convert.ToString(i + 1), printerDevice).ToString();
                supply.Unit = SnmpHelper.GetResponseInt32(oidUnit + Convert.ToString(i + 1), printerDevice);

                if (supply.Unit == 19)
                {
                    supply.MaxCapacity = -2;
                }

                // The numeric supply type from the device is cast straight to SupplyType;
                // descriptions containing "maintenance cartridge" are forced to WasteInk_Tray.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidType + Convert.ToString(i + 1), printerDevice);
                if (supply.Description.ToLower().Contains("maintenance cartridge"))
                {
                    supply.Type = SupplyType.WasteInk_Tray;
                }
                // Level comes from the vendor table row i + 1, and StatusRemain carries the same
                // value.
                supply.Level = SnmpHelper.GetResponseInt32(oid + Convert.ToString(i + 1), printerDevice);
                supply.StatusRemain = supply.Level;
                supply.MaxCapacity = -2;
            }

            // Part numbers are cut down from the raw part text by description. For an ink
            // cartridge, the colour and "INK CARTRIDGE" are removed from the uppercased text and
            // it is trimmed, so "Cyan Ink Cartridge X1" with colour "cyan" becomes "X1". If the
            // device colour text differs from the colour word in the part text, that word stays.
            // Descriptions containing "initial", or matching neither pattern, get an empty part
            // number.
            foreach (var supply in printerDevice.SuppliesList)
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

        /// <summary>
        /// Capability flags are set unconditionally for this model.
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

        #endregion Public Methods
    }
}
