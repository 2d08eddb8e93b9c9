/*
 * Turns alerts read from one printer into Events for that printer. GetEvent drops null alerts and
 * those that IsOnBlackList rejects. It remaps Other or Unknown codes through the longest matching
 * key of _genericAlerts, then passes known codes to GenerateEvent, along with any described alert
 * when EventSettings.IncludeAllAlerts is set. For no-paper codes, GenerateEvent checks the trays:
 * PrinterHasPaper loads them once through IPrinterTryasCollector and refreshes the first tray's
 * level, and NoPaperDescription lists every cached tray. The instance keeps state across calls, so
 * a no-paper description is written at most once per generator.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Domain.Features.Events.Enums;
using dalvaLin.PrinterDataCollector.Infra.PrinterEvents.Events;
using dalvaLin.PrinterDataCollector.Infra.PrinterEvents.PrinterTrays;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using Event = dalvaLin.PrinterDataCollector.Domain.Features.Events.Event;
using System;
using System.Collections.Generic;
using System.Text;

namespace dalvaLin.PrinterDataCollector.Infra.PrinterEvents
{
    public class EventGenerator : IEventGenerator
    {
        /// <summary>
        /// Each generator is bound to one device; its tray cache and no-paper flag start empty and
        /// are shared by all later GetEvent calls.
        /// </summary>
        public EventGenerator(PrinterDevice device)
        {
            _noPaperCollected = false;
            _deviceTrays = new List<PrinterTray>();
            _printerTryasCollector = new PrinterTryasCollector();
            _device = device;
            _genericAlerts = new Dictionary<string, int>();
        }

        /// <summary>
        /// Set once a no-paper description has been written and never cleared, so later no-paper
        /// alerts from this generator get events without that description.
        /// </summary>
        bool _noPaperCollected;

        /// <summary>
        /// Maps a text fragment to a description code; it starts empty in the constructor, and
        /// GetEvent only reads it.
        /// </summary>
        Dictionary<string, int> _genericAlerts;
        /// <summary>
        /// Tray cache filled on first need by PrinterHasPaper and reused by NoPaperDescription.
        /// </summary>
        List<PrinterTray> _deviceTrays;
        IPrinterTryasCollector _printerTryasCollector;
        PrinterDevice _device;

        /// <summary>
        /// Returns null for a null alert or a blacklisted one, and for an undefined code when
        /// IncludeAllAlerts is off or the description is empty.
        /// </summary>
        public Event GetEvent(Alert alert)
        {
            Event generatedEvent = null;
            
            if(alert is not null)
            {
                // The blacklist sees the raw code, before any remapping below.
                if (!IsOnBlackList(alert))
                {
                    if (Enum.IsDefined(typeof(DescriptionCode), alert.DescriptionCode))
                    {
                        if (alert.DescriptionCode == DescriptionCode.Other.GetHashCode() ||
                            alert.DescriptionCode == DescriptionCode.Unknown.GetHashCode())
                        {
                            string keyFound = string.Empty;
                            // The longest matching key wins, compared case-insensitively: with
                            // keys "jam" and "paper jam" and the description "Paper Jam in tray
                            // 2", "paper jam" is chosen. With no match the code stays Other or
                            // Unknown.
                            foreach (var genericAlert in _genericAlerts)
                            {
                                if (alert.Description.ToLower().Contains(genericAlert.Key.ToLower()))
                                    if (genericAlert.Key.Length > keyFound.Length)
                                        keyFound = genericAlert.Key;
                            }
                            // The caller's Alert is changed in place, so it keeps the mapped
                            // DescriptionCode after this call.
                            if (!string.IsNullOrEmpty(keyFound))
                                alert.DescriptionCode = _genericAlerts[keyFound];
                        }
                        generatedEvent = GenerateEvent(alert, _device.Id);
                    }
                    else if(!string.IsNullOrEmpty(alert.Description) && 
                            EventSettings.IncludeAllAlerts)
                    {
                        // Codes outside DescriptionCode pass only with a non-empty description and
                        // IncludeAllAlerts set.
                        generatedEvent = GenerateEvent(alert, _device.Id);
                    }
                }
            }

            return generatedEvent;
        }

        private Event GenerateEvent(Alert alert, int printerId)
        {
            // Every event starts with Id 0, unsolved and without DateSolved; the other fields copy
            // the alert, plus the printer id passed in.
            var anEvent = new Event()
            {
                Id = 0,
                Unit = alert.Unit,
                DateRaised = alert.DateRaised,
                DateSolved = null,
                IsSolved = false,
                DescriptionCode = alert.DescriptionCode,
                Location = alert.Location,
                Training = alert.Training,
                Severity = alert.Severity,
                PrinterDeviceID = printerId
            };

            if(IsRfcNoPaper(alert.DescriptionCode))
            {
                // _noPaperCollected is tested first so that the tray reads in PrinterHasPaper are
                // skipped once a description has been written; when this test fails, Description
                // stays unset.
                if (_noPaperCollected == false && PrinterHasPaper() == false)
                {
                    anEvent.Description = NoPaperDescription();
                    _noPaperCollected = true;
                }
            }
            else
            {
                // Removes each pair of adjacent spaces and then trims, so "Door open   " becomes
                // "Door open".
                anEvent.Description = alert.Description.Replace("  ", "").Trim();
            }

            return anEvent;
        }

        private bool IsRfcNoPaper(int rfcCode)
        {
            return rfcCode == DescriptionCode.InputMediaSupplyEmpty.GetHashCode()
                || rfcCode == DescriptionCode.InputMediaChangeRequest.GetHashCode()
                || rfcCode == DescriptionCode.InputManualInputRequest.GetHashCode();
        }

        private bool PrinterHasPaper()
        {
            // Trays are fetched only when the cache is null or empty, so a device that reports no
            // trays is queried again on each call.
            if (_deviceTrays == null || _deviceTrays.Count == 0)
            {
                _deviceTrays = _printerTryasCollector.GetAllTrays(_device);
            }

            // Only the first tray is refreshed and decides the result, because the loop returns on
            // its first pass; with no trays the result is false.
            foreach (var aTray in _deviceTrays)
            {
                aTray.CurrentLevel = _printerTryasCollector.RefreshInputStatus(aTray.CurrentStatusOID, _device);
                return (aTray.HasNoPaper());
            }

            return false;
        }

        private string NoPaperDescription()
        {
            StringBuilder noPaperDescription = new StringBuilder();
            // Lists every cached tray, using Description when Name is empty: trays "Tray 1" and an
            // unnamed one described as "Bypass" give "No Paper: Tray 1; Bypass; ". It relies on
            // PrinterHasPaper having filled _deviceTrays just before.
            noPaperDescription.Append("No Paper: ");

            foreach (var aTray in _deviceTrays)
            {
                string traysName = aTray.Name;
                if (string.IsNullOrEmpty(traysName))
                {
                    traysName = aTray.Description;
                }

                noPaperDescription.Append(traysName + "; ");
            }
            return noPaperDescription.ToString();
        }

        /// <summary>
        /// True means the alert gives no event. An alert that needs no intervention (hidden) is
        /// always dropped, and three codes follow the settings. The listed routine changes (closed,
        /// power, ready, media changes) are always dropped.
        /// </summary>
        private bool IsOnBlackList(Alert alert)
        {
            // Checked before the code, so an alert needing no intervention is dropped whatever the
            // settings say.
            if (alert.Training == (int)TrainingLevel.NoInterventionRequired)
                return true;

            int code = alert.DescriptionCode;
            switch (code)
            {
                // These three cases keep the alert only when the matching setting is on.
                case (int)DescriptionCode.Other: return !EventSettings.IncludeOtherAlerts;
                case (int)DescriptionCode.Unknown: return !EventSettings.IncludeUnknownAlerts;

                case (int)DescriptionCode.PrinterOffline: return !EventSettings.IncludePrinterOfflineAlerts;

                case (int)DescriptionCode.CoverClosed: return true;
                case (int)DescriptionCode.InterlockClosed: return true;
                case (int)DescriptionCode.ConfigurationChange: return true;
                case (int)DescriptionCode.SubunitClosed: return true;
                case (int)DescriptionCode.SubunitTurnedOn: return true;
                case (int)DescriptionCode.SubunitTurnedOff: return true;
                case (int)DescriptionCode.SubunitPowerSaver: return true;
                case (int)DescriptionCode.SubunitWarmingUp: return true;
                case (int)DescriptionCode.SubunitAdded: return true;
                case (int)DescriptionCode.SubunitResourceAdded: return true;
                case (int)DescriptionCode.DoorClosed: return true;
                case (int)DescriptionCode.PowerUp: return true;
                case (int)DescriptionCode.PowerDown: return true;
                case (int)DescriptionCode.PrinterNMSReset: return true;
                case (int)DescriptionCode.PrinterManualReset: return true;
                case (int)DescriptionCode.PrinterReadyToPrint: return true;
                case (int)DescriptionCode.InputMediaSizeChange: return true;
                case (int)DescriptionCode.InputMediaWeightChange: return true;
                case (int)DescriptionCode.InputMediaTypeChange: return true;
                case (int)DescriptionCode.InputMediaColorChange: return true;
                case (int)DescriptionCode.InputMediaFormPartsChange: return true;
                case (int)DescriptionCode.InputMediaSupplyLow: return true;
                case (int)DescriptionCode.MarkerFuserUnderTemperature: return true;
                case (int)DescriptionCode.MarkerAdjustingPrintQuality: return true;
                case (int)DescriptionCode.MediaPathCannotDuplexMediaSelected: return true;
                // Falls through to share the return below.
                case (int)DescriptionCode.InterpreterMemoryDecrease:
                case (int)DescriptionCode.InterpreterCartridgeAdded:
                    return true;
                case (int)DescriptionCode.InterpreterResourceAdded: return true;
                case (int)DescriptionCode.AlertRemovalOfBinaryChangeEntry: return true;
                // Any other code, including one not defined in DescriptionCode, is not
                // blacklisted.
                default:
                    return false;
            }
        }
    }
}
