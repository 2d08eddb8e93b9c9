/*
 * Reads a printer's supply table over SNMP and fills each supply's description, colorant,
 * capacity, unit, type, level and remaining status. Work happens in four passes: the first
 * discovers rows from index 1 upward and adds each supply through Statistic.AddSupply, and the
 * next three walk printerDevice.SuppliesList by position. Those later passes query row position +
 * 1, so they rely on the list holding the discovered rows in discovery order. Read failures mostly
 * become fallback values rather than exceptions.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines
{
    public class UtaxDefaultModel : UtaxStatistics
    {
        #region CONSTANTS
        private const string OID_COLORANT_VALUE = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        private const string OID_CAPACITY = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        private const string OID_LEVEL = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        private const string OID_UNIT = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        private const string OID_TYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        private const string OID_DESCRIPTION_INITIAL = ".1.3.6.1.2.1.43.11.1.1.6.1.";
        private const string OID_COLORANT_INDEX = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        #endregion CONSTANTS


        public UtaxDefaultModel(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: Utax 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        #region SUPPLIES/CONTADORES
        /// <summary>
        /// Função que carrega a lista de Supply
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Row index starts at 1. Discovery stops when the description read throws, or when the
            // description is empty and the type read is zero or less.
            int i = 1;
            while (true)
            {
                Supply s = new Supply();
                try
                {
                    object desc = SnmpHelper.GetResponse(OID_DESCRIPTION_INITIAL + i, this.printerDevice);
                    if (desc is string)
                    {
                        s.Description = desc.ToString();
                        s.Description = s.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (desc is OctetString)
                    {
                        OctetString description = desc as OctetString;
                        if (description != null)
                        {
                            // An OctetString response is turned into text through HexToString, and
                            // then gets the same character substitutions as a plain string
                            // response.
                            s.Description = HexToString(desc);
                        }
                        s.Description = s.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // The supply being built when the read fails is dropped, not added.
                    break;
                }

                if (s.Description.Length == 00)
                {
                    // A row with an empty description is kept only if its type is positive, and
                    // the enum name then stands in as its description.
                    int supplyType = SnmpHelper.GetResponseInt32(OID_TYPE + i, this.printerDevice);
                    if (supplyType <= 0)
                    {
                        break;
                    }

                    s.Type = (SupplyType)supplyType;
                    s.Description = s.Type.ToString();
                }

                // Row i is added here, and the later passes reach it again as SuppliesList[i - 1].
                Statistic.AddSupply(this.printerDevice, s);
                i++;
            }


            for (int i2 = 0; i2 < this.printerDevice.SuppliesList.Count; i2++)
            {
                Supply s = this.printerDevice.SuppliesList[i2];
                try
                {
                    // Example: list position 0 queries ".1.3.6.1.2.1.43.11.1.1.3.1.1".
                    // ClientControlID is set only when this read succeeds.
                    s.ColorantIndex = SnmpHelper.GetResponseInt32(OID_COLORANT_INDEX + Convert.ToString(i2 + 1), printerDevice);
                    s.ClientControlID = $"1.3.6.1.2.1.43.11.1.1.6.1.{Convert.ToString(i2 + 1)}";
                }
                catch
                {
                    s.ColorantIndex = 0;
                }
            }

            for (int i3 = 0; i3 < this.printerDevice.SuppliesList.Count; i3++)
            {
                Supply s = this.printerDevice.SuppliesList[i3];
                try
                {
                    // With no colorant index, the colour is guessed from the description. The
                    // checks run in order, so a description containing both "black" and "cyan"
                    // becomes black, and one matching none also becomes black.
                    if (s.ColorantIndex == 0)
                    {
                        if (s.Description.ToLower().IndexOf("black") > -1) { s.ColorantValue = "black"; }
                        else if (s.Description.ToLower().IndexOf("cyan") > -1) { s.ColorantValue = "cyan"; }
                        else if (s.Description.ToLower().IndexOf("magenta") > -1) { s.ColorantValue = "magenta"; }
                        else if (s.Description.ToLower().IndexOf("yellow") > -1) { s.ColorantValue = "yellow"; }
                        else if (s.Description.ToLower().IndexOf("waste") > -1) { s.ColorantValue = "NoApply"; }
                        else { s.ColorantValue = "black"; }

                        // Skips the SNMP colorant read, which needs a non-zero index.
                        continue;
                    }
                    try
                    {
                        // Example: index 2 reads ".1.3.6.1.2.1.43.12.1.1.4.1.2". An empty answer
                        // is replaced by "black" only for index 1.
                        s.ColorantValue = SnmpHelper.GetResponse(OID_COLORANT_VALUE + s.ColorantIndex.ToString(), printerDevice).ToString();

                        if (s.ColorantValue == "" && s.ColorantIndex == 1)
                        {
                            s.ColorantValue = "black";
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed read is only logged, so ColorantValue keeps whatever it held
                        // before.
                        Statistic.ShowErrorMessage($"Failed to get {s.Description}'s colorant value from oid .1.3.6.1.2.1.43.12.1.1.4.1.", $"Exception: {e.ToString()}");
                    }
                }
                catch
                {
                    // Reached only for exceptions the inner handler does not catch, and marks the
                    // supply as having no colorant.
                    s.ColorantValue = "NoApply";
                }
            }

            for (int i4 = 0; i4 < this.printerDevice.SuppliesList.Count; i4++)
            {
                Supply s = this.printerDevice.SuppliesList[i4];

                try
                {
                    s.MaxCapacity = SnmpHelper.GetResponseInt32(OID_CAPACITY + Convert.ToString(i4 + 1), this.printerDevice);
                    // Unit is read after capacity, so if the capacity read fails, Unit is not set
                    // in this pass.
                    s.Unit = SnmpHelper.GetResponseInt32(OID_UNIT + Convert.ToString(i4 + 1), printerDevice);
                    if (s.Unit == 19)
                    {
                        // Unit code 19 overrides any capacity that was read with -2.
                        s.MaxCapacity = -2;
                    }
                }
                catch
                {
                    // -999 is the fallback when either the capacity or the unit read fails.
                    s.MaxCapacity = -999;
                }

                try
                {
                    // Type is read again for every row, replacing any type set during discovery.
                    s.Type = (SupplyType)SnmpHelper.GetResponseInt32(OID_TYPE + Convert.ToString(i4 + 1), this.printerDevice);
                }
                catch
                {
                    s.Type = SupplyType.unknown;
                }

                try
                {
                    s.Level = SnmpHelper.GetResponseInt32(OID_LEVEL + Convert.ToString(i4 + 1), this.printerDevice);
                }
                catch
                {
                    s.Level = -999;
                }

                if (s.Unit != 19)
                {
                    // Other units take their percentage from CalcStatusSupply, which runs after
                    // MaxCapacity and Level are in place.
                    s.CalcStatusSupply(); //CALCULA PERCENTUAL DO SUPPLY
                }
                else
                {
                    // For unit 19 the raw level is copied instead of a computed percentage.
                    s.StatusRemain = s.Level;
                }

                //Caso seja uma impressora da linha series printer
                if (this.printerDevice.Model.ToLower().IndexOf("series printer") > -1)
                {
                    // This runs after the unit-based branch, so for these models the raw level
                    // replaces any value computed by CalcStatusSupply.
                    s.StatusRemain = s.Level;
                }
            }
        }
        #endregion SUPPLIES/CONTADORES
    }
}
