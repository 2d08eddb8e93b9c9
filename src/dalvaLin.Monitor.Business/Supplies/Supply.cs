/*
 * Represents one consumable read from a printing device and derives its remaining percentage.
 * MaxCapacity and Level start at -999 and ColorantValue at "NoApply" until a reading fills them.
 * The parameterless CalcStatusSupply reuses a stored StatusRemain unless it is 0 or -998.
 * Otherwise it recomputes the value from MaxCapacity and Level through the overload, which also
 * writes StatusRemain as a side effect.
 */
using System;

namespace dalvaLin.Monitor.Business.Supplies
{
    /// <summary>
    /// Representa um esuprimento do dispositivos de impressão
    /// </summary>
    public class Supply
    {
        private string _description;
        private string _partNumber;
        private int _capacity;
        private string _colorValue;
        private int _statusRemain;
        private string _clientControlID;
        private string _serialNumber;
        private SupplyType _type;
        private int _maxCapacity;
        private int _level;

        private string _colorantValue;
        private int _colorantIndex;
        private int _unit;
        private DateTime _dateTimeRead;

        /// <summary>
        /// Set once in the constructor to the local creation time; there is no setter.
        /// </summary>
        public DateTime DateTimeRead { get { return _dateTimeRead; } }      

        public string Description { get { return _description; } set { _description = value; } }
        public string PartNumber { get { return _partNumber; } set { _partNumber = value; } }
        public int StatusRemain { get { return _statusRemain; } set { _statusRemain = value; } }
        public string ClientControlID { get { return _clientControlID; } set { _clientControlID = value; } }
        public string SerialNumber { get { return _serialNumber; } set { _serialNumber = value; } }
        public SupplyType Type { get { return _type; } set { _type = value; } }
        public int MaxCapacity { get { return _maxCapacity; } set { _maxCapacity = value; } }
        public int Level { get { return _level; } set { _level = value; } }
        public string ColorantValue { get { return _colorantValue; } set { _colorantValue = value; } }
        public int ColorantIndex { get { return _colorantIndex; } set { _colorantIndex = value; } }
        public int Unit { get { return _unit; } set { _unit = value;} }

        public Supply()
        {
            _description = string.Empty;
            _partNumber = string.Empty;
            _capacity = 0;
            _statusRemain = 0;
            _clientControlID = string.Empty;
            _serialNumber = string.Empty;
            _maxCapacity = -999;
            _level = -999;
            _colorantValue = "NoApply";
            _colorantIndex = 0;
            _unit = 0;
            _type = SupplyType.Unknown;


            _colorValue = string.Empty;
            _dateTimeRead = DateTime.Now;
        }
        public Supply(SupplyType supplyType)
            : this()
        {
            _type = supplyType;

        }

        public int CalcStatusSupply()
        {
            // 0 and -998 are treated as not yet computed. The result is stored, including -998
            // from an out-of-range percentage, so a later call recomputes it again.
            if (this._statusRemain == 0 || this._statusRemain == -998)
            {
                this._statusRemain = this.CalcStatusSupply(this._maxCapacity, this._level, true);
            }

            return this._statusRemain;
        }

        /// <summary>
        /// Calcula o level do suprimento.
        /// </summary>
        public int CalcStatusSupply(int maxCapacity, int level, bool isPercentFull = true)
        {

            // A missing or non-positive reading is returned as it is: level -999 returns -999, and
            // level 0 returns 0. A level above 100 with a non-positive capacity gives -3 instead.
            if (level <= 0 || maxCapacity <= 0)
            {
                if (level > 100) { _statusRemain = -3; }
                else { _statusRemain = level; }

                return _statusRemain;
            }
            if (maxCapacity < 0)
            {
                _statusRemain = maxCapacity;
                return maxCapacity;
            }

            // Integer division truncates: level 37 with capacity 150 gives 3700 / 150 = 24, or 76
            // when isPercentFull is false.
            _statusRemain = Convert.ToInt32((level * 100) / maxCapacity);
            if (isPercentFull == false)
            {
                _statusRemain = 100 - _statusRemain;
            }

            // Results above 100 or below -4 return -998 but leave the raw value in the field. For
            // example, level 300 of 200 returns -998 while StatusRemain holds 150. Values from -1
            // to -4 pass through unchanged.
            if (_statusRemain > 100 || _statusRemain < -4)
            { return -998; }

            return _statusRemain;

        }
    }
}
