/*
 * Builds Katun device statistics: a factory picks a model-specific subclass, firmware and serial
 * number come from fixed vendor OIDs, and supplies are found by walking the SNMP supply
 * description column row by row. For each row found, its index ties together the type, level,
 * capacity and unit columns and a colorant entry. The colorant text is reduced to a standard color
 * name before the supply is added to the device.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;

public class KatunStatistics : Statistic
{
    /// <summary>
    /// The model is lowercased but not trimmed here, so a name with surrounding spaces falls to
    /// KatunDefaultModel.
    /// </summary>
    internal static KatunStatistics GetKatunInstance(PrinterDevice printerDevice)
    {
        LoadModelName(ref printerDevice);

        KatunStatistics? lexkatunStatistics = null;

        switch (printerDevice.Model.ToLower())
        {
            case "arivia c2130":
                lexkatunStatistics = new KatunAriviaC2130(printerDevice);
                break;
            case "arivia c4165":
                lexkatunStatistics = new KatunAriviaC4165(printerDevice);
                break;
            case "arivia m3135":
                lexkatunStatistics = new KatunAriviaM3135(printerDevice);
                break;
            case "arivia m4155":
                lexkatunStatistics = new KatunAriviaM4155(printerDevice);
                break;
            case "arivia c3145":
                lexkatunStatistics = new KatunAriviaC3145(printerDevice);
                break;
            default:
                lexkatunStatistics = new KatunDefaultModel(printerDevice);
                break;
        }

        return lexkatunStatistics;
    }


    public override string GetFirmwareVersion()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.81.1.1.2.1", printerDevice).ToString();
    }

    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.121.960.1.3.0", printerDevice).ToString();
    }

    public override void LoadSuppliesList()
    {
        // The list is replaced at the start, so each call rebuilds the supplies from scratch.
        printerDevice.SuppliesList = new List<Supply>();

        string lexOidSupplyDescriptions = ".1.3.6.1.2.1.43.11.1.1.6.1";
        // The loop has no fixed count; it ends only when the walk steps out of the description
        // column.
        while (true)
        {
            var lexNewSupply = new Supply();
            // GetNextResponse advances the OID passed by ref to the next one returned, which is
            // how the walk moves forward.
            lexNewSupply.Description = SnmpHelper.GetNextResponse(ref lexOidSupplyDescriptions, printerDevice).ToString();
            // The check runs after the read, so the value fetched past the end of the column is
            // dropped without being added.
            if (!lexOidSupplyDescriptions.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
            {
                break;
            }

            // The last OID component is the row index: a walk that returns
            // .1.3.6.1.2.1.43.11.1.1.6.1.3 gives 3, and every following read uses that same index.
            int lexOidSequence = Convert.ToInt32(lexOidSupplyDescriptions.Substring(lexOidSupplyDescriptions.LastIndexOf(".") + 1));
            lexNewSupply.ClientControlID = lexOidSequence.ToString();
            lexNewSupply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + lexOidSequence.ToString(), printerDevice);
            lexNewSupply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.12.1.1.4.1." + lexOidSequence.ToString(), printerDevice).ToString());

            lexNewSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + lexOidSequence.ToString(), printerDevice);
            lexNewSupply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + lexOidSequence.ToString(), printerDevice);
            lexNewSupply.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + lexOidSequence.ToString(), printerDevice);

            // Unit 19 skips CalcStatusSupply and copies Level straight into StatusRemain.
            if (lexNewSupply.Unit != 19)
            {
                lexNewSupply.CalcStatusSupply();
            }
            else
            {
                lexNewSupply.StatusRemain = lexNewSupply.Level;
            }

            // For unit 19 the capacity read from the device is then overwritten with -2.
            if (lexNewSupply.Unit == 19)
            {
                lexNewSupply.MaxCapacity = -2;
            }

            // The double negative is true when the lowercased model contains "series printer"; for
            // those models StatusRemain is replaced by Level even after CalcStatusSupply ran.
            if( !(printerDevice.Model.ToLower().IndexOf("series printer") <= -1) )
            {
                lexNewSupply.StatusRemain = lexNewSupply.Level; 
            }


            // Using the common method to add the supply to the printer.
            AddSupply(printerDevice, lexNewSupply);
        }
    }


    /// <summary>
    /// Gets the colorant for the supply.
    /// </summary>
    /// <param name="lexColorValue">color value as passed by the MIB</param>
    /// <returns>Returns the standard colorant values: Black, Cyan, Magenta, Yellow, White, Red, Green, Blue, NoApply(if none of the previous ones)</returns>
    private string GetColorantValue(string lexColorValue)
    {
        // Tests run in a fixed order and the first substring match wins, so text containing both
        // "yellow" and "red" returns Yellow. Words in other languages are also accepted for black,
        // cyan and yellow.
        if (
            lexColorValue.IndexOf("black", StringComparison.CurrentCultureIgnoreCase) > -1
            || lexColorValue.Contains("negro", StringComparison.CurrentCultureIgnoreCase)
            || lexColorValue.Contains("preto", StringComparison.CurrentCultureIgnoreCase)
            )
            return "Black";

        if (lexColorValue.IndexOf("cyan", StringComparison.CurrentCultureIgnoreCase) > -1
            || lexColorValue.Contains("ciano", StringComparison.CurrentCultureIgnoreCase)
        )
            return "Cyan";

        if (lexColorValue.IndexOf("magenta", StringComparison.CurrentCultureIgnoreCase) > -1)
            return "Magenta";

        if (
            lexColorValue.IndexOf("yellow", StringComparison.CurrentCultureIgnoreCase) > -1
            || lexColorValue.Contains("amarillo", StringComparison.CurrentCultureIgnoreCase)
            || lexColorValue.Contains("amarelo", StringComparison.CurrentCultureIgnoreCase)
        )
            return "Yellow";

        if (lexColorValue.IndexOf("white", StringComparison.CurrentCultureIgnoreCase) > -1)
            return "White";

        if (lexColorValue.IndexOf("red", StringComparison.CurrentCultureIgnoreCase) > -1)
            return "Red";

        if (lexColorValue.IndexOf("green", StringComparison.CurrentCultureIgnoreCase) > -1)
            return "Green";

        if (lexColorValue.IndexOf("blue", StringComparison.CurrentCultureIgnoreCase) > -1)
            return "Blue";

        // Text matching none of the words, including an empty string, yields NoApply.
        return "NoApply";
    }

}
