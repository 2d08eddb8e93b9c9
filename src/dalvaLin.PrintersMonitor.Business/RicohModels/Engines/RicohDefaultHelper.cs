/*
 * Maps counter type IDs to SNMP rows on one printer and reads counter values from those rows. The
 * constructor walks the column under .1.3.6.1.4.1.367.3.2.1.2.19.5.1.2, whose cell values are
 * parsed as type IDs, and records the row suffix at which each known type was found. GetCounter
 * then appends that suffix to the value column .1.3.6.1.4.1.367.3.2.1.2.19.5.1.9 and issues one
 * SNMP get. The set of known types is the table filled by LoadDictionaryCountersTypes, which
 * LoadIdList fills before walking. Each instance does its own walk, so its mapping reflects the
 * device at construction time.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class RicohDefaultHelper
    {
        /// <summary>
        /// Device used for every SNMP request, both the walk and later reads.
        /// </summary>
        private PrinterDevice _printerDevice;
        /// <summary>
        /// Type ID to row suffix, including the leading dot, e.g. 609 to ".7"; filled once in the
        /// constructor and only read afterwards.
        /// </summary>
        private Dictionary<int, string> _idValues;
        /// <summary>
        /// Type ID to description; only its keys are consulted, as the filter deciding which walked
        /// rows are kept.
        /// </summary>
        private Dictionary<int, string> _countersTypes;

        public RicohDefaultHelper(PrinterDevice printerDevice) 
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 4 requested from printer => " + _printerDevice.Model + " with ip => " + _printerDevice.IpAddressResolved);
            // The walk happens here, so construction talks to the device; a walk that finds no
            // known types leaves the map empty and every GetCounter then returns 0.
            _idValues = LoadIdList();

        }
        
        /// <summary>
        /// A map hit builds the full OID, e.g. suffix ".7" gives
        /// ".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", and returns the integer
        /// SnmpHelper.GetResponseInt32 reads for it.
        /// </summary>
        public int GetCounter(int counterId)
        {
            string countersOid = ".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9";

            string value;

            if (_idValues.TryGetValue(counterId, out value))
            {
                // Any failure or non-integer response is left to SnmpHelper.GetResponseInt32; this
                // method adds no handling of its own.
                return SnmpHelper.GetResponseInt32(countersOid + value, _printerDevice);
            }
            else
            {
                // An ID not seen in the walk, or not in the known type table, returns 0 without
                // contacting the device, so callers cannot tell it from a real zero.
                return 0;
            }
        }

        /// <summary>
        /// Walks the type ID column with repeated GetNext calls and builds the type ID to row
        /// suffix map.
        /// </summary>
        private Dictionary<int, string> LoadIdList()
        {
            // Must run first: the loop below checks each value against _countersTypes.
            LoadDictionaryCountersTypes();
            Dictionary<int, string> valuesIds = new Dictionary<int, string>();
            string valueIdOid = ".1.3.6.1.4.1.367.3.2.1.2.19.5.1.2";
            // GetNextResponse takes the OID by ref and advances it to the OID of the returned
            // cell, which is what moves the loop forward.
            object valueId = SnmpHelper.GetNextResponse(ref valueIdOid, _printerDevice);
            // The walk stops once the returned OID no longer contains the column prefix, or when a
            // response is null.
            while (valueIdOid.Contains("1.3.6.1.4.1.367.3.2.1.2.19.5.1.2"))
            {
                if (valueId == null)
                {
                    break;
                }
                
                int typeId = -1;
                // Cells whose value does not parse as an int, or whose type is not in the known
                // table, are skipped but the walk continues.
                if (int.TryParse(valueId.ToString(), out typeId))
                {
                    if (_countersTypes.ContainsKey(typeId))
                    {
                        // The suffix starts at the last dot, so an OID ending "...19.5.1.2.7"
                        // yields ".7", ready to append to the value column without another
                        // separator.
                        string auxId = valueIdOid.Substring(valueIdOid.LastIndexOf("."));
                        // If a type appears in more than one row, the first row found is kept and
                        // later ones are ignored.
                        if (!valuesIds.ContainsKey(typeId))
                        {
                            valuesIds.Add(typeId, auxId);
                        }
                    }
                }
                valueId = SnmpHelper.GetNextResponse(ref valueIdOid, _printerDevice);
            }

            return valuesIds;
        }

        /// <summary>
        /// Rebuilds the known type table from scratch on each call; Dictionary.Add throws on a
        /// repeated key, so each ID may be listed only once.
        /// </summary>
        void LoadDictionaryCountersTypes()
        {
            _countersTypes = new Dictionary<int, string>();
            _countersTypes.Add(10, "Counter: Machine Total");
            _countersTypes.Add(200, "Counter:Copy:Total");
            _countersTypes.Add(201, "Counter:Copy:Black & White");
            _countersTypes.Add(202, "Counter:Copy:Single/Two-color");
            _countersTypes.Add(203, "Counter:Copy:Full Color");
            _countersTypes.Add(300, "Counter:Fax:Total");
            _countersTypes.Add(301, "Counter:Fax:Black & White");
            _countersTypes.Add(302, "Counter:Fax:Single/Two-color");
            _countersTypes.Add(400, "Counter:Print:Total");
            _countersTypes.Add(401, "Counter:Print:Black & White");
            _countersTypes.Add(402, "Counter:Print:Single/Two-col.");
            _countersTypes.Add(403, "Counter:Print:Full Color");
            _countersTypes.Add(600, "Total Prints: Full Color");
            _countersTypes.Add(601, "Total Prints: Monocolor");
            _countersTypes.Add(604, "Copier: Color");
            _countersTypes.Add(605, "Copier: Black & White");
            _countersTypes.Add(606, "Printer: Color");
            _countersTypes.Add(607, "Printer: Black & White");
            _countersTypes.Add(608, "Total Prints: Color");
            _countersTypes.Add(609, "Total Prints: Black & White");
            _countersTypes.Add(610, "Total Prints: Full Color A3");
            _countersTypes.Add(611, "Total Prints: Full Color =<B4");
            _countersTypes.Add(612, "Printer: Full Color or Total Prints: Full Color (GPC)");
            _countersTypes.Add(613, "Printer: Monocolor");
            _countersTypes.Add(614, "Total Prints: Full Color (GPC)");
            _countersTypes.Add(617, "Total Prints: Two-color or Total Prints: SpecificTwo-color");
            _countersTypes.Add(620, "Copier: Black & White");
            _countersTypes.Add(621, "Copier: Single Color");
            _countersTypes.Add(622, "Copier: Two-color");
            _countersTypes.Add(623, "Copier: Full Color");
            _countersTypes.Add(630, "Fax: Black & White");
            _countersTypes.Add(631, "Fax: Single Color");
            _countersTypes.Add(640, "Printer: Black & White");
            _countersTypes.Add(641, "Printer: 1 or 2 Clr. Toner(s)");
            _countersTypes.Add(642, "Printer: Full Color");
            _countersTypes.Add(643, "Printer: Two-color");
            _countersTypes.Add(644, "Printer: Single Color");
            _countersTypes.Add(660, "Total Prints: FullColor wo-sp2C");
            _countersTypes.Add(661, "Total Prints: Monocolor wo-sp2C");
            _countersTypes.Add(662, "Printer: Full Color wo-sp2C");
            _countersTypes.Add(664, "Printer: Color (Economy Color)");
            _countersTypes.Add(665, "Printer: Black & White (Economy Color)");
            _countersTypes.Add(666, "Total Prints: Color");
            _countersTypes.Add(667, "Total Prints: Black & White");
            _countersTypes.Add(668, "Total Prints: Color");
            _countersTypes.Add(671, "Total Prints: Color >=A3,DLT");
            _countersTypes.Add(672, "Total Prints: B&W >=A3,DLT");
            _countersTypes.Add(673, "Total: >=A3,DLT");
            _countersTypes.Add(700, "Large Paper Prints: >=A3,DLT");
            _countersTypes.Add(701, "No. of Printed Sides in Duplex");
            _countersTypes.Add(702, "Number of Staples Used");
            _countersTypes.Add(703, "Large Paper Prints: >=A2");
            _countersTypes.Add(800, "Counter: Machine Total");
            _countersTypes.Add(810, "Copier: Full Color");
            _countersTypes.Add(811, "Copier: Black & White or Counter:Copy:Black & White");
            _countersTypes.Add(812, "Copier: Single Color");
            _countersTypes.Add(813, "Copier: Two-color");
            _countersTypes.Add(820, "Printer: Full Color");
            _countersTypes.Add(821, "Counter:Print:Black & White or Printer: Black & White");
            _countersTypes.Add(822, "Printer: Single Color");
            _countersTypes.Add(823, "Printer: Two-color");
            _countersTypes.Add(830, "Fax: Black & White");
            _countersTypes.Add(831, "Fax: Single Color");
            _countersTypes.Add(840, "Large Paper Prints: >=A3,DLT");
            _countersTypes.Add(841, "No. of Printed Sides in Duplex");
            _countersTypes.Add(842, "Total Prints: A2");
            _countersTypes.Add(854, "Color Coverage & Distribution 1");
            _countersTypes.Add(855, "Color Coverage & Distribution 2");
            _countersTypes.Add(856, "Color Coverage & Distribution 3");
            _countersTypes.Add(860, "Total Prints: GPC");
            _countersTypes.Add(861, "Printer: GPC");
            _countersTypes.Add(862, "Total Prints: Full Color (GPC)");
            _countersTypes.Add(870, "Counter:Transmission:Total or Send: Total: Full Color");
            _countersTypes.Add(871, "Counter:Transmission:B&W or Send: Total: Black & White");
            _countersTypes.Add(872, "Counter:Transmission:FAX or Send: FAX");
            _countersTypes.Add(873, "Counter:Transmission:Color Scan or Send: Scanner: Full Color");
            _countersTypes.Add(874, "Counter:Transmission:B&W Scan or Send: Scanner: Black & White");
            _countersTypes.Add(1520, "Counter:Prntng. Unit Resumption");
            _countersTypes.Add(1521, "Counter: Power Off");
            _countersTypes.Add(1522, "Counter: Forced Power Off");
            _countersTypes.Add(1800, "Total Prints: >=A3,DLT: Total");
            _countersTypes.Add(1801, "Total Prints: >=A3,DLT: Copier");
            _countersTypes.Add(1802, "Total Prints: >=A3,DLT: FAX");
            _countersTypes.Add(1803, "Total Prints: >=A3,DLT: Printer");
            _countersTypes.Add(1804, "Total Prints: >=A3,DLT: Storage");
            _countersTypes.Add(1805, "Total Prints: >=A3,DLT: Misc.");
            _countersTypes.Add(1806, "Total Prints: <A3,DLT: Total");
            _countersTypes.Add(1807, "Total Prints: <A3,DLT: Copier");
            _countersTypes.Add(1808, "Total Prints: <A3,DLT: FAX");
            _countersTypes.Add(1809, "Total Prints: <A3,DLT: Printer");
            _countersTypes.Add(1810, "Total Prints: <A3,DLT: Storage");
            _countersTypes.Add(1811, "Total Prints: <A3,DLT: Misc.");
            _countersTypes.Add(1812, "No. of Dup. Pt.:>=A3, DLT: Tot.");
            _countersTypes.Add(1813, "No. of Dup. Pt.:>=A3, DLT: Cop.");
            _countersTypes.Add(1814, "No. of Dup. Pt.: >=A3, DLT: FAX");
            _countersTypes.Add(1815, "No. of Dup. Pt.:>=A3, DLT: Prt.");
            _countersTypes.Add(1816, "No. of Dup. Pt.:>=A3,DLT: Strg.");
            _countersTypes.Add(1817, "No. of Dup. Pt.:>=A3,DLT: Misc.");
            _countersTypes.Add(1818, "No. of Dup. Pt.: <A3,DLT: Total");
            _countersTypes.Add(1819, "No. of Dup. Pt.: <A3, DLT: Cop.");
            _countersTypes.Add(1820, "No. of Dup. Pt.: <A3, DLT: FAX");
            _countersTypes.Add(1821, "No. of Dup. Pt.: <A3, DLT: Prt.");
            _countersTypes.Add(1822, "No. of Dup. Pt.:<A3, DLT: Strg.");
            _countersTypes.Add(1823, "No. of Dup. Pt.:<A3, DLT: Misc.");
        }

    }




}
