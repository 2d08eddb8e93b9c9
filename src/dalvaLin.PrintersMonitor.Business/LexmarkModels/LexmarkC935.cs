/*
 * Reads the page counters of one Lexmark C935 from its device statistics web page, fetched with
 * the device's HTTP credentials, and replaces printerDevice.CountersList with the parsed result.
 * The parser cuts the page into slices by searching fixed Portuguese label fragments, and reads
 * each number from the table cell that follows its label. Only the first slice is required: if it
 * cannot be read, the base LoadCountersList fills the device's list instead. Every later counter
 * is parsed in its own try block, so a missing or malformed row drops just that counter. Supplies
 * come from the base LexmarkStatistics logic.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
	public class LexmarkC935
		: LexmarkStatistics
	{

		/// <summary>
		/// Both page URLs are built once in the constructor from AddressName, while the log lines
		/// show IpAddressResolved.
		/// </summary>
		private string _urlGeneralSettings;
		private string _urlDeviceStatistics;

		/// <summary>
		/// Stores the device in the inherited printerDevice field before logging and building the
		/// URLs, since both read from it.
		/// </summary>
		public LexmarkC935(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

			_urlGeneralSettings = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/config/gen/general.html";
			_urlDeviceStatistics = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/config/reports/devicestatistics.html";
		}

		public override void LoadCountersList()
		{
			#region Lexmark C935

			string html = string.Empty;

			//Chama o download para a impressora específica
			AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlDeviceStatistics}");
			try
			{
				// The request uses the credentials on printerDevice.HttpCredential; any exception
				// is rethrown, so CountersList keeps its previous contents.
				HttpInspector httpHelper = new HttpInspector(_urlDeviceStatistics, printerDevice.HttpCredential.UserName, printerDevice.HttpCredential.Password);
				// Whatever HTML comes back is handed to the parser, whose list replaces
				// printerDevice.CountersList as a whole rather than being merged into it.
				html = httpHelper.RequestHTML();
			}
			catch
			{
				throw;
			}

			//Chama o parser específico para este modelo
			printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(html);
			#endregion
		}

		/// <summary>
		/// Supplies need nothing model-specific here and come from the base class.
		/// </summary>
		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();
		}

		#region [Parsers]

		/// <summary>
		/// Retorna a lista de contadores para o texto completo do arquivo html que contém os dados.
		/// </summary>
		/// <param name="html"></param>
		/// <returns></returns>
		private List<Counter> GetCountersListHtmlParserInPortuguese(string html)

		{
			//Variáveis
			List<Counter> countersList = new List<Counter>();
			// nPos and nMax are shared cursors: every section sets both before cutting, so no
			// position carries over from one section to the next.
			int nPos = 0, nMax = 0;
			string sEmailFunctions = string.Empty;

			#region [Informações de contagem: Página]

			//Págia
			string html_Informacoes_de_contagem_Pagina = "";
			// This slice bounds every later section except the two-sided and scanner usage reads,
			// which search the full html. If 'ontagem lados de' is absent, IndexOf gives -1, the
			// next IndexOf with a negative start throws, and control goes to the fallback.
			try
			{
				//Limita a string de parser
				nPos = html.IndexOf("ontagem lados de");  
				nMax = html.IndexOf("</TABLE>", nPos);
				// The length is nMax - nPos, so the slice ends just before '</TABLE>'.
				html_Informacoes_de_contagem_Pagina = html.Substring(nPos, (nMax - nPos));

				//Total de páginas impressas
				nPos = html_Informacoes_de_contagem_Pagina.IndexOf("Lados selecionados</p></td><td><p>") + "Lados selecionados</p></td><td><p>".Length;   //53
				// The value is the text between the end of the label cell and the next closing
				// cell.
				nMax = html_Informacoes_de_contagem_Pagina.IndexOf("</p></td>", nPos);
				// Spaces are removed before conversion, so a cell reading '12 345' becomes 12345;
				// text that is not a number makes Convert.ToInt32 throw, which also leads to the
				// fallback.
				string total_paginas_impressas = html_Informacoes_de_contagem_Pagina.Substring(nPos, (nMax - nPos)).Replace(" ", "");

				Counter counter1 = new Counter(CounterType.TotalOfPaper);
				counter1.Total = Convert.ToInt32(total_paginas_impressas);
				// Once this block succeeds, TotalOfPaper is the first entry of the returned list.
				countersList.Add(counter1);

			}
			catch
			{
				// The fallback fills printerDevice.CountersList by the base logic, and that list is returned,
				// so the caller assigns it back to itself.
				base.LoadCountersList();
				return printerDevice.CountersList;
			}
			#endregion

			#region [Copiar]

			//Copiar
			string html_Copiar;
			// Each count section below swallows its own failure and simply leaves its counter out
			// of the list.
			try
			{
				//Limita a string de parser
				nPos = html_Informacoes_de_contagem_Pagina.IndexOf("<b>Imprimir</b></p></td><td><p>");   //768
				// The end point is 60 characters past the 'Total' label so that its value cell
				// stays inside the slice; with 'Total' at 500, the slice ends at 560. An end
				// beyond the string makes Substring throw, and the section is skipped.
				nMax = html_Informacoes_de_contagem_Pagina.IndexOf("Total</p></td><td><p>", nPos) + 60;
				html_Copiar = html_Informacoes_de_contagem_Pagina.Substring(nPos, (nMax - nPos));

				//Monocromática
				nPos = html_Copiar.IndexOf("Monocrom") + "Monocromatica</p></td><td><p>".Length;
				// The skip after 'Monocrom' is the fixed 29-character length of
				// 'Monocromatica</p></td><td><p>', so it assumes a 13-character label.
				nMax = html_Copiar.IndexOf("</p></td>", nPos);
				// Any '>' left in the value is stripped along with the spaces.
				string total_copiar_monocromatico = html_Copiar.Substring(nPos, (nMax - nPos)).Replace(" ", "").Replace(">", "");

				//Total 
				nPos = html_Copiar.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
				nMax = html_Copiar.IndexOf("</p></td>", nPos);
				// The total is the first 'Total' cell inside the print slice.
				string total_copiar_total = html_Copiar.Substring(nPos, (nMax - nPos)).Replace(" ", "");

				//Add to counters list pages
				Counter copiar = new Counter(CounterType.Impressions);
				copiar.Mono = Convert.ToInt32(total_copiar_monocromatico);
				copiar.Total = Convert.ToInt32(total_copiar_total);

				// Color is derived only when a monochrome count exists: Total 1500 and Mono 1200
				// give Color 300; with Mono 0, Color is not set here.
				if (copiar.Mono > 0) 
				{
					copiar.Color = copiar.Total - copiar.Mono;
				}

				countersList.Add(copiar);
			}
			catch { }
			#endregion

			#region [FAX]
			//FAX
			string html_Fax;
			try
			{
				//Limita a string de parser
				nPos = html_Informacoes_de_contagem_Pagina.IndexOf("<b>Fax</b></p></td><td><p>");   //768
				nMax = html_Informacoes_de_contagem_Pagina.IndexOf("Total</p></td><td><p>", nPos) + 60;
				// Fax uses the same 'Total' plus 60 characters rule as the print section.
				html_Fax = html_Informacoes_de_contagem_Pagina.Substring(nPos, (nMax - nPos));

				//Monocromática
				nPos = html_Fax.IndexOf("Monocrom") + "Monocromatica</p></td><td><p>".Length;
				nMax = html_Fax.IndexOf("</p></td>", nPos);
				string total_fax_monocromatico = html_Fax.Substring(nPos, (nMax - nPos)).Replace(" ", "").Replace(">", "");

				//Total 
				nPos = html_Fax.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
				nMax = html_Fax.IndexOf("</p></td>", nPos);
				string total_fax_total = html_Fax.Substring(nPos, (nMax - nPos)).Replace(" ", "");

				//Add to counters list pages
				Counter fax = new Counter();
				fax.Type = CounterType.Fax;
				fax.Total = Convert.ToInt32(total_fax_total);
				fax.Mono = Convert.ToInt32(total_fax_monocromatico);
				// Unlike the print section, Color is always derived here, so a Mono of 0 puts the
				// whole total into Color.
				fax.Color = fax.Total - fax.Mono;
				countersList.Add(fax);
			}
			catch { }
			#endregion

			#region [Digitalizar]

			//Digitalizar
			string nPos_Informacoes_de_contagem_Pagina;
			try
			{
				//Limita a string de parser
				nPos = html_Informacoes_de_contagem_Pagina.IndexOf("pia</b></p></td><td><p>");   //768
				// This slice ends at the 'Total' label itself, without the 60-character margin, so
				// the total is read further down from the full count slice, by searching for
				// 'Total' after the same heading.
				nMax = html_Informacoes_de_contagem_Pagina.IndexOf("Total</p></td><td><p>", nPos);
				nPos_Informacoes_de_contagem_Pagina = html_Informacoes_de_contagem_Pagina.Substring(nPos, (nMax - nPos));

				//Monocromática
				nPos = nPos_Informacoes_de_contagem_Pagina.IndexOf("Monocrom") + "Monocrom?tica</p></td><td><p>".Length + 1;
				// The skip here is one character longer than in the print and fax sections (29 +
				// 1), and '>' is still stripped from the result.
				nMax = nPos_Informacoes_de_contagem_Pagina.IndexOf("</p></td>", nPos);
				string total_digitalizar_monocromatico = nPos_Informacoes_de_contagem_Pagina.Substring(nPos, (nMax - nPos)).Replace(" ", "").Replace(">", "");

				//Total 
				nPos = html_Informacoes_de_contagem_Pagina.IndexOf("Total</p></td><td><p>", html_Informacoes_de_contagem_Pagina.IndexOf("pia</b></p></td><td><p>")) + "Total</p></td><td><p>".Length;
				nMax = html_Informacoes_de_contagem_Pagina.IndexOf("</p></td>", nPos);
				string total_digitalizar_total = html_Informacoes_de_contagem_Pagina.Substring(nPos, (nMax - nPos)).Replace(" ", "");

				//Add to counters list pages
				Counter digitalizar = new Counter(CounterType.ScannerImage);
				// ScannerImage stores the total and, when Mono is above zero, Color as Total minus
				// Mono, as in the print section.
				digitalizar.Total = Convert.ToInt32(total_digitalizar_total);
				digitalizar.Mono = Convert.ToInt32(total_digitalizar_monocromatico);

				if (digitalizar.Mono > 0)
				{
					digitalizar.Color = digitalizar.Total - digitalizar.Mono;
				}

				countersList.Add(digitalizar);
			}
			catch { }

			#endregion

			#region [Informações adicionais]

			//Informações adicionais
			string nPos_Informacoes_de_contagem_Pagina_Preto = "";
			// Both slices start empty; each is filled by its own inner try, and a heading that
			// cannot be found leaves its slice empty.
			string nPos_Informacoes_de_contagem_Pagina_Colorido = "";
			try
			{
				//Limita a string de preto
				try
				{
					// A missing heading makes IndexOf return -1, the next IndexOf with start -1
					// throws, and the monochrome slice stays empty.
					nPos = html_Informacoes_de_contagem_Pagina.IndexOf("ticos impressos</b></p></td><td><p>");   //768
					nMax = html_Informacoes_de_contagem_Pagina.IndexOf("Total", nPos);
					// The slice ends at the first 'Total' after its heading, so it holds just the
					// paper-size rows between heading and total.
					nPos_Informacoes_de_contagem_Pagina_Preto = html_Informacoes_de_contagem_Pagina.Substring(nPos, (nMax - nPos));
				}
				catch { }
				//Limita a string de colorido
				try
				{
					// The color slice is cut on its own, so its absence does not stop the
					// monochrome one from being read.
					nPos = html_Informacoes_de_contagem_Pagina.IndexOf("Lados coloridos impressos</b></p></td><td><p>");   //768
					nMax = html_Informacoes_de_contagem_Pagina.IndexOf("Total", nPos);
					nPos_Informacoes_de_contagem_Pagina_Colorido = html_Informacoes_de_contagem_Pagina.Substring(nPos, (nMax - nPos));
				}
				catch { }
			}
			catch
			{
				return countersList;
			}

			#endregion

			#region [Informacoes_adicionais_TamanhoPapelCopiar]

			//Papel comum
			//Tem que tratar de duas formas: 
			//Em caso de múltiplos EnterpriseColor funcionando corretamente: Usar a nPos_Informacoes_de_contagem_Pagina_Preto e _Colorido
			//Em caso de EnterpriseColor com falha descomunal: Usar a nPos_Informacoes_de_contagem_Pagina_Colorido e somar com a nPos_Informacoes_de_contagem_Pagina_Preto
			try
			{
				//Página
				nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("A3-Papel comum</p></td><td><p>") + "A3-Papel comum</p></td><td><p>".Length;
				// The plain paper row is required: if it cannot be read, the whole A3 counter is
				// skipped. An empty monochrome slice also fails here, because searching an empty
				// string from a positive start index throws.
				nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
				string total_papel_comum_A3_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
				Counter monocromatico = new Counter();
				monocromatico.Type = CounterType.NumberA3;
				monocromatico.Mono = Convert.ToInt32(total_papel_comum_A3_monocromatico);

				//Tipo personalizado 6
				try
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + "A3-Tipo personalizado 6</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
					total_papel_comum_A3_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					// Optional custom type rows are added to Mono one by one, each in its own try,
					// so a row that fails to parse does not drop the counter.
					monocromatico.Mono += Convert.ToInt32(total_papel_comum_A3_monocromatico);
				}
				catch { }
				//Tipo personalizado 2
				try
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + "A3-Tipo personalizado 2</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
					total_papel_comum_A3_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Mono += Convert.ToInt32(total_papel_comum_A3_monocromatico);
				}
				catch { }

				//Se deu certo, colorido
				if (nPos_Informacoes_de_contagem_Pagina_Colorido != "")
				{
					// Color is read only when the color slice was found. Its plain paper row is
					// required too, and a failure here drops the whole counter, monochrome part
					// included.
					nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("A3-Papel comum</p></td><td><p>") + "A3-Papel comum</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
					string total_papel_comum_A3_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Color = Convert.ToInt32(total_papel_comum_A3_colorido);

					//Tipo personalizado 6
					try
					{
						nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + "A3-Tipo personalizado 6</p></td><td><p>".Length;
						nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
						total_papel_comum_A3_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
						monocromatico.Color += Convert.ToInt32(total_papel_comum_A3_colorido);
					}
					catch { }
					//Tipo personalizado 2
					try
					{
						nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + "A3-Tipo personalizado 2</p></td><td><p>".Length;
						nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
						total_papel_comum_A3_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
						monocromatico.Color += Convert.ToInt32(total_papel_comum_A3_colorido);
					}
					catch { }

					//Counter.Total
					monocromatico.Total = monocromatico.Mono + monocromatico.Color;
				}
				else
				{
					//Counter.Total
					monocromatico.Total = monocromatico.Mono;
				}

				//Somatorio
				countersList.Add(monocromatico);


			}
			catch { }

			//Papel comum
			//Tem que tratar de duas formas: 
			//Em caso de múltiplos EnterpriseColor funcionando corretamente: Usar a nPos_Informacoes_de_contagem_Pagina_Preto e _Colorido
			//Em caso de EnterpriseColor com falha descomunal: Usar a nPos_Informacoes_de_contagem_Pagina_Colorido e somar com a nPos_Informacoes_de_contagem_Pagina_Preto
			try
			{
				//Página
				nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("A4-Papel comum</p></td><td><p>") + "A4-Papel comum</p></td><td><p>".Length;
				nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
				string total_papel_comum_A4_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
				// NumberA4 adds the plain paper, custom type 6, custom type 2 and card stock rows.
				// With monochrome 100 + 20 + 0 + 5 and color 50, Total is 175; without a color
				// slice, Total is just the monochrome 125.
				Counter monocromatico = new Counter(CounterType.NumberA4);
				monocromatico.Mono = Convert.ToInt32(total_papel_comum_A4_monocromatico);

				//Tipo personalizado 6
				try
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + "A4-Tipo personalizado 6</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
					total_papel_comum_A4_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Mono += Convert.ToInt32(total_papel_comum_A4_monocromatico);
				}
				catch { }
				//Tipo personalizado 2
				try
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + "A4-Tipo personalizado 2</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
					total_papel_comum_A4_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Mono += Convert.ToInt32(total_papel_comum_A4_monocromatico);
				}
				catch { }
				//Cartões
				try
				{
					// The card stock row is found by the "es" ending of its label, searched from the
					// unaccented "A4-Cart", so a row of another size ending in "es" is not read for it.
					nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("es</p></td><td><p>", nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("A4-Cart")) + "es</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
					total_papel_comum_A4_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Mono += Convert.ToInt32(total_papel_comum_A4_monocromatico);
				}
				catch { }

				//Se deu certo, colorido
				if (nPos_Informacoes_de_contagem_Pagina_Colorido != "")
				{
					// The color part reads the same four A4 rows from the color slice, with the
					// plain paper row again required.
					nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("A4-Papel comum</p></td><td><p>") + "A4-Papel comum</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
					string total_papel_comum_A4_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Color = Convert.ToInt32(total_papel_comum_A4_colorido);

					//Tipo personalizado 6
					try
					{
						nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + "A4-Tipo personalizado 6</p></td><td><p>".Length;
						nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
						total_papel_comum_A4_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
						monocromatico.Color += Convert.ToInt32(total_papel_comum_A4_colorido);
					}
					catch { }
					//Tipo personalizado 2
					try
					{
						nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + "A4-Tipo personalizado 2</p></td><td><p>".Length;
						nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
						total_papel_comum_A4_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
						monocromatico.Color += Convert.ToInt32(total_papel_comum_A4_colorido);
					}
					catch { }
					//Cartões
					try
					{
						// The color card stock row is located the same way, from 'A4-Cart' inside
						// the color slice.
						nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("es</p></td><td><p>", nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("A4-Cart")) + "es</p></td><td><p>".Length;
						nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
						total_papel_comum_A4_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
						monocromatico.Color += Convert.ToInt32(total_papel_comum_A4_colorido);
					}
					catch { }

					//Counter.Total
					monocromatico.Total = monocromatico.Mono + monocromatico.Color;
				}
				else
				{
					//Counter.Total
					monocromatico.Total = monocromatico.Mono;
				}

				//Somatorio
				countersList.Add(monocromatico);


			}
			catch { }

			//Em caso de problema em bequadrado, passa em branco

			//Papel comum
			//Tem que tratar de duas formas: 
			//Em caso de múltiplos EnterpriseColor funcionando corretamente: Usar a nPos_Informacoes_de_contagem_Pagina_Preto e _Colorido
			//Em caso de EnterpriseColor com falha descomunal: Usar a nPos_Informacoes_de_contagem_Pagina_Colorido e somar com a nPos_Informacoes_de_contagem_Pagina_Preto
			try
			{
				//Página
				nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("A5-Papel comum</p></td><td><p>") + "A5-Papel comum</p></td><td><p>".Length;
				nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
				string total_papel_comum_A5_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
				Counter monocromatico = new Counter();
				// NumberA5 takes only the plain paper and custom type 6 rows from each slice.
				monocromatico.Type = CounterType.NumberA5;
				monocromatico.Mono = Convert.ToInt32(total_papel_comum_A5_monocromatico);

				//Tipo personalizado 6
				try
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + "A5-Tipo personalizado 6</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
					total_papel_comum_A5_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Mono += Convert.ToInt32(total_papel_comum_A5_monocromatico);
				}
				catch { }

				//Se deu certo, colorido
				if (nPos_Informacoes_de_contagem_Pagina_Colorido != "")
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("A5-Papel comum</p></td><td><p>") + "A5-Papel comum</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
					string total_papel_comum_A5_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Color = Convert.ToInt32(total_papel_comum_A5_colorido);

					//Tipo personalizado 6
					try
					{
						nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + "A5-Tipo personalizado 6</p></td><td><p>".Length;
						nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
						total_papel_comum_A5_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
						monocromatico.Color += Convert.ToInt32(total_papel_comum_A5_colorido);
					}
					catch { }

					//Counter.Total
					monocromatico.Total = monocromatico.Mono + monocromatico.Color;
				}
				else
				{
					//Counter.Total
					monocromatico.Total = monocromatico.Mono;
				}

				//Somatorio
				countersList.Add(monocromatico);


			}
			catch { }

			//Papel comum
			//Tem que tratar de duas formas: 
			//Em caso de múltiplos EnterpriseColor funcionando corretamente: Usar a nPos_Informacoes_de_contagem_Pagina_Preto e _Colorido
			//Em caso de EnterpriseColor com falha descomunal: Usar a nPos_Informacoes_de_contagem_Pagina_Colorido e somar com a nPos_Informacoes_de_contagem_Pagina_Preto
			try
			{
				//Página
				nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("cio-Papel comum</p></td><td><p>") + "cio-Papel comum</p></td><td><p>".Length;
				nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
				string total_papel_comum_oficio_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
				Counter monocromatico = new Counter();
				// NumberOficio rows are matched by the 'cio-' fragment in front of the paper type,
				// with plain paper and custom type 6 read from each slice.
				monocromatico.Type = CounterType.NumberOficio;
				monocromatico.Mono = Convert.ToInt32(total_papel_comum_oficio_monocromatico);

				//Tipo personalizado 6
				try
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("cio-Tipo personalizado 6</p></td><td><p>") + "cio-Tipo personalizado 6</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
					total_papel_comum_oficio_monocromatico = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Mono += Convert.ToInt32(total_papel_comum_oficio_monocromatico);
				}
				catch { }

				//Se deu certo, colorido
				if (nPos_Informacoes_de_contagem_Pagina_Colorido != "")
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("cio-Papel comum</p></td><td><p>") + "cio-Papel comum</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
					string total_papel_comum_oficio_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Color = Convert.ToInt32(total_papel_comum_oficio_colorido);

					//Tipo personalizado 6
					try
					{
						nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("cio-Tipo personalizado 6</p></td><td><p>") + "cio-Tipo personalizado 6</p></td><td><p>".Length;
						nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
						total_papel_comum_oficio_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
						monocromatico.Color += Convert.ToInt32(total_papel_comum_oficio_colorido);
					}
					catch { }

					//Counter.Total
					monocromatico.Total = monocromatico.Mono + monocromatico.Color;
				}
				else
				{
					//Counter.Total
					monocromatico.Total = monocromatico.Mono;
				}

				//Somatorio
				countersList.Add(monocromatico);


			}
			catch { }

			//Executivo
			//Tem que tratar de duas formas: 
			//Em caso de múltiplos EnterpriseColor funcionando corretamente: Usar a nPos_Informacoes_de_contagem_Pagina_Preto e _Colorido
			//Em caso de EnterpriseColor com falha descomunal: Usar a nPos_Informacoes_de_contagem_Pagina_Colorido e somar com a nPos_Informacoes_de_contagem_Pagina_Preto
			try
			{
				//Página
				nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("Executivo-Papel comum</p></td><td><p>") + "Executivo-Papel comum</p></td><td><p>".Length;
				nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
				string total_papel_comum_executivo = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
				Counter monocromatico = new Counter();
				// NumberExecutive follows the same pattern: plain paper plus custom type 6, color
				// added only when the color slice exists.
				monocromatico.Type = CounterType.NumberExecutive;
				monocromatico.Mono = Convert.ToInt32(total_papel_comum_executivo);

				//Tipo personalizado 6
				try
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("Executivo-Tipo personalizado 6</p></td><td><p>") + "Executivo-Tipo personalizado 6</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
					total_papel_comum_executivo = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Mono += Convert.ToInt32(total_papel_comum_executivo);
				}
				catch { }

				//Se deu certo, colorido
				if (nPos_Informacoes_de_contagem_Pagina_Colorido != "")
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("Executivo-Papel comum</p></td><td><p>") + "Executivo-Papel comum</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
					string total_papel_comum_executivo_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Color = Convert.ToInt32(total_papel_comum_executivo_colorido);

					//Tipo personalizado 6
					try
					{
						nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("Executivo-Tipo personalizado 6</p></td><td><p>") + "Executivo-Tipo personalizado 6</p></td><td><p>".Length;
						nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
						total_papel_comum_executivo_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
						monocromatico.Color += Convert.ToInt32(total_papel_comum_executivo_colorido);
					}
					catch { }

					//Counter.Total
					monocromatico.Total = monocromatico.Mono + monocromatico.Color;
				}
				else
				{
					//Counter.Total
					monocromatico.Total = monocromatico.Mono;
				}

				//Somatorio
				countersList.Add(monocromatico);


			}
			catch
			{
				// This is the only paper-size section that logs when it fails; the others drop
				// their counter without a message.
				AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Excutive Counter by Parser Web");
			}
			//Carta
			//Tem que tratar de duas formas: 
			//Em caso de múltiplos EnterpriseColor funcionando corretamente: Usar a nPos_Informacoes_de_contagem_Pagina_Preto e _Colorido
			//Em caso de EnterpriseColor com falha descomunal: Usar a nPos_Informacoes_de_contagem_Pagina_Colorido e somar com a nPos_Informacoes_de_contagem_Pagina_Preto
			try
			{
				//Página
				nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("Carta-Papel comum</p></td><td><p>") + "Carta-Papel comum</p></td><td><p>".Length;
				nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
				string total_papel_comum_carta = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
				Counter monocromatico = new Counter();
				// NumberLetter is the last paper-size counter and reads the 'Carta' rows from both
				// slices.
				monocromatico.Type = CounterType.NumberLetter;
				monocromatico.Mono = Convert.ToInt32(total_papel_comum_carta);

				//Tipo personalizado 6
				try
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + "Carta-Tipo personalizado 6</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Preto.IndexOf("</p></td>", nPos);
					total_papel_comum_carta = nPos_Informacoes_de_contagem_Pagina_Preto.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Mono += Convert.ToInt32(total_papel_comum_carta);
				}
				catch { }

				//Se deu certo, colorido
				if (nPos_Informacoes_de_contagem_Pagina_Colorido != "")
				{
					nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("Carta-Papel comum</p></td><td><p>") + "Carta-Papel comum</p></td><td><p>".Length;
					nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
					string total_papel_comum_carta_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
					monocromatico.Color = Convert.ToInt32(total_papel_comum_carta_colorido);

					//Tipo personalizado 6
					try
					{
						nPos = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + "Carta-Tipo personalizado 6</p></td><td><p>".Length;
						nMax = nPos_Informacoes_de_contagem_Pagina_Colorido.IndexOf("</p></td>", nPos);
						total_papel_comum_carta_colorido = nPos_Informacoes_de_contagem_Pagina_Colorido.Substring(nPos, (nMax - nPos)).Replace(" ", "");
						monocromatico.Color += Convert.ToInt32(total_papel_comum_carta_colorido);
					}
					catch { }

					//Counter.Total
					monocromatico.Total = monocromatico.Mono + monocromatico.Color;
				}
				else
				{
					//Counter.Total
					monocromatico.Total = monocromatico.Mono;
				}

				//Somatorio
				countersList.Add(monocromatico);


			}
			catch { }

			#endregion

			#region [Modo Off-line Offline/ 2 Lados]
			//USB impressões
			try
			{
				//Total de páginas impressas
				nPos = html.ToLower().IndexOf("contagem folhas de m");
				// These reads search the full html, not the count slice. ToLower maps each
				// character to exactly one character, so indices found in the lowercase copy are
				// used directly on the original html.
				nPos = html.ToLower().IndexOf("ginas usadas", nPos);
				// The added 16 is the length of '</p></td><td><p>', which moves the start onto the
				// value cell.
				nPos = html.ToLower().IndexOf("</p></td><td><p>", nPos) + 16;
				nMax = html.ToLower().IndexOf("</p></td>", nPos);
				int total_digitalizar_USB_paginas = Convert.ToInt32(html.Substring(nPos, (nMax - nPos)).Replace(" ", ""));

				//Total de páginas impressas em 2 Lados
				nPos = html.ToLower().IndexOf("lados selecionados");
				// The two-sided figure is taken from the first 'lados selecionados' row in the
				// page, the same label the required first section reads.
				nPos = html.ToLower().IndexOf("</p></td><td><p>", nPos) + 16;
				nMax = html.ToLower().IndexOf("</p></td>", nPos);
				int total_digitalizar_USB_2Lados = Convert.ToInt32(html.Substring(nPos, (nMax - nPos)).Replace(" ", ""));

				//Add to counters list pages
				if (total_digitalizar_USB_2Lados > total_digitalizar_USB_paginas)
				{
					Counter counter1 = new Counter(CounterType.Printed2Sides);
					// With 5000 from 'lados selecionados' and 4200 from 'ginas usadas', (5000 -
					// 4200) * 2 = 1600 is stored; when the first value does not exceed the second,
					// no Printed2Sides counter is added.
					counter1.Total = (total_digitalizar_USB_2Lados - total_digitalizar_USB_paginas) * 2;
					countersList.Add(counter1);
				}
			}
			catch { }
			#endregion

			#region [Uso da digitalização]
			// All scanner usage rows are looked up under the 'uso de digitaliza' section of the
			// full html.
			sEmailFunctions = "uso de digitaliza";
			// Each call receives the same countersList, so whatever it adds ends up in the
			// returned list.
			GetCounterInHtmlWhere(html, sEmailFunctions, "pia", CounterType.ScannerEmail, false, false, countersList);
			GetCounterInHtmlWhere(html, sEmailFunctions, "fax", CounterType.ScannerFax, false, false, countersList);
			// The 'rede', 'usb direta' and 'local' rows are all passed with the same
			// ScannerNetwork type.
			GetCounterInHtmlWhere(html, sEmailFunctions, "rede", CounterType.ScannerNetwork, false, false, countersList);
			GetCounterInHtmlWhere(html, sEmailFunctions, "usb direta", CounterType.ScannerNetwork, false, false, countersList);
			GetCounterInHtmlWhere(html, sEmailFunctions, "local", CounterType.ScannerNetwork, false, false, countersList);
			#endregion

			// When this line is reached, the list holds TotalOfPaper plus whichever later counters
			// parsed without error.
			return countersList;
		}

		#endregion

	}
}
