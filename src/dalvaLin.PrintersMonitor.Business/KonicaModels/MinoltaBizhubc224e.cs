/*
 * Reads one multifunction device model over SNMP and fills the shared PrinterDevice with its
 * capability flags, firmware text, page counters and supply types. The constructor stores the
 * device, and every later method reads from and writes to that same object. The capability getters
 * set their flags without querying the device. The firmware and counter methods query fixed OIDs
 * through SnmpHelper and record each Counter with Statistic.AddCounter. LoadSuppliesList lets the
 * base class build the supply list first, then re-types its entries by matching words in their
 * descriptions.
 */
#pragma warning disable IDE1006

using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
   /// <summary>
   /// Model-specific reader that overrides the Konica base members; each instance serves the single
   /// device passed to its constructor.
   /// </summary>
   public class MinoltaBizhubc224e : KonicaStatistics
   {
      /// <summary>
      /// Every read in this class uses the device stored here, so it must be set before any Get or
      /// Load method runs; the debug line records which device is being read.
      /// </summary>
      public MinoltaBizhubc224e(PrinterDevice printerDevice)
      {
         this.printerDevice = printerDevice;
         AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
      }

      #region Device Properties
      /// <summary>
      /// These capability getters hard-code true for the model instead of querying it, so the flags
      /// come out the same whether or not the device answers SNMP.
      /// </summary>
      public override void GetIsCopier()
      {
         printerDevice.IsCopier = true;
      }

      public override void GetIsFax()
      {
         printerDevice.IsFax = true;
      }

      public override void GetIsColor()
      {
        printerDevice.IsColor = true;
      }

      public override void GetIsDuplex()
      {
         printerDevice.IsDuplex = true;
      }

      public override void GetIsScan()
      {
         printerDevice.IsScan = true;
      }
    
      /// <summary>
      /// Builds the firmware text from index pairs 1 through 14 and 16 through 18 of one table. For
      /// each index it joins the .2 and .3 column values with a space and separates the pairs with
      /// "¬". For example, pairs ("A", "1.0") and ("B", "2.0") give "A 1.0¬B 2.0". The Replace
      /// binds only to the index 10 .3 value, because it is applied to that single ToString result.
      /// </summary>
      public override string GetFirmwareVersion()
      {
         try
         {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.2", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.3", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.4", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.5", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.5", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.6", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.6", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.7", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.7", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.8", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.8", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.9", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.9", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.10", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.10", printerDevice).ToString().Replace(" ","")
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.11", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.11", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.12", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.12", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.13", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.13", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.14", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.14", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.16", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.16", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.17", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.17", printerDevice).ToString()
                  + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.18", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.18", printerDevice).ToString();
         }
         catch
         {
            // Any exception from a read or a ToString call drops the whole string, so one failed
            // pair also discards every pair that was read successfully.
            return string.Empty;
         }
      }
      #endregion Device Properties

      #region Counters
      public override void LoadCountersList()
      {
         // The scan counter reads OidGeneral, which is inherited from the base class, rather than
         // an OID written in this file.
         var c20 = new Counter(CounterType.Scan);
         c20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
         Statistic.AddCounter(printerDevice, c20);

         var c12 = new Counter(CounterType.Printed);
         c12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
         c12.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", printerDevice, 0);
         c12.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", printerDevice, 0);       
         Statistic.AddCounter(printerDevice, c12);


         // foundMono becomes true when any of the three transfer counters below returns a positive
         // value. Only then is the FeedInCounter fallback skipped.
         bool foundMono = false;
         Counter c33 = new Counter(CounterType.ImagesTransferUsed);
         int retorno = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0",printerDevice);
         // Zero or negative readings add no counter at all, so a device that reports 0 for a value
         // simply lacks that counter type.
         if (retorno > 0)
         {
            foundMono = true;
            c33.Total = retorno;
            Statistic.AddCounter(printerDevice, c33);
         }

         Counter c34 = new Counter(CounterType.WasteImagesTransfer);
         retorno = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printerDevice);
         if (retorno > 0)
         {
            foundMono = true;
            c34.Total = retorno;
            Statistic.AddCounter(printerDevice, c34);
         }

         Counter c35 = new Counter(CounterType.ImagesTransferLeft);
         retorno = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printerDevice);
         if (retorno > 0)
         {
            foundMono = true;
            c35.Total = retorno;
            Statistic.AddCounter(printerDevice, c35);
         }

         // Fallback used only when none of the three transfer readings was positive. For example,
         // readings 0, 0, 120 add ImagesTransferLeft with 120 and skip this block.
         if (!foundMono)
         {
            Counter c04 = new Counter(CounterType.FeedInCounter);
            c04.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", printerDevice);
            Statistic.AddCounter(printerDevice, c04);
         }

         Counter c01 = new Counter(CounterType.Copies);
         // Copies total sums four columns of the .5.x.2 rows. Color sums the last three, so Mono
         // comes out as the first column. For example, 100, 20, 5 and 30 give Total 155, Color 55
         // and Mono 100. Each OID is requested again rather than reused, so a counter that changes
         // between reads can skew Mono.
         c01.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice) +
                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice) +
                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice, 0) +
                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice);
         c01.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice) +
                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice, 0) +
                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice); ;
         c01.Mono   = c01.Total - c01.Color;
         Statistic.AddCounter(printerDevice, c01);

         Counter c68 = new Counter(CounterType.CopyColor);
         // CopyColor holds only the .5.4.2 value, which is also one of the three terms inside
         // Copies.Color above.
         c68.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2",printerDevice);
         Statistic.AddCounter(printerDevice, c68);

         Counter c13 = new Counter(CounterType.PrinterJobs);
         // PrinterJobs and FeedOutCounter read the .1 instances of the same columns whose .0
         // instances fed the transfer counters. Unlike those, these two are added even when the
         // value is zero.
         c13.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", printerDevice);
         Statistic.AddCounter(printerDevice, c13);

         Counter c03 = new Counter(CounterType.FeedOutCounter);
         c03.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", printerDevice);
         Statistic.AddCounter(printerDevice, c03);

         Counter c02 = new Counter(CounterType.Prints);
         // Same split as Copies, on the .5.x.1 rows: Total sums four columns, Color sums the last
         // three, and Mono is Total minus Color.
         c02.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice) +
                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice) +
                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice) +
                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice);
         c02.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice) +
                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice) +
                     SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice);
         c02.Mono = c02.Total - c02.Color;
         Statistic.AddCounter(printerDevice, c02);

         Counter c70 = new Counter(CounterType.PrintsColor);
         // PrintsColor and ScanColor each repeat a single term of Prints.Color: .5.4.1 and .5.3.1
         // respectively.
         c70.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice);
         Statistic.AddCounter(printerDevice, c70);

         Counter c71 = new Counter(CounterType.ScanColor);
         c71.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice);
         Statistic.AddCounter(printerDevice, c71);

         Counter c65 = new Counter(CounterType.ImagesCounter);
         c65.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", printerDevice);
         c65.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice);
         // Unlike Copies and Prints, Total here is derived from its parts. For example, Mono 800
         // and Color 200 give Total 1000.
         c65.Total = c65.Mono + c65.Color;
         Statistic.AddCounter(printerDevice, c65);

         Counter c72 = new Counter(CounterType.ImagesCounter2);
         c72.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", printerDevice);
         c72.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
         // Same as ImagesCounter but on the .2 instances of the Mono and Color columns.
         c72.Total = c72.Mono + c72.Color;
         Statistic.AddCounter(printerDevice, c72);

         // Walks rows 1 to 10 of a typed counter table. Column 4 of each row holds a type code,
         // and column 5 at the same index holds that row's value.
         for (int i = 1; i <= 10; i++)
         {
            // The code is compared as exact text, so a reply carrying extra characters matches no
            // case. A row with an unlisted code adds nothing.
            string qtd = SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1." + i.ToString(), printerDevice).ToString();

            switch (qtd)
            {

               // Each case builds a fresh counter of the mapped type from row i's value. If two
               // rows carry the same code, two counters of that type are added.
               case "1":
                  Counter c26 = new Counter(CounterType.EnvelopesPrinted);
                  c26.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c26);
                  break;

               case "260": 
                  Counter c06 = new Counter(CounterType.Faxes);
                  c06.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c06);
                  break;

               case "259":
                  Counter c05 = new Counter(CounterType.Scanner);
                  c05.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c05);
                  break;

               case "261":
                  Counter c07 = new Counter(CounterType.Copier);
                  c07.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c07);
                  break;

               case "516":
                  Counter c30 = new Counter(CounterType.TotalPager);
                  c30.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c30);
                  break;

               case "517":
                  // Codes 517 and 1553 map to two distinct CounterType members, Copies2NDFace and
                  // Copies2ndFace; the differing case makes them different identifiers.
                  Counter c27 = new Counter(CounterType.Copies2NDFace);
                  c27.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c27);
                  break;

               case "1541":
                  Counter c31 = new Counter(CounterType.FaxScanImpressions);
                  c31.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c31);
                  break;

               case "1540":
                  Counter c10 = new Counter(CounterType.MonoImpressions);
                  c10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c10);
                  break;

               case "1551":
                  Counter c11 = new Counter(CounterType.ColorImpressions);
                  c11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c11);
                  break;

               case "1547":
                  Counter c08 = new Counter(CounterType.MonoPrints);
                  c08.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c08);
                  break;

               case "1559":
                  Counter c09 = new Counter(CounterType.ColorPrints);
                  c09.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c09);
                  break;

               case "1553":
                  Counter c28 = new Counter(CounterType.Copies2ndFace);
                  c28.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                  Statistic.AddCounter(printerDevice, c28);
                  break;
            }
         }
      }
      #endregion Counters

      #region Supplies
      public override void LoadSuppliesList()
      {
         // The base loader must run first because the loop below only rewrites entries already
         // present in printerDevice.SuppliesList.
         base.LoadSuppliesList();
         // Iterates over a ToList copy of the list and changes only each supply's Type. Entries
         // matching none of the words keep the type set by the base loader.
         foreach (var supply in printerDevice.SuppliesList.ToList())
         {
            // Matches lower-cased descriptions against the word for "image" in several languages,
            // so localized device descriptions map to DrumImageUnit. Lower-casing uses the current
            // culture.
            if (supply.Description.ToLower().Contains("image") ||
                supply.Description.ToLower().Contains("imagen") ||
                supply.Description.ToLower().Contains("imagem") ||
                supply.Description.ToLower().Contains("obraz") ||
                supply.Description.ToLower().Contains("billede") ||
                supply.Description.ToLower().Contains("bilde") ||
                supply.Description.ToLower().Contains("imatge") ||
                supply.Description.ToLower().Contains("immagine"))
            {
               supply.Type = SupplyType.DrumImageUnit;
            }

            // The checks run in order and each match overwrites Type. A description containing
            // both an image word and a transfer-roller phrase therefore ends as TransferRoller.
            if (supply.Description.ToLower().Contains("transfer roller") ||
                supply.Description.ToLower().Contains("rodillo de transferencia") ||
                supply.Description.ToLower().Contains("rolo de transferência") ||
                supply.Description.ToLower().Contains("wałek transferowy") ||
                supply.Description.ToLower().Contains("overførselsrulle") ||
                supply.Description.ToLower().Contains("overføringsvalse") ||
                supply.Description.ToLower().Contains("corró de transferència") ||
                supply.Description.ToLower().Contains("rullo di trasferimento") ||
                supply.Description.ToLower().Contains("rouleau de transfert"))
            {
               supply.Type = SupplyType.TransferRoller;
            }

            // Checked last, so an ozone match wins over both earlier checks for the same
            // description.
            if (supply.Description.ToLower().Contains("ozone") || supply.Description.ToLower().Contains("ozon"))
            {
               supply.Type = SupplyType.FilterOzone;
            }
         }
      }
      #endregion Supplies
   }
}
