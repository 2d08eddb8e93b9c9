/*
 * Describes a model reached over SNMP or USB with fixed capabilities: mono, duplex, copier, fax
 * and scan. It reports an empty MAC address and uses the base class's counter loading unchanged.
 * After the base class loads supplies, each one is normalised: negative remaining values are
 * pinned, and buffer units, black transfer rollers and feed rollers are given fixed types and
 * colorants.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungSCX472_SnmpUsb : SamsungStatistics
    {
        #region IHardwareInformation
        public SamsungSCX472_SnmpUsb(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        /// <summary>
        /// Always returns an empty string, whatever device is passed in.
        /// </summary>
        public override string GetMacAddress(PrinterDevice printerDevice)
        {
            return "";
        }

        #endregion
        #region IPrinterStatistics
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            /*Ajustes em nivel de suprimentos refletindo no código legado */

            foreach (var supp in printerDevice.SuppliesList)
            {
                //se type VERY_FEW update remain for -2
                if (supp.StatusRemain < 0)
                {
                    // Any negative remaining value, not just one special value, is set to -2 in
                    // both StatusRemain and Level.
                    supp.StatusRemain = -2;
                    supp.Level = -2;
                }

                //corrigindo o mapemento de supprimentos, refletindo o código legado
                if (supp.Type == SupplyType.r_bufferUnit)
                {
                    supp.ColorantValue = "NoApply";
                }
                // ColorantValue and Description are both lowercased here, so every supply needs
                // both set. A black supply described as a transfer roller becomes a transfer
                // roller unit with no colorant.
                if (supp.ColorantValue.ToLower().Contains("black") && supp.Description.ToLower().Contains("transfer roller"))
                {
                    supp.ColorantValue = "NoApply";
                    supp.Type = SupplyType.o_transferRollerUnit;
                }
                //Limpar resíduos do tonner preenchidos com valores de FeedRoller (Legado)
                if (supp.Type == SupplyType.r_feedRoller)
                {
                    // Feed rollers are reported as pickup rollers, so the r_feedRoller type never
                    // stays in this model's supply list.
                    supp.Type = SupplyType.r_pickupRoller;
                    supp.ColorantValue = "NoApply";
                }
            }
        }

        #endregion

    }
}
