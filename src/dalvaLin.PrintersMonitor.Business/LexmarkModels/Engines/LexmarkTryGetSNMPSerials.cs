/*
 * Assigns serial numbers to supplies already in the device's SuppliesList by testing each
 * lowercased description against keyword lists and reading one fixed row of the serial column over
 * SNMP. The only state is the PrinterDevice given to the constructor. GetSupplySerialsBySNMP
 * changes its supplies in place and returns nothing, so the list has to be filled before the call,
 * and an empty list makes no SNMP reads. A supply whose description matches no keyword keeps
 * whatever serial it already had. Each matched block costs one SNMP request, so one supply can
 * trigger several reads before the final photoconductor retyping.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;

/// <summary>
/// Fills in supply serials by matching words in each description, in several languages, to fixed
/// rows 1 to 16 of the serial column. The row is chosen by keyword, not by the row index the supply
/// was read from.
/// </summary>
public class LexmarkTryGetSNMPSerials
{
    /// <summary>
    /// Device whose SuppliesList is walked and whose Supply objects are updated in place; only the
    /// constructor sets it.
    /// </summary>
    private PrinterDevice _printerDevice;

    /// <summary>
    /// Only stores the device and writes a debug line; no SNMP request is made until
    /// GetSupplySerialsBySNMP runs.
    /// </summary>
    public LexmarkTryGetSNMPSerials(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;

        // The message names the model and the resolved IP so that the debug line can be matched to
        // a single device.
        AgentSDK.Log.Debug("Engine: Lexmark 4 requested from printer => " + _printerDevice.Model + " with ip => " +
                           _printerDevice.IpAddressResolved);

    }

    /// <summary>
    /// SuppliesList and each Description must be non-null: the foreach and the ToLower calls throw
    /// otherwise.
    /// </summary>
    public void GetSupplySerialsBySNMP()
    {
        //Serial through SNMP process
        foreach (Supply supply in _printerDevice.SuppliesList)
        {
            // The keyword checks are not exclusive. When a description matches several blocks, the
            // block that comes later wins, because it overwrites the serial; match order therefore
            // decides which row is used.
            if (supply.Description.ToLower().Contains("hcf"))
            {
                // A failed read leaves this serial empty and lets the remaining supplies still be
                // processed.
                try
                {
                    // The response is stored as its ToString text with no further conversion;
                    // unlike LoadSuppliesList in the private supplies engine, a serial of "0" is
                    // not turned into an empty string here.
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", _printerDevice).ToString();
                }
                catch
                {
                    // The bare catch handles every exception type and clears the serial rather
                    // than keeping the one the supply already carried, so a failed read erases any
                    // earlier serial.
                    supply.SerialNumber = String.Empty;
                }
            }
            // A description containing "mpf" reads row 2.
            if (supply.Description.ToLower().Contains("mpf"))
            {
                // There is no else before this check, so a description containing both words, such
                // as "hcf mpf tray", first reads row 1 and then row 2, and row 2 is kept.
                try
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", _printerDevice).ToString();
                }
                catch
                {
                    // A failure here empties the serial even if the "hcf" read just succeeded for
                    // the same supply.
                    supply.SerialNumber = String.Empty;
                }
            }
                
            // A description containing "300k" reads row 3.
            if (supply.Description.ToLower().Contains("300k"))
            {
                try
                {
                    // Row 3 also replaces a serial from row 1 or 2 when the description contains
                    // "300k" as well.
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", _printerDevice).ToString();
                }
                catch
                {
                    supply.SerialNumber = String.Empty;
                }
            }
                
            // Both word orders of the ADF kit name read row 4.
            if (supply.Description.ToLower().Contains("adf kit") || supply.Description.ToLower().Contains("kit adf"))
            {
                // ToLower is called again for each Contains check, but both checks see the same
                // lowercased text, so either word order matches in any letter case.
                try
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.4", _printerDevice).ToString();
                }
                catch
                {
                    supply.SerialNumber = String.Empty;
                }
            }
                
            // Black parts are matched by a colour word first, and then a part word picks the row:
            // developer row 5, photoconductor row 6, cartridge row 7.
            if (supply.Description.ToLower().Contains("black") ||
                supply.Description.ToLower().Contains("preto") ||
                supply.Description.ToLower().Contains("negro") ||
                supply.Description.ToLower().Contains("noir") ||
                supply.Description.ToLower().Contains("zwart") ||
                supply.Description.ToLower().Contains("czarny") ||
                supply.Description.ToLower().Contains("negre") ||
                supply.Description.ToLower().Contains("nero") ||
                supply.Description.ToLower().Contains("dubh"))
            {
                // The part checks inside the black block are separate ifs, so a black description
                // naming both a developer and a cartridge reads row 5 and then row 7, keeping row
                // 7. A black description with none of the part words keeps its earlier serial.
                if (supply.Description.ToLower().Contains("developer"))
                {
                    try
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.5", _printerDevice).ToString();
                    }
                    catch
                    {
                        supply.SerialNumber = String.Empty;
                    }
                }
                        
                // The same five photoconductor spellings are repeated in the cyan, magenta and
                // yellow blocks, so adding a spelling means changing all four lists.
                if (supply.Description.ToLower().Contains("photoconductor") ||
                    supply.Description.ToLower().Contains("fotocondudor") ||
                    supply.Description.ToLower().Contains("fotoconducdor") ||
                    supply.Description.ToLower().Contains("fotogeleider") ||
                    supply.Description.ToLower().Contains("fotoprzewodnik"))
                {
                    try
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.6", _printerDevice).ToString();
                    }
                    catch
                    {
                        supply.SerialNumber = String.Empty;
                    }
                }
                    
                // The cartridge word list is likewise repeated in each colour block. A black
                // description that contains both a photoconductor word and a cartridge word ends
                // on row 7, not row 6.
                if (supply.Description.ToLower().Contains("cartridge") ||
                    supply.Description.ToLower().Contains("cartucho") ||
                    supply.Description.ToLower().Contains("cartouche") ||
                    supply.Description.ToLower().Contains("cartutx") ||
                    supply.Description.ToLower().Contains("cartús") ||
                    supply.Description.ToLower().Contains("patroon") ||
                    supply.Description.ToLower().Contains("cartuccia") ||
                    supply.Description.ToLower().Contains("nabój"))
                {
                    try
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.7", _printerDevice).ToString();
                    }
                    catch
                    {
                        supply.SerialNumber = String.Empty;
                    }
                }
            }
            
            // A description containing "color developer" reads row 8. It is checked after the
            // black block, so it overrides a black match when both words appear.
            if (supply.Description.ToLower().Contains("color developer"))
            {
                try
                {
                    // This check needs the two words adjacent and in this order, so "developer
                    // color" does not match, and such a supply keeps whatever serial it had
                    // before.
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.8", _printerDevice).ToString();
                }
                catch
                {
                    supply.SerialNumber = String.Empty;
                }
            }
                
            // Cyan parts: photoconductor reads row 9 and cartridge reads row 10. "cian" also
            // matches every description containing "ciano".
            if (supply.Description.ToLower().Contains("cyan") ||
                supply.Description.ToLower().Contains("ciano") ||
                supply.Description.ToLower().Contains("cian") ||
                supply.Description.ToLower().Contains("cyaan") ||
                supply.Description.ToLower().Contains("cyjan"))
            {
                // As an example, "Cyan Photoconductor Unit" lowercases to "cyan photoconductor
                // unit", matches "cyan" and "photoconductor", and reads row 9. It then also meets
                // the final check that sets its type to Photoconductor.
                if (supply.Description.ToLower().Contains("photoconductor") ||
                    supply.Description.ToLower().Contains("fotocondudor") ||
                    supply.Description.ToLower().Contains("fotoconducdor") ||
                    supply.Description.ToLower().Contains("fotogeleider") ||
                    supply.Description.ToLower().Contains("fotoprzewodnik"))
                {
                    try
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.9", _printerDevice).ToString();
                    }
                    catch
                    {
                        supply.SerialNumber = String.Empty;
                    }
                }
                        
                // A cyan description with a cartridge word but no photoconductor word reads only
                // row 10; with both words, row 10 overrides row 9.
                if (supply.Description.ToLower().Contains("cartridge") ||
                    supply.Description.ToLower().Contains("cartucho") ||
                    supply.Description.ToLower().Contains("cartouche") ||
                    supply.Description.ToLower().Contains("cartutx") ||
                    supply.Description.ToLower().Contains("cartús") ||
                    supply.Description.ToLower().Contains("patroon") ||
                    supply.Description.ToLower().Contains("cartuccia") ||
                    supply.Description.ToLower().Contains("nabój"))
                {
                    try
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.10", _printerDevice).ToString();
                    }
                    catch
                    {
                        supply.SerialNumber = String.Empty;
                    }
                }
            }
                
            // Any of these words routes the supply to row 11.
            if (supply.Description.ToLower().Contains("fuser kit") ||
                supply.Description.ToLower().Contains("kit fusor") ||
                supply.Description.ToLower().Contains("kit de fusion") ||
                supply.Description.ToLower().Contains("zestaw utrwalający") ||
                supply.Description.ToLower().Contains("kit de fusor") ||
                supply.Description.ToLower().Contains("kit fusore"))
            {
                // The fuser kit block sits between the cyan and magenta blocks, so a later
                // magenta, waste or yellow match still replaces row 11.
                try
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.11", _printerDevice).ToString();
                }
                catch
                {
                    supply.SerialNumber = String.Empty;
                }   
            }
                
            // Magenta parts: photoconductor reads row 12 and cartridge reads row 13.
            if (supply.Description.ToLower().Contains("magenta"))
            {
                // Only the English spelling "magenta" is tested here, while the other colour
                // blocks test lists of words in several languages.
                if (supply.Description.ToLower().Contains("photoconductor") ||
                    supply.Description.ToLower().Contains("fotocondudor") ||
                    supply.Description.ToLower().Contains("fotoconducdor") ||
                    supply.Description.ToLower().Contains("fotogeleider") ||
                    supply.Description.ToLower().Contains("fotoprzewodnik"))
                {
                    try
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.12", _printerDevice).ToString();
                    }
                    catch
                    {
                        supply.SerialNumber = String.Empty;
                    }
                }
                        
                // When both part words are present, the cartridge read of row 13 replaces the
                // photoconductor read of row 12.
                if (supply.Description.ToLower().Contains("cartridge") ||
                    supply.Description.ToLower().Contains("cartucho") ||
                    supply.Description.ToLower().Contains("cartouche") ||
                    supply.Description.ToLower().Contains("cartutx") ||
                    supply.Description.ToLower().Contains("cartús") ||
                    supply.Description.ToLower().Contains("patroon") ||
                    supply.Description.ToLower().Contains("cartuccia") ||
                    supply.Description.ToLower().Contains("nabój"))
                {
                    try
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.13", _printerDevice).ToString();
                    }
                    catch
                    {
                        supply.SerialNumber = String.Empty;
                    }
                }
            }
                
            // Any description containing "waste" reads row 14, replacing any serial set above.
            if (supply.Description.ToLower().Contains("waste"))
            {
                try
                {
                    // Yellow is tested after this, so a description that also carries a yellow
                    // word and a part word moves on from row 14.
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.14", _printerDevice).ToString();
                }
                catch
                {
                    supply.SerialNumber = String.Empty;
                }
            }
                
            // Yellow parts: photoconductor reads row 15 and cartridge reads row 16.
            if (supply.Description.ToLower().Contains("yellow") ||
                supply.Description.ToLower().Contains("amarelo") ||
                supply.Description.ToLower().Contains("amarillo") ||
                supply.Description.ToLower().Contains("jaune") ||
                supply.Description.ToLower().Contains("geel") ||
                supply.Description.ToLower().Contains("żółty") ||
                supply.Description.ToLower().Contains("groc") ||
                supply.Description.ToLower().Contains("giallo") ||
                supply.Description.ToLower().Contains("buí"))
            {
                // Yellow is the last block that sets a serial, so a yellow photoconductor or
                // cartridge match decides the final row over every earlier block, including waste.
                if (supply.Description.ToLower().Contains("photoconductor") ||
                    supply.Description.ToLower().Contains("fotocondudor") ||
                    supply.Description.ToLower().Contains("fotoconducdor") ||
                    supply.Description.ToLower().Contains("fotogeleider") ||
                    supply.Description.ToLower().Contains("fotoprzewodnik"))
                {
                    try
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.15", _printerDevice).ToString();
                    }
                    catch
                    {
                        supply.SerialNumber = String.Empty;
                    }
                }
                        
                // As an example, "Yellow Cartridge" lowercases to "yellow cartridge", matches
                // "yellow" and "cartridge", and reads row 16.
                if (supply.Description.ToLower().Contains("cartridge") ||
                    supply.Description.ToLower().Contains("cartucho") ||
                    supply.Description.ToLower().Contains("cartouche") ||
                    supply.Description.ToLower().Contains("cartutx") ||
                    supply.Description.ToLower().Contains("cartús") ||
                    supply.Description.ToLower().Contains("patroon") ||
                    supply.Description.ToLower().Contains("cartuccia") ||
                    supply.Description.ToLower().Contains("nabój"))
                {
                    try
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.16", _printerDevice).ToString();
                    }
                    catch
                    {
                        // Clearing here is the last serial write for the supply; only the type
                        // check that follows can still change it.
                        supply.SerialNumber = String.Empty;
                    }
                }
            }
            // Any description containing the English word "photoconductor" sets its type to
            // Photoconductor, regardless of colour and after its serial has been set.
            if (supply.Description.ToLower().Contains("photoconductor"))
                supply.Type = SupplyType.Photoconductor;
        }
    }
}
