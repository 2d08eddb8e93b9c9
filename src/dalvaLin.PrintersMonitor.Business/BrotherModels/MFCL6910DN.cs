/*
 * Describes a second monochrome multifunction model by running the base class's loaders and then
 * reshaping their results on the shared _printerDevice. LoadSuppliesList reads a maintenance block
 * over SNMP, turns it into a byte list for Engines.PrivateMibInfoMaintenance, and merges the
 * parsed supplies into the device list by type. LoadCountersList clears the Billing splits,
 * replaces five counter types with fresh readings, and takes a duplex total from a hex billing
 * block through Parsers.BrotherHexInfo. The capability getters only set constant flags.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Globalization;
using System.Linq;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL6910DN : BrotherStatistics
    {
        public MFCL6910DN(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {            
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {            
            _printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {            
            _printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {           
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {           
            _printerDevice.IsScan = true;
        }

        /// <summary>
        /// The base loader runs first, so the merge below compares against the supplies it already
        /// added.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // The block is read as text first, only to decide how to obtain its bytes.
            string brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice).ToString();


            try
            {
                //02 01 20
                //02 01 01 04 00 FF 00 00 00 FF FF FF FF FF FF FF FF
                //01 04 20 20 20
                //02 01 01 04 00 FF FF 00 FF FF FF FF FF FF FF FF FF
                //01 04 00 FF
                //01 04 00 FF 20
                //02 01 01 04 00 00 FF 00 FF FF FF FF FF FF FF FF FF                               

                if (brInfoMaintenance.Contains("0x"))
                {
                    // The first two characters are removed whenever "0x" occurs anywhere in the
                    // text.
                    brInfoMaintenance = brInfoMaintenance.Remove(0, 2);
                }

                // Text that already shows space- or dash-separated ff bytes is split as it stands.
                // Otherwise the raw bytes are fetched and BitConverter.ToString formats them as
                // dash-separated pairs; for example, bytes 01, 04, 20 become "01-04-20".
                if (!brInfoMaintenance.ToLower().Contains(" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
                {
                    brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice) as byte[]).Trim();

                    // A 0x20 byte that follows a 01-04, 01-03 or 01-02 pair is rewritten to 00,
                    // longest pattern first. So "01-04-20-20-20" becomes "01-04-00-00-00". Running
                    // the short "01-04-20" first would leave "01-04-00-20-20", which the longer
                    // pattern no longer matches.
                    brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").
                                                          Replace("01-04-20-20", "01-04-00-00").
                                                          Replace("01-04-20", "01-04-00");

                    brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").
                                                          Replace("01-03-20", "01-03-00");

                    brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
                }

                // Splitting on dashes is tried first; getting a single piece back means there were
                // no dashes, so spaces are used instead.
                string[] brInfoArray = brInfoMaintenance.Trim().Split('-');
                if (brInfoArray.Length == 1)
                {
                    brInfoArray = brInfoMaintenance.Trim().Split(' ');
                }

                System.Collections.Generic.List<byte> brInfoList = new System.Collections.Generic.List<byte>();

                foreach (string item in brInfoArray)
                {
                    // Each token must be a hex byte. Any other token, including an empty one from
                    // doubled separators, throws, and the catch below wraps the error.
                    brInfoList.Add(byte.Parse(item, NumberStyles.HexNumber));
                }

                Engines.PrivateMibInfoMaintenance brInfoMaintenanceMib = new Engines.PrivateMibInfoMaintenance(brInfoList);
                // DoParser has to run before the parser's SuppliesList is read.
                brInfoMaintenanceMib.DoParser();

                // Loops over a copy because entries are removed from the parser's own list inside
                // the loop.
                foreach (Supply supply in System.Linq.Enumerable.ToList(brInfoMaintenanceMib.SuppliesList))
                {
                    string description = supply.Description.ToLower();

                    if (description.Contains("unit") || supply.Type == SupplyType.TonerLaserFuserUnit)
                    {
                        brInfoMaintenanceMib.SuppliesList.Remove(supply);
                        continue;
                    }

                    // Entries containing "pf" become maintenance kits. The "1" check runs before
                    // "mp", so a description containing both is named KIT 1.
                    if (description.Contains("pf"))
                    {
                        supply.Type = SupplyType.KitMaintenance;

                        if (description.Contains("1"))
                        {
                            supply.Description = "Paper Feeding KIT 1";
                        }
                        else if (description.Contains("mp"))
                        {
                            supply.Description = "Paper Feeding KIT MP";
                        }
                    }
                    else if (description.Contains("laser"))
                    {
                        supply.Type = SupplyType.BeltMaintenanceKit;
                    }
                    else if (description.Contains("fuser"))
                    {
                        supply.Type = SupplyType.Fuser;
                    }

                    // Merges by type: a new type is added, and a maintenance kit is added even
                    // when one already exists. An existing TonerBlack only takes the new
                    // StatusRemain, and any other duplicate type is dropped.
                    Supply supplyExists = _printerDevice.SuppliesList.Find(x => x.Type == supply.Type);

                    if (supplyExists == null || supply.Type == SupplyType.KitMaintenance)
                    {
                        Statistic.AddSupply(_printerDevice, supply);
                        continue;
                    }

                    if (supply.Type == SupplyType.TonerBlack)
                    {
                        supplyExists.StatusRemain = supply.StatusRemain;
                    }
                }

                //Removendo resíduo de toner que a impressora retorna
                foreach (Supply supply in System.Linq.Enumerable.ToList<Supply>(_printerDevice.SuppliesList))
                {
                    if (supply.Type == SupplyType.TonerWasteBottle)
                    {
                        _printerDevice.SuppliesList.Remove(supply);
                        continue;
                    }

                    // Only drums get a colorant here; waste bottles are removed just above,
                    // whatever the earlier loaders set.
                    if (supply.Type == SupplyType.Drum)
                    {
                        supply.ColorantValue = "Black";
                    }
                }
            }
            catch (Exception ex)
            {
                // The maintenance text, raw or rewritten, goes into the message so a failed parse
                // can be matched to its input. Only the original message and stack trace text are
                // carried over, not the exception object.
                throw new Exception($"brInfoMaintenance = {brInfoMaintenance}\r\nFalha ao realizar parser do info maintenance: {ex.Message} Stack trace: {ex.StackTrace}");
            }
        }

        public override void LoadCountersList()
        {
            // The base loader fills CountersList first; the loop below edits its result.
            base.LoadCountersList();

            // Loops over a copy so counters can be removed from CountersList inside the loop.
            foreach (Counter counter in System.Linq.Enumerable.ToList(_printerDevice.CountersList))
            {
                // Billing counters keep their Total, but their Mono and Color values are cleared.
                if (counter.Type == CounterType.Billing)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                    continue;
                }

                // These types are removed, and three of them are added again below from fresh
                // reads. Multipurpose comes back as the duplex counter; PrintedReports is not
                // added again.
                if (counter.Type == CounterType.PrintedReports ||
                    counter.Type == CounterType.PrintedPagesMono ||
                    counter.Type == CounterType.Multipurpose ||
                    counter.Type == CounterType.Tray_01 ||
                    counter.Type == CounterType.PrintedPagesColor)
                {
                    _printerDevice.CountersList.Remove(counter);
                }
            }

            Counter printsColors = new Counter(CounterType.PrintedPagesColor);
            printsColors.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", _printerDevice);
            printsColors.Mono = printsColors.Total;
            Statistic.AddCounter(_printerDevice, printsColors);

            Counter printsMono = new Counter(CounterType.PrintedPagesMono);
            printsMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _printerDevice);
            printsMono.Mono = printsMono.Total;
            Statistic.AddCounter(_printerDevice, printsMono);

            Counter printsTrays = new Counter(CounterType.Tray_01);
            printsTrays.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", _printerDevice);
            printsTrays.Mono = printsTrays.Total;
            Statistic.AddCounter(_printerDevice, printsTrays);

            // The three rows that MFCL6900DW sums into a photo counter are kept here as separate
            // Gallery, SelfTest and SelfDiagnoses counters, with no Mono value.
            Counter printsGallery = new Counter(CounterType.PrintedGallery);
            printsGallery.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, printsGallery);

            Counter printsSelfTest = new Counter(CounterType.PrintedSelfTest);
            printsSelfTest.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", _printerDevice);
            Statistic.AddCounter(_printerDevice, printsSelfTest);

            Counter printsSelfDiagnose = new Counter(CounterType.SelfDiagnoses);
            printsSelfDiagnose.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, printsSelfDiagnose);

            // The text form is only used to check that the block is not empty; the counter values
            // come from the raw bytes read next.
            string brBillingTotal = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", _printerDevice).ToString();

            if (brBillingTotal.Contains("0x"))
            {
                brBillingTotal = brBillingTotal.Remove(0, 2);
            }

            // BitConverter.ToString produces dash-separated pairs such as "00-01-FF", which the
            // '-' retry below can split.
            string hexString = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", _printerDevice) as byte[]).Trim();

            Counter duplexCounter = new Counter(CounterType.Multipurpose);

            if (!string.IsNullOrEmpty(brBillingTotal))
            {
                // Split is tried with a space separator and a width of 7 first; if fewer than two
                // entries come back, it is retried with '-'. A null result becomes an empty list.
                System.Collections.Generic.List<Parsers.BrotherHexInfo> hexInfo = Parsers.BrotherHexInfo.Split(hexString, ' ', 7) ?? [];

                if (hexInfo.Count < 2)
                {
                    hexInfo = Parsers.BrotherHexInfo.Split(hexString, '-', 7) ?? [];
                }

                // If several entries carry TotalDuplexPrint, the last one wins; its value also
                // goes into Mono.
                foreach (Parsers.BrotherHexInfo item in hexInfo)
                {
                    if (item.Id == Enums.BrotherHexId.TotalDuplexPrint)
                    {
                        duplexCounter.Total = item.Value;
                        duplexCounter.Mono = duplexCounter.Total;
                    }
                }
            }

            // AddCounter is called even when the block was empty or had no duplex entry, so this
            // Multipurpose counter is added on every call.
            Statistic.AddCounter(_printerDevice, duplexCounter);
        }
    }
}
