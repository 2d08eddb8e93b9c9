using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static FensaTra.SDK.Setup.AgentSDK;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>
    /// Statistics reader for a second Sharp colour copier model. It uses the same supply indexes as
    /// the BP70C55, plus an image transfer kit at index 31.
    /// </summary>
    public class BP70C65 : SharpStatistics
    {
        /// <summary>
        /// Stores the target device for all later SNMP queries and logs its identity at debug
        /// level.
        /// </summary>
        public BP70C65(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Reads the interpreter version at interpreter index 1, not 2 as in the BP70C55. This call
        /// has no try/catch, so an SNMP failure or a null response propagates to the caller instead
        /// of returning an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", PrinterDevice).ToString();
        }

        /// <summary>
        /// The capability flags are hard-coded to true for this model; the device is never queried
        /// for them.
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
        /// Only StatusRemain is filled here; Level keeps whatever the Supply constructor gives it.
        /// The comment on the black toner below explains why: for this model, only status is
        /// identified, not levels. A failure on any of the thirty GETs aborts the method, and the
        /// supplies added before it stay in place.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base supplies are loaded before the model-specific ones, so they come first in
            // the list.
            base.LoadSuppliesList();

            // Black Toner
            var blackToner = new Supply(SupplyType.tonerBlack);
            // Index 6 is used for both the description and the status read. The two OIDs of each
            // supply must keep the same final index.
            blackToner.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", PrinterDevice).ToString();
            // The raw Printer MIB level is stored as a status. Negative values there are status
            // codes, not amounts.
            blackToner.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", PrinterDevice); // Status
            // Capacity is forced to NoApply, so nothing downstream can turn the status into a
            // percentage.
            blackToner.MaxCapacity = (int)StatusOID.NoApply; // essas informações são incorretas (blackToner.Capacity == 100), neste modelo a capacidade de Toner é por cores (exceto black)
            blackToner.ColorantValue = "NoApply"; // Black Toner  => Removido pois identifico o status apenas e não os níveis
            Statistic.AddSupply(PrinterDevice, blackToner); // Black Toner => Cópia

            // 1 ---------------------------------------
            var supplyCYAN = new Supply(SupplyType.tonerColor);
            supplyCYAN.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", PrinterDevice).ToString();
            supplyCYAN.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", PrinterDevice); // Status
            supplyCYAN.MaxCapacity = (int)StatusOID.NoApply; // essas informações são incorretas (blackToner.Capacity == 100), neste modelo a capacidade de Toner é por cores (exceto black)
            supplyCYAN.ColorantValue = "Cyan"; // Cyan (Azul Ciano)
            Statistic.AddSupply(PrinterDevice, supplyCYAN);// Cyan (Azul Ciano) => Cópia

            // 2 ---------------------------------------
            var supplyMAGENTA = new Supply(SupplyType.tonerColor);
            supplyMAGENTA.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", PrinterDevice).ToString();
            supplyMAGENTA.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", PrinterDevice); // Status
            supplyMAGENTA.MaxCapacity = (int)StatusOID.NoApply; // essas informações são incorretas (blackToner.Capacity == 100), neste modelo a capacidade de Toner é por cores (exceto black)
            supplyMAGENTA.ColorantValue = "Magenta"; // Magenta
            Statistic.AddSupply(PrinterDevice, supplyMAGENTA); // Magenta => Cópia

            // 3 ---------------------------------------
            var supplyYELLOW = new Supply(SupplyType.tonerColor);
            supplyYELLOW.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", PrinterDevice).ToString();
            supplyYELLOW.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", PrinterDevice); // Status
            supplyYELLOW.MaxCapacity = (int)StatusOID.NoApply; // essas informações são incorretas (blackToner.Capacity == 100), neste modelo a capacidade de Toner é por cores (exceto black)
            supplyYELLOW.ColorantValue = "Yellow"; // Yellow
            Statistic.AddSupply(PrinterDevice, supplyYELLOW); // Yellow => Cópia

            // 4 ---------------------------------------
            var supplyBLACK = new Supply(SupplyType.tonerColor);
            supplyBLACK.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", PrinterDevice).ToString();
            supplyBLACK.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", PrinterDevice); // Status
            supplyBLACK.MaxCapacity = (int)StatusOID.NoApply; // essas informações são incorretas (blackToner.Capacity == 100), neste modelo a capacidade de Toner é por cores (exceto black)
            supplyBLACK.ColorantValue = "Black"; // Black
            Statistic.AddSupply(PrinterDevice, supplyBLACK); // Black => Cópia

            // 5 ---------------------------------------
            var drumCartridge = new Supply(SupplyType.fuser);
            // Index 16 follows index 10; indexes 11 to 15 are not read for this model either.
            drumCartridge.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", PrinterDevice).ToString(); // DRUM CARTRIDGE
            drumCartridge.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", PrinterDevice); // Status => Not Full
            drumCartridge.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            drumCartridge.ColorantValue = "NoApply"; // Não aplicável
            Statistic.AddSupply(PrinterDevice, drumCartridge); // DRUM CARTRIDGE => Cópia

            // 6 ---------------------------------------
            var wasteTonerBox = new Supply(SupplyType.fuser);
            wasteTonerBox.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", PrinterDevice).ToString(); // WASTE TONER BOX
            wasteTonerBox.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.17", PrinterDevice); // Status => Not Full
            wasteTonerBox.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            wasteTonerBox.ColorantValue = "NoApply"; // Não aplicável
            Statistic.AddSupply(PrinterDevice, wasteTonerBox); // WASTE TONER BOX => Cópia

            // 7 ---------------------------------------
            var fuserUnit = new Supply(SupplyType.wasteTonerReceptacle);
            fuserUnit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", PrinterDevice).ToString(); // FUSER UNIT
            fuserUnit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", PrinterDevice); // Status => Not Full
            fuserUnit.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            fuserUnit.ColorantValue = "NoApply"; // Não aplicável
            Statistic.AddSupply(PrinterDevice, fuserUnit); // FUSER UNIT => Cópia

            // 8 ---------------------------------------
            var transferBelt = new Supply(SupplyType.transferUnit);
            transferBelt.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", PrinterDevice).ToString(); // TRANSFER BELT
            transferBelt.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", PrinterDevice); // Status => Not Full
            transferBelt.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            transferBelt.ColorantValue = "NoApply"; // Não aplicável
            Statistic.AddSupply(PrinterDevice, transferBelt); // TRANSFER BELT => Cópia

            // 9 ---------------------------------------
            var stapleCartridge = new Supply(SupplyType.cartridge);
            // Indexes 22 and 23 are the staple entries; indexes 20 and 21 are not read.
            stapleCartridge.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.22", PrinterDevice).ToString(); // Staple cartridge case
            stapleCartridge.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.22", PrinterDevice); // Level / Remaining
            stapleCartridge.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            stapleCartridge.ColorantValue = "NoApply"; // Não aplicável
            Statistic.AddSupply(PrinterDevice, stapleCartridge); // STAPLE CARTRIDGE => Cópia

            // 10 ---------------------------------------
            var stapleWasteTonerContainer = new Supply(SupplyType.transferUnit);
            stapleWasteTonerContainer.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", PrinterDevice).ToString(); // Staple waste ton. Con.
            stapleWasteTonerContainer.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", PrinterDevice); // Status => Not Full
            stapleWasteTonerContainer.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            stapleWasteTonerContainer.ColorantValue = "NoApply"; // Não aplicável
            Statistic.AddSupply(PrinterDevice, stapleWasteTonerContainer); // STAPLE WASTE TON. CON. => Cópia

            // 11 ---------------------------------------
            var drumUnitCYAN = new Supply(SupplyType.inkCartridge);
            // Indexes 25 to 28 are the drum units, in the order C, M, Y, K.
            drumUnitCYAN.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", PrinterDevice).ToString(); // DRUM UNIT C
            drumUnitCYAN.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", PrinterDevice); // Status => Not Full
            drumUnitCYAN.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            drumUnitCYAN.ColorantValue = "Cyan"; // Cyan
            Statistic.AddSupply(PrinterDevice, drumUnitCYAN); // DRUM UNIT C => Cópia

            // 12 ---------------------------------------
            var drumUnitMAGENTA = new Supply(SupplyType.inkCartridge);
            drumUnitMAGENTA.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", PrinterDevice).ToString(); // DRUM UNIT M
            drumUnitMAGENTA.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.26", PrinterDevice); // Status => Not Full
            drumUnitMAGENTA.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            drumUnitMAGENTA.ColorantValue = "Magenta"; // Magenta
            Statistic.AddSupply(PrinterDevice, drumUnitMAGENTA); // DRUM UNIT M => Cópia

            // 13 ---------------------------------------
            var drumUnitYELLOW = new Supply(SupplyType.inkCartridge);
            drumUnitYELLOW.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", PrinterDevice).ToString(); // DRUM UNIT Y
            drumUnitYELLOW.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.27", PrinterDevice); // Status => Not Full
            drumUnitYELLOW.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            drumUnitYELLOW.ColorantValue = "Yellow"; // Yellow
            Statistic.AddSupply(PrinterDevice, drumUnitYELLOW); // DRUM UNIT Y => Cópia

            // 14 ---------------------------------------
            var drumUnitBLACK = new Supply(SupplyType.inkCartridge);
            drumUnitBLACK.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", PrinterDevice).ToString(); // DRUM UNIT K
            drumUnitBLACK.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.28", PrinterDevice); // Status => Not Full
            drumUnitBLACK.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            drumUnitBLACK.ColorantValue = "Black"; // Black
            Statistic.AddSupply(PrinterDevice, drumUnitBLACK); // DRUM UNIT K => Cópia

            // 15 ---------------------------------------
            var imagetransferkit = new Supply(SupplyType.transferCleaner);
            imagetransferkit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.31", PrinterDevice).ToString(); // Image transfer kit
            imagetransferkit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.31", PrinterDevice); // Status => Not Full
            imagetransferkit.MaxCapacity = (int)StatusOID.NoApply; // Não possui informações de capacidade (1111-1 / ok)
            imagetransferkit.ColorantValue = "NoApply"; // Não aplicável
            Statistic.AddSupply(PrinterDevice, imagetransferkit); // Image transfer kit => Cópia
        }

        /// <summary>
        /// Counters come from the shared Sharp engine, so any change to counter OIDs belongs in the
        /// engine, not in this class.
        /// </summary>
        public override void LoadCountersList()
        {
            new SharpDefaultEngine(PrinterDevice).LoadCountersList();
        }
    }
}
