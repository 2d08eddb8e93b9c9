using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers
{
    /// <summary>
    /// Parser criado com base no documento Brother Hex Code Checker.pdf (v2)
    /// criado em 29 de abril de 2018
    /// </summary>
    public class BrotherHexInfo
    {
        /// <summary>
        /// O dataId do atributo a partir da soma de Tag (Class(2 bits)+PC(1 bit)) + 
        /// Category code(5 bits)
        /// </summary>
        public BrotherHexId Id { get; set; }
        /// <summary>
        /// Define a Classe do objeto Tag: 2 bits Classe: e Indica se é o primeiro item da Lista
        /// de Serviço(PC=0) ou equivalente. (PC=1)
        /// </summary>
        public byte Tag { get; set; }
        /// <summary>
        /// Tamanho dos dados
        /// </summary>
        public byte Length { get; set; }
        /// <summary>
        /// /os dados propriamente dito
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Deixa o hexcode do Info Maintenance no padrao esperado.
        /// Separa os grupos de hexcode para popular BrotherHexInfo
        /// </summary>
        /// <param name="hexCode">a string do hex code</param>
        /// <param name="splitter">qual caractere separa no grupo do hexcode</param>
        /// <param name="groups">Quantidade de itens dentro do grupo</param>
        /// <returns></returns>
        public static List<BrotherHexInfo> Split(string hexCode, char splitter, int groups)
        {
            // Splits a hex dump into fixed-size records of Id, Tag, Length and value bytes. It
            // returns an empty list for blank input and null when a record cannot be parsed.
            var listBrotherInfo = new List<BrotherHexInfo>();
            hexCode = hexCode.TrimEnd().TrimStart();
            if (hexCode.Length == 0)
            {
                return listBrotherInfo;
            }
            // A leading dash or backslash is dropped, and a trailing dash too, so the split gives
            // no empty first or last field.
            if (hexCode[0] == '-' || hexCode[0] == '\\')
            {
                hexCode = hexCode.Remove(0, 1);
            }
            if (hexCode[hexCode.Length - 1] == '-')
            {
                hexCode = hexCode.Remove(hexCode.Length - 1, 1);
            }
            // A leading "5C" plus its separator, three characters in all, is removed before
            // splitting.
            if (hexCode[0].ToString() == "5")
            {
                if (hexCode[1].ToString().ToLower() == "c")
                {
                    hexCode = hexCode.Remove(0, 3);
                }
            }
            
            var values = hexCode.Split(splitter); // Separa por grupos
            if (values.Length == 0)
            {
                return listBrotherInfo;
            }


            // Integer division drops a partial trailing record: 23 fields with 7 per group give 3
            // rows.
            string[,] groupsValues = new string[Math.Abs(values.Length / groups), groups]; // separa os grupos de GROUPS da classe
            var indexCurrent = 0;
            if (groupsValues.Length > 0)
            {
                try
                {
                    // The outer loop runs over rows; the inner break on indexCurrent stops
                    // filling once every field of values has been copied.
                    for (int y = 0; y < groupsValues.GetLength(0); y++)
                    {
                        for (int x = 0; x < groups; x++)
                        {
                            if (indexCurrent >= values.Length) { break; }
                            groupsValues[y, x] = values[indexCurrent];
                            indexCurrent++;
                        }
                    }
                }
                catch
                {
                    return null;
                }
                try
                {
                    //Separa cada grupo
                    for (int y = 0; y < groupsValues.GetLength(0); y++)
                    {
                        var item = new BrotherHexInfo();
                        item.Id = (BrotherHexId)byte.Parse(groupsValues[y, 0], System.Globalization.NumberStyles.AllowHexSpecifier);
                        item.Tag = byte.Parse(groupsValues[y, 1], System.Globalization.NumberStyles.AllowHexSpecifier);
                        item.Length = byte.Parse(groupsValues[y, 2], System.Globalization.NumberStyles.AllowHexSpecifier);

                        var finalValue = string.Empty;
                        // Value concatenates Length hex bytes, for example 00, 01, F4 gives
                        // "0001F4", which is 500. A Length above 4 goes past the row width and
                        // lands in the catch, so the call returns null.
                        for (int x = 0; x < item.Length; x++)
                        {
                            finalValue += groupsValues[y, (3 + x)];
                        }
                        item.Value = int.Parse(finalValue, System.Globalization.NumberStyles.AllowHexSpecifier);
                        GetCorrectBrotherStatus(ref item);
                        listBrotherInfo.Add(item);
                    }
                }
                catch
                {
                    return null;
                }
            }
            return listBrotherInfo;
        }


        /// <summary>
        /// For ids in the first list, status codes map to fixed values: 1 to -3, 2 to -100, 3, 5 or
        /// 6 to 0, and 4 to -2. Ids in the second list are divided by 100 with integer truncation,
        /// so 8750 becomes 87.
        /// </summary>
        private static void GetCorrectBrotherStatus(ref BrotherHexInfo info)
        {
            int[] remainingPercents = { 49, 50, 51, 52, 53, 54, 55, 81, 82, 83, 85, 86, 87, 88, 89, 99, 102, 104, 118, 119, 120, 127 }; //metade
            int[] otherPercents = { 65, 105, 106, 107, 108, 109, 110, 111, 112, 113, 114, 121, 122, 123, 124, 125, 128, 129, 130, 131, 132, 133, 161, 162, 163, 164 }; //porcentagem
            if (Array.IndexOf(remainingPercents, (int)info.Id) > -1)
            {
                if (info.Value == 1) { info.Value = -3; }
                else if (info.Value == 2) { info.Value = -100; }
                else if (info.Value == 3 ||info.Value ==  5 || info.Value == 6) { info.Value = 0; }
                else if (info.Value == 4) { info.Value = -2; }
            }
            else if (Array.IndexOf(otherPercents, (int)info.Id) > -1)
            {
                info.Value = info.Value / 100;
            }
            
        }
    }

    #region next care

        /// <summary>
    /// Parser criado com base no documento Brother Hex Code Checker.pdf (v2)
    /// criado em 29 de abril de 2018
    /// </summary>
    public class BrotherHexNextCare
    {
        /// <summary>
        /// O dataId do atributo a partir da soma de Tag (Class(2 bits)+PC(1 bit)) + 
        /// Category code(5 bits)
        /// </summary>
        public BrotherHexNextCareID Id { get; set; }
        /// <summary>
        /// Define a Classe do objeto Tag: 2 bits Classe: e Indica se é o primeiro item da Lista
        /// de Serviço(PC=0) ou equivalente. (PC=1)
        /// </summary>
        public byte Tag { get; set; }
        /// <summary>
        /// Tamanho dos dados
        /// </summary>
        public byte Length { get; set; }
        /// <summary>
        /// /os dados propriamente dito
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Deixa o hexcode do Info Maintenance no padrao esperado.
        /// Separa os grupos de hexcode para popular BrotherHexNextCare
        /// </summary>
        /// <param name="hexCode">a string do hex code</param>
        /// <param name="splitter">qual caractere separa no grupo do hexcode</param>
        /// <param name="groups">Quantidade de itens dentro do grupo</param>
        /// <returns></returns>
        public static List<BrotherHexNextCare> Split(string hexCode, char splitter, int groups)
        {
            var listBrotherInfo = new List<BrotherHexNextCare>();
            hexCode = hexCode.TrimEnd().TrimStart();
            if (hexCode.Length == 0)
            {
                return listBrotherInfo;
            }
            if (hexCode[0] == '-' || hexCode[0] == '\\')
            {
                hexCode = hexCode.Remove(0, 1);
            }
            if (hexCode[hexCode.Length - 1] == '-')
            {
                hexCode = hexCode.Remove(hexCode.Length - 1, 1);
            }
            if (hexCode[0].ToString() == "5")
            {
                if (hexCode[1].ToString().ToLower() == "c")
                {
                    hexCode = hexCode.Remove(0, 3);
                }
            }

            
            // A leading 08, 00 or 04 field causes 4, 3 or 2 header fields to be skipped before
            // grouping. Fewer fields than that throw here, outside the try blocks.
            var values = hexCode.Split(splitter); // Separa por grupos
            if (values[0] == "08") {
                var dynamicSize = new string[values.Length-4];
                Array.Copy(values, 4, dynamicSize, 0, values.Length-4);                
                values = null;
                values = dynamicSize;
            }
            else if(values[0]== "00") {
                var dynamicSize = new string[values.Length-3];
                Array.Copy(values, 3, dynamicSize, 0, values.Length-3);
                values = null;
                values = dynamicSize;
            }else if(values[0]=="04") {
                var dynamicSize = new string[values.Length-2];
                Array.Copy(values, 2, dynamicSize, 0, values.Length-2);                
                values = null;
                values = dynamicSize;
            }
            if (values.Length == 0)
            {
                return listBrotherInfo;
            }
                        
            string[,] groupsValues = new string[Math.Abs(values.Length / groups), groups]; // separa os grupos de GROUPS da classe
            var indexCurrent = 0;
            if (groupsValues.Length > 0)
            {
                try
                {
                    for (int y = 0; y < groupsValues.GetLength(0); y++)
                    {
                        for (int x = 0; x < groups; x++)
                        {
                            if (indexCurrent >= values.Length) { break; }
                            groupsValues[y, x] = values[indexCurrent];
                            indexCurrent++;
                        }
                    }
                }
                catch
                {
                    return null;
                }
                try
                {
                    //Separa cada grupo
                    for (int y = 0; y < groupsValues.GetLength(0); y++)
                    {
                        var item = new BrotherHexNextCare();
                        item.Id = (BrotherHexNextCareID)byte.Parse(groupsValues[y, 0], System.Globalization.NumberStyles.AllowHexSpecifier);
                        item.Tag = byte.Parse(groupsValues[y, 1], System.Globalization.NumberStyles.AllowHexSpecifier);
                        item.Length = byte.Parse(groupsValues[y, 2], System.Globalization.NumberStyles.AllowHexSpecifier);

                        var finalValue = string.Empty;
                        for (int x = 0; x < item.Length; x++)
                        {
                            finalValue += groupsValues[y, (3 + x)];
                        }
                        // Unlike BrotherHexInfo, values are stored raw, with no status or percent
                        // mapping.
                        item.Value = int.Parse(finalValue, System.Globalization.NumberStyles.AllowHexSpecifier);
                        listBrotherInfo.Add(item);
                    }
                }
                catch
                {
                    return null;
                }
            }
            return listBrotherInfo;
        }
    }

        #endregion

}
