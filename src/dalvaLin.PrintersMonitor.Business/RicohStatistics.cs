/*
 * Picks a model-specific statistics handler for a printer and reads its fax status, firmware,
 * serial number, name, counters and supplies over SNMP. GetRicohInstance loads the model name and
 * reads a vendor family reply, then adjusts both. It tries two lookups by model name and, if
 * neither matches, a large switch on the family string. The instance methods read the device held
 * in _printerDevice through SnmpHelper. LoadSuppliesList builds the supplies in several passes and
 * finishes with ReadLevel, which matches vendor level entries to them and may hand both lists to a
 * setter chosen by family. GetCountersListDefault adds a fixed set of counters and then, on mono
 * devices, rewrites Mono from Total.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Abstract base for the handlers GetRicohInstance returns. Every handler built in the factory
    /// switch is assigned to a RicohStatistics variable, so each one inherits the SNMP readers
    /// below.
    /// </summary>
    public abstract class RicohStatistics : Statistic
    {
        #region ricoh Instance
        /// <summary>
        /// Read by the factory and read again in LoadSuppliesList. Its reply is a dotted identifier
        /// string. The factory compares it with the switch labels, and ReadLevel uses it to choose
        /// a supply setter.
        /// </summary>
        private const string OID_RICOH_FAMILY = ".1.3.6.1.4.1.367.3.2.1.1.1.5.0";
        /// <summary>
        /// The standard supplies-table columns end in ".1." so that appending a position selects
        /// that row of the first device. Example: OID_TYPE + "3" gives
        /// ".1.3.6.1.2.1.43.11.1.1.5.1.3".
        /// </summary>
        private const string OID_TYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        private const string OID_UNIT = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        /// <summary>
        /// Unlike the other column prefixes, this one is completed with a colorant index read from
        /// the device, not with the supply's list position.
        /// </summary>
        private const string OID_COLORANT_VALUE = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        private const string INITIAL_OID_DESCRIPTION = ".1.3.6.1.2.1.43.11.1.1.6.1.";
        private const string OID_COLORANT_INDEX = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        /// <summary>
        /// Static, so the value is shared by every handler instance in the process. Both
        /// GetPrinterDeviceNamedFromMib and SetPrinterDeviceName branch on it.
        /// </summary>
        private static bool _isAlternativeOid = false;

        /// <summary>
        /// Chooses a handler in a fixed order. Special model names that allow an early return are
        /// tested first. The name lookups in CheckProModels and CheckAficioModels come next, and
        /// the family switch comes last. printerDevice.Model may be rewritten along the way, and
        /// the handler receives the rewritten name. The result is null only in the two families
        /// whose choice depends on the manufacturer, when that name matches neither expected value.
        /// </summary>
        internal static RicohStatistics GetRicohInstance(PrinterDevice printerDevice, PrinterCustomFeatures customFeatures)
        {
            // Runs first because every later branch compares printerDevice.Model. The argument is
            // passed by reference, so whatever object the call leaves in the variable is the one
            // used from here on.
            LoadModelName(ref printerDevice);
            // The reply is turned into a string with ToString. The checks below treat an empty
            // string as "no family reported".
            string family = SnmpHelper.GetResponse(OID_RICOH_FAMILY, printerDevice).ToString();

            // An empty family reply together with this model name selects the SP5100 handler at
            // once. No suffixes, renaming or name lookups are applied in that case.
            if (printerDevice.Model.ToLower().Equals("rfg network printer") && family.Equals(string.Empty))
                return new RicohSP5100(printerDevice);
            else
            {
                // The suffix makes the family string unique to this model, so the switch can match
                // "…6.235-9040" instead of the plain "…6.235" case. The suffix goes at the end, so
                // the later leading-dot strip still works. Example:
                // ".1.3.6.1.4.1.367.1.2.1.1.6.235" becomes "1.3.6.1.4.1.367.1.2.1.1.6.235-9040".
                if (printerDevice.Model.ToLower().Equals("9040"))
                    family += "-9040";
                // Same as above for this model: "…6.259" becomes "…6.259-c4040" and reaches its
                // own case rather than the shared default-model case.
                if (printerDevice.Model.ToLower().Equals("c4040"))
                    family += "-c4040";
                // This applies only when the family reply is empty. The stored model name is
                // replaced with "3200SF" before the handler is built, so the handler and anything
                // reading printerDevice.Model afterwards see the replaced name.
                if (printerDevice.Model.ToLower().Equals("mfp type 104") && family.Equals(string.Empty))
                {
                    printerDevice.Model = "3200SF";
                    return new RicohMFPType104(printerDevice);
                }
                //Get the real model name
                if (printerDevice.Model.ToLower().Equals("lp231c/sp"))
                    printerDevice.Model = SnmpHelper.GetResponse(printerDevice: printerDevice, oid: OidModel).ToString().Replace(oldValue: printerDevice.Manufacturer, newValue: string.Empty).Trim();

                // The switch cases are written without a leading dot, so a reply like ".1.3.6…"
                // has to lose its first character to match. The empty check keeps family[0] from
                // throwing.
                if (!string.IsNullOrEmpty(family) && family[0] == '.')
                    family = family.Substring(1);
            }
            // One variable carries the result of the name lookups and of the switch. Null means
            // nothing has matched yet.
            RicohStatistics ricoh = null;
            // Pro names are tried before the other names. The lookups see the model name after the
            // renaming steps above, so a name already replaced is looked up in its new form.
            ricoh = CheckProModels(printerDevice);
            // CheckAficioModels runs only when CheckProModels returned null, so a name listed in
            // both lookups would go to the pro handler.
            if (ricoh == null)
                ricoh = CheckAficioModels(printerDevice);

            // Any handler found by model name takes precedence over the family switch.
            if (ricoh != null)
                return ricoh;

            // Cases compare the whole family string exactly. A family that is missing or
            // unrecognised falls to the default handler.
            switch (family)
            {
                // The families listed from here down to the next break share one body. Their order
                // does not matter because every label leads to the same model-name test. Adding a
                // family label here routes it to one of the two handlers below.
                case "1.3.6.1.4.1.367.1.2.1.1.6.1":
                case "1.3.6.1.4.1.367.1.2.1.1.6.2":
                case "1.3.6.1.4.1.367.1.2.1.1.6.3":
                case "1.3.6.1.4.1.367.1.2.1.1.6.4":
                case "1.3.6.1.4.1.367.1.2.1.1.6.5":
                case "1.3.6.1.4.1.367.1.2.1.1.6.6":
                case "1.3.6.1.4.1.367.1.2.1.1.6.7":
                case "1.3.6.1.4.1.367.1.2.1.1.6.8":
                case "1.3.6.1.4.1.367.1.2.1.1.6.9":
                case "1.3.6.1.4.1.367.1.2.1.1.6.10":
                case "1.3.6.1.4.1.367.1.2.1.1.6.17":
                case "1.3.6.1.4.1.367.1.2.1.1.6.18":
                case "1.3.6.1.4.1.367.1.2.1.1.6.19":
                case "1.3.6.1.4.1.367.1.2.1.1.6.20":
                case "1.3.6.1.4.1.367.1.2.1.1.6.21":
                case "1.3.6.1.4.1.367.1.2.1.1.6.46":
                case "1.3.6.1.4.1.367.1.2.1.1.6.87":
                case "1.3.6.1.4.1.367.1.2.1.1.6.88":
                case "1.3.6.1.4.1.367.1.2.1.1.6.89":
                case "1.3.6.1.4.1.367.1.2.1.1.6.47":
                case "1.3.6.1.4.1.367.1.2.1.1.6.48":
                case "1.3.6.1.4.1.367.1.2.1.1.6.90":
                case "1.3.6.1.4.1.367.1.2.1.1.6.91":
                case "1.3.6.1.4.1.367.1.2.1.1.6.49":
                case "1.3.6.1.4.1.367.1.2.1.1.6.50":
                case "1.3.6.1.4.1.367.1.2.1.1.6.64":
                case "1.3.6.1.4.1.367.1.2.1.1.6.65":
                case "1.3.6.1.4.1.367.1.2.1.1.6.66":
                case "1.3.6.1.4.1.367.1.2.1.1.6.67":
                case "1.3.6.1.4.1.367.1.2.1.1.6.68":
                case "1.3.6.1.4.1.367.1.2.1.1.6.82":
                case "1.3.6.1.4.1.367.1.2.1.1.6.83":
                case "1.3.6.1.4.1.367.1.2.1.1.6.84":
                case "1.3.6.1.4.1.367.1.2.1.1.6.85":
                case "1.3.6.1.4.1.367.1.2.1.1.6.86":
                // Family ".6.114" also appears in ReadLevel, which picks RicohTonerLevelEvent as
                // its supply setter. Handler choice and setter choice are made separately.
                case "1.3.6.1.4.1.367.1.2.1.1.6.114":
                case "1.3.6.1.4.1.367.1.2.1.1.6.177":
                case "1.3.6.1.4.1.367.1.2.1.1.6.178":
                case "1.3.6.1.4.1.367.1.2.1.1.6.179":
                case "1.3.6.1.4.1.367.1.2.1.1.6.44":
                case "1.3.6.1.4.1.367.1.2.1.1.6.45":
                case "1.3.6.1.4.1.367.1.2.1.1.6.30":
                case "1.3.6.1.4.1.367.1.2.1.1.6.31":
                case "1.3.6.1.4.1.367.1.2.1.1.6.32":
                case "1.3.6.1.4.1.367.1.2.1.1.6.33":
                case "1.3.6.1.4.1.367.1.2.1.1.6.34":
                case "1.3.6.1.4.1.367.1.2.1.1.6.22":
                case "1.3.6.1.4.1.367.1.2.1.1.6.23":
                case "1.3.6.1.4.1.367.1.2.1.1.6.60":
                case "1.3.6.1.4.1.367.1.2.1.1.6.61":
                case "1.3.6.1.4.1.367.1.2.1.1.6.62":
                case "1.3.6.1.4.1.367.1.2.1.1.6.63":
                case "1.3.6.1.4.1.367.1.2.1.1.6.70":
                case "1.3.6.1.4.1.367.1.2.1.1.6.144":
                case "1.3.6.1.4.1.367.1.2.1.1.6.72":
                case "1.3.6.1.4.1.367.1.2.1.1.6.73":
                case "1.3.6.1.4.1.367.1.2.1.1.6.37":
                case "1.3.6.1.4.1.367.1.2.1.1.6.38":
                case "1.3.6.1.4.1.367.1.2.1.1.6.74":
                case "1.3.6.1.4.1.367.1.2.1.1.6.75":
                case "1.3.6.1.4.1.367.1.2.1.1.6.39":
                case "1.3.6.1.4.1.367.1.2.1.1.6.40":
                case "1.3.6.1.4.1.367.1.2.1.1.6.51":
                case "1.3.6.1.4.1.367.1.2.1.1.6.52":
                case "1.3.6.1.4.1.367.1.2.1.1.6.106":
                case "1.3.6.1.4.1.367.1.2.1.1.6.108":
                case "1.3.6.1.4.1.367.1.2.1.1.6.109":
                case "1.3.6.1.4.1.367.1.2.1.1.6.209":
                case "1.3.6.1.4.1.367.1.2.1.1.6.210":
                case "1.3.6.1.4.1.367.1.2.1.1.6.211":
                case "1.3.6.1.4.1.367.1.2.1.1.6.212":
                case "1.3.6.1.4.1.367.1.2.1.1.6.155":
                case "1.3.6.1.4.1.367.1.2.1.1.6.156":
                case "1.3.6.1.4.1.367.1.2.1.1.6.158":
                case "1.3.6.1.4.1.367.1.2.1.1.6.157":
                case "1.3.6.1.4.1.367.1.2.1.1.6.159":
                case "1.3.6.1.4.1.367.1.2.1.1.6.160":
                case "1.3.6.1.4.1.367.1.2.1.1.6.162":
                case "1.3.6.1.4.1.367.1.2.1.1.6.161":
                case "1.3.6.1.4.1.367.1.2.1.1.6.163":
                case "1.3.6.1.4.1.367.1.2.1.1.6.181":
                case "1.3.6.1.4.1.367.1.2.1.1.6.183":
                case "1.3.6.1.4.1.367.1.2.1.1.6.184":
                case "1.3.6.1.4.1.367.1.2.1.1.6.265":
                case "1.3.6.1.4.1.367.1.2.1.1.6.266":
                case "1.3.6.1.4.1.367.1.2.1.1.6.206":
                case "1.3.6.1.4.1.367.1.2.1.1.6.207":
                case "1.3.6.1.4.1.367.1.2.1.1.6.234":
                case "1.3.6.1.4.1.367.1.2.1.1.6.236":
                case "1.3.6.1.4.1.367.1.2.1.1.6.238":
                case "1.3.6.1.4.1.367.1.2.1.1.6.240":
                case "1.3.6.1.4.1.367.1.2.1.1.6.241":
                case "1.3.6.1.4.1.367.1.2.1.1.6.295":
                case "1.3.6.1.4.1.367.1.2.1.1.6.298":
                case "1.3.6.1.4.1.367.1.2.1.1.6.300":
                case "1.3.6.1.4.1.367.1.2.1.1.6.297":
                case "1.3.6.1.4.1.367.1.2.1.1.6.299":
                case "1.3.6.1.4.1.367.1.2.1.1.6.301":
                // This label differs from the rest of the group in its second-to-last component.
                // Matching uses the whole string, so a ".1." form and a ".6." form ending in the
                // same number are different families.
                case "1.3.6.1.4.1.367.1.2.1.1.1.88":
                    // Many families share this case, so only the model name separates the two
                    // handlers.
                    if (printerDevice.Model.ToLower().Equals("aficio mp 2000"))
                    {
                        // The comparison is exact after lower-casing. Example: "Aficio MP 2000"
                        // matches, but "Aficio MP 2000 " with a trailing space goes to the other
                        // handler.
                        ricoh = new RicohAficioMP2000(printerDevice);
                    }
                    else
                    {
                        // Every other model name in the shared group, including an empty one, gets
                        // this handler.
                        ricoh = new RicohGelSprinterGXe3300N(printerDevice);
                    }
                    break;

                // From here on, most cases map one or a few family strings to a single handler
                // class with no further test.
                case "1.3.6.1.4.1.367.1.2.1.1.6.302":
                    // Family ".6.302" is also listed in ReadLevel, where it gets
                    // RicohTonerLevelEvent as its supply setter.
                    ricoh = new RicohAficioMP171(printerDevice);
                    break;
                case "1.3.6.1.4.1.367.1.2.1.1.6.366":
                    // Family ".6.366" likewise gets RicohTonerLevelEvent in ReadLevel.
                    ricoh = new RicohAficioMP201(printerDevice);
                    break;

                // The CounterTypeN handlers are each shared by several families. Which number a
                // family maps to is fixed only by these labels, so moving a label changes the
                // handler that device gets.
                case "1.3.6.1.4.1.367.1.2.1.1.6.98":
                case "1.3.6.1.4.1.367.1.2.1.1.6.99":
                case "1.3.6.1.4.1.367.1.2.1.1.6.100":
                case "1.3.6.1.4.1.367.1.2.1.1.6.103":
                case "1.3.6.1.4.1.367.1.2.1.1.6.104":
                case "1.3.6.1.4.1.367.1.2.1.1.6.115":
                case "1.3.6.1.4.1.367.1.2.1.1.6.116":
                case "1.3.6.1.4.1.367.1.2.1.1.6.117":
                case "1.3.6.1.4.1.367.1.2.1.1.6.174":
                case "1.3.6.1.4.1.367.1.2.1.1.6.175":
                    // All ten families above end up with the same CounterType2 instance type.
                    ricoh = new CounterType2(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.152":
                case "1.3.6.1.4.1.367.1.2.1.1.6.153":
                case "1.3.6.1.4.1.367.1.2.1.1.6.154":
                case "1.3.6.1.4.1.367.1.2.1.1.6.105":
                case "1.3.6.1.4.1.367.1.2.1.1.6.107":
                case "1.3.6.1.4.1.367.1.2.1.1.6.110":
                case "1.3.6.1.4.1.367.1.2.1.1.6.180":
                case "1.3.6.1.4.1.367.1.2.1.1.6.182":
                case "1.3.6.1.4.1.367.1.2.1.1.6.185":
                case "1.3.6.1.4.1.367.1.2.1.1.6.262":
                case "1.3.6.1.4.1.367.1.2.1.1.6.263":
                case "1.3.6.1.4.1.367.1.2.1.1.6.190":
                case "1.3.6.1.4.1.367.1.2.1.1.6.192":
                case "1.3.6.1.4.1.367.1.2.1.1.6.194":
                case "1.3.6.1.4.1.367.1.2.1.1.6.191":
                case "1.3.6.1.4.1.367.1.2.1.1.6.193":
                case "1.3.6.1.4.1.367.1.2.1.1.6.195":
                case "1.3.6.1.4.1.367.1.2.1.1.6.271":
                case "1.3.6.1.4.1.367.1.2.1.1.6.272":
                case "1.3.6.1.4.1.367.1.2.1.1.6.273":
                case "1.3.6.1.4.1.367.1.2.1.1.6.287":
                case "1.3.6.1.4.1.367.1.2.1.1.6.289":
                case "1.3.6.1.4.1.367.1.2.1.1.6.291":
                case "1.3.6.1.4.1.367.1.2.1.1.6.288":
                case "1.3.6.1.4.1.367.1.2.1.1.6.292":
                    // The labels are not in numeric order. Look for duplicates across the whole
                    // switch before adding one, because C# rejects the same case label twice.
                    ricoh = new CounterType3(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.11":
                case "1.3.6.1.4.1.367.1.2.1.1.6.28":
                case "1.3.6.1.4.1.367.1.2.1.1.6.53":
                case "1.3.6.1.4.1.367.1.2.1.1.6.29":
                case "1.3.6.1.4.1.367.1.2.1.1.6.13":
                case "1.3.6.1.4.1.367.1.2.1.1.6.14":
                case "1.3.6.1.4.1.367.1.2.1.1.6.16":
                case "1.3.6.1.4.1.367.1.2.1.1.6.35":
                case "1.3.6.1.4.1.367.1.2.1.1.6.36":
                case "1.3.6.1.4.1.367.1.2.1.1.6.131":
                case "1.3.6.1.4.1.367.1.2.1.1.6.132":
                case "1.3.6.1.4.1.367.1.2.1.1.6.55":
                case "1.3.6.1.4.1.367.1.2.1.1.6.56":
                case "1.3.6.1.4.1.367.1.2.1.1.6.57":
                case "1.3.6.1.4.1.367.1.2.1.1.6.102":
                case "1.3.6.1.4.1.367.1.2.1.1.6.58":
                case "1.3.6.1.4.1.367.1.2.1.1.6.92":
                case "1.3.6.1.4.1.367.1.2.1.1.6.93":
                case "1.3.6.1.4.1.367.1.2.1.1.6.166":
                case "1.3.6.1.4.1.367.1.2.1.1.6.126":
                case "1.3.6.1.4.1.367.1.2.1.1.6.136":
                case "1.3.6.1.4.1.367.1.2.1.1.6.293":
                    // Covers a scattered set of family numbers, including ".6.293".
                    ricoh = new CounterType4(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.43":
                case "1.3.6.1.4.1.367.1.2.1.1.6.69":
                case "1.3.6.1.4.1.367.1.2.1.1.6.94":
                case "1.3.6.1.4.1.367.1.2.1.1.6.95":
                case "1.3.6.1.4.1.367.1.2.1.1.6.96":
                case "1.3.6.1.4.1.367.1.2.1.1.6.97":
                case "1.3.6.1.4.1.367.1.2.1.1.6.134":
                    // Seven families share CounterType5.
                    ricoh = new CounterType5(printerDevice);
                    break;

                // Some labels use ".4." in the second-to-last position instead of ".6.". They
                // match only replies in exactly that form.
                case "1.3.6.1.4.1.367.1.2.1.1.4.133":
                    ricoh = new RicohSP221sf(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.24":
                case "1.3.6.1.4.1.367.1.2.1.1.6.25":
                case "1.3.6.1.4.1.367.1.2.1.1.6.26":
                case "1.3.6.1.4.1.367.1.2.1.1.6.27":
                case "1.3.6.1.4.1.367.1.2.1.1.6.133":
                    // Family ".6.133" sits here, while ".4.133" above selects RicohSP221sf. The
                    // two strings are distinct.
                    ricoh = new CounterType6(printerDevice);
                    break;

                // A ".1." form with a single family and its own counter type.
                case "1.3.6.1.4.1.367.1.2.1.1.1.62":
                    ricoh = new CounterType7(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.130":
                case "1.3.6.1.4.1.367.1.2.1.1.6.165":
                case "1.3.6.1.4.1.367.1.2.1.1.6.137":
                case "1.3.6.1.4.1.367.1.2.1.1.6.138":
                case "1.3.6.1.4.1.367.1.2.1.1.6.128":
                case "1.3.6.1.4.1.367.1.2.1.1.6.129":
                case "1.3.6.1.4.1.367.1.2.1.1.6.199":
                case "1.3.6.1.4.1.367.1.2.1.1.6.200":
                case "1.3.6.1.4.1.367.1.2.1.1.6.204":
                case "1.3.6.1.4.1.367.1.2.1.1.6.205":
                case "1.3.6.1.4.1.367.1.2.1.1.6.248":
                case "1.3.6.1.4.1.367.1.2.1.1.6.363":
                    // Twelve families share CounterType8, from ".6.128" up to ".6.363".
                    ricoh = new CounterType8(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.122":
                case "1.3.6.1.4.1.367.1.2.1.1.6.124":
                case "1.3.6.1.4.1.367.1.2.1.1.6.143":
                case "1.3.6.1.4.1.367.1.2.1.1.6.176":
                case "1.3.6.1.4.1.367.1.2.1.1.6.123":
                case "1.3.6.1.4.1.367.1.2.1.1.6.125":
                case "1.3.6.1.4.1.367.1.2.1.1.6.145":
                case "1.3.6.1.4.1.367.1.2.1.1.6.150":
                case "1.3.6.1.4.1.367.1.2.1.1.6.140":
                case "1.3.6.1.4.1.367.1.2.1.1.6.142":
                    // Ten families share CounterType9.
                    ricoh = new CounterType9(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.118":
                case "1.3.6.1.4.1.367.1.2.1.1.6.120":
                case "1.3.6.1.4.1.367.1.2.1.1.6.119":
                case "1.3.6.1.4.1.367.1.2.1.1.6.121":
                    // Four families share CounterType10.
                    ricoh = new CounterType10(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.146":
                case "1.3.6.1.4.1.367.1.2.1.1.6.148":
                case "1.3.6.1.4.1.367.1.2.1.1.6.147":
                case "1.3.6.1.4.1.367.1.2.1.1.6.149":
                    // Four families share CounterType12.
                    ricoh = new CounterType12(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.1.102":
                    ricoh = new RicohC232DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.170":
                case "1.3.6.1.4.1.367.1.2.1.1.6.171":
                case "1.3.6.1.4.1.367.1.2.1.1.6.186":
                case "1.3.6.1.4.1.367.1.2.1.1.6.188":
                case "1.3.6.1.4.1.367.1.2.1.1.6.189":
                    // Five families share CounterType13.
                    ricoh = new CounterType13(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.172":
                case "1.3.6.1.4.1.367.1.2.1.1.6.173":
                    // Two families share CounterType14.
                    ricoh = new CounterType14(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.196":
                case "1.3.6.1.4.1.367.1.2.1.1.6.197":
                case "1.3.6.1.4.1.367.1.2.1.1.6.198":
                    // Three families share CounterType15.
                    ricoh = new CounterType15(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.201":
                case "1.3.6.1.4.1.367.1.2.1.1.6.202":
                case "1.3.6.1.4.1.367.1.2.1.1.6.203":
                case "1.3.6.1.4.1.367.1.2.1.1.6.223":
                    // Four families share CounterType16, including ".6.223".
                    ricoh = new CounterType16(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.208":
                    // Family ".6.208" also gets RicohTonerLevelEvent as its supply setter in
                    // ReadLevel.
                    ricoh = new CounterType17(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.222":
                    ricoh = new CounterType18(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.230":
                case "1.3.6.1.4.1.367.1.2.1.1.6.232":
                case "1.3.6.1.4.1.367.1.2.1.1.6.233":
                    // Three families share CounterType19.
                    ricoh = new CounterType19(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.249":
                    ricoh = new RicohSPC420dn(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.254":
                case "1.3.6.1.4.1.367.1.2.1.1.6.256":
                case "1.3.6.1.4.1.367.1.2.1.1.6.258":
                case "1.3.6.1.4.1.367.1.2.1.1.6.260":
                case "1.3.6.1.4.1.367.1.2.1.1.6.261":
                case "1.3.6.1.4.1.367.1.2.1.1.6.275":
                case "1.3.6.1.4.1.367.1.2.1.1.6.278":
                    // Seven families share CounterType21.
                    ricoh = new CounterType21(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.4.134":
                    // Family ".4.134" is also listed in ReadLevel, where RicohSPC232SF is chosen
                    // as the setter, a different class from this handler.
                    ricoh = new CounterType22(printerDevice);
                    break;

                // The ".4.280" and ".6.280" forms both reach the same handler, as does ".6.282".
                case "1.3.6.1.4.1.367.1.2.1.1.4.280":
                case "1.3.6.1.4.1.367.1.2.1.1.6.280":
                case "1.3.6.1.4.1.367.1.2.1.1.6.282":
                    // All three families use CounterType23.
                    ricoh = new CounterType23(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.357":
                    ricoh = new RicohAficioMPC300(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.215":
                    ricoh = new RicohPlotter(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.277":
                    ricoh = new Ricoh2030(printerDevice);
                    break;


                case "1.3.6.1.4.1.367.1.2.1.1.4.202":
                    ricoh = new RicohSP242sf(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.325":
                    ricoh = new RicohMP4001(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.326":
                    ricoh = new RicohMP5001(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.332":
                    ricoh = new RicohMP5200DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.327":
                    ricoh = new RicohSPC430DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.632":
                    ricoh = new RicohSP5300(printerDevice);
                    break;


                case "1.3.6.1.4.1.367.1.2.1.1.6.127":
                    ricoh = new RicohAP410(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.224":
                case "1.3.6.1.4.1.367.1.2.1.1.6.294":
                    // Family ".6.294" also selects RicohSP4100N as its supply setter in ReadLevel,
                    // so the handler and the setter come from the same class, as two separate
                    // instances.
                    ricoh = new RicohSP4100N(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.360":
                    ricoh = new RicohSP5210sr(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.370":
                    // Family ".6.370" gets RicohTonerLevelEvent as its setter in ReadLevel.
                    ricoh = new RicohMP2852(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.383":
                    ricoh = new RicohMP5002(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.169":
                    ricoh = new RicohC2500(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.168":
                    ricoh = new RicohC2000(printerDevice);
                    break;

                // This family covers two models, so the model name picks between them.
                case "1.3.6.1.4.1.367.1.2.1.1.6.385":
                    // Only the exact lower-cased name "aficio mp c3002" gets the first handler.
                    // Any other name under this family, including an empty one, gets RicohMP3002.
                    if (printerDevice.Model.ToLower().Equals("aficio mp c3002"))
                        ricoh = new RicohMPC3002(printerDevice);
                    else
                        ricoh = new RicohMP3002(printerDevice);
                    // Both branches assign a handler, so this family never yields null.
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.420":
                    ricoh = new RicohMPC3003(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.257":
                    ricoh = new RicohMPC3300(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.4.127":
                    ricoh = new GelSprinterGX3050(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.331":
                    // Family ".6.331" gets RicohTonerLevelEvent as its setter in ReadLevel.
                    ricoh = new RicohW3601(printerDevice);
                    break;
                case "1.3.6.1.4.1.367.1.2.1.1.6.424":
                case "1.3.6.1.4.1.367.1.2.1.1.6.393":
                case "1.3.6.1.4.1.367.1.2.1.1.6.395":
                    // Three families share Ricoh4503.
                    ricoh = new Ricoh4503(printerDevice);
                    break;
                case "1.3.6.1.4.1.367.1.2.1.1.6.372":
                    // Only this exact name gets the dedicated handler. Every other device
                    // reporting this family gets the default engine.
                    if (printerDevice.Model.ToLower().Equals("mp 3352"))
                        ricoh = new RicohMP3352(printerDevice);
                    else
                        ricoh = new RicohDefaultEngine(printerDevice); //1.3.6.1.4.1.367.1.2.1.1.6.372
                    // This case always assigns a handler, whichever branch is taken.
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.378":
                    ricoh = new RicohMP9002(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.436":
                    ricoh = new RicohMP2501(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.402":
                    ricoh = new RicohMP301(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.452":
                    ricoh = new RicohPro8110s(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.410":
                    ricoh = new RicohAficioSP3510SF(printerDevice);
                    break;


                case "1.3.6.1.4.1.367.1.2.1.1.6.482":
                    ricoh = new RicohMP2553(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.290":
                    ricoh = new RicohPro1107EX(printerDevice);
                    break;
                case "1.3.6.1.4.1.367.1.2.1.1.6.446":
                    ricoh = new RicohMPC2003(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.389":
                    ricoh = new RicohAficioMPC4502(printerDevice);
                    break;

                // The plain ".6.235" and ".6.259" families arrive here. The same families with a
                // model suffix appended earlier match their own cases further down.
                case "1.3.6.1.4.1.367.1.2.1.1.6.416":
                case "1.3.6.1.4.1.367.1.2.1.1.6.259":
                case "1.3.6.1.4.1.367.1.2.1.1.6.401":
                case "1.3.6.1.4.1.367.1.2.1.1.6.358":
                case "1.3.6.1.4.1.367.1.2.1.1.6.323":
                case "1.3.6.1.4.1.367.1.2.1.1.6.235":
                case "1.3.6.1.4.1.367.1.2.1.1.6.354":
                case "1.3.6.1.4.1.367.1.2.1.1.6.296":
                case "1.3.6.1.4.1.367.1.2.1.1.6.264":
                case "1.3.6.1.4.1.367.1.2.1.1.6.356":
                case "1.3.6.1.4.1.367.1.2.1.1.6.483":
                case "1.3.6.1.4.1.367.1.2.1.1.6.349":
                case "1.3.6.1.4.1.367.1.2.1.1.6.231":
                case "1.3.6.1.4.1.367.1.2.1.1.6.347":
                    // The same class is used by the default branch, so these explicit labels give
                    // the same result an unlisted family would.
                    ricoh = new RicohDefaultModel(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.343":
                    ricoh = new RicohMPC3001(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.454":
                    ricoh = new Ricoh8120S(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.4.167":
                    ricoh = new RicohAficioSP3410DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.187":
                    ricoh = new RicohSavinC3535(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.4.268":
                    ricoh = new RicohSPC252SF(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.603":
                    ricoh = new RicohSavinMPC6004(printerDevice);
                    break;

                // Reached when the device reported ".6.235" and the model name, in any letter
                // case, was "9040". The suffix step turns that into this string.
                case "1.3.6.1.4.1.367.1.2.1.1.6.235-9040":
                    ricoh = new RicohSavin9040(printerDevice);
                    break;

                // Reached when the family was ".6.259" and the model name lower-cases to "c4040".
                case "1.3.6.1.4.1.367.1.2.1.1.6.259-c4040":
                    ricoh = new RicohSavinC4040(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.521":
                    ricoh = new RicohMp4054(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.463":
                    ricoh = new RicohSP4510DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.458":
                    ricoh = new RicohSP4510SF(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.368":
                    ricoh = new RicohMP2352(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.713":
                    ricoh = new RicohSP377SFNwX(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.4.170":
                    ricoh = new RicohSP3410SF(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.660":
                    ricoh = new RicohSPC842DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.498":
                    ricoh = new RicohAficioSP310SFNW(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.391":
                    ricoh = new RicohAficioMPC4502A(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.1.106":
                    ricoh = new RicohAficioSPC242DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.725":
                    ricoh = new RicohSP3710DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.374":
                    ricoh = new RicohAficioMP6002(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.711":
                    ricoh = new RicohSP377DNwX(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.276":
                    ricoh = new RicohAficioMPC2550(printerDevice);
                    break;
                case "1.3.6.1.4.1.367.1.2.1.1.6.464":
                    ricoh = new RicohSP4520dn(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.1.165":
                    ricoh = new RicohSPC262DNw(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.4.357":
                    ricoh = new RicohSPC262SFNw(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.614":
                    ricoh = new RicohPro8110(printerDevice);
                    break;


                case "1.3.6.1.4.1.367.1.2.1.1.6.609":
                    ricoh = new RicohMPC306Z(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.477":
                    ricoh = new RicohSP3610SF(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.630":
                    ricoh = new RicohMP501(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.605":
                    ricoh = new RicohMPC2004ex(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.730":
                    ricoh = new RicohSP3710SF(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.769":
                    ricoh = new RicohP800(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.226":
                    ricoh = new RicohMP2500(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.473":
                    ricoh = new RicohSP3600DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.1.126":
                    ricoh = new RicohSPC252DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.255":
                    ricoh = new RicohAficioMPC2800(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.667":
                    ricoh = new RicohMP402SPF(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.428":
                    ricoh = new RicohMPC6003(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.717":
                    ricoh = new RicohSPC361SFNw(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.680":
                    ricoh = new RicohMPC307(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.752":
                    ricoh = new RicohIMC2000(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.504":
                    ricoh = new RicohSPC352DN(printerDevice);
                    break;
                case "1.3.6.1.4.1.367.1.2.1.1.6.776":
                    ricoh = new RicohPC301W(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.329":
                    ricoh = new RicohAficioMPW2401(printerDevice);
                    break;
                case "1.3.6.1.4.1.367.1.2.1.1.6.485":
                    ricoh = new RicohMP3353(printerDevice);
                    break;
                case "1.3.6.1.4.1.367.1.2.1.1.6.718":
                    ricoh = new RicohIM350(printerDevice);
                    break;
                case "1.3.6.1.4.1.367.1.2.1.1.6.744":
                    ricoh = new RicohIMC3500(printerDevice);
                    break;
                case "1.3.6.1.4.1.367.1.2.1.1.6.768":
                    ricoh = new RicohIM600SR(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.807":
                    ricoh = new RicohMC2000(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.794":
                    ricoh = new RicohIMC6500(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.813":
                    ricoh = new RicohIM9000(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.767":
                    ricoh = new RicohIM600(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.780":
                    ricoh = new RicohIM300(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.844":
                    ricoh = new RicohM320F(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.841":
                    ricoh = new RicohP311(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.773":
                    ricoh = new RicohC250FW(printerDevice);
                    break;

                // The manufacturer decides the handler here. If it is neither of the two names,
                // ricoh stays null and the method returns null.
                case "1.3.6.1.4.1.367.1.2.1.1.6.617":
                    // The manufacturer is lower-cased before comparison, so the text matches in
                    // any letter case.
                    if (printerDevice.Manufacturer.ToLower().Equals("lanier"))
                        ricoh = new RicohLanierSPC440DN(printerDevice);
                    else if (printerDevice.Manufacturer.ToLower().Equals("ricoh"))
                        ricoh = new RicohSPC440DN(printerDevice);
                    // Without an else branch, a manufacturer matching neither string leaves ricoh
                    // null at this break.
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.328":
                    ricoh = new RicohAficioSPC431DN(printerDevice);
                    break;

                // As above, a manufacturer other than these two leaves ricoh null, so the caller
                // receives null.
                case "1.3.6.1.4.1.367.1.2.1.1.6.407":
                    // Same manufacturer test as family ".6.617", with the same null outcome when
                    // neither name matches.
                    if (printerDevice.Manufacturer.ToLower().Equals("lanier"))
                        ricoh = new RicohLanierSP3510DN(printerDevice);
                    else if (printerDevice.Manufacturer.ToLower().Equals("ricoh"))
                        ricoh = new RicohAficioSP3510DN(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.720":
                    ricoh = new RicohIM430(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.593":
                    ricoh = new RicohMPW6700(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.756":
                    ricoh = new RicohPro8300s(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.845":
                    ricoh = new tormeTro.Host.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.RicohMC251FW(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.859":
                    ricoh = new RicohIMC2010(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.734":
                    ricoh = new RicohP502(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.515":
                    ricoh = new RicohMP2554(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.853":
                    ricoh = new RicohIMC4510(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.640":
                    ricoh = new RicohPROC5210S(printerDevice);
                    break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.669":
                    ricoh = new RicohMP2555(printerDevice);
                    break;

                // Unlisted families use the generic model handler rather than failing.
                default:
                    ricoh = new RicohDefaultModel(printerDevice);
                    break;
            }
            // Callers must be ready for null, which only the two manufacturer-dependent cases can
            // produce. Every other path assigns a handler.
            return ricoh;
        }

        #endregion ricoh Instance

        /// <summary>
        /// Checks rows 4 and 5 of the standard host-resources device-type column. Any non-empty
        /// reply at either row marks the device as a fax. When both are empty, IsFax keeps its
        /// previous value and is not set to false.
        /// </summary>
        public override void GetIsFax()
        {
            if (SnmpHelper.GetResponse(".1.3.6.1.2.1.25.3.2.1.2.4", _printerDevice).ToString() != string.Empty)
                _printerDevice.IsFax = true;
            else if (SnmpHelper.GetResponse(".1.3.6.1.2.1.25.3.2.1.2.5", _printerDevice).ToString() != string.Empty)
                _printerDevice.IsFax = true;
        }

        /// <summary>
        /// Returns the vendor firmware reply as text, with no parsing or trimming.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", _printerDevice).ToString();
        }

        /// <summary>
        /// Reads the vendor serial number first. If that is empty, it falls back to the standard
        /// printer MIB value, from which dots are removed. Example: "E12.345" becomes "E12345". The
        /// cleaned value is also stored on the device.
        /// </summary>
        public override string GetSerialNumber()
        {
            string serNumber;
            // The vendor value takes priority. The standard value is read only when the vendor
            // value is null or empty.
            serNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.1.4.0", _printerDevice).ToString();
            if (string.IsNullOrEmpty(serNumber))
            {
                serNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", _printerDevice).ToString();
                if (serNumber.Contains("."))
                    serNumber = serNumber.Replace(oldValue: ".", newValue: string.Empty);
            }
            // Both sources pass through ClearSerialNumber, and its result is what gets stored and
            // returned.
            serNumber = ClearSerialNumber(serNumber);
            // The value is stored on the device as a side effect, so the device is updated even
            // when the caller ignores the return value.
            _printerDevice.SerialNumber = serNumber;
            return serNumber;
        }

        /// <summary>
        /// The vendor name OID is used only while _isAlternativeOid is set, and
        /// SetPrinterDeviceName follows the same flag. Reading and writing therefore always address
        /// the same object.
        /// </summary>
        public override string GetPrinterDeviceNamedFromMib()
        {
            if (_isAlternativeOid)
                return SnmpHelper.GetResponse(oid: ".1.3.6.1.4.1.367.3.2.1.6.1.1.7.1", _printerDevice).ToString();
            // With the flag clear, the base class decides which object is read.
            return base.GetPrinterDeviceNamedFromMib();
        }

        /// <summary>
        /// Writes to the same OID that GetPrinterDeviceNamedFromMib reads under the same flag, so a
        /// name that was set can be read back.
        /// </summary>
        public override void SetPrinterDeviceName(string name)
        {
            // Uses the same static flag as the read, so a flag change moves reads and writes
            // together.
            if (_isAlternativeOid)
                SnmpHelper.Set(".1.3.6.1.4.1.367.3.2.1.6.1.1.7.1", name, _printerDevice);
            else
                base.SetPrinterDeviceName(name);
        }

        /// <summary>
        /// Uses the default counter reader below for every handler that keeps this implementation.
        /// </summary>
        public override void LoadCountersList()
        {
            GetCountersListDefault();
        }

        /// <summary>
        /// Builds the supply list in four passes: descriptions, colorant indexes, colorant names,
        /// then unit and type. Levels are read last in ReadLevel. Later passes address the device
        /// by list position i + 1, so they depend on entries having been added in device index
        /// order starting at 1.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // No upper bound. The walk ends at the first index whose read throws, or whose
            // description is empty or "0".
            for (int i = 1; ; i++)
            {
                // A new Supply is built for each row. It is added only after a usable description
                // is found.
                Supply supply = new Supply();

                try
                {
                    // i starts at 1 to match the device's row numbering, so the first request
                    // reads description row 1.
                    object ResponseDescription = SnmpHelper.GetResponse(INITIAL_OID_DESCRIPTION + i.ToString(), _printerDevice);

                    // The reply type decides how the text is extracted. Plain strings are used
                    // directly, and octet strings are converted from hex. Any other reply type
                    // assigns no description in this iteration.
                    if (ResponseDescription is string)
                    {
                        supply.Description = ResponseDescription.ToString();
                        // Replaces characters that arrive in place of accented letters with the
                        // intended ones. The same mapping is applied on both branches.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (ResponseDescription is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (ResponseDescription as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                        {
                            // Octet-string replies are converted from their hex form to text
                            // before the same character replacement.
                            supply.Description = HexToString(ResponseDescription);
                        }

                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // Treats any read failure as the end of the supply table.
                    break;
                }

                // An empty or "0" description also marks the end of the table, so a device that
                // answers past its last entry still stops the loop.
                if (supply.Description.Length == 0 || supply.Description.Equals("0")) break;

                // Reached only for a non-empty description other than "0", so every entry in the
                // list has real text.
                AddSupply(_printerDevice, supply);
            }

            // Second pass. List position 0 reads colorant-index row 1, so the list order must
            // match the device row order.
            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = _printerDevice.SuppliesList[i];
                try
                {
                    // The colorant index comes from the standard supplies table at the same
                    // position as the description.
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(OID_COLORANT_INDEX + Convert.ToString(i + 1), _printerDevice);
                    // Records where the description was read from, keyed by the same index.
                    supply.ClientControlID = INITIAL_OID_DESCRIPTION + Convert.ToString(i + 1);
                }
                catch
                {
                    // A failed read leaves the index at 0, which makes the next pass guess the
                    // colour from the description.
                    supply.ColorantIndex = 0;
                }
            }

            // Third pass. It turns ColorantIndex into ColorantValue. Example: index 2 reads
            // colorant row 2, while index 0 with the description "Toner Preto" becomes "black".
            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = _printerDevice.SuppliesList[i];
                try
                {
                    // Index 0 means the device gave no colorant link, so the colour is guessed
                    // from English, Spanish or Portuguese words in the description. Checks run in
                    // order and black wins first. Anything unmatched is "NoApply".
                    if (supply.ColorantIndex == 0)
                    {
                        // Each test lower-cases the description, so "BLACK Toner" also matches. A
                        // description naming both black and cyan is classed as black because that
                        // test runs first.
                        if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                            supply.ColorantValue = "black";
                        else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                            supply.ColorantValue = "cyan";
                        else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                            supply.ColorantValue = "magenta";
                        else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                            supply.ColorantValue = "yellow";
                        else
                            supply.ColorantValue = "NoApply";
                    }
                    else
                    {
                        // The inner try stops a failed device read from reaching the outer catch,
                        // so a read failure here does not set "NoApply".
                        try
                        {
                            // Uses the colorant index as the row in the standard colorant table.
                            supply.ColorantValue = SnmpHelper.GetResponse(OID_COLORANT_VALUE + supply.ColorantIndex.ToString(), _printerDevice).ToString();
                        }
                        catch (Exception ex)
                        {
                            // A failed colorant read is only reported. ColorantValue keeps
                            // whatever it held before.
                            ShowErrorMessage($"{_printerDevice.Identify()} failed to capture {supply.Description}'s colorant value for {OID_COLORANT_VALUE}.{supply.ColorantIndex}", $"Exception: {ex}");
                        }
                    }
                }
                catch
                {
                    // Reached only when the name-based branch throws, for example when Description
                    // is null and ToLower is called on it.
                    supply.ColorantValue = "NoApply";
                }
            }

            // Fourth pass. It sets capacity, unit and type by position. These reads are not inside
            // a try block, so an exception from them leaves the method before ReadLevel runs.
            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = _printerDevice.SuppliesList[i];
                // Every supply gets -2 as its maximum capacity here. Unit and type are read
                // straight from the standard table by position.
                supply.MaxCapacity = -2;
                // Unit comes from the same row number as the description, so the row order again
                // has to match.
                supply.Unit = SnmpHelper.GetResponseInt32(OID_UNIT + Convert.ToString(i + 1), _printerDevice);
                // The integer is cast straight to SupplyType. A number with no named enum member
                // still produces a SupplyType holding that number.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OID_TYPE + Convert.ToString(i + 1), _printerDevice);
            }

            // Runs last because it overwrites Level and StatusRemain on the entries built above.
            ReadLevel(_printerDevice.SuppliesList, SnmpHelper.GetResponse(OID_RICOH_FAMILY, _printerDevice).ToString().TrimStart('.'));
        }

        #region COUNTERS DEFAULT IMPLEMENTATION

        /// <summary>
        /// Fills the default counter set. Each number passed to the helper selects one device
        /// counter; the Total, Mono and Color codes for each category are fixed pairings. Counters
        /// are added in this order, and the mono-only pass at the end relies on all of them already
        /// being present.
        /// </summary>
        private void GetCountersListDefault()
        {
            // A single helper for this device serves every GetCounter call below.
            var helper = new RicohDefaultHelper(_printerDevice);
            // Each category takes a total, a mono and a colour code from the helper. The
            // number-to-counter pairing is fixed here and nowhere else in this class.
            dalvaLin.Monitor.Business.Counters.Counter pagesTotal = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.PaginasTotal);
            pagesTotal.Total = helper.GetCounter(10);
            pagesTotal.Mono = helper.GetCounter(609);
            pagesTotal.Color = helper.GetCounter(608);
            AddCounter(_printerDevice, pagesTotal);

            // Copier counters follow the same total, mono and colour layout as the page totals.
            var pagesTotalCopier = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Copiadora);
            pagesTotalCopier.Total = helper.GetCounter(400);
            pagesTotalCopier.Mono = helper.GetCounter(607);
            pagesTotalCopier.Color = helper.GetCounter(606);
            AddCounter(_printerDevice, pagesTotalCopier);

            // Printer counters use the same three-value layout with their own codes.
            var pagesTotalPrinter = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Impressora);
            pagesTotalPrinter.Total = helper.GetCounter(200);
            pagesTotalPrinter.Mono = helper.GetCounter(605);
            pagesTotalPrinter.Color = helper.GetCounter(604);
            AddCounter(_printerDevice, pagesTotalPrinter);

            // Fax reads only mono and colour, and Total is filled from them afterwards.
            var pagesTotalFax = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Fax);
            pagesTotalFax.Mono = helper.GetCounter(300);
            pagesTotalFax.Color = helper.GetCounter(361);
            // The device gives no fax total, so it is the sum. Example: 120 mono + 5 colour = 125.
            pagesTotalFax.Total = pagesTotalFax.Mono + pagesTotalFax.Color;
            AddCounter(_printerDevice, pagesTotalFax);

            var pagesTotalScanner = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Varreduras);
            // The scan counter has a single value, used as both total and mono.
            pagesTotalScanner.Total = pagesTotalScanner.Mono = helper.GetCounter(872);
            // Color is never assigned for the scan counter, so it keeps the Counter default.
            AddCounter(_printerDevice, pagesTotalScanner);

            var pagesTotalScannerDuplex = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ScannerDuplex);
            pagesTotalScannerDuplex.Mono = helper.GetCounter(871);
            pagesTotalScannerDuplex.Color = helper.GetCounter(870);
            // Total is derived. Example: 40 mono + 10 colour = 50.
            pagesTotalScannerDuplex.Total = pagesTotalScannerDuplex.Mono + pagesTotalScannerDuplex.Color;
            AddCounter(_printerDevice, pagesTotalScannerDuplex);

            // Simplex scans follow the duplex pattern. Mono and colour are read and Total is their
            // sum. Example: 30 mono + 0 colour = 30.
            var pagesTotalScannerSimplex = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ScannerSimplex);
            pagesTotalScannerSimplex.Mono = helper.GetCounter(874);
            pagesTotalScannerSimplex.Color = helper.GetCounter(873);
            pagesTotalScannerSimplex.Total = pagesTotalScannerSimplex.Mono + pagesTotalScannerSimplex.Color;
            AddCounter(_printerDevice, pagesTotalScannerSimplex);

            var counterObj14 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Copiadora_Duplex);
            counterObj14.Total = helper.GetCounter(700);
            counterObj14.Color = helper.GetCounter(610);
            // Mono is derived as total minus colour. Example: 700 total with 300 colour gives 400
            // mono.
            counterObj14.Mono = counterObj14.Total - counterObj14.Color;
            // A colour count above the total would make mono negative. In that case both mono and
            // colour are zeroed while the total keeps its read value.
            if (counterObj14.Mono < 0)
            {
                // Example: a total of 100 with colour 150 would give mono -50, so mono and colour
                // both become 0 and the total stays 100.
                counterObj14.Mono = 0;
                counterObj14.Color = 0;
            }
            AddCounter(_printerDevice, counterObj14);

            // Only a total is read. Mono and colour keep the Counter defaults unless the mono-only
            // pass fills Mono.
            var counterObj15 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Copiadora_Simplex);
            counterObj15.Total = helper.GetCounter(701);
            AddCounter(_printerDevice, counterObj15);

            var counterObj26 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.CopiadoraA3);
            // A3 counters have one value, stored as both colour and total. Mono stays unset unless
            // the mono-only pass below copies the total into it.
            counterObj26.Color = counterObj26.Total = helper.GetCounter(854);
            AddCounter(_printerDevice, counterObj26);

            // Same single-value pattern as the copier A3 counter, with its own code.
            var counterObj27 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpressoraA3);
            counterObj27.Color = counterObj27.Total = helper.GetCounter(855);
            AddCounter(_printerDevice, counterObj27);

            // Same single-value pattern for the combined A3 total.
            var counterObj28 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.TotalA3);
            counterObj28.Color = counterObj28.Total = helper.GetCounter(856);
            AddCounter(_printerDevice, counterObj28);

            // Colour devices keep the per-colour split as read.
            if (_printerDevice.IsColor)
                return;
            // On mono devices, every counter's Mono is set to its Total, so derived or A3 values
            // line up. The scanner simplex and duplex counters keep their own mono and colour
            // split.
            foreach (dalvaLin.Monitor.Business.Counters.Counter counter in _printerDevice.CountersList)
            {
                // Example: on a mono device, copier duplex with total 700 and colour 300 ends with
                // mono 700. Colour keeps 300, because this loop sets only Mono.
                if (counter.Type != dalvaLin.Monitor.Business.Counters.CounterType.ScannerSimplex && counter.Type != dalvaLin.Monitor.Business.Counters.CounterType.ScannerDuplex)
                    counter.Mono = counter.Total;
            }
        }

        #endregion COUNTERS DEFAULT IMPLEMENTATION

        /// <summary>
        /// Reads levels by position, first from the standard table and then from the vendor table.
        /// It then matches vendor entries to supplies and, for some identifiers, hands the result
        /// to a model-specific setter.
        /// </summary>
        private void ReadLevel(List<Supply> supplies, string model)
        {
            // Holds one auxiliary entry per supply position. These entries are matched against the
            // supplies below and are also passed to the setter.
            List<RicohToner> listSupplies = new List<RicohToner>();

            for (int i = 0; i < supplies.Count; i++)
            {
                // Each auxiliary entry is built for the device and records the vendor description
                // OID it came from, in the same way the supplies record theirs.
                RicohToner supplyAux = new RicohToner(_printerDevice);
                supplyAux.ClientControlID = ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3." + (i + 1).ToString();
                // The vendor description at the same position is later used to match the vendor
                // entry to a supply.
                supplyAux.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3." + (i + 1).ToString(), _printerDevice).ToString();

                // The standard-table level is written to the supply immediately. A non-numeric
                // reply leaves the existing level unchanged.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.9.1." + (i + 1).ToString(), _printerDevice).ToString(), out int level))
                {
                    supplyAux.Level = level;
                    // Example: a standard reply of "75" sets both Level and StatusRemain of
                    // supplies[i] to 75.
                    supplies[i].Level = level;
                    supplies[i].StatusRemain = level;
                }
                // A numeric vendor level overrides only the auxiliary entry. The supply keeps the
                // standard level unless the matching below copies this one across.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5." + (i + 1).ToString(), _printerDevice).ToString(), out level))
                {
                    // Example: a standard level of 75 and a vendor level of 80 leave supplies[i]
                    // at 75 and the auxiliary entry at 80 until the matching loop runs.
                    supplyAux.Level = level;
                }

                // An entry is added even when neither level parses, so listSupplies always has the
                // same count and order as supplies.
                listSupplies.Add(supplyAux);
            }

            // For each supply, the auxiliary entries are scanned in order and the level of the
            // first match is copied.
            for (int i = 0; i < supplies.Count; i++)
            {
                for (int j = 0; j < listSupplies.Count; j++)
                {
                    // The case-insensitive name comparison is used only when both descriptions are
                    // single words. Multi-word names rely on the Equals comparison below.
                    if (!listSupplies[j].Description.Trim().Contains(" ") && !supplies[i].Description.Trim().Contains(" "))
                    {
                        // Example: vendor "Black" matches supply "black". Vendor "Black Toner"
                        // skips this test because it contains a space.
                        if (listSupplies[j].Description.ToLower() == supplies[i].Description.ToLower())
                        {
                            supplies[i].Level = listSupplies[j].Level;
                            supplies[i].StatusRemain = supplies[i].Level;
                            // The first match wins, so later vendor entries with the same name are
                            // ignored.
                            break;
                        }
                    }
                    // This test runs for every pair, including single-word pairs whose names
                    // differed above. What counts as equal is decided by the auxiliary entry's
                    // Equals method.
                    if (listSupplies[j].Equals(supplies[i]))
                    {
                        supplies[i].Level = listSupplies[j].Level;
                        supplies[i].StatusRemain = supplies[i].Level;
                        break;
                    }
                }
            }

            // Stays null unless the family string matches one of the cases below.
            IRicohSupplySetter supplySetter = null;

            // model is the family reply with every leading dot trimmed. It is re-read from the
            // device, so the "-9040" and "-c4040" suffixes added in GetRicohInstance are not
            // present here.
            if (model != null)
            {
                // Narrows the choice first by length 29, then by the last character (index 28),
                // before the exact string comparison. A model string of any other length gets no
                // setter.
                switch (model.Length)
                {
                    // Example: "1.3.6.1.4.1.367.1.2.1.1.6.294" has 29 characters and ends in '4',
                    // so it reaches the '4' group. "1.3.6.1.4.1.367.1.2.1.1.6.99" has 28
                    // characters and gets no setter.
                    case 29:
                        switch (model[28])
                        {
                            // Groups are keyed by the last digit, so a new family has to be listed
                            // under the group for its own final character to be found.
                            case '4':
                                switch (model)
                                {
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.294":
                                        // This class serves as a setter through its
                                        // IRicohSupplySetter implementation. The instance is new
                                        // and separate from the handler running this method.
                                        supplySetter = new RicohSP4100N(_printerDevice);
                                        break;

                                    // The ".4.134" form has the same length as the ".6." forms and
                                    // also ends in '4', so it belongs in this group.
                                    case "1.3.6.1.4.1.367.1.2.1.1.4.134":
                                        supplySetter = new RicohSPC232SF(_printerDevice);
                                        break;

                                    case "1.3.6.1.4.1.367.1.2.1.1.6.114":
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.324":
                                        // Most families in this switch share RicohTonerLevelEvent,
                                        // the only setter here built without the device.
                                        supplySetter = new RicohTonerLevelEvent();
                                        break;
                                }
                                break;

                            case '9':
                                switch (model)
                                {
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.239":
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.209":
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.179":
                                        supplySetter = new RicohTonerLevelEvent();
                                        break;
                                }
                                break;

                            case '3':
                                switch (model)
                                {
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.323":
                                        supplySetter = new RicohTonerLevelEvent();
                                        break;
                                }
                                break;

                            case '8':
                                switch (model)
                                {
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.208":
                                        supplySetter = new RicohTonerLevelEvent();
                                        break;
                                }
                                break;

                            case '2':
                                switch (model)
                                {
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.302":
                                        supplySetter = new RicohTonerLevelEvent();
                                        break;
                                }
                                break;

                            case '6':
                                switch (model)
                                {
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.366":
                                        supplySetter = new RicohTonerLevelEvent();
                                        break;
                                }
                                break;

                            case '7':
                                switch (model)
                                {
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.207":
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.157":
                                        supplySetter = new RicohTonerLevelEvent();
                                        break;
                                }
                                break;

                            case '1':
                                switch (model)
                                {
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.211":
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.331":
                                        supplySetter = new RicohTonerLevelEvent();
                                        break;
                                }
                                break;

                            case '0':
                                switch (model)
                                {
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.370":
                                        supplySetter = new RicohTonerLevelEvent();
                                        break;
                                }
                                break;

                            case '5':
                                switch (model)
                                {
                                    // The ".6.235" family gets this setter whether or not the
                                    // factory added a suffix, because the reply here is read again
                                    // from the device.
                                    case "1.3.6.1.4.1.367.1.2.1.1.6.235":
                                        supplySetter = new RicohTonerLevelEvent();
                                        break;
                                }
                                break;
                        }
                        break;
                }
            }

            // Without a setter, levels stay as set above. Setter failures are reported and not
            // thrown, so supply loading still completes.
            if (supplySetter != null)
            {
                try
                {
                    supplySetter.SetSupply(_printerDevice, supplies, listSupplies);
                }
                catch (Exception e)
                {
                    ShowErrorMessage(_printerDevice.Identify() + " failed to set supply.", $"Exception: {e}");
                }
            }
        }

        /// <summary>
        /// Matches lower-cased model names. It returns null for names not listed, so the family
        /// switch decides in that case.
        /// </summary>
        private static RicohStatistics CheckProModels(PrinterDevice printerDevice)
        {
            RicohStatistics ricoh = null;
            // Matching uses the lower-cased name without trimming, so any extra space prevents a
            // match and leaves the choice to the family switch.
            switch (printerDevice.Model.ToLower().ToString())
            {
                case "pro 8100s":
                    ricoh = new RicohPro8100S(printerDevice);
                    break;
                // Example: "Pro 8120S" lower-cases to "pro 8120s" and gets the same handler as
                // "pro 8110s".
                case "pro 8110s":
                case "pro 8120s":
                    ricoh = new RicohPro8110s(printerDevice);
                    break;
                case "pro 8200s":
                    ricoh = new RicohPro8200s(printerDevice);
                    break;
                // These three names share the handler class that family ".6.290" also selects in
                // the switch.
                case "pro 907ex":
                case "pro 1357ex":
                case "pro 1107ex":
                    ricoh = new RicohPro1107EX(printerDevice);
                    break;
                default:
                    ricoh = null;
                    break;
            }
            return ricoh;
        }

        /// <summary>
        /// Lower-cased model name lookup. It returns null for unlisted names.
        /// </summary>
        private static RicohStatistics CheckAficioModels(PrinterDevice printerDevice)
        {
            RicohStatistics ricoh = null;
            // Lower-cased and untrimmed, as in CheckProModels. This lookup runs only when that one
            // returned null.
            switch (printerDevice.Model.ToLower())
            {
                // Both names share one handler class.
                case "aficio mp c2050":
                case "aficio mp c2051":
                    ricoh = new RicohAficioMPC2050(printerDevice);
                    break;
                case "aficio mp 8001":
                    ricoh = new RicohAficioMP8001(printerDevice);
                    break;
                case "aficio mp c3502":
                    ricoh = new RicohAficioMPC3502(printerDevice);
                    break;
                default:
                    ricoh = null;
                    break;
            }
            return ricoh;
        }
    }
}
