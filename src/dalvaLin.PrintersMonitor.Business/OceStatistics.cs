/*
 * Chooses an Oce statistics subclass for a printer from its model name, and reads firmware, serial
 * number and MAC address over SNMP. GetOCEInstance calls LoadModelName by ref before the switch,
 * so the match uses whatever Model that call leaves on the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OceModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OceModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    public class OceStatistics : Statistic
    {   
        #region GetInstances Methods

        internal static OceStatistics? GetOCEInstance (PrinterDevice printerDevice) {

            LoadModelName (ref printerDevice);
            OceStatistics? oceStatistics = null;

            // Lower-casing makes the match case-insensitive, so "ImagePRESS C700" selects the same
            // class as "imagepress c700".
            switch (printerDevice.Model.ToLower ()) {

                case "imagepress c700":

                    oceStatistics = new OceImagePRESSC700 (printerDevice);
                    break;

                case "varioprint 110":

                    oceStatistics = new OceVarioPrint110 (printerDevice);
                    break;

                case "imagepress v1000":

                    oceStatistics = new OceImagePRESSV1000 (printerDevice);
                    break;

                // Any unlisted model gets OceDefaultModel, so this method never actually returns
                // null despite its nullable type.
                default:

                    oceStatistics = new OceDefaultModel (printerDevice);
                    break;
            }

            return oceStatistics;
        }

        #endregion

        #region Firmware, Serial and Mac Address

        public override string GetFirmwareVersion () {

            DoMention ($"{device.Identify ()} using Oce's firmware loader.");

            // Reads the standard MIB-II sysDescr.0 value.
            string? response = SnmpHelper.GetResponse (".1.3.6.1.2.1.1.1.0", device).ToString ();

            // IndexOf gives -1 when the model is absent, and Max clamps that to 0. For example,
            // "Canon imagePRESS C700 1.2" with model "imagePRESS C700" gives startPos 6, which
            // leaves "1.2" after the replace and trim.
            int startPos = System.Math.Max (0, response.ToLower ().IndexOf (device.Model.ToLower ()));
            // Keeps the part from the model name onward, removes the model name case-sensitively
            // and trims, so only the version is left. If the description lacks the model name,
            // the whole description is kept.
            return response.Substring (startPos, response.Length - startPos).Replace (device.Model, "").Trim ();
        }

        public override string GetSerialNumber () {

            DoMention ($"{device.Identify ()} using Oce's serial loader.");

            // Reads the Printer MIB general serial number for the first printer entry.
            return SnmpHelper.GetResponse (".1.3.6.1.2.1.43.5.1.1.17.1", device).ToString ();
        }

        public override string GetMacAddress (PrinterDevice printerDevice) {

            DoMention ($"{device.Identify ()} using Oce's mac address loader.");

            // Reads ifPhysAddress for interface index 11.
            return SnmpHelper.GetResponse (".1.3.6.1.2.1.2.2.1.6.11", device).ToString ();
        }

        #endregion

        public OceStatistics () {
        }
    }
}
