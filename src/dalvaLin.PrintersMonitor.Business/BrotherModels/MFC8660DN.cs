using System.Globalization;
using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Description of MFC8660DN.
    /// </summary>
    public class MFC8660DN : BrotherStatistics
    {
        /// <summary>
        /// Constructor to object printer of the class MFC8660DN
        /// </summary>
        /// <param name="printerDevice"></param>
        public MFC8660DN(PrinterDevice printerDevice)
        {
            // The constructor only stores the device and logs it. Capabilities below are fixed per
            // model.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Copier feature
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Fax feature
        /// </summary>
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Color feature
        /// </summary>
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Duplex feature
        /// </summary>
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Scan feature
        /// </summary>

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }//End Method       

        public override void LoadCountersList()
        {
            // Base counters are loaded first. The fax pages counter is then read separately from
            // row 4.
            base.LoadCountersList();

            //adiciona o fax que nâo é carregado
            Counter CounterFax;
            CounterFax = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.FaxPages);

            // Row 4 of the counter table is read directly, because the base table loop does not
            // reach it.
            CounterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.4", this.printerDevice); //Sai do for por isso não carrega
            CounterFax.Mono = CounterFax.Total;
            Statistic.AddCounter(this.printerDevice, CounterFax);

            foreach (var counter in this.printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalPages)
                {
                    // Only Mono is cleared here. Color on TotalPages is left as the base set it.
                    counter.Mono = 0;
                }
            }
        }

        /// <summary>
        /// Base supplies are loaded first, and the parsed block is appended to them.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            string response = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            if (response.Trim() == "")
            {
                // An empty block calls the base loader a second time before returning.
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[]? hexa = null;

                if (!response.ToLower().Contains(" ff") && !response.ToLower().Contains("-ff"))
                {
                    response = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    response = response.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    response = response.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    response = response.Replace("01-02-20", "01-02-00");
                }

                hexa = response.Trim().Split('-');
                if (hexa.Length == 1)
                {
                    hexa = response.Trim().Split(' ');
                }

                List<byte> lstBytes = new List<byte>();

                foreach (string strHexa in hexa)
                {
                    lstBytes.Add(Byte.Parse(strHexa, System.Globalization.NumberStyles.HexNumber));

                }

                PrivateMibInfoMaintenance privateMibInfoMaintenance = new PrivateMibInfoMaintenance(lstBytes);
                privateMibInfoMaintenance.DoParser();
                // Appends with AddRange rather than replacing, so base supplies stay in the list.
                this.printerDevice.SuppliesList.AddRange(privateMibInfoMaintenance.SuppliesList);
            }
            catch
            {
                throw;
            }

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Any description containing "tn" is renamed to "Toner".
                if (supply.Description.ToLower().Contains("tn"))
                {
                    supply.Description = "Toner";
                }
            }

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("dr-"))
                {
                    // Only the first "dr-" entry is removed. The break ends enumeration after the
                    // list has changed.
                    this.printerDevice.SuppliesList.Remove(supply);
                    break;
                }
            }

        }//End Method
    }//End Class
}//End Namespace
