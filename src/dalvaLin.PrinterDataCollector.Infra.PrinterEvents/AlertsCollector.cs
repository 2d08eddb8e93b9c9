/*
 * Walks one device's alert table with successive GetNextResponse calls and builds one Alert per
 * row. Values arrive one column at a time. Each column-2 cell appends a new Alert, and the cells
 * of each later column are assigned to the alerts in the order they were created, tracked by index
 * and lastColumn. The walk stops when the returned OID leaves the "43.18" prefix, when the OID
 * comes back empty, or when a cell outside column 8 is empty. Any exception discards the partial
 * list and is rethrown as ReadPrinterAlertException naming the OID reached.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;

using dalvaLin.PrinterDataCollector.Infra.PrinterEvents.Alerts;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
namespace dalvaLin.PrinterDataCollector.Infra.PrinterEvents
{
    public class AlertsCollector : IAlertsCollector
    {
        public List<Alert> GetAlerts(PrinterDevice device)
        {
            List<Alert> alerts = new List<Alert>();
            string type = string.Empty;
            // Starting point of the walk; the ref call below replaces it with each returned OID,
            // so it also records how far the walk got.
            string alertOid = ".1.3.6.1.2.1.43.18.1.1.2.1";

            // index is the alert the current cell belongs to, and lastColumn is the column of the
            // previous cell; together they map the n-th cell of a column to the n-th alert.
            int index = 0;
            int lastColumn = 0;

            do
            {
                try
                {
                    // GetNextResponse moves alertOid forward to the OID it returned,
                    // so each pass reads the next cell.
                    string value = SnmpHelper.GetNextResponse(ref alertOid, device).ToString();

                    if (string.IsNullOrEmpty(alertOid))
                    {
                        break;
                    }

                    // Removing the leading dot keeps the positions below fixed: for
                    // "1.3.6.1.2.1.43.18.1.1.2.1.5", splited[6] and [7] are "43" and "18", and
                    // splited[10] is "2", the column number.
                    if (alertOid.StartsWith("."))
                    {
                        alertOid = alertOid.Substring(1);
                    }

                 
                    string[] splited = alertOid.Split('.');


                    type = splited[6].ToString() + "." + splited[7].ToString();

                    // A cell outside this prefix is not stored, and it also ends the loop because
                    // type then fails the while condition.
                    if (type.Equals("43.18"))
                    {
                        // An empty value ends the walk and keeps the alerts read so far, except in
                        // column 8, where an empty description is stored.
                        if (string.IsNullOrEmpty(value))
                        {
                            if (Convert.ToInt32(splited[10]) != 8)
                                break;
                        }



                        // Column 2 comes first in the walk, so each row's Alert is created there;
                        // the other columns only fill alerts that already exist.
                        if (Convert.ToInt32(splited[10]) == 2)
                        {
                            Alert alert = new Alert();
                            alerts.Add(alert);
                        }

                        // Trace for two alerts: the first column-2 cell creates alert 0 and,
                        // because the column changed, index resets to 0; the second creates alert
                        // 1 and, in the same column, index moves to 1. The first column-3 cell
                        // resets index to 0, and the second moves it to 1.
                        if (Convert.ToInt32(splited[10]) == lastColumn)
                        {
                            // A column with more cells than there are alerts has its extra cells
                            // skipped; continue jumps to the while check, which still holds.
                            if (index >= alerts.Count - 1)
                            {
                                continue;
                            }
                            else
                            {
                                index++;
                            }
                        }
                        else
                        {
                            index = 0;
                        }

                        // Columns not listed here, such as 5, are read but not stored.
                        switch (Convert.ToInt32(splited[10]))
                        {
                            case 2:
                                alerts[index].Severity = Convert.ToInt32(value);
                                break;
                            case 3:
                                alerts[index].Training = Convert.ToInt32(value);
                                break;
                            case 4:
                                alerts[index].Unit = Convert.ToInt32(value);
                                break;
                            case 6:
                                alerts[index].Location = Convert.ToInt32(value);
                                break;

                            case 7:
                                // A value of "-1" is stored as 503.
                                alerts[index].DescriptionCode = Convert.ToInt32(value.Replace("-1", "503"));
                                break;

                            case 8:
                                alerts[index].Description = value.TrimEnd();
                                break;
                        }

                        // This is updated for unlisted columns too, so the first cell of any new
                        // column resets index.
                        lastColumn = Convert.ToInt32(splited[10]);
                    }
                }
                catch(Exception ex)
                {
                    alerts.Clear();
                    // The message carries alertOid, the last OID the walk reached.
                    throw new ReadPrinterAlertException($"Failed to read printer alert from {alertOid}", ex);
                }

            } while (type.Equals("43.18"));

            // The list is empty when the first returned OID is empty or already outside the
            // prefix, or when the first column-2 value is empty.
            return alerts;
        }
    }
}
