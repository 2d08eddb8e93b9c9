/*
 * Reads every input tray of a device by walking the tray table with GetNextResponse, one column at
 * a time, and can later re-read a single tray's level. Each column-2 cell appends a PrinterTray,
 * and the cells of each following column are assigned to trays in creation order through index and
 * lastColumn. The OID of the level cell is kept on the tray as CurrentStatusOID, and
 * RefreshInputStatus reads it back with a single GetResponse. EventGenerator uses this pair to
 * check for paper before describing a no-paper alert. Any failure ends the walk quietly and
 * returns the trays read so far.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrinterDataCollector.Infra.PrinterEvents.PrinterTrays
{
    public class PrinterTryasCollector: IPrinterTryasCollector
    {
        public List<PrinterTray> GetAllTrays(PrinterDevice printerDevice)
        {
            List<PrinterTray> trays = new List<PrinterTray>();
            string type = string.Empty;
            // Starting point of the walk; the ref call replaces it with each returned OID.
            string trayOid = ".1.3.6.1.2.1.43.8.2.1";

            int index = 0;
            int lastColumn = 0;

            do
            {
                try
                {
                    string value = SnmpHelper.GetNextResponse(ref trayOid, printerDevice).ToString();

                    if (string.IsNullOrEmpty(trayOid))
                    {
                        break;
                    }
                                    
                    // The first character, expected to be the leading dot, is dropped without a
                    // check. For "1.3.6.1.2.1.43.8.2.1.2.1.1", splited[7] is "8" and splited[10]
                    // is "2", the column.
                    string[] splited = trayOid.Substring(1, trayOid.Length - 1).Split('.');

                    // Only this one component is checked, so the walk continues while the eighth
                    // component is "8", and the first cell without it ends the walk.
                    type = splited[7].ToString();

                    if (type.Equals("8"))
                    {

                        // Each column-2 cell starts a new tray, so trays are created during the
                        // walk's first column.
                        if (Convert.ToInt32(splited[10]) == 2)
                        {
                            PrinterTray tray = new PrinterTray();
                            trays.Add(tray);
                        }

                        // Same mapping as the alert walk: the n-th cell of a column goes to the
                        // n-th tray. A column with more cells than trays raises an out-of-range
                        // exception, which the catch below turns into the end of the walk.
                        if (Convert.ToInt32(splited[10]) == lastColumn)
                        {
                            index++;
                        }
                        else
                        {
                            index = 0;
                        }

                        // Columns missing from this switch, such as 1, are read but not stored;
                        // text columns keep the raw value, and the others go through
                        // Convert.ToInt32.
                        switch (Convert.ToInt32(splited[10]))
                        {
                            case 2:
                                trays[index].Type = Convert.ToInt32(value);
                                break;
                            case 3:
                                trays[index].DimUnit = Convert.ToInt32(value);
                                break;
                            case 4:
                                trays[index].MediaDimFeedDirDeclared = Convert.ToInt32(value);
                                break;
                            case 5:
                                trays[index].MediaDimXFeedDirDeclared = Convert.ToInt32(value);
                                break;
                            case 6:
                                trays[index].MediaDimFeedDirChosen = Convert.ToInt32(value);
                                break;
                            case 7:
                                trays[index].MediaDimXFeedDirChosen = Convert.ToInt32(value);
                                break;
                            case 8:
                                trays[index].CapacityUnit = Convert.ToInt32(value);
                                break;
                            case 9:
                                trays[index].MaxCapacity = Convert.ToInt32(value);
                                break;
                            case 10:
                                trays[index].CurrentLevel = Convert.ToInt32(value);
                                // Stores the exact OID of this tray's level cell, so
                                // RefreshInputStatus can re-read it without another walk.
                                trays[index].CurrentStatusOID = trayOid;
                                break;
                            case 11:
                                trays[index].Status = Convert.ToInt32(value);
                                break;
                            case 12:
                                trays[index].MediaName = value;
                                break;
                            case 13:
                                trays[index].Name = value;
                                break;
                            case 14:
                                trays[index].VendorName = value;
                                break;
                            case 15:
                                trays[index].Model = value;
                                break;
                            case 16:
                                trays[index].Version = value;
                                break;
                            case 17:
                                trays[index].SerialNumber = value;
                                break;
                            case 18:
                                trays[index].Description = value;
                                break;
                            case 19:
                                trays[index].Security = Convert.ToInt32(value);
                                break;
                            case 20:
                                trays[index].MediaWeight = Convert.ToInt32(value);
                                break;
                            case 21:
                                trays[index].MediaType = value;
                                break;
                            case 22:
                                trays[index].MediaColor = value;
                                break;
                            case 23:
                                trays[index].MediaFormParts = Convert.ToInt32(value);
                                break;
                        }

                        // Set for every column, so the first cell of a new column resets index to
                        // 0.
                        lastColumn = Convert.ToInt32(splited[10]);
                    }
                   
                }
                catch { break; }

            } while (type.Equals("8"));

            // Any exception in the loop, a non-numeric cell included, only ends the walk, so this
            // list may be partial or empty.
            return trays;
        }

        public int RefreshInputStatus(string statusOID, PrinterDevice printerDevice)
        {
            // A single read of an OID stored by GetAllTrays; a non-numeric reply makes
            // Convert.ToInt32 throw, and nothing here catches it.
            return Convert.ToInt32(SnmpHelper.GetResponse(statusOID, printerDevice).ToString());
        }
    }
}
