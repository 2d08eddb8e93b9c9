/*
 * Holds one monitored printer: its identity strings, capability flags, activity timestamps,
 * connection settings and lists of counters, supplies and readings. The constructor sets every
 * string field to empty, the last-communication and last-read times to DateTime.MinValue and
 * LastSync to an old date, so a new device looks never contacted and due for a server sync. Some
 * collections are created at construction or on first read, while others stay null until assigned.
 * Clone builds a new device through that same constructor and then copies fields across, so
 * reference members end up shared and anything it leaves out keeps its constructor default.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using System;
using System.Collections.Generic;

namespace dalvaLin.Monitor.Business
{
    /// <summary>
    /// A monitored printer with its identity, capabilities, last-activity times and reading
    /// collections.
    /// </summary>
    public class PrinterDevice : ICloneable
    {
        /// <summary>Supply capacity or level the printer does not know: the Printer MIB's -2 (unknown).</summary>
        public const int SPECIAL_VALUE_UNKNOWN = -2;

        private int _id;
        
        private string _manufacturer;
        private string _addressName;
        private string _ipAddressResolved;
        private string _macAddress;
        private string _model;
        private string _serialNumber;
        private string _firmwareVersion;
        private string _tag;
        private string _location;
        private string _contact;
        private string _printerDeviceNamed;

        private DateTime _registeredDate;
        private DateTime _lastComunication;
        private DateTime _lastSync;
        private SnmpEntry _snmpEntry;
        private HttpCredential _httpCredential;
        private List<Event> _eventsList;
        /// <summary>
        /// Created per device by the constructor, but Clone hands the same instance to the copy, so
        /// changes made to the clone's reading show up in the source's.
        /// </summary>
        private SupplyReading _suppliesReading;
        private bool _isRemoved;
        private DateTime _lastSupplyRead;
        private DateTime _lastCounterRead;

        /// <summary>
        /// The capability flags are plain stored values; nothing in this class derives them, and
        /// Clone copies all six.
        /// </summary>
        private bool _isColor;
        private bool _isScan;
        private bool _isFax;
        private bool _isCopier;
        private bool _isPrint;
        private bool _isDuplex;

        private List<Counter> _countersList;
        private List<Supply> _suppliesList;

        private string _mibPrinterDeviceName;
        private bool _isUseMibPrinterDeviceName;


        /// <summary>
        /// The one list the constructor allocates; Clone leaves it out, so the copy starts with its
        /// own empty list instead of sharing this one.
        /// </summary>
        private List<CountersGroupReading> _countersGroupsReadingsList;


        public string MibPrinterDeviceName { get { return _mibPrinterDeviceName; } set { _mibPrinterDeviceName= value; } }
        /// <summary>
        /// Stored and copied by Clone, but neither PrinterName nor Identify consults this flag or
        /// MibPrinterDeviceName; both build their text from Manufacturer and Model.
        /// </summary>
        public bool IsUseMibPrinterDeviceName { get { return _isUseMibPrinterDeviceName; } set { _isUseMibPrinterDeviceName = value; } }
        public DateTime LastCounterRead { get { return _lastCounterRead; } set { _lastCounterRead = value; } }
        public DateTime LastSupplyRead { get { return _lastSupplyRead; } set { _lastSupplyRead = value; } }
        public bool IsRemoved { get { return _isRemoved; } set { _isRemoved = value; } }
        public string FirmwareVersion { get { return _firmwareVersion; } set { _firmwareVersion = value; } }
        public string Contact { get { return _contact; } set { _contact = value; } }
        public int Id { get { return _id; } set { _id = value; } }
        
        public string Manufacturer { get { return _manufacturer; } set { _manufacturer = value; } }
        public string AddressName { get { return _addressName; } set { _addressName = value; } }
        public string IpAddressResolved { get { return _ipAddressResolved; } set { _ipAddressResolved = value; } }
        public string MacAddress { get { return _macAddress; } set { _macAddress = value; } }
        public string Model { get { return _model; } set { _model = value; } }
        public string SerialNumber { get { return _serialNumber; } set { _serialNumber = value; } }
        public string Tag { get { return _tag; } set { _tag = value; } }
        public string Location { get { return _location; } set { _location = value; } }

        /// <summary>
        /// Computed from Manufacturer and Model, so an empty device gives a single space.
        /// </summary>
        public string PrinterName {get{return this.Manufacturer +" "+this.Model;} }
        /// <summary>
        /// Stored separately from the computed PrinterName; setting it does not change PrinterName.
        /// </summary>
        public string PrinterDeviceNamed { get { return _printerDeviceNamed; } set { _printerDeviceNamed = value; } }
           
        public DateTime RegisteredDate { get { return _registeredDate; } set { _registeredDate = value; } }
        public DateTime LastComunication { get { return _lastComunication; } set { _lastComunication = value; } }
        public DateTime LastSync { get { return _lastSync; } set { _lastSync = value; } }
        /// <summary>
        /// Null after construction, and Clone copies the reference; nothing in this class creates
        /// one.
        /// </summary>
        public SnmpEntry SnmpEntry { get { return _snmpEntry; } set { _snmpEntry = value; }}
        public HttpCredential HttpCredential { get { return _httpCredential; } set { _httpCredential = value; } }

        /// <summary>
        /// Created on first read, so callers never get null even though the constructor sets the
        /// field to null.
        /// </summary>
        public List<Event> EventsList
        {
            get 
            { 
                if(_eventsList == null)
                {
                    _eventsList = new List<Event>();
                }
                return _eventsList; 
            }
            // Accepts null, but the getter replaces it with a new empty list on the next read, so
            // callers never see the stored null.
            set { _eventsList = value; }
        }
        public SupplyReading SuppliesReading { get { return _suppliesReading; } set { _suppliesReading = value; } }

        /// <summary>
        /// Unlike EventsList, this setter can store null and the getter will return it as is.
        /// </summary>
        public List<CountersGroupReading> CountersGroupsReadingsList { get { return _countersGroupsReadingsList; } set { _countersGroupsReadingsList = value; } }

        /// <summary>
        /// Once assigned, Clone hands the same list instance to the copy, so adding a supply
        /// through either device changes both.
        /// </summary>
        public List<Supply> SuppliesList { get { return _suppliesList; } set { _suppliesList = value; } }

        public bool IsColor { get { return _isColor; } set { _isColor = value; } }
        public bool IsScan { get { return _isScan; } set { _isScan = value; } }
        public bool IsFax { get { return _isFax; } set { _isFax = value; } }
        public bool IsCopier { get { return _isCopier; } set { _isCopier = value; } }
        public bool IsPrint { get { return _isPrint; } set { _isPrint = value; } }
        public bool IsDuplex { get { return _isDuplex; } set { _isDuplex = value; } }
        /// <summary>
        /// As with SuppliesList, Clone shares this list by reference, so the two devices see each
        /// other's changes.
        /// </summary>
        public List<Counter> CountersList { get { return _countersList; } set { _countersList = value; } }

        /// <summary>
        /// True once at least one whole day has passed since the last sync. Days truncates, so
        /// 23h59m still gives false.
        /// </summary>
        public bool NeedSyncServer { get { return (DateTime.Now - _lastSync).Days > 0; } }

        public PrinterDevice()
        {
            _snmpEntry = null;
            _firmwareVersion = string.Empty;
            _id = 0;
            _manufacturer = string.Empty;
            _addressName = string.Empty;
            _ipAddressResolved = string.Empty;
            _macAddress = string.Empty;
            _model = string.Empty;
            _serialNumber = string.Empty;
            _tag = string.Empty;
            _location = string.Empty;
            // Local time at construction; Clone overwrites it with the source's value, so a copy
            // keeps the original registration date.
            _registeredDate = DateTime.Now;
            _printerDeviceNamed = string.Empty;
            // This null is overwritten further down by a new HttpCredential, so HttpCredential is
            // never null after construction.
            _httpCredential = null;
            _eventsList = null;
            // Each new device gets its own empty reading, whose DateTimeRead is the construction
            // time.
            _suppliesReading = new SupplyReading();
            _contact = string.Empty;
            _isColor = false;
            _isScan = false;
            _isFax = false;
            _isCopier = false;
            // A device is assumed to print unless it is told otherwise; the other capability flags
            // start false.
            _isPrint = true;
            _isDuplex = false;
            // CountersList and SuppliesList start null, unlike CountersGroupsReadingsList; check
            // them before use.
            _countersList = null;
            _suppliesList = null;
            // MinValue marks that the device has never communicated or been read.
            _lastComunication = DateTime.MinValue;

            _lastCounterRead = DateTime.MinValue;
            _lastSupplyRead = DateTime.MinValue;

            // Set far in the past so that NeedSyncServer is true for a new device.
            _lastSync = new DateTime(2013, 1, 1);

            _countersGroupsReadingsList = new List<CountersGroupReading>();
            _isRemoved = false;

            _httpCredential = new HttpCredential();
            _isUseMibPrinterDeviceName = false;
            _mibPrinterDeviceName = string.Empty;

        }

        private static Object _padLock = new Object();

        /// <summary>
        /// A shallow copy: lists, SnmpEntry, HttpCredential and SuppliesReading are shared with the
        /// source. CountersGroupsReadingsList is not copied, so the clone gets a fresh empty list.
        /// </summary>
        public object Clone()
        {
            // Because this runs the parameterless constructor first, any property left out of the
            // initializer keeps its default. EventsList is copied from the field, not the
            // property: if the source has never read its events, the clone receives null, and the
            // first read on each side then creates two separate lists that are no longer shared.
            return new PrinterDevice()
            { 
                Id = this.Id,            
                Manufacturer = this._manufacturer,
                AddressName = this._addressName,
                IpAddressResolved = this._ipAddressResolved,
                MacAddress = this._macAddress,
                Model = this._model,
                SerialNumber = this._serialNumber,
                FirmwareVersion = this._firmwareVersion,
                Tag = this._tag,
                PrinterDeviceNamed = this.PrinterDeviceNamed,
                Location = this._location,
                Contact = this._contact,
                RegisteredDate = this._registeredDate,
                LastComunication = this._lastComunication,
                LastSync = this._lastSync,
                SnmpEntry = this._snmpEntry,
                EventsList = this._eventsList,
                SuppliesReading = this._suppliesReading,                
                LastCounterRead = this._lastCounterRead,
                LastSupplyRead = this._lastSupplyRead,
                IsRemoved = this._isRemoved,
                HttpCredential = this._httpCredential,
                IsColor = this._isColor,
                IsScan = this._isScan,
                IsFax = this._isFax,
                IsCopier = this._isCopier,
                IsPrint = this._isPrint,
                IsDuplex = this._isDuplex,
                CountersList = this._countersList,
                SuppliesList = this._suppliesList,

                IsUseMibPrinterDeviceName = this._isUseMibPrinterDeviceName,
                MibPrinterDeviceName = this._mibPrinterDeviceName


            };
        }
        /// <summary>
        /// Builds a display label from three properties; with the constructor's empty values the
        /// result is " -  - ()".
        /// </summary>
        public string Identify()
        {
            // Interpolation turns a null property into an empty piece, so a null stored through a
            // setter does not throw here.
            return $"{this.Manufacturer} - {this.Model} - ({this.IpAddressResolved})";
        }

    }
}
