/*
 * Parses a separator-delimited hex string into records of ID, Tag, Length and an integer value.
 * Split trims end markers, drops a header whose size depends on the first part, cuts the rest into
 * rows of groups parts each and decodes one record per row. The properties hold the decoded fields
 * of one row.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers
{
    public class BrotherHexReplaceCount
    {
        public BrotherHexReplaceCountID Id { get; set; }
        public byte Tag { get; set; }
        public byte Length { get; set; }
        public int Value { get; set; }

        /// <summary>
        /// Returns an empty list when nothing is left after the header is dropped, and null when
        /// filling or decoding any row throws. An empty or whitespace-only hexCode makes the
        /// hexCode[0] check throw before any try block is reached.
        /// </summary>
        public static List<BrotherHexReplaceCount> Split(string hexCode, char splitter, int groups)
        {
            List<BrotherHexReplaceCount> brotherHexReplaceCountList = new List<BrotherHexReplaceCount>();
            hexCode = hexCode.TrimEnd().TrimStart();
            if (hexCode[0] == '-' || hexCode[0] == Convert.ToChar(@"\")) hexCode = hexCode.Remove(0, 1);
            if (hexCode[hexCode.Length - 1] == '-') hexCode = hexCode.Remove(hexCode.Length - 1, 1);
            // A leading "5" followed by "c" or "C" removes three characters: the pair and the
            // character after it.
            if (hexCode[0].ToString() == "5")
            {
                if (hexCode[1].ToString().ToLower() == "c")
                {
                    hexCode = hexCode.Remove(0, 3);
                }
            }
            var parts = hexCode.Split(splitter);
            // The first part sets how many leading parts are dropped: 4 after "08", 3 after "00"
            // and 2 after "04". Any other first part keeps all parts.
            if (parts[0] == "08")
            {
                string[] strArray = new string[parts.Length - 4];
                Array.Copy(parts, 4, strArray, 0, parts.Length - 4);
                parts = null;
                parts = strArray;
            }
            else if (parts[0] == "00")
            {
                string[] strArray = new string[parts.Length - 3];
                Array.Copy(parts, 3, strArray, 0, parts.Length - 3);
                parts = null;
                parts = strArray;
            }
            else if (parts[0] == "04")
            {
                string[] strArray = new string[parts.Length - 2];
                Array.Copy(parts, 2, strArray, 0, parts.Length - 2);
                parts = null;
                parts = strArray;
            }
            if (parts.Length == 0) return brotherHexReplaceCountList;
            // Integer division gives the number of whole rows, and leftover parts that cannot fill
            // a row are ignored. Example: 15 parts with groups 7 give 2 rows, and the last part is
            // dropped.
            string[,] segments = new string[Math.Abs(parts.Length / groups), groups];
            int partIndex = 0;
            if (segments.Length > 0)
            {
                try
                {
                    // Parts are copied row by row into the whole rows only, so every part of a
                    // complete row is copied into a cell.
                    for (int index1 = 0; index1 < segments.GetLength(0); ++index1)
                    {
                        for (int index2 = 0; index2 < groups; ++index2)
                        {
                            if (partIndex < parts.Length)
                            {
                                segments[index1, index2] = parts[partIndex];
                                ++partIndex;
                            }
                            else
                                break;
                        }
                    }
                }
                catch
                {
                    return null;
                }
                try
                {
                    for (int index = 0; index < segments.GetLength(0); ++index)
                    {
                        BrotherHexReplaceCount brotherHexReplaceCount = new BrotherHexReplaceCount();
                        // Each row begins with ID, Tag and Length as hex bytes. The ID byte is
                        // cast straight to the enum type.
                        brotherHexReplaceCount.Id = (BrotherHexReplaceCountID)byte.Parse(segments[index, 0], System.Globalization.NumberStyles.AllowHexSpecifier);
                        brotherHexReplaceCount.Tag = byte.Parse(segments[index, 1], System.Globalization.NumberStyles.AllowHexSpecifier);
                        brotherHexReplaceCount.Length = byte.Parse(segments[index, 2], System.Globalization.NumberStyles.AllowHexSpecifier);
                        string s = string.Empty;
                        // Length parts after the three header cells are joined and parsed as one
                        // hex number. Example with groups 7: row 52 01 04 00 00 12 34 gives Length
                        // 4 and value 0x00001234 = 4660.
                        for (int index1 = 0; index1 < brotherHexReplaceCount.Length; ++index1)
                            s += segments[index, 3 + index1];
                        // Length 0 leaves an empty string and more than 8 hex digits overflows
                        // int; both throw, as does a Length reaching past the row, and the method
                        // then returns null.
                        brotherHexReplaceCount.Value = int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier);
                        brotherHexReplaceCountList.Add(brotherHexReplaceCount);
                    }
                }
                catch
                {
                    return null;
                }
            }
            return brotherHexReplaceCountList;
        }
    }
}
