/*
 * Collects status for one printer by fetching three pages from its embedded web server and cutting
 * values out of the raw HTML with string searches, accepting either Portuguese or English labels.
 * The constructor builds the page URLs from the resolved IP address. GetSerialNumber and
 * LoadSuppliesList read device_status_info, LoadSuppliesList also reads supply_status_info for
 * cartridge serials, and LoadCountersList reads configuration_info. Each method issues its own
 * request and parses its own copy, so none depends on a page fetched by another. Capability flags
 * are fixed constants rather than queried.
 */
using HtmlAgilityPack;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Net.Sockets;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPLaserJet2600n : HPStatistics
{
    private Socket _socket;
    /// <summary>
    /// Last page fetched by any method. Each parser overwrites it with its own request and copies
    /// it to a local before searching, so nothing carries over between calls.
    /// </summary>
    private string _html;
    private HtmlDocument _resultat = new HtmlDocument();
    private string _urlCounters;
    private string _urlSupplies;
    private string _urlSuppliesserial;
    /// <summary>
    /// Builds the three page URLs once; every later request reuses them with the device's HTTP
    /// credentials.
    /// </summary>
    public HPLaserJet2600n(PrinterDevice printerDevice)
    {
        Device = printerDevice;

        _urlCounters = "http://" + printerDevice.IpAddressResolved + "/" + "SSI/configuration_info.htm";
        _urlSupplies = "http://" + printerDevice.IpAddressResolved + "/" + "SSI/device_status_info.htm";
        _urlSuppliesserial = "http://" + printerDevice.IpAddressResolved + "/" + "SSI/supply_status_info.htm";

        AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
    }

	#region GetIsCopier
	/// <summary>
	/// Fixed answers for this model: not a copier, fax or scanner (see GetIsScan below), but colour
	/// and duplex.
	/// </summary>
	public override void GetIsCopier()
    {
        Device.IsCopier = false;
    }
    #endregion

    #region GetIsFax
    public override void GetIsFax()
    {
        Device.IsFax = false;
    }
    #endregion

    #region GetIsColor
    public override void GetIsColor()
    {
        Device.IsColor = true;
    }
    #endregion

    #region GetIsDuplex
    public override void GetIsDuplex()
    {
        Device.IsDuplex = true;
    }
    #endregion

    #region GetIsScan
    /// <summary>
    /// Retorna se a impressora possui scanner
    /// </summary>
    /// <returns></returns>
    public override void GetIsScan()
    {
        Device.IsScan = false;
    }
    #endregion

    #region GetSerialNumber
    /// <summary>
    /// Reads the product serial from the device status page. It finds the Portuguese label, else
    /// the English one, jumps past the label and its closing tags, cuts up to the next
    /// &lt;/font&gt;&lt;/td&gt;, then drops everything through the first "&gt; of that cut.
    /// Example: after the label, '&lt;td&gt;&lt;font class="v"&gt;ABC123&lt;/font&gt;&lt;/td&gt;'
    /// gives '&lt;td&gt;&lt;font class="v"&gt;ABC123', then 'ABC123'.
    /// </summary>
    public override string GetSerialNumber()
    {
        AgentSDK.Log.Debug($"{Device.Model} ({Device.IpAddressResolved}) Using a web parser to loader the serial number. Url: {_urlSupplies}");

        // SSI/device_status_info.htm
        var clientHTML = new HttpInspector(_urlSupplies, Device.HttpCredential.UserName, Device.HttpCredential.Password);
        try
        {
            _html = clientHTML.RequestHTML();
        }
        catch (Exception)
        {
			// Request failures reach the caller, so nothing is parsed from an earlier page.
			throw;
        }

        string texto1 = _html;
        int i = 0;
        int j = 0;

        i = texto1.ToLower().IndexOf("rie do produto:");
        if (i > -1)
        {
            // Moves i past the 27-character label plus closing tags so it points at the value
            // cell.
            i += "rie do produto:</font></td>".Length;
        }
        else
        {
            // English fallback, not checked for -1. If this label is missing too, i is just the
            // skip length minus one and the end-tag search below starts there.
            i = texto1.ToLower().IndexOf("product serial number:") + "product serial number::</font></td>".Length;
        }

        // A missing end tag makes j -1, and Substring then throws ArgumentOutOfRangeException to
        // the caller.
        j = texto1.ToLower().IndexOf("</font></td>", i);
        var textoMais1 = texto1.Substring(i, j - i);

        // Without a "> marker, IndexOf gives -1 and i becomes 1, so only the first character is
        // dropped.
        i = textoMais1.ToLower().IndexOf("\">") + "\">".Length;

        // Trims the remaining text and removes any % signs.
        return textoMais1.Substring(i, textoMais1.Length - i).Trim().Replace("%", "");
    }

    #endregion

    #region LoadSuppliesList
    /// <summary>
    /// Carrega a lista de suprimentos.
    /// </summary>
    public override void LoadSuppliesList()
    {
        // The base call runs before any parsing. The final loop only updates supplies already in
        // Device.SuppliesList and adds none.
        base.LoadSuppliesList();

        var clientHTML = new HttpInspector(_urlSupplies, Device.HttpCredential.UserName, Device.HttpCredential.Password);
        // The device status page holds the cartridge percentages. A failed request here propagates
        // before the serial page is tried.
        _html = clientHTML.RequestHTML();
        AgentSDK.Log.Debug($"{Device.Model} ({Device.IpAddressResolved}) Using a web parser supplies loader. Url: {_urlSupplies}");

        string texto1 = _html;

        int i = 0;
        int j = 0;
        // Serials default to empty, so a failure in the serial block below leaves unread colours
        // blank instead of stopping the method. Yellow's serial is stored in serialm and magenta's
        // in seriale; the final loop reads them with that same pairing.
        string serialk = "";
        string serialc = "";
        string serialm = "";
        string seriale = "";

        // Markers that end one cartridge's block on the serial page, in Portuguese and English.
        // The serial label is searched only inside that block, so each colour finds its own
        // serial.
        string embr = "impressas com este suprimento:";
        string enbr = "pages printed with this supply:";
        string serinb = "serial number:</font></p>";

        // Any exception in this block, network or parsing, is swallowed by the empty catch.
        // Serials parsed before the failure are kept, and level parsing still runs.
        try
        {
            var clientHTMLF = new HttpInspector(_urlSuppliesserial, Device.HttpCredential.UserName, Device.HttpCredential.Password);

            string textoserial = clientHTMLF.RequestHTML();

            AgentSDK.Log.Debug($"{Device.Model} ({Device.IpAddressResolved}) Using a web parser supplies serial loader. Url: {_urlSuppliesserial}");

            // Each colour repeats one pattern. Find the Portuguese heading, else the English one,
            // and cut the text from there to the end-of-block marker. Then find the serial label
            // inside that text and take the value up to the next </font></p>.
            i = textoserial.ToLower().IndexOf("em preto");
            string texto = string.Empty;
            if (i > -1)

            {
                j = textoserial.ToLower().IndexOf(embr, i);
                texto = textoserial.Substring(i, j - i);
                // The search key omits the accented part of the label, while the skip uses the
                // full 25-character "mero de série:</font></p>", so i lands just after the label's
                // closing tags.
                i = texto.ToLower().IndexOf("mero de s") + "mero de série:</font></p>".Length;
                j = texto.ToLower().IndexOf("</font></p>", i);
            }
            else
            {
                // Not checked for -1. If this heading is absent too, IndexOf with a start of -1
                // throws ArgumentOutOfRangeException, which the empty catch absorbs.
                i = textoserial.ToLower().IndexOf("black print");

                j = textoserial.ToLower().IndexOf(enbr, i);
                texto = textoserial.Substring(i, j - i);
                i = texto.ToLower().IndexOf(serinb) + serinb.Length;
                j = texto.ToLower().IndexOf("</font></p>", i);
            }

            var textoMais = texto.Substring(i, j - i);

            // Skips the 16 characters of an opening font tag whose class is if; the text after it,
            // up to the block end, is the serial.
            i = textoMais.ToLower().IndexOf("font class=") + "font class=\"if\">".Length;

            serialk = textoMais.Substring(i, textoMais.Length - i).Trim().Replace("%", "");

            // Same pattern for yellow, stored in serialm.
            i = textoserial.ToLower().IndexOf("em amarelo");
            if (i > -1)

            {
                j = textoserial.ToLower().IndexOf(embr, i);
                texto = textoserial.Substring(i, j - i);
                i = texto.ToLower().IndexOf("mero de s") + "mero de série:</font></p>".Length;
                j = texto.ToLower().IndexOf("</font></p>", i);
            }
            else
            {
                i = textoserial.ToLower().IndexOf("yellow print");
                j = textoserial.ToLower().IndexOf(enbr, i);
                texto = textoserial.Substring(i, j - i);
                i = texto.ToLower().IndexOf(serinb) + serinb.Length;
                j = texto.ToLower().IndexOf("</font></p>", i);
            }

            textoMais = texto.Substring(i, j - i);

            i = textoMais.ToLower().IndexOf("font class=") + "font class=\"if\">".Length;

            serialm = textoMais.Substring(i, textoMais.Length - i).Trim().Replace("%", "");

            // Same pattern for cyan, stored in serialc.
            i = textoserial.ToLower().IndexOf("em ciano");
            if (i > -1)

            {
                j = textoserial.ToLower().IndexOf(embr, i);
                texto = textoserial.Substring(i, j - i);
                i = texto.ToLower().IndexOf("mero de s") + "mero de série:</font></p>".Length;
                j = texto.ToLower().IndexOf("</font></p>", i);
            }
            else
            {
                i = textoserial.ToLower().IndexOf("cyan print");
                j = textoserial.ToLower().IndexOf(enbr, i);
                texto = textoserial.Substring(i, j - i);
                i = texto.ToLower().IndexOf(serinb) + serinb.Length;
                j = texto.ToLower().IndexOf("</font></p>", i);
            }

            textoMais = texto.Substring(i, j - i);

            i = textoMais.ToLower().IndexOf("font class=") + "font class=\"if\">".Length;

            serialc = textoMais.Substring(i, textoMais.Length - i).Trim().Replace("%", "");

            // Same pattern for magenta, stored in seriale.
            i = textoserial.ToLower().IndexOf("em magenta");
            if (i > -1)

            {
                j = textoserial.ToLower().IndexOf("impressas com este suprimento:", i);
                texto = textoserial.Substring(i, j - i);
                i = texto.ToLower().IndexOf("mero de s") + "mero de série:</font></p>".Length;
                j = texto.ToLower().IndexOf("</font></p>", i);
            }
            else
            {
                i = textoserial.ToLower().IndexOf("magenta print");
                j = textoserial.ToLower().IndexOf(enbr, i);
                texto = textoserial.Substring(i, j - i);
                i = texto.ToLower().IndexOf(serinb) + serinb.Length;
                j = texto.ToLower().IndexOf("</font></p>", i);
            }

            textoMais = texto.Substring(i, j - i);

            i = textoMais.ToLower().IndexOf("font class=") + "font class=\"if\">".Length;

            seriale = textoMais.Substring(i, textoMais.Length - i).Trim().Replace("%", "");
        }

        catch (Exception)
        {

        }

        // Level parsing. Unlike the serial block, failures here are rethrown to the caller.
        try
        {
            string preto = string.Empty;
            string ciano = string.Empty;
            string amarelo = string.Empty;
            string magenta = string.Empty;

            // On a Portuguese page the supplies section runs from "suprimentos" to "rede"; the
            // English fallback uses "supplies" to "network".
            i = texto1.ToLower().IndexOf("suprimentos");
            if (i > -1)

            {
                j = texto1.ToLower().IndexOf("rede", i);
                string textoSuprimentos = texto1.Substring(i, j - i);
                // Each skip covers the colour name and five &nbsp; entities, 35 chars for "PRETO",
                // so the value starts right after the padding.
                i = textoSuprimentos.ToLower().IndexOf("preto") + "PRETO&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;".Length;
                j = textoSuprimentos.ToLower().IndexOf("</font></td>", i);
                preto = textoSuprimentos.Substring(i, j - i).Trim().Replace("%", "");
                i = textoSuprimentos.ToLower().IndexOf("ciano") + "CIANO&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;".Length;
                j = textoSuprimentos.ToLower().IndexOf("</font></td>", i);
                ciano = textoSuprimentos.Substring(i, j - i).Trim().Replace("%", "");
                i = textoSuprimentos.ToLower().IndexOf("amarelo") + "AMARELO&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;".Length;
                j = textoSuprimentos.ToLower().IndexOf("</font></td>", i);
                amarelo = textoSuprimentos.Substring(i, j - i).Trim().Replace("%", "");
                i = textoSuprimentos.ToLower().IndexOf("magenta") + "MAGENTA&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;".Length;
                j = textoSuprimentos.ToLower().IndexOf("</font></td>", i);
                magenta = textoSuprimentos.Substring(i, j - i).Trim().Replace("%", "");
            }
            else
            {
                i = texto1.ToLower().IndexOf("supplies");
                j = texto1.ToLower().IndexOf("network", i);
                string textoSuprimentos = texto1.Substring(i, j - i);
                // English skips include the word cartridge: "black cartridge" plus five &nbsp; is
                // 45 characters from the start of the colour word. Example: "Black
                // Cartridge&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;45%</font></td>" gives "45%", then "45"
                // once the % is removed.
                i = textoSuprimentos.ToLower().IndexOf("black") + "black cartridge&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;".Length;
                j = textoSuprimentos.ToLower().IndexOf("</font></td>", i);
                preto = textoSuprimentos.Substring(i, j - i).Trim().Replace("%", "");
                i = textoSuprimentos.ToLower().IndexOf("cyan") + "cyan cartridge&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;".Length;
                j = textoSuprimentos.ToLower().IndexOf("</font></td>", i);
                ciano = textoSuprimentos.Substring(i, j - i).Trim().Replace("%", "");
                i = textoSuprimentos.ToLower().IndexOf("yellow") + "yellow cartridge&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;".Length;
                j = textoSuprimentos.ToLower().IndexOf("</font></td>", i);
                amarelo = textoSuprimentos.Substring(i, j - i).Trim().Replace("%", "");
                i = textoSuprimentos.ToLower().IndexOf("magenta") + "MAGENTA cartridge&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;".Length;
                j = textoSuprimentos.ToLower().IndexOf("</font></td>", i);
                magenta = textoSuprimentos.Substring(i, j - i).Trim().Replace("%", "");
            }

            // Matches supplies by lowercased colorant and the TonerCartridge type. MaxCapacity is
            // set to -2, and the parsed percentage becomes both StatusRemain and Level. An empty
            // or non-numeric value makes Convert.ToInt32 throw FormatException, which is rethrown.
            foreach (Supply supply in Device.SuppliesList)
            {
                if (supply.ColorantValue.ToLower() == "black" && supply.Type == SupplyType.TonerCartridge)
                {
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = Convert.ToInt32(preto);
                    supply.SerialNumber = serialk;
                    supply.Level = supply.StatusRemain;
                }

                if (supply.ColorantValue.ToLower() == "cyan" && supply.Type == SupplyType.TonerCartridge)
                {
                    supply.MaxCapacity = -2;
                    supply.SerialNumber = serialc;
                    supply.StatusRemain = Convert.ToInt32(ciano);
                    supply.Level = supply.StatusRemain;
                }

                if (supply.ColorantValue.ToLower() == "yellow" && supply.Type == SupplyType.TonerCartridge)
                {
                    supply.MaxCapacity = -2;
                    supply.SerialNumber = serialm;
                    supply.StatusRemain = Convert.ToInt32(amarelo);
                    supply.Level = supply.StatusRemain;
                }

                if (supply.ColorantValue.ToLower() == "magenta" && supply.Type == SupplyType.TonerCartridge)
                {
                    supply.MaxCapacity = -2;
                    supply.SerialNumber = seriale;
                    supply.StatusRemain = Convert.ToInt32(magenta);
                    supply.Level = supply.StatusRemain;
                }
            }
        }

        catch (Exception)
        {
			throw;
        }
    }
    #endregion

    #region LoadCountersList
    /// <summary>
    /// Carrega a lista de contadores.
    /// </summary>
    public override void LoadCountersList()
    {
        // Counters come from the configuration page; a request failure propagates.
        var clientHTML = new HttpInspector(_urlCounters, Device.HttpCredential.UserName, Device.HttpCredential.Password);
        _html = clientHTML.RequestHTML();
        AgentSDK.Log.Debug($"{Device.Model} ({Device.IpAddressResolved}) Using a web parser counters loader. Url: {_urlCounters}");

        string texto1 = _html;
        int i = 0;
        int j = 0;

        // The English branch runs whenever "page" appears anywhere in the lowercased page. The
        // Portuguese test is reached only otherwise, and if neither matches, no counter is added.
        if (texto1.ToLower().IndexOf("page") > -1)
        {
            try
            {
                // Restricts searches to the text between the first "page" and the following
                // "mispicked", so labels are found only in that section.
                i = texto1.ToLower().IndexOf("page");
                j = texto1.ToLower().IndexOf("mispicked", i);
                string texto2 = texto1.Substring(i, j - i);
                Counter _counter = new Counter(CounterType.PrintCount);
                // The skip is the 78-character label and cell markup plus one more character, so i
                // points at the number. Example: Total 1200 and Color 300 give Mono 900.
                i = texto2.ToLower().IndexOf("total pages") + "Total Pages Printed:</font></td>    <td><font size=\"2\" face=\"Helvetica,Arial\">".Length + 1;
                j = texto2.ToLower().IndexOf("</font></td>", i);
                texto2.Substring(i, j - i).Trim();
                _counter.Total = Convert.ToInt32(texto2.Substring(i, j - i).Trim());
                i = texto2.ToLower().IndexOf("color pages") + "Color Pages Printed:</font></td>    <td><font size=\"2\" face=\"Helvetica,Arial\">".Length + 1;
                j = texto2.ToLower().IndexOf("</font></td>", i);
                _counter.Color = Convert.ToInt32(texto2.Substring(i, j - i).Trim());
                texto2.Substring(i, j - i).Trim();
                _counter.Mono = _counter.Total - _counter.Color;
                // Records the print counter with total, colour and mono, then a sheet counter
                // carrying only the total.
                Statistic.AddCounter(Device, _counter);

                Counter _totalCounter = new Counter(CounterType.PrintMediaSheetsCount);
                _totalCounter.Total = _counter.Total;
                Statistic.AddCounter(Device, _totalCounter);
            }

            catch (Exception)
            {
				// Any parsing failure ends the method quietly; no exception reaches the caller.
				return;
            }
        }
        else if (texto1.ToLower().IndexOf("inas impressas") > -1)
        {
            try
            {
                i = texto1.ToLower().IndexOf("contagens de p");
                j = texto1.ToLower().IndexOf("incorretamente", i);
                string texto2 = texto1.Substring(i, j - i);
                // This branch adds a PrintCount and a PrintMediaSheetsCount counter, like
                // the English branch.
                Counter _counter = new Counter(CounterType.PrintCount);
                // The skip uses the full Portuguese label with its accented character, counted
                // from the start of "total de p", plus one more character, as in the English
                // branch.
                i = texto2.ToLower().IndexOf("total de p") + "Total de páginas impressas:</font></td>    <td><font size=\"2\" face=\"Helvetica,Arial\">".Length + 1;
                j = texto2.ToLower().IndexOf("</font></td>", i);
                texto2.Substring(i, j - i).Trim();
                _counter.Total = Convert.ToInt32(texto2.Substring(i, j - i).Trim());
                i = texto2.ToLower().IndexOf("ginas coloridas") + "ginas coloridas impressas:</font></td>    <td><font size=\"2\" face=\"Helvetica,Arial\">".Length + 1;
                j = texto2.ToLower().IndexOf("</font></td>", i);
                _counter.Color = Convert.ToInt32(texto2.Substring(i, j - i).Trim());
                texto2.Substring(i, j - i).Trim();
                _counter.Mono = _counter.Total - _counter.Color;
                Statistic.AddCounter(Device, _counter);
                Counter _totalCounter = new Counter(CounterType.PrintMediaSheetsCount);
                _totalCounter.Total = _counter.Total;
                Statistic.AddCounter(Device, _totalCounter);
            }

            catch (Exception)
            {
				return;
            }
        }

    }
    #endregion
}
