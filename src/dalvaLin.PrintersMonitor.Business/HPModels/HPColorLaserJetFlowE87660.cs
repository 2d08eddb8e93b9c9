/*
 * Collects status data for one printer model over SNMP and writes it onto the PrinterDevice given
 * to the constructor: capability flags, firmware text, a supplies list and page counters.
 * LoadSuppliesList first lets the base class fill Device.SuppliesList. It then re-sorts each
 * supply by matching phrases in several languages in its description, reads a part number for each
 * kind of supply and appends three extra roller entries through Statistic.AddSupply.
 * LoadCountersList runs two other counter loaders on the same device before adding its own
 * mono/color counters through Statistic.AddCounter. The capability methods set fixed true flags
 * instead of querying the device.
 */
using System;
using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;

using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;

using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Every SNMP read in this class targets this.Device, so the constructor must have set it
    /// before any Get or Load method runs.
    /// </summary>
    public class HPColorLaserJetFlowE87660 : HPStatistics
    {
        /// <summary>
        /// Stores the device and logs which printer is being read; the log line dereferences the
        /// device, so a null printerDevice throws here.
        /// </summary>
        public HPColorLaserJetFlowE87660(PrinterDevice printerDevice) : base()
        {
            this.Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.Device.Manufacturer}, {this.Device.Model}, {this.Device.IpAddressResolved}");
        }

        /// <summary>
        /// The capability getters below set fixed true values for this model and send no SNMP
        /// request.
        /// </summary>
        public override void GetIsCopier()
        {
            this.Device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.Device.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.Device.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.Device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.Device.IsScan = true;
        }

        public override String GetFirmwareVersion()
        {
            // Any failure, including a converted value shorter than two characters that makes
            // Remove(0, 2) throw, yields String.Empty instead of an exception.
            try
            {
                // Two device values are each converted with HexToString, stripped of their first
                // two characters and joined with the "¬" separator, so the result has the form
                // "first¬second".
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", this.Device)).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this.Device)).Remove(0, 2);
            }
            catch
            {
                return String.Empty;
            }
        }

        #region LoadSuppliesList

        /// <summary>
        /// The method runs in two passes. It walks the base-built list, changing types, part
        /// numbers, colorants and descriptions in place, and then adds three roller supplies read
        /// from fixed indices.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Must run first: the loop below only reworks entries the base class has already put
            // into SuppliesList.
            base.LoadSuppliesList();

            foreach (Supply supply in this.Device.SuppliesList)
            {
                // Each supply gets its own try, so a failure on one entry clears that entry's part
                // number and the loop goes on to the next. Type changes made before the failure
                // stay in place.
                try
                {
                    // The first matching branch wins, so order matters. For example, "Rolete
                    // separador" lowercases to "rolete separador" and becomes USED_SPEED_FEEDER
                    // here, even though it also contains "rolete", which the TRANSFER branch would
                    // catch. All matching is on the lowercased description.
                    if (supply.Description.ToLower().Contains("limpeza"))
                        supply.Type = SupplyType.CLEAN;
                    else if (supply.Description.ToLower().Contains("rolete coletor") || supply.Description.ToLower().Contains("rolete separador") || supply.Description.ToLower().Contains("rouleau d'entra") || supply.Description.ToLower().Contains("rolo de entrada") || supply.Description.ToLower().Contains("pickup roller") || supply.Description.ToLower().Contains("rodillo de entrada") || supply.Description.ToLower().Contains("paration baa") || supply.Description.ToLower().Contains("rolo separador") || supply.Description.ToLower().Contains("rodillo separador"))
                        supply.Type = SupplyType.USED_SPEED_FEEDER;
                    else if (supply.Description.ToLower().Contains("rouleaux de transfert") || supply.Description.ToLower().Contains("transfer roll") || supply.Description.ToLower().Contains("rodillo de transferencia") || supply.Description.ToLower().Contains("rolete"))
                        supply.Type = SupplyType.TRANSFER;
                    else if ((supply.Type == SupplyType.BELT && supply.Description.ToLower().Contains("correia")) || (supply.Description.ToLower().Contains("courroie de transfert")) || (supply.Description.ToLower().Contains("transfer")) || (supply.Description.ToLower().Contains("correia de transferencia")))
                        supply.Type = SupplyType.USED_SPEED_BELT_TRANSFER;
                    else if (supply.Description.ToLower().Contains("kit de fusion") || supply.Description.ToLower().Contains("kit de fusor") || supply.Description.ToLower().Contains("fusion kit") || supply.Description.ToLower().Contains("kit do fusor"))
                        supply.Type = SupplyType.USED_SPEED_ULTRA_FUSER;
                    else if (supply.Description.ToLower().Contains("ration de toner") || supply.Description.ToLower().Contains("unidade de coleta de toner"))
                        supply.Type = SupplyType.WASTE_TONER;

                    // This second chain tests the type as the chain above may have just changed
                    // it. A supply first set to TRANSFER by "transfer roll", for example, is later
                    // handled by the TRANSFER part-number branch.
                    if (supply.Type == SupplyType.TONER_CARTRIDGE)
                    {
                        // Cartridges are recorded as TONER. The colorant is then compared by exact
                        // lowercase equality, so a value with extra text or spaces matches no
                        // branch and the supply keeps its base part number and description.
                        supply.Type = SupplyType.TONER;

                        if (supply.ColorantValue.ToLower().Equals("black") || supply.ColorantValue.ToLower().Equals("preto") || supply.ColorantValue.ToLower().Equals("negro"))
                        {
                            // Two steps: the raw response text is stored first because
                            // GetPartNumberOnSupply reads supply.PartNumber and keeps only what
                            // follows the first "hp".
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);

                            // Remove(0, 2) drops the first two characters of the converted text
                            // and throws if fewer remain, which sends this supply to the catch.
                            String description = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.2.1.0", this.Device)).Remove(0, 2);

                            // Trailing null characters are trimmed from the existing description
                            // before the device text is appended after "¬".
                            supply.Description = supply.Description.TrimEnd('\0') + "¬" + description;
                        }
                        else if (supply.ColorantValue.ToLower().Equals("cyan") || supply.ColorantValue.ToLower().Equals("ciano"))
                        {
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);

                            String description = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.2.2.0", this.Device)).Remove(0, 2);

                            supply.Description = supply.Description.TrimEnd('\0') + "¬" + description;
                        }
                        else if (supply.ColorantValue.ToLower().Equals("magenta"))
                        {
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);

                            // Declared as Object, but the concatenation below turns it back into
                            // its string text, so the result matches the black and cyan branches.
                            Object description = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.2.3.0", this.Device)).Remove(0, 2);

                            supply.Description = supply.Description.TrimEnd('\0') + "¬" + description;
                        }
                        else if (supply.ColorantValue.ToLower().Equals("yellow") || supply.ColorantValue.ToLower().Equals("amarillo") || supply.ColorantValue.ToLower().Equals("amarelo"))
                        {
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);

                            Object description = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.2.4.0", this.Device)).Remove(0, 2);

                            supply.Description = supply.Description.TrimEnd('\0') + "¬" + description;
                        }
                    }
                    else if (supply.Type == SupplyType.DRUM_UNIT)
                    {
                        // Only a black drum gets a part number read from the device; the cyan,
                        // magenta and yellow drum branches only set ColorantValue from the
                        // description.
                        if (supply.Description.ToLower().Contains("tambour noir") || supply.Description.ToLower().Contains("tambor negro") || supply.Description.ToLower().Contains("tambor preto") || supply.Description.ToLower().Contains("drum black"))
                        {
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);
                            
                            supply.ColorantValue = "Black";
                        }
                        else if (supply.Description.ToLower().Contains("cyan") || supply.Description.ToLower().Contains("ciano"))
                        {
                            supply.ColorantValue = "Cyan";
                        }
                        else if (supply.Description.ToLower().Contains("magenta"))
                        {
                            supply.ColorantValue = "Magenta";
                        }
                        else if (supply.Description.ToLower().Contains("jaune") || supply.Description.ToLower().Contains("amarelo") || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("yellow"))
                        {
                            supply.ColorantValue = "Yellow";
                        }
                    }
                    else if (supply.Type == SupplyType.PHOTO_CONDUCTOR)
                    {
                        // Each colour reads its own index from .9 to .12. ColorantValue is
                        // assigned here only for black and yellow.
                        if (supply.Description.ToLower().Contains("noir") || supply.Description.ToLower().Contains("preto") || supply.Description.ToLower().Contains("negro"))
                        {
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);
                            
                            supply.ColorantValue = "Black";
                        }
                        else if (supply.Description.ToLower().Contains("cyan") || supply.Description.ToLower().Contains("ciano"))
                        {
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);
                        }
                        else if (supply.Description.ToLower().Contains("magenta"))
                        {
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.11", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);
                        }
                        else if (supply.Description.ToLower().Contains("jaune") || supply.Description.ToLower().Contains("amarelo") || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("yellow"))
                        {
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);

                            supply.ColorantValue = "Yellow";
                        }
                    }
                    else if ((supply.Type == SupplyType.USED_SPEED_BELT_TRANSFER && supply.Description.ToLower().Contains("courroie")) || (supply.Description.ToLower().Contains("belt")) || (supply.Description.ToLower().Contains("correia")) || (supply.Description.ToLower().Contains("cinta de transferencia")))
                    {
                        // This branch is reached when the type clause holds, or when the
                        // description contains "belt", "correia" or "cinta de transferencia"
                        // whatever the type, because only the first phrase is tied to the type
                        // check.
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", this.Device).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                    else if ((supply.Type == SupplyType.CLEAN && supply.Description.ToLower().Contains("nettoyage")) || (supply.Description.ToLower().Contains("clear")) || (supply.Description.ToLower().Contains("limpeza")))
                    {
                        // As with the branch above, "clear" or "limpeza" in the description is
                        // enough on its own. Descriptions containing "limpeza" were already set to
                        // CLEAN in the first chain.
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", this.Device).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                    else if ((supply.Type == SupplyType.TRANSFER && supply.Description.ToLower().Contains("rouleaux de transfert")) || (supply.Description.ToLower().Contains("transfer roll")) || (supply.Description.ToLower().Contains("rodillo de transferencia")) || (supply.Description.ToLower().Contains("transferir rolete")))
                    {
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.15", this.Device).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                    else if ((supply.Type == SupplyType.WASTE_TONER && supply.Description.ToLower().Contains("ration de toner")) || (supply.Type == SupplyType.USED_INK) || (supply.Description.ToLower().Contains("unidade de coleta de toner")) || (supply.Description.ToLower().Contains("recipiente do fluido")))
                    {
                        // A USED_INK type matches by itself, with no description check, as do the
                        // two Portuguese phrases.
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", this.Device).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                    else if (supply.Type == SupplyType.USED_SPEED_FEEDER)
                    {
                        // Feeder rollers are split by description into pickup rollers (index 18)
                        // and separation rollers (index 19). A feeder matching neither keeps its
                        // base part number.
                        if (supply.Description.ToLower().Contains("rouleau d'entra") || supply.Description.ToLower().Contains("pickup roller") || supply.Description.ToLower().Contains("rodillo de entrada") || supply.Description.ToLower().Contains("rolo de entrada") || supply.Description.ToLower().Contains("rolete coletor"))
                        {
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);
                        }
                        else if (supply.Description.ToLower().Contains("paration baa") || supply.Description.ToLower().Contains("separation roll") || supply.Description.ToLower().Contains("rolo separador") || supply.Description.ToLower().Contains("rolete separador"))
                        {
                            supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", this.Device).ToString();
                            supply.PartNumber = GetPartNumberOnSupply(supply);
                        }
                    }
                    else if ((supply.Type == SupplyType.WIRE_BINDING && supply.Description.ToLower().Contains("agrafeuse")) || (supply.Description.ToLower().Contains("staple")) || (supply.Description.ToLower().Contains("grampadora")))
                    {
                        // Staple supplies are the only ones here that also refresh their remaining
                        // level and maximum capacity, both read at index 20 like the part number.
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.20", this.Device).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.20", this.Device);
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.20", this.Device);
                    }
                    else if ((supply.Type == SupplyType.WIRE_BINDING && supply.Description.ToLower().Contains("kit du rouleau")) || (supply.Description.ToLower().Contains("kit de rolos")) || (supply.Description.ToLower().Contains("roller kit")) || (supply.Description.ToLower().Contains("kit do rolo do tabuleiro")))
                    {
                        // Roller kits read the same index 23 that the first added roller entry
                        // below also reads.
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this.Device).ToString();
                        supply.PartNumber = GetPartNumberOnSupply(supply);
                    }
                }
                catch
                {
                    // Only the part number is reset; type, colorant and description changes made
                    // before the exception stay in place.
                    supply.PartNumber = String.Empty;
                }
            }

            // The three added entries are built outside the per-supply try, so an exception while
            // building one leaves LoadSuppliesList and skips the entries after it.
            Supply tempRollerTrays = new Supply(SupplyType.USED_SPEED_FEEDER);
            tempRollerTrays.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this.Device).ToString();
            // The description is copied into PartNumber so that GetPartNumberOnSupply can cut the
            // text after "hp" out of it.
            tempRollerTrays.PartNumber = tempRollerTrays.Description;
            tempRollerTrays.PartNumber = GetPartNumberOnSupply(tempRollerTrays);
            // Each of the three added roller entries gets MaxCapacity -2, while StatusRemain comes
            // from the device.
            tempRollerTrays.MaxCapacity = -2;
            tempRollerTrays.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", this.Device);
            Statistic.AddSupply(this.Device, tempRollerTrays);

            // Unlike the first entry, this one and the next keep PartNumber unset; only the
            // description and remaining level are read.
            Supply tempRollerTrays_1 = new Supply(SupplyType.USED_SPEED_FEEDER);
            tempRollerTrays_1.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", this.Device).ToString();
            tempRollerTrays_1.MaxCapacity = -2;
            tempRollerTrays_1.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", this.Device);
            Statistic.AddSupply(this.Device, tempRollerTrays_1);

            Supply tempRollerTrays_2 = new Supply(SupplyType.USED_SPEED_FEEDER);
            tempRollerTrays_2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", this.Device).ToString();
            tempRollerTrays_2.MaxCapacity = -2;
            tempRollerTrays_2.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", this.Device);
            Statistic.AddSupply(this.Device, tempRollerTrays_2);
        }

        #endregion

        #region LoadCountersList

        public override void LoadCountersList()
        {
            // The default model loader and the duplex engine loader add their counters for the
            // same device before the model-specific counters below.
            new HPDefaultModel(this.Device).LoadCountersList();
            new HPDuplexEngine(this.Device).LoadCountersList();

            #region Total Pages Mono + Color
            // Each counter below sums two readings per colour where a model has them, then falls
            // back to a single total reading when the sum is not positive.
            Counter totalPages = new Counter(CounterType.TOTAL_PAGES);
            totalPages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", this.Device);
            totalPages.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.258.0", this.Device);
            totalPages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", this.Device);
            totalPages.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.258.0", this.Device);
            // Example: mono readings 1000 and 200 plus colour readings 300 and 0 give Mono 1200,
            // Color 300 and Total 1500.
            totalPages.Total = totalPages.Mono + totalPages.Color;
            // When every reading comes back 0, Total is 0, so it is replaced by the single total
            // reading. Mono and Color keep their summed values.
            if (totalPages.Total <= 0)
            {
                totalPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", this.Device);
            }
            Statistic.AddCounter(this.Device, totalPages);
            #endregion

            #region Total Mono + Color Copies
            // Copies use one reading per colour, with the same fallback rule on a total that is
            // not positive.
            Counter totalCopiaPagePoint = new Counter(CounterType.TOTAL_COPIES);
            totalCopiaPagePoint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", this.Device);
            totalCopiaPagePoint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", this.Device);
            totalCopiaPagePoint.Total = totalCopiaPagePoint.Mono + totalCopiaPagePoint.Color;
            if (totalCopiaPagePoint.Total <= 0)
            {
                totalCopiaPagePoint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", this.Device);
            }
            Statistic.AddCounter(this.Device, totalCopiaPagePoint);
            #endregion

            #region Total Copies With Duplex
            // Same pattern for duplex copies, at index 10 in each reading set.
            Counter duplexCopiaPagePoint = new Counter(CounterType.TOTAL_COPIA_DUPLEX);
            duplexCopiaPagePoint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", this.Device);
            duplexCopiaPagePoint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", this.Device);
            duplexCopiaPagePoint.Total = duplexCopiaPagePoint.Mono + duplexCopiaPagePoint.Color;
            if (duplexCopiaPagePoint.Total <= 0)
            {
                duplexCopiaPagePoint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", this.Device);
            }
            Statistic.AddCounter(this.Device, duplexCopiaPagePoint);
            #endregion

            #region Total Pages Printer Mono + Color
            // Printed pages add readings 25 and 281 for each colour before totalling, the same way
            // as total pages above.
            Counter totalImpPagePoint = new Counter(CounterType.TOTAL_PRINTER);
            totalImpPagePoint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", this.Device);
            totalImpPagePoint.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.281.0", this.Device);
            totalImpPagePoint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", this.Device);
            totalImpPagePoint.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.281.0", this.Device);
            totalImpPagePoint.Total = totalImpPagePoint.Mono + totalImpPagePoint.Color;
            if (totalImpPagePoint.Total <= 0)
            {
                totalImpPagePoint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", this.Device);
            }
            Statistic.AddCounter(this.Device, totalImpPagePoint);
            #endregion

            #region Total Digitalization 
            // Digital send adds readings 26 and 282 for each colour before totalling.
            Counter totalDigitPagePoint = new Counter(CounterType.TOTAL_DIGITAL_SEND);
            totalDigitPagePoint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", this.Device);
            totalDigitPagePoint.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.282.0", this.Device);
            totalDigitPagePoint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", this.Device);
            totalDigitPagePoint.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.282.0", this.Device);
            totalDigitPagePoint.Total = totalDigitPagePoint.Mono + totalDigitPagePoint.Color;
            if (totalDigitPagePoint.Total <= 0)
            {
                totalDigitPagePoint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", this.Device);
            }
            Statistic.AddCounter(this.Device, totalDigitPagePoint);
            #endregion

            #region Total Fax
            // Fax uses index 27 with one reading per colour.
            Counter totalFaxPagePoint = new Counter(CounterType.TOTAL_FAX);
            totalFaxPagePoint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0", this.Device);
            totalFaxPagePoint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.27.0", this.Device);
            totalFaxPagePoint.Total = totalFaxPagePoint.Mono + totalFaxPagePoint.Color;
            if (totalFaxPagePoint.Total <= 0)
            {
                totalFaxPagePoint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", this.Device);
            }
            Statistic.AddCounter(this.Device, totalFaxPagePoint);
            #endregion

            #region Total Verification
            // Index 101 with one reading per colour, then the same fallback.
            Counter times = new Counter(CounterType.TOTAL_IMPRIMIR_LIMITADAS);
            times.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", this.Device);
            times.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", this.Device);
            times.Total = times.Mono + times.Color;
            if (times.Total <= 0)
            {
                times.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", this.Device);
            }
            Statistic.AddCounter(this.Device, times);
            #endregion
        }

        #endregion

        #region Auxiliar methods

        /// <summary>
        /// Returns the trimmed text after the first "hp", matched in any case. For example, "Toner
        /// HP ABC123" becomes "ABC123".
        /// </summary>
        private String GetPartNumberOnSupply(Supply supply)
        {
            // When "hp" is absent, IndexOf gives -1, so the substring starts at 1 and only the
            // first character is dropped. A null PartNumber throws, and inside the supply loop
            // that is caught and the part number is cleared.
            return supply.PartNumber.Substring(supply.PartNumber.ToLower().IndexOf("hp") + 2).Trim();
        }

        #endregion
    }
}
