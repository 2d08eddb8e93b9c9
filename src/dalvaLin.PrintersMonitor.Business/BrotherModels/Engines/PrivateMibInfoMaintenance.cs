/*
 * Turns a maintenance-information byte list into a list of Supply objects. The constructor only
 * stores the bytes, and DoParser must run before SuppliesList holds anything. Parsing first cuts
 * the bytes into ID, Tag, Length and Content records. It then maps each record ID to a Supply
 * through a fixed switch and merges paired " Status" and " Life" entries for the same part into
 * one entry. Each Supply's StatusRemain comes from one of two decoders: one maps the last content
 * byte to a status value, the other reads the content as a big-endian number scaled down by 100.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines
{
    public class PrivateMibInfoMaintenance
    {
        /// <summary>
        /// Null until DoParser runs; afterwards it holds the merged list that LoadSuppliesList
        /// builds.
        /// </summary>
        private List<Supply> _suppliesList;
        /// <summary>
        /// Returns the field's own list instance, so a caller's changes to it are seen by this
        /// object until DoParser rebuilds it.
        /// </summary>
        public List<Supply> SuppliesList
        {
            get { return _suppliesList; }
        }
        /// <summary>
        /// Raw input from the constructor. The parser reads it by index and copies content bytes
        /// out with GetRange, and it never changes the list itself.
        /// </summary>
        private List<byte> _infoMaintenanceByteList;
        /// <summary>
        /// Intermediate records from LoadInfoMaintenancesList. LoadSuppliesList reads this list, so
        /// the two stages must run in that order.
        /// </summary>
        private List<InfoMaintenanceItem> _infoMaintenanceList;
        public PrivateMibInfoMaintenance(List<byte> infoMaintenanceByteList)
        {
            _infoMaintenanceByteList = infoMaintenanceByteList;
        }
        /// <summary>
        /// Runs both stages in the order they depend on. Calling it again rebuilds both lists from
        /// the same bytes and replaces the previous SuppliesList instance.
        /// </summary>
        public void DoParser()
        {
            LoadInfoMaintenancesList();
            LoadSuppliesList();
        }
        /// <summary>
        /// Each record is laid out as ID, Tag, Length, then Length content bytes. Example: {0x31,
        /// 0x01, 0x01, 0x01, 0x41, 0x01, 0x02, 0x0F, 0xA0, 0xFF} gives a record at 0 (ID 0x31,
        /// content {0x01}) and a record at 4 (ID 0x41, content {0x0F, 0xA0}), and parsing stops at
        /// 9.
        /// </summary>
        private void LoadInfoMaintenancesList()
        {
            _infoMaintenanceList = new List<InfoMaintenanceItem>();
            for (int i = 0; i < _infoMaintenanceByteList.Count; i++)
            {
                // A 255 byte where a record would start ends the parse. A 255 inside a record's
                // content does not, because the jump below skips over content. Without any 255
                // byte, parsing runs until the end of the list.
                if (_infoMaintenanceByteList[i] == 255)
                {
                    break;
                }
                InfoMaintenanceItem maintenanceItem = new InfoMaintenanceItem();
                maintenanceItem.ID = _infoMaintenanceByteList[i];
                // Tag and Length are read at offsets 1 and 2 from the record start. If the list
                // ends inside a header, or has fewer than Length bytes left for content, the
                // indexer or GetRange throws and DoParser does not finish.
                maintenanceItem.Tag = _infoMaintenanceByteList[i + 1];
                maintenanceItem.Length = _infoMaintenanceByteList[i + 2];
                // Content is a separate array holding the Length bytes that follow the three
                // header bytes; a Length of 0 gives an empty array.
                maintenanceItem.Content = _infoMaintenanceByteList.GetRange(i + 3, (int)maintenanceItem.Length).ToArray();
                _infoMaintenanceList.Add(maintenanceItem);
                // Subtracting one offsets the loop's own i++, so the next pass starts at i + 3 +
                // Length, the first byte after this record. In the example above, i becomes 3 and
                // then 4 after the first record, and 8 and then 9 after the second.
                i += (3 + maintenanceItem.Length) - 1;
            }
        }
        /// <summary>
        /// Linear search by exact description that returns the first match or null. While
        /// LoadSuppliesList runs, it searches the unmerged first-pass list, because _suppliesList
        /// is only replaced at the end of that method.
        /// </summary>
        private Supply GetSupplyWithSpecificDescription(string description)
        {
            foreach (Supply supply in _suppliesList)
            {
                if (supply.Description == description)
                {
                    return supply;
                }
            }
            return null;
        }
        /// <summary>
        /// Builds the supply list in three passes: map every record, merge Status/Life pairs, then
        /// strip the suffixes. Example: records 0x31 (content {0x01}) and 0x6F (content {0x0F,
        /// 0xA0}) first give "Toner Black Status" = 100 and "Toner Black Life" = 40. Only the Life
        /// entry survives the merge, and it ends up as "Toner Black" with StatusRemain 40.
        /// </summary>
        private void LoadSuppliesList()
        {
            _suppliesList = new List<Supply>();
            foreach (InfoMaintenanceItem item in _infoMaintenanceList)
            {
                // Records whose ID has no mapping come back as null and are left out here, so
                // unknown IDs never reach the merge.
                Supply supply = GetSupplyFromInfoMaintenanceItem(item);
                if (supply != null)
                {
                    _suppliesList.Add(supply);
                }
            }
            // The merged result goes into tempList while _suppliesList stays untouched, so the
            // lookups in this loop still see every first-pass entry.
            List<Supply> tempList = new List<Supply>();
            foreach (Supply supply in _suppliesList)
            {
                // A Status entry whose matching Life entry exists is replaced by that Life entry,
                // placed where the Status entry was. Without a match, the Status entry is kept.
                if (supply.Description.IndexOf(" Status") > -1)
                {
                    Supply altSupply = GetSupplyWithSpecificDescription(supply.Description.Replace(" Status", " Life"));
                    if (altSupply == null)
                    {
                        tempList.Add(supply);
                    }
                    else
                    {
                        tempList.Add(altSupply);
                    }
                }
                else if (supply.Description.IndexOf(" Life") > -1)
                {
                    // A Life entry is kept only when no matching Status entry exists. Otherwise it
                    // was already added in place of its Status partner, so each pair appears once
                    // whichever order the two come in.
                    if (GetSupplyWithSpecificDescription(supply.Description.Replace(" Life", " Status")) == null) tempList.Add(supply);
                }
                else
                {
                    // Descriptions with neither suffix pass through unchanged, for example "Fuser
                    // Unit" or "PF KIT 1".
                    tempList.Add(supply);
                }
            }
            // Suffixes are stripped only after merging, because the merge matches on them. Replace
            // removes the text anywhere in the description, so "Maintenance Kit 120K Status"
            // becomes "Maintenance Kit 120K".
            foreach (Supply supply in tempList)
            {
                supply.Description = supply.Description.Replace(" Status", string.Empty);
                supply.Description = supply.Description.Replace(" Life", string.Empty);
            }
            // The first-pass list is discarded here; entries dropped by the merge are no longer
            // reachable through SuppliesList.
            _suppliesList = tempList;
        }
        /// <summary>
        /// Maps one record to a new Supply by its ID. An ID without a case returns null. Every case
        /// sets colorant, description, type and MaxCapacity, then fills StatusRemain using
        /// whichever of the two decoders that case names.
        /// </summary>
        private Supply GetSupplyFromInfoMaintenanceItem(InfoMaintenanceItem item)
        {
            Supply supply = new Supply();
            // The ID is written as a decimal string, so ID 0x31 becomes "49".
            supply.ClientControlID = item.ID.ToString();
            // Level is -2 for every mapped supply; the decoded value goes only into StatusRemain.
            supply.Level = -2;
            switch (item.ID)
            {
                case 0x31:
                    supply.ColorantValue = "Black";
                    // Toner status IDs 0x31 to 0x34 pair by description with the toner life IDs
                    // 0x6F to 0x72. When both members of a pair are present, the life entry is the
                    // one kept.
                    supply.Description = "Toner Black Status";
                    supply.Type = SupplyType.ContainerOtherSupplyUnit;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x32:
                    supply.ColorantValue = "Cyan";
                    supply.Description = "Toner Cyan Status";
                    supply.Type = SupplyType.ContainerOtherSupplyUnit;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x33:
                    supply.ColorantValue = "Magenta";
                    supply.Description = "Toner Magenta Status";
                    supply.Type = SupplyType.ContainerOtherSupplyUnit;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x34:
                    supply.ColorantValue = "Yellow";
                    supply.Description = "Toner Yellow Status";
                    supply.Type = SupplyType.ContainerOtherSupplyUnit;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x41:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Drum Life";
                    supply.Type = SupplyType.Drum;
                    supply.MaxCapacity = -2;
                    // Every " Life" description in this switch is decoded with GetPercentStatus.
                    // The " Status" ones use the last-byte decoder, except the cyan, magenta and
                    // yellow drum status cases 0x79 to 0x7B.
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x51:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Oil Botlle Status";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x52:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "FC Roller Status";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x53:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "OPC Belt Status";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x54:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Fuser Unit";
                    supply.Type = SupplyType.ContainerFuser;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x55:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Waste Toner Pack Status";
                    supply.Type = SupplyType.ContainerWasteToner;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x56:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Maintenance Kit 120K Status";
                    supply.Type = SupplyType.Supplies_Other;
                    // Only the two maintenance kit cases set a positive MaxCapacity; every other
                    // case uses -2.
                    supply.MaxCapacity = 120000;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x57:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Maintenance Kit 240K Status";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = 240000;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x58:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Transfer Drum Status";
                    supply.Type = SupplyType.Transfer;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x59:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Stacker Full Status";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x63:
                    supply.ColorantValue = "NoApply";
                    // Pairs by description with "Drum Life" (0x41), so when both are present only
                    // the 0x41 value survives, under the description "Drum".
                    supply.Description = "Drum Status";
                    supply.Type = SupplyType.Drum;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x68:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Belt Status";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x67:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Laser Unit";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x69:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Belt Life";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x6A:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Fuser Life";
                    supply.Type = SupplyType.ContainerFuser;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x6B:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Laser Life";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x6C:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "PF KIT MP";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x6D:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "PF KIT 1";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x6E:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "PF KIT 2";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x6F:
                    supply.ColorantValue = "Black";
                    supply.Description = "Toner Black Life";
                    supply.Type = SupplyType.ContainerOtherSupplyUnit;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x70:
                    supply.ColorantValue = "Cyan";
                    supply.Description = "Toner Cyan Life";
                    supply.Type = SupplyType.ContainerOtherSupplyUnit;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x71:
                    supply.ColorantValue = "Magenta";
                    supply.Description = "Toner Magenta Life";
                    supply.Type = SupplyType.ContainerOtherSupplyUnit;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x72:
                    supply.ColorantValue = "Yellow";
                    supply.Description = "Toner Yellow Life";
                    supply.Type = SupplyType.ContainerOtherSupplyUnit;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x76:
                    supply.ColorantValue = "Cyan";
                    supply.Description = "Drum Cyan Unit";
                    supply.Type = SupplyType.Drum;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x77:
                    supply.ColorantValue = "Magenta";
                    supply.Description = "Drum Magenta Unit";
                    supply.Type = SupplyType.Drum;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x78:
                    supply.ColorantValue = "Yellow";
                    supply.Description = "Drum Yellow Unit";
                    supply.Type = SupplyType.Drum;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x79:
                    supply.ColorantValue = "Cyan";
                    supply.Description = "Drum Cyan Status";
                    supply.Type = SupplyType.Drum;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x7A:
                    supply.ColorantValue = "Magenta";
                    supply.Description = "Drum Magenta Status";
                    supply.Type = SupplyType.Drum;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;

                case 0x7B:
                    supply.ColorantValue = "Yellow";
                    supply.Description = "Drum Yellow Status";
                    supply.Type = SupplyType.Drum;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x7F:
                    supply.ColorantValue = "Black";
                    supply.Description = "Drum Black Status";
                    supply.Type = SupplyType.Drum;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetStatusRemainFromItemContent(item.Content);
                    return supply;
                case 0x80:
                    supply.ColorantValue = "Black";
                    supply.Description = "Drum Black Life";
                    supply.Type = SupplyType.Drum;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x81:
                    supply.ColorantValue = "Black";
                    supply.Description = "Toner/Ink Black Life";
                    supply.Type = SupplyType.SupplyInkCartridge;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x82:
                    supply.ColorantValue = "Cyan";
                    supply.Description = "Toner/Ink Cyan Life";
                    supply.Type = SupplyType.SupplyInkCartridge;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x83:
                    supply.ColorantValue = "Magenta";
                    supply.Description = "Toner/Ink Magenta Life";
                    supply.Type = SupplyType.SupplyInkCartridge;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x84:
                    supply.ColorantValue = "Yellow";
                    supply.Description = "Toner/Ink Yellow Life";
                    supply.Type = SupplyType.SupplyInkCartridge;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0x85:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Waste Tank Life";
                    supply.Type = SupplyType.WasteTank;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0xA1:
                    supply.ColorantValue = "Black";
                    supply.Description = "Ink Black Life";
                    supply.Type = SupplyType.SupplyInkCartridge;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0xA2:
                    supply.ColorantValue = "Cyan";
                    supply.Description = "Ink Cyan Life";
                    supply.Type = SupplyType.SupplyInkCartridge;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0xA3:
                    supply.ColorantValue = "Magenta";
                    supply.Description = "Ink Magenta Life";
                    supply.Type = SupplyType.SupplyInkCartridge;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0xA4:
                    supply.ColorantValue = "Yellow";
                    supply.Description = "Ink Yellow Life";
                    supply.Type = SupplyType.SupplyInkCartridge;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0xC5:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Pick up Roller";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0xC9:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Reverse Roller";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
                case 0xCC:
                    supply.ColorantValue = "NoApply";
                    supply.Description = "Scheduled Maintenance";
                    supply.Type = SupplyType.Supplies_Other;
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = GetPercentStatus(item.Content);
                    return supply;
            }
            // Reached only for IDs with no case. LoadSuppliesList treats null as "skip this
            // record".
            return null;
        }
        /// <summary>
        /// Maps the last content byte alone: 0, 3, 5 or 6 give 0, 1 gives 100, 2 gives -3, and any
        /// other byte gives -2. Earlier bytes are ignored, so {0x10, 0x01} yields 100. Empty
        /// content also yields -2.
        /// </summary>
        private int GetStatusRemainFromItemContent(byte[] content)
        {
            if (content.Length == 0)
            {
                return -2;
            }
            switch (content[content.Length - 1])
            {
                case 0:
                case 3:
                case 5:
                case 6:
                    return 0;
                case 1:
                    return 100;
                case 2:
                    return -3;
                default:
                    return -2;
            }
        }
        /// <summary>
        /// Reads 1 to 4 content bytes as an unsigned big-endian number and divides it by 100.
        /// Example: {0x0F, 0xA0} is 15*256 + 160 = 4000, which gives 40.
        /// </summary>
        private int GetPercentStatus(byte[] content)
        {
            double leftPage = 0.0;

            // Content of length 0 or longer than 4 matches no branch, so leftPage stays 0 and the
            // method returns 0.
            if (content.Length == 4)
            {
                leftPage = (Convert.ToDouble(content[0])) * Math.Pow(256, 3);
                leftPage += (Convert.ToDouble(content[1])) * Math.Pow(256, 2);
                leftPage += (Convert.ToDouble(content[2])) * Math.Pow(256, 1);
                leftPage += (Convert.ToDouble(content[3])) * Math.Pow(256, 0);
            }
            else if (content.Length == 3)
            {
                leftPage = (Convert.ToDouble(content[0])) * Math.Pow(256, 2);
                leftPage += (Convert.ToDouble(content[1])) * Math.Pow(256, 1);
                leftPage += (Convert.ToDouble(content[2])) * Math.Pow(256, 0);
            }
            else if (content.Length == 2)
            {
                leftPage = (Convert.ToDouble(content[0])) * Math.Pow(256, 1);
                leftPage += (Convert.ToDouble(content[1])) * Math.Pow(256, 0);
            }
            else if (content.Length == 1)
            {
                leftPage = (Convert.ToDouble(content[0])) * Math.Pow(256, 0);
            }
            // Convert.ToInt32 rounds halves to the even integer: 4050 gives 40.5 and then 40,
            // while 4150 gives 41.5 and then 42. The rounded value is stored back into the double,
            // so the range test works on it.
            leftPage = Convert.ToInt32(leftPage / 100.0);
            // Bytes are unsigned, so the sum is never negative. Only sums that round above 100,
            // such as 10051 giving 101, fall through to -999.
            if ((leftPage > -1) && (leftPage < 101))
            {
                int returnValue = Convert.ToInt32(leftPage);
                // A single byte is at most 255, which scales to at most 3 after rounding. Every
                // one-byte content therefore takes this branch and is decoded by the last-byte
                // mapping instead.
                if ((returnValue <= 6) && (content.Length == 1))
                {
                    return GetStatusRemainFromItemContent(content);
                }
                // A scaled value of exactly 1, for example raw 100 from {0x00, 0x64}, is reported
                // as 100 rather than 1. Raw 50 rounds to 0 and raw 150 rounds to 2, so neither
                // takes this branch.
                if (leftPage == 1)
                {
                    return 100;
                }
                return returnValue;
            }
            // Returned only for scaled values above 100.
            return -999;
        }
    }
}
