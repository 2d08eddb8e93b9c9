/*
 * Groups the supply entries captured from one printer at one time, together with total and color
 * counters, and compares this reading with a newer one. The instance acts as the previous reading
 * and the argument as the new one. AreThereDifs first compares entry counts, then picks a matching
 * strategy from the first new entry: by ClientControlID when that id is non-empty, otherwise by
 * color and type id. Each strategy looks up the old entry for every new entry and reports a
 * difference as soon as one entry is new or changed. Counters and dates are not compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.Monitor.Business
{
    public class SupplyReading
    {
        private int _id;
        private int _printerDeviceID;
        private int _counterTotal;
        private int _counterColor;
        private DateTime _dateTimeRead;
        private List<SupplyHistoric> _suppliesHistorics;

        public int Id { get { return _id; } set { _id = value; } }
        public int PrinterDeviceID { get { return _printerDeviceID; } set { _printerDeviceID = value; } }
        public int CounterTotal { get { return _counterTotal; } set { _counterTotal = value; } }
        public int CounterColor { get { return _counterColor; } set { _counterColor = value; } }
        public DateTime DateTimeRead { get { return _dateTimeRead; } set { _dateTimeRead = value; } }
        public List<SupplyHistoric> SuppliesHistorics { get { return _suppliesHistorics; } set { _suppliesHistorics = value; } }

        public SupplyReading()
        {
            _id = 0;
            _printerDeviceID = 0;
            _counterTotal = 0;
            _counterColor = 0;
            // Defaults to the local creation time, and the list starts empty rather than null.
            _dateTimeRead = DateTime.Now;
            _suppliesHistorics = new List<SupplyHistoric>();
        }
        
        /// <summary>
        /// This verifies if there is any difference between current and previous readings.
        /// </summary>
        /// <param name="newReading"></param>
        /// <returns></returns>
        public bool AreThereDifs(SupplyReading newReading)
        {
            //If the current reading has a different size of supply than the previous then there are differences between readings.

            if (_suppliesHistorics.Count != newReading.SuppliesHistorics.Count)
                return true;

            // The first entry decides the strategy for the whole list; a null id there is not
            // equal to "" and so takes this path.
            if (newReading.SuppliesHistorics.Count > 0 && newReading.SuppliesHistorics[0].ClientControlID != "")
            {

                foreach(var supplyHistoric in newReading.SuppliesHistorics)
                {
                    if (VerifyByClientControlID(supplyHistoric))
                    { return true; }
                }

                return false;
            }



            if (newReading.SuppliesHistorics.Count > 0 && newReading.SuppliesHistorics[0].ClientControlID == "")
            {
                foreach (var supplyHistoric in newReading.SuppliesHistorics)
                {
                    if (VerifyByTypeAndColor(supplyHistoric))
                    { return true; }
                }

                return false;
            }



            // Reached only when both lists are empty, which counts as no difference.
            return false;
        }

        /// <summary>
        /// Old entries with the same ColorValue and SupplyTypeID are candidates. For the colors
        /// "other" and "NoApply", a candidate with a different Description is skipped, so two such
        /// supplies, say "Drum" and "Waste", are told apart by name. The first candidate not
        /// skipped decides: false if capacity, client id, description, part number, serial number
        /// and status all match, true otherwise. No candidate means the supply is new, so the
        /// result is true.
        /// </summary>
        private bool VerifyByTypeAndColor(SupplyHistoric newSupplyHistoric)
        {
            foreach (var oldSupplyHistoric in _suppliesHistorics)
            {

                bool byTypeAndColor = (newSupplyHistoric.ColorValue == oldSupplyHistoric.ColorValue) &&
                                      (newSupplyHistoric.SupplyTypeID == oldSupplyHistoric.SupplyTypeID);

                if (byTypeAndColor)
                {
                    bool byDescription = (newSupplyHistoric.ColorValue == "other" || newSupplyHistoric.ColorValue == "NoApply") &&
                                        (newSupplyHistoric.Description != oldSupplyHistoric.Description);


                    if (byDescription == false)
                    {

                        bool sameReadings;
                        sameReadings = oldSupplyHistoric.Capacity == newSupplyHistoric.Capacity &&
                                        oldSupplyHistoric.ClientControlID == newSupplyHistoric.ClientControlID &&
                                        oldSupplyHistoric.Description == newSupplyHistoric.Description &&
                                        oldSupplyHistoric.PartNumber == newSupplyHistoric.PartNumber &&
                                        oldSupplyHistoric.SerialNumber == newSupplyHistoric.SerialNumber &&
                                        oldSupplyHistoric.StatusRemain == newSupplyHistoric.StatusRemain;

                        if (sameReadings == true)
                        {
                            return false;
                        }


                        return true;
                    }



                    
                }

            }


            return true;

        }
        /// <summary>
        /// Only the first old entry with the same ClientControlID is checked. It yields false when
        /// every listed field matches and true when any field differs, such as StatusRemain 40
        /// versus 35. If no old entry shares the id, the supply is new and the result is true.
        /// </summary>
        private bool VerifyByClientControlID(SupplyHistoric newSupplyHistoric)
        {
            foreach (var oldSupplyHistoric in _suppliesHistorics)
            {

                if (newSupplyHistoric.ClientControlID == oldSupplyHistoric.ClientControlID)
                {

                    bool sameReadings;
                    sameReadings = oldSupplyHistoric.Capacity == newSupplyHistoric.Capacity &&
                                   oldSupplyHistoric.ColorValue == newSupplyHistoric.ColorValue &&
                                   oldSupplyHistoric.SupplyTypeID == newSupplyHistoric.SupplyTypeID &&
                                   oldSupplyHistoric.Description == newSupplyHistoric.Description &&
                                   oldSupplyHistoric.PartNumber == newSupplyHistoric.PartNumber &&
                                   oldSupplyHistoric.SerialNumber == newSupplyHistoric.SerialNumber &&
                                   oldSupplyHistoric.StatusRemain == newSupplyHistoric.StatusRemain;

                    if (sameReadings == true)
                    {
                        return false;
                    }


                    return true;
                }

            }


            return true;

        }
    }
}
