using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static FensaTra.SDK.Setup.AgentSDK;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>
    /// Statistics reader for one Sharp colour copier model. It fixes the capability flags, reads
    /// the firmware and supplies over SNMP, and hands the page counters to the shared Sharp engine.
    /// </summary>
    public class BP70C55 : SharpStatistics
    {
        /// <summary>
        /// Stores the device that every later SNMP query in this class targets, and logs which
        /// manufacturer, model and address is being read.
        /// </summary>
        public BP70C55(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This model always reports copier, duplex, colour, fax and scan capability without asking
        /// the device, so these flags stay true even if SNMP is unreachable.
        /// </summary>
        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }

        /// <summary>
        /// Reads the interpreter version column of the Printer MIB at interpreter index 2. Any
        /// failure, including a missing OID or a null response, returns an empty string, so a
        /// firmware read error never stops the rest of the collection.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.2", PrinterDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds fourteen supplies after the base list. Each supply costs two separate SNMP GETs,
        /// one for the description and one for the level. There is no try/catch here, so an
        /// exception on any read leaves the supplies already added in place and skips the rest.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base list is loaded first, so the model-specific supplies are added after
            // whatever the base class adds.
            base.LoadSuppliesList();

            // Black Toner
            var blackToner = new Supply(SupplyType.tonerBlack);
            // The last OID arc is the Printer MIB supply index, and the description and level OIDs
            // of one supply must share it. Here both use index 6.
            blackToner.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", PrinterDevice).ToString();
            // Level and StatusRemain both get the same raw value. In the Printer MIB, a negative
            // level is a status code rather than an amount, so consumers must not treat it as a
            // percentage.
            blackToner.Level = blackToner.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", PrinterDevice);
            blackToner.ColorantValue = "NoApply"; // Black Toner
            // MaxCapacity is set to the NoApply marker instead of the device's capacity, so no
            // percentage can be computed from the level for this supply.
            blackToner.MaxCapacity = (int)StatusOID.NoApply; // essas informações são incorretas (blackToner.Capacity == 100), neste modelo a capacidade de Toner é por cores (exceto black)
            Statistic.AddSupply(PrinterDevice, blackToner); // Black Toner => Cópia

            // 1 ---------------------------------------

            var supplyCYAN = new Supply(SupplyType.tonerCyan);
            // Indexes 7 to 10 are the four colour toners, in the order cyan, magenta, yellow,
            // black. The colour is identified only through ColorantValue.
            supplyCYAN.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", PrinterDevice).ToString();
            supplyCYAN.Level = supplyCYAN.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", PrinterDevice);
            supplyCYAN.ColorantValue = "Cyan"; // Cyan (Azul Ciano)
            supplyCYAN.MaxCapacity = (int)StatusOID.NoApply; // essas informações são incorretas (blackToner.Capacity == 100), neste modelo a capacidade de Toner é por cores (exceto black)
            Statistic.AddSupply(PrinterDevice, supplyCYAN); // Cyan (Azul Ciano) => Cópia

            // 2 ---------------------------------------

            var supplyMAGENTA = new Supply(SupplyType.tonerColor);
            supplyMAGENTA.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", PrinterDevice).ToString();
            supplyMAGENTA.Level = supplyMAGENTA.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", PrinterDevice);
            supplyMAGENTA.ColorantValue = "Magenta"; // Magenta
            supplyMAGENTA.MaxCapacity = (int)StatusOID.NoApply; // essas informações são incorretas (blackToner.Capacity == 100), neste modelo a capacidade de Toner é por cores (exceto black)
            Statistic.AddSupply(PrinterDevice, supplyMAGENTA); // Magenta => Cópia

            // 3 ---------------------------------------

            var supplyYELLOW = new Supply(SupplyType.tonerColor);
            supplyYELLOW.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", PrinterDevice).ToString();
            supplyYELLOW.Level = supplyYELLOW.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", PrinterDevice);
            supplyYELLOW.ColorantValue = "Yellow"; // Yellow
            supplyYELLOW.MaxCapacity = (int)StatusOID.NoApply; // essas informações são incorretas (blackToner.Capacity == 100), neste modelo a capacidade de Toner é por cores (exceto black)
            Statistic.AddSupply(PrinterDevice, supplyYELLOW); // Yellow => Cópia

            // 4 ---------------------------------------

            var supplyBLACK = new Supply(SupplyType.tonerColor);
            // Index 10 is a second black entry, separate from the index 6 entry above, and both
            // are added as supplies.
            supplyBLACK.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", PrinterDevice).ToString();
            supplyBLACK.Level = supplyBLACK.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", PrinterDevice);
            supplyBLACK.ColorantValue = "Black"; // Black
            supplyBLACK.MaxCapacity = (int)StatusOID.NoApply; // essas informações são incorretas (blackToner.Capacity == 100), neste modelo a capacidade de Toner é por cores (exceto black)
            Statistic.AddSupply(PrinterDevice, supplyBLACK); // Black => Cópia

            // 5 ---------------------------------------

            var drumCartridge = new Supply(SupplyType.fuser);
            // Indexes 11 to 15 are skipped; the next supply read is index 16. The description and
            // level OIDs stay paired by index.
            drumCartridge.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", PrinterDevice).ToString(); // DRUM CARTRIDGE
            drumCartridge.Level = drumCartridge.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", PrinterDevice); // Status => Not Full
            drumCartridge.ColorantValue = "NoApply"; // Não aplicável
            drumCartridge.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            Statistic.AddSupply(PrinterDevice, drumCartridge); // DRUM CARTRIDGE => Cópia

            // 6 ---------------------------------------

            var wasteTonerBox = new Supply(SupplyType.fuser);
            wasteTonerBox.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", PrinterDevice).ToString(); // WASTE TONER BOX
            wasteTonerBox.Level = wasteTonerBox.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.17", PrinterDevice); // Status => Not Full
            wasteTonerBox.ColorantValue = "NoApply"; // Não aplicável
            wasteTonerBox.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            Statistic.AddSupply(PrinterDevice, wasteTonerBox); // WASTE TONER BOX => Cópia

            // 7 ---------------------------------------

            var fuserUnit = new Supply(SupplyType.wasteTonerReceptacle);
            fuserUnit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", PrinterDevice).ToString(); // FUSER UNIT
            fuserUnit.Level = fuserUnit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", PrinterDevice); // Status => Not Full
            fuserUnit.ColorantValue = "NoApply"; // Não aplicável
            fuserUnit.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            Statistic.AddSupply(PrinterDevice, fuserUnit); // FUSER UNIT => Cópia

            // 8 ---------------------------------------

            var transferBelt = new Supply(SupplyType.transferUnit);
            transferBelt.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", PrinterDevice).ToString(); // TRANSFER BELT
            transferBelt.Level = transferBelt.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", PrinterDevice); // Status => Not Full
            transferBelt.ColorantValue = "NoApply"; // Não aplicável
            transferBelt.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            Statistic.AddSupply(PrinterDevice, transferBelt); // TRANSFER BELT => Cópia

            // 9 ---------------------------------------

            var stapleCartridge = new Supply(SupplyType.cartridge);
            // Indexes 20 and 21 are skipped. The staple entries use indexes 22 and 23.
            stapleCartridge.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.22", PrinterDevice).ToString(); // Staple cartridge case
            stapleCartridge.Level = stapleCartridge.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.22", PrinterDevice); // Level / Remaining
            stapleCartridge.ColorantValue = "NoApply"; // Não aplicável
            stapleCartridge.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            Statistic.AddSupply(PrinterDevice, stapleCartridge); // STAPLE CARTRIDGE => Cópia

            // 10 ---------------------------------------

            var stapleWasteTonerContainer = new Supply(SupplyType.transferUnit);
            stapleWasteTonerContainer.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", PrinterDevice).ToString(); // Staple waste ton. Con.
            stapleWasteTonerContainer.Level = stapleWasteTonerContainer.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", PrinterDevice); // Status => Not Full
            stapleWasteTonerContainer.ColorantValue = "NoApply"; // Não aplicável
            stapleWasteTonerContainer.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            Statistic.AddSupply(PrinterDevice, stapleWasteTonerContainer); // STAPLE WASTE TON. CON. => Cópia

            #region BP70C55

            // 11 ---------------------------------------

            var drumUnitCYAN = new Supply(SupplyType.inkCartridge);
            // Indexes 25 to 28 are the per-colour drum units, in the order C, M, Y, K, matching
            // the colorant values set below each one.
            drumUnitCYAN.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", PrinterDevice).ToString(); // DRUM UNIT C
            drumUnitCYAN.Level = drumUnitCYAN.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", PrinterDevice); // Status => Not Full
            drumUnitCYAN.ColorantValue = "Cyan"; // Cyan
            drumUnitCYAN.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            Statistic.AddSupply(PrinterDevice, drumUnitCYAN); // DRUM UNIT C => Cópia

            // 12 ---------------------------------------

            var drumUnitMAGENTA = new Supply(SupplyType.inkCartridge);
            drumUnitMAGENTA.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", PrinterDevice).ToString(); // DRUM UNIT M
            drumUnitMAGENTA.Level = drumUnitMAGENTA.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.26", PrinterDevice); // Status => Not Full
            drumUnitMAGENTA.ColorantValue = "Magenta"; // Magenta
            drumUnitMAGENTA.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            Statistic.AddSupply(PrinterDevice, drumUnitMAGENTA); // DRUM UNIT M => Cópia

            // 13 ---------------------------------------

            var drumUnitYELLOW = new Supply(SupplyType.inkCartridge);
            drumUnitYELLOW.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", PrinterDevice).ToString(); // DRUM UNIT Y
            drumUnitYELLOW.Level = drumUnitYELLOW.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.27", PrinterDevice); // Status => Not Full
            drumUnitYELLOW.ColorantValue = "Yellow"; // Yellow
            drumUnitYELLOW.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            Statistic.AddSupply(PrinterDevice, drumUnitYELLOW); // DRUM UNIT Y => Cópia

            // 14 ---------------------------------------

            var drumUnitBLACK = new Supply(SupplyType.inkCartridge);
            drumUnitBLACK.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", PrinterDevice).ToString(); // DRUM UNIT K
            drumUnitBLACK.Level = drumUnitBLACK.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.28", PrinterDevice); // Status => Not Full
            drumUnitBLACK.ColorantValue = "Black"; // Black
            drumUnitBLACK.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            Statistic.AddSupply(PrinterDevice, drumUnitBLACK); // DRUM UNIT K => Cópia
            #endregion
        }

        /// <summary>
        /// Counter loading does not use any per-model OIDs. It is delegated to a fresh
        /// SharpDefaultEngine built on the same device.
        /// </summary>
        public override void LoadCountersList()
        {
            new SharpDefaultEngine(PrinterDevice).LoadCountersList();
        }
    }
}
