/*
 * Collects status data for a Lexmark T640-family printer reached by its resolved IP address. The
 * capability flags are fixed values, not read from the device. LoadCountersList downloads the
 * device statistics HTML page and scrapes counters by locating Portuguese label text and cutting
 * substrings between markers. If the first section cannot be found, it falls back to the inherited
 * counter loader. LoadSuppliesList lets the base class build the supply list, then overwrites each
 * remaining-level value by position with NPAP readings and retypes maintenance kits as waste
 * containers.
 */
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;



public class LexmarkT640 : LexmarkStatistics
{
    /// <summary>
    /// Full statistics page URL, built once in the constructor from the resolved IP address and
    /// reused by LoadCountersList.
    /// </summary>
    private string _urlDeviceStatistics;

    public LexmarkT640(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        _urlDeviceStatistics = "http://" + printerDevice.IpAddressResolved + "/cgi-bin/dynamic/config/reports/devicestatistics.html";
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// The five capability overrides hardcode a mono, duplex-capable printer with no fax, scan or
    /// copy function.
    /// </summary>
    public override void GetIsColor()
    { 
        printerDevice.IsColor = false; 
    }

    public override void GetIsDuplex()
    { 
        printerDevice.IsDuplex = true; 
    }

    public override void GetIsFax()
    { 
        printerDevice.IsFax = false; 
    }

    public override void GetIsScan()
    { 
        printerDevice.IsScan = false; 
    }

    public override void GetIsCopier()
    { 
        printerDevice.IsCopier = false; 
    }

    public override void LoadCountersList()
    {
        var html = string.Empty;

        AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlDeviceStatistics}");

        var inspector = new HttpInspector(_urlDeviceStatistics, printerDevice.HttpCredential.UserName, printerDevice.HttpCredential.Password);
        // The lexlang cookie is sent with the request, and the parser below only recognises
        // Portuguese label text on the returned page.
        inspector.Cookies = new System.Net.Cookie[] { new System.Net.Cookie("lexlang", "16") };

        try
        {
            html = inspector.RequestHTML();
        }
        catch (Exception ex)
        {
            throw;
        }
        // The parsed list replaces printerDevice.CountersList as a whole, including when the
        // parser falls back to the base loader.
        printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(html);
    }

