/*
 * Reads a device through the base Lexmark reader and acts as the supply setter for
 * LexmarkWebWrapper. SetSupplies sets the toner level from the downloaded page. It then sets the
 * capacity of every supply whose description contains "cil.".
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using HtmlAgilityPack;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Enums;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkX264dn : LexmarkStatistics, ILexmarkSupplySetter
    {
        #region "Objetos"

        #endregion

        #region "Propriedades"


        #endregion

        #region "Metodos/Funcoes"

        public LexmarkX264dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public void SetSupplies(HtmlHelper parser, List<Supply> supplies)
        {
            Supply target = LexmarkWebWrapper.GetTarget(supplies, "toner");

            // The toner value is looked up to the right of "cartridge" with a Walk over "toner".
            // When no toner supply exists, the parser is not called.
            if ((target != null) && (parser.GetValueAtRigthOf("cartridge", new Walk("toner"))))
            {
                target.StatusRemain = parser.ValueBuffer;
                // Level is StatusRemain percent of MaxCapacity; for example, 2500 at 60 gives
                // 1500.
                target.Level = (target.MaxCapacity * target.StatusRemain) / 100;
            }
            //Quickfix for L- Product Line

            foreach (var supply in supplies)
            {
                // This runs after the toner step, whether or not it succeeded, so any Level set
                // above used the MaxCapacity from before this loop. Each matching supply gets
                // 30000.
                if (supply.Description.ToLower().Contains("cil."))
                {
                    supply.MaxCapacity = 30000;
                }
            }
        }

        #endregion
    }
}
