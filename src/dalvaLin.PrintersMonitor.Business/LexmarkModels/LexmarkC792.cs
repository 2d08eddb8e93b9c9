/*
 * Collects page counters for one Lexmark C792: an SNMP total first, then values scraped from the
 * printer's device statistics web page. LoadCountersList adds each Counter to Statistic for
 * printerDevice as soon as it is built, so the SNMP total is recorded even when the page cannot be
 * downloaded. The downloaded HTML sits in an HtmlHelper whose Content is later narrowed to a
 * monochrome slice and a color slice in turn. Each label lookup leaves its number in ValueBuffer
 * for the next line to use. Supplies come entirely from the base LexmarkStatistics logic.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
	public class LexmarkC792
		: LexmarkStatistics
	{
		/// <summary>
		/// The device is kept in printerDevice before the log line because the log reads its manufacturer,
		/// model and resolved address.
		/// </summary>
		public LexmarkC792(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		#region Methods

		/// <summary>
		/// Descreve como obter as informações dos contadores
		/// </summary>
		public override void LoadCountersList()
		{
			// The SNMP total is stored before any web access, and its Total is reused below to
			// derive the two-sided count.
			Counter counter = new Counter(CounterType.TotalOfPaper);

			//Informa o OID de obtenção de dados
			counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

			//Adiciona o snmpP_InformacaoContador
			Statistic.AddCounter(printerDevice, counter);

			//Parser web
			HtmlHelper htmlHelper = new HtmlHelper();
			// Stays false when Download does not succeed; then the method ends with only the SNMP
			// counter added.
			bool downloadStatus = false;

			//Chama o download para a impressora específica
			string myURL = "http://" + printerDevice.IpAddressResolved + "/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";

			AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {myURL}");
			try
			{
				// Exceptions from the download reach the caller unchanged, after the SNMP counter
				// has already been added.
				downloadStatus = htmlHelper.Download(myURL, true);
			}
			catch
			{
				throw;
			}

			if (downloadStatus)
			{
				string tableMonochrome;
				string tableColor;

				//Total de páginas impressas
				if (htmlHelper.GetValueAtRigthOf("Folhas impressas") && counter.Total > 0 && htmlHelper.ValueBuffer > 0)
				{
					// Sheets are read from the whole page, before Content is narrowed further
					// down. With an SNMP total of 1000 and 800 from 'Folhas impressas', 2 * (1000
					// - 800) = 400 is stored; the counter is skipped unless both values are above
					// zero.
					Counter newPrintedPages = new Counter(CounterType.Printed2Sides)
					{
						Total = (2 * (counter.Total - htmlHelper.ValueBuffer))
					};
					Statistic.AddCounter(printerDevice, newPrintedPages);
				}

				// Each slice runs from its own marker up to the other table's marker, so a 'total'
				// or paper-size label is read from the intended table. If a marker is absent, the
				// variable keeps the bare marker text, and later lookups run over that short
				// string instead of a table.
				tableMonochrome = "ladosmonocrom";
				tableColor = "ladoscoloridosimpressos";
				if (htmlHelper.Content.Contains(tableMonochrome))
				{
					// The monochrome slice starts at its marker and is cut where the color marker
					// begins, when the color table follows it.
					tableMonochrome = htmlHelper.Content.Substring(htmlHelper.Content.IndexOf(tableMonochrome));
					if (tableMonochrome.Contains(tableColor))
						tableMonochrome = tableMonochrome.Remove(tableMonochrome.IndexOf(tableColor));
				}
				if (htmlHelper.Content.Contains(tableColor))
				{
					tableColor = htmlHelper.Content.Substring(htmlHelper.Content.IndexOf(tableColor));
					// The color slice is cut at a shorter monochrome prefix, so a monochrome
					// section after the color table is dropped from it.
					string monochromeMarker = "ladosmonoc";
					if (tableColor.Contains(monochromeMarker))
						tableColor = tableColor.Remove(tableColor.IndexOf(monochromeMarker));
				}

				#region CounterType.Impressions

				//Sides
				Counter counterImpressions = new Counter(CounterType.Impressions);

				//Monocromático
				htmlHelper.Content = tableMonochrome;

				// From here on Content holds one slice at a time, so the order of the swaps below
				// decides which table each label is read from.
				if (htmlHelper.GetValueAtRigthOf("total"))
				{
					// Mono and Color are set only when their label is found.
					counterImpressions.Mono = htmlHelper.ValueBuffer;
				}

				htmlHelper.Content = tableColor;

				if (htmlHelper.GetValueAtRigthOf("total"))
				{
					counterImpressions.Color = htmlHelper.ValueBuffer;
				}

				//Totalizator
				counterImpressions.Total = counterImpressions.Mono + counterImpressions.Color;

				// Total is the sum of the two parts just read, not a separate figure from the
				// page.
				Statistic.AddCounter(printerDevice, counterImpressions);

				#endregion

				#region A4

				//Total de páginas impressas em A4
				counterImpressions = new Counter(CounterType.NumberA4);

				// A4 sums the plain paper, label and custom type 6 rows; the first match assigns
				// Mono, later matches add to it.
				htmlHelper.Content = tableMonochrome;

				//Papel comum
				if (htmlHelper.GetValueAtRigthOf("A4-Papel Comum"))
				{
					counterImpressions.Mono = htmlHelper.ValueBuffer;
				}

				//Etiquetas
				if (htmlHelper.GetValueAtRigthOf("A4-Etiquetas"))
				{
					counterImpressions.Mono += htmlHelper.ValueBuffer;
				}
				//tipo personalizado 6
				if (htmlHelper.GetValueAtRigthOf("a4-tipopersonalizado6"))
				{
					counterImpressions.Mono += htmlHelper.ValueBuffer;
				}

				// The same three rows are read again from the color slice, with Color assigned
				// first and then added to.
				htmlHelper.Content = tableColor;

				//Papel comum
				if (htmlHelper.GetValueAtRigthOf("A4-Papel Comum"))
				{
					counterImpressions.Color = htmlHelper.ValueBuffer;
				}

				//Etiquetas
				if (htmlHelper.GetValueAtRigthOf("A4-Etiquetas"))
				{
					counterImpressions.Color += htmlHelper.ValueBuffer;
				}
				//tipo personalizado 6
				if (htmlHelper.GetValueAtRigthOf("a4-tipopersonalizado6"))
				{
					counterImpressions.Color += htmlHelper.ValueBuffer;
				}
				//Totalizator
				counterImpressions.Total = counterImpressions.Mono + counterImpressions.Color;

				Statistic.AddCounter(printerDevice, counterImpressions);

				#endregion

				#region Letter

				//Total de páginas impressas em Letter	
				counterImpressions = new Counter(CounterType.NumberLetter);
				// Letter uses only the plain paper and label rows, read from each slice in turn.
				htmlHelper.Content = tableMonochrome;

				//Papel comum
				if (htmlHelper.GetValueAtRigthOf("Carta-Papel Comum"))
				{
					counterImpressions.Mono = htmlHelper.ValueBuffer;
				}

				//Etiquetas
				if (htmlHelper.GetValueAtRigthOf("Carta-Etiquetas"))
				{
					counterImpressions.Mono += htmlHelper.ValueBuffer;
				}

				htmlHelper.Content = tableColor;

				//Papel comum
				if (htmlHelper.GetValueAtRigthOf("Carta-Papel Comum"))
				{
					counterImpressions.Color = htmlHelper.ValueBuffer;
				}

				//Etiquetas
				if (htmlHelper.GetValueAtRigthOf("Carta-Etiquetas"))
				{
					counterImpressions.Color += htmlHelper.ValueBuffer;
				}
				//Totalizator
				counterImpressions.Total = counterImpressions.Mono + counterImpressions.Color;

				Statistic.AddCounter(printerDevice, counterImpressions);

				#endregion

				#region CounterType.IncrementOficio
				//Total de páginas impressas em oficio	
				counterImpressions = new Counter(CounterType.IncrementOficio);
				// IncrementOficio reads a single 'Folio' plain paper row from each table.
				htmlHelper.Content = tableMonochrome;

				//Papel comum
				if (htmlHelper.GetValueAtRigthOf("Folio-Papel Comum"))
				{
					counterImpressions.Mono = htmlHelper.ValueBuffer;
				}

				htmlHelper.Content = tableColor;

				//Papel comum
				if (htmlHelper.GetValueAtRigthOf("Folio-Papel Comum"))
				{
					counterImpressions.Color = htmlHelper.ValueBuffer;
				}

				//Totalizator
				counterImpressions.Total = counterImpressions.Mono + counterImpressions.Color;

				Statistic.AddCounter(printerDevice, counterImpressions);
				#endregion


			}
		}

		/// <summary>
		/// Supplies need nothing model-specific and come from the base class.
		/// </summary>
		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();
		}
		#endregion
	}
}