    List<Counter> GetCountersListHtmlParserInPortuguese(string html)
    {
        var cl = new List<Counter>();
        int posInicio = 0;
        int posFim = 0;
        var divParser = string.Empty;
        var cLado = new Counter();

        try
        {
            // The whole parse runs inside the block that starts at the "Contagem lados de m"
            // heading and ends at the next closing table tag. If the heading is missing, IndexOf
            // gives -1, the next call throws, and the catch falls back.
            posInicio = html.IndexOf("Contagem lados de m");
            posFim = html.ToLower().IndexOf("</table>", posInicio);
            divParser = html.Substring(posInicio, posFim - posInicio);

            // Adding the marker length moves the start to just after the marker, so the substring
            // is only the value cell text. Spaces are removed so a grouped value such as "12 345"
            // converts as 12345.
            posInicio = divParser.IndexOf("Lados selecionados</p></td><td><p>") + ("Lados selecionados</p></td><td><p>").Length;
            posFim = divParser.IndexOf("</p></td>", posInicio);
            var valorLadosSelecionados = divParser.Substring(posInicio, posFim - posInicio).Replace(" ", "");

            cLado = new Counter(CounterType.LadosImpressos);
            cLado.Total = Convert.ToInt32(valorLadosSelecionados);
            if (cLado.Total > 0)
            {
                cl.Add(cLado);
            }
        }
        catch (Exception ex)
        {
            // Falls back to the inherited loader and returns whatever it left in
            // printerDevice.CountersList, so the caller writes that same list back.
            base.LoadCountersList();
            return printerDevice.CountersList;
        }

        // Each counter section below has its own empty catch, so a missing or malformed section
        // only drops that counter type and parsing continues.
        try
        {
            posInicio = divParser.IndexOf("<b>Imprimir</b></p></td><td><p>");
            // The +60 carries the slice past the "Total" label so that the total's value cell
            // falls inside divContadorForBWTotal.
            posFim = divParser.IndexOf("Total</p></td><td><p>", posInicio) + 60;
            var divContadorForBWTotal = divParser.Substring(posInicio, posFim - posInicio);

            // The search uses the short prefix "Monocrom", but the offset is the length of the
            // full label cell, so the start lands just after that cell.
            posInicio = divContadorForBWTotal.IndexOf("Monocrom") + ("Monocromática</p></td><td><p>").Length;
            posFim = divContadorForBWTotal.IndexOf("</p></td>", posInicio);
            var valorBw = divContadorForBWTotal.Substring(posInicio, posFim - posInicio).Replace(" ", "").Replace(">", "");

            posInicio = divContadorForBWTotal.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>").Length;
            posFim = divContadorForBWTotal.IndexOf("</p></td>", posInicio);
            var valorTotal = divContadorForBWTotal.Substring(posInicio, posFim - posInicio).Replace(" ", "");

            cLado = new Counter(CounterType.Impressoras);
            cLado.Total = Convert.ToInt32(valorTotal);
            cLado.Mono = Convert.ToInt32(valorBw);
            // Color is derived as Total minus Mono. For example, Total 1500 and Mono 1500 give
            // Color 0.
            cLado.Color = cLado.Total - cLado.Mono;
            // Counters are kept only when Total is above zero, so a zero or negative total is left
            // out of the list.
            if (cLado.Total > 0)
            {
                cl.Add(cLado);
            }
        }
        catch (Exception ex)
        {
        }

        try
        {
            // The Fax section uses the same slicing pattern as the print section, starting from
            // the bold Fax label.
            posInicio = divParser.IndexOf("<b>Fax</b></p></td><td><p>");
            posFim = divParser.IndexOf("Total</p></td><td><p>", posInicio) + 60;
            var divContadorFaxTotal = divParser.Substring(posInicio, posFim - posInicio);

            posInicio = divContadorFaxTotal.IndexOf("Monocrom") + ("Monocromática</p></td><td><p>").Length;
            posFim = divContadorFaxTotal.IndexOf("</p></td>", posInicio);
            var valorBw = divContadorFaxTotal.Substring(posInicio, posFim - posInicio).Replace(" ", "").Replace(">", "");

            posInicio = divContadorFaxTotal.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>").Length;
            posFim = divContadorFaxTotal.IndexOf("</p></td>", posInicio);
            var valorTotal = divContadorFaxTotal.Substring(posInicio, posFim - posInicio).Replace(" ", "");

            cLado = new Counter(CounterType.Fax);
            cLado.Total = Convert.ToInt32(valorTotal);
            cLado.Mono = Convert.ToInt32(valorBw);
            cLado.Color = cLado.Total - cLado.Mono;
            if (cLado.Total > 0)
            {
                cl.Add(cLado);
            }
        }
        catch (Exception ex)
        {
        }

        try
        {
            // The copy section is found by the label ending "pia", which matches the Portuguese
            // heading whether or not it is accented.
            posInicio = divParser.IndexOf("pia</b></p></td><td><p>");
            posFim = divParser.IndexOf("Total</p></td><td><p>", posInicio) + 60;
            var divContadorCopiaTotal = divParser.Substring(posInicio, posFim - posInicio);

            posInicio = divContadorCopiaTotal.IndexOf("Monocrom") + ("Monocromatica</p></td><td><p>").Length;
            posFim = divContadorCopiaTotal.IndexOf("</p></td>", posInicio);
            var valorBw = divContadorCopiaTotal.Substring(posInicio, posFim - posInicio).Replace(" ", "").Replace(">", "");

            posInicio = divContadorCopiaTotal.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>").Length;
            posFim = divContadorCopiaTotal.IndexOf("</p></td>", posInicio);
            var valorTotal = divContadorCopiaTotal.Substring(posInicio, posFim - posInicio).Replace(" ", "");

            cLado = new Counter(CounterType.Copias);
            cLado.Total = Convert.ToInt32(valorTotal);
            cLado.Mono = Convert.ToInt32(valorBw);
            cLado.Color = cLado.Total - cLado.Mono;
            if (cLado.Total > 0)
            {
                cl.Add(cLado);
            }
        }
        catch (Exception ex)
        {
        }

        // Both fragments stay empty strings when their heading is missing, and they are still
        // passed to ParseCounters.
        var divContadorPapeisJob = "";
        var divContadorPapeisSN = "";

        try
        {
            try
            {
                posInicio = divParser.ToLower().IndexOf("ticos impressos</b></p></td><td><p>");
                // Each fragment runs from its heading up to the first following "total", matched
                // on a lowercased copy of the text.
                posFim = divParser.ToLower().IndexOf("total", posInicio);
                divContadorPapeisJob = divParser.Substring(posInicio, posFim - posInicio);
            }
            catch (Exception ex)
            {
            }

            try
            {
                posInicio = divParser.ToLower().IndexOf("lados coloridos impressos</b></p></td><td><p>");
                posFim = divParser.ToLower().IndexOf("total", posInicio);
                divContadorPapeisSN = divParser.Substring(posInicio, posFim - posInicio);
            }
            catch (Exception ex)
            {
            }
        }
        catch (Exception ex)
        {
            return cl;
        }

        var contadores = new LexmarkWebParser.CountersWebParser();
        var contadoresPapeis = contadores.ParseCounters(divContadorPapeisJob, divContadorPapeisSN);
        cl.AddRange(contadoresPapeis);
        return cl;
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        NpapHelper npap = new NpapHelper(printerDevice.IpAddressResolved);
        List<int> remains = npap.GetAllSuppliesStatus();
        // Readings are paired by position: the i-th NPAP value goes to the i-th supply in the list
        // the base loader built.
        for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            printerDevice.SuppliesList[i].StatusRemain = remains[i];
        }

        foreach (Supply item in printerDevice.SuppliesList)
        {
            // Supplies of type OutrosExpansivos whose description contains "maintenance kit" in
            // any letter case are retyped as WasteContainer, with ColorantValue set to "NoApply".
            if ((item.Type == SupplyType.OutrosExpansivos) &&
                item.Description.ToLower().Contains("maintenance kit"))
            {
                item.Type = SupplyType.WasteContainer;
                item.ColorantValue = "NoApply";
            }
        }
    }
}
