/*
 * Draws a landscape A4 PDF report of one case file with PdfSharp from three DataGridView grids: a
 * header grid, a parties grid and a documents grid. Genera runs the whole report and sets the
 * identifier and timestamp before the first NuovaPagina, which prints them in every page banner.
 * All drawing goes through the shared grafica, posizioneY and pagina fields. Each helper draws at
 * posizioneY, moves it down, and calls NuovaPagina when the next block would pass limiteY. Cell
 * text goes through ScriviRidotto, which cuts it to fit its width with an ellipsis.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace CTUtility
{
    internal sealed class clsReportFascicolo
    {
        private readonly PdfDocument documento = new PdfDocument();
        private readonly XFont titolo = new XFont("Arial", 18, XFontStyleEx.Bold);
        private readonly XFont sottotitolo = new XFont("Arial", 11, XFontStyleEx.Bold);
        private readonly XFont intestazione = new XFont("Arial", 8, XFontStyleEx.Bold);
        private readonly XFont testo = new XFont("Arial", 8, XFontStyleEx.Regular);
        private readonly XFont testoGrassetto = new XFont("Arial", 8, XFontStyleEx.Bold);
        private readonly XFont piccolo = new XFont("Arial", 7, XFontStyleEx.Regular);
        private readonly XBrush blu = new XSolidBrush(XColor.FromArgb(24, 66, 112));
        private readonly XBrush azzurro = new XSolidBrush(XColor.FromArgb(220, 235, 250));
        private readonly XBrush chiaro = new XSolidBrush(XColor.FromArgb(244, 248, 252));
        private readonly XBrush verde = new XSolidBrush(XColor.FromArgb(219, 242, 227));
        private readonly XBrush bianco = XBrushes.White;
        private readonly XBrush nero = XBrushes.Black;
        private readonly XPen linea = new XPen(XColor.FromArgb(200, 214, 227), 0.5);
        /// <summary>
        /// Filled by PreparaColonneDocumenti. Element 0 is the fixed document-name column; the rest
        /// follow the grid's visible arc_ columns in grid order.
        /// </summary>
        private readonly System.Collections.Generic.List<Colonna> colonneDocumenti = new System.Collections.Generic.List<Colonna>();
        /// <summary>
        /// Graphics of the current page. NuovaPagina replaces it, and the previous one is disposed
        /// before a new page is added or the document is saved.
        /// </summary>
        private XGraphics grafica;
        /// <summary>
        /// Vertical drawing position in points on the current page. It is reset to 98, just below
        /// the 82-point banner, on each new page.
        /// </summary>
        private double posizioneY;
        /// <summary>
        /// Left margin. Together with the content width of 769 used throughout, every block ends at
        /// x = 805.
        /// </summary>
        private const double margine = 36;
        private const double altezzaRiga = 19;
        /// <summary>
        /// Lowest y that content may reach. The footer line is drawn at 555 and its text at 560, so
        /// table blocks stop 20 points above them.
        /// </summary>
        private const double limiteY = 535;
        private string identificativo;
        private string dataGenerazione;
        /// <summary>
        /// Page number printed in the footer; NuovaPagina increments it before drawing.
        /// </summary>
        private int pagina;

        /// <summary>
        /// Each of the three sections starts on its own page. Documents are drawn as blocks of one
        /// to three lines per grid row. The grid's new-row placeholder and rows with Livello other
        /// than 1 or 2 are skipped. The method ends with a closing line and credit text, disposes
        /// the last page's graphics and writes the file to percorso.
        /// </summary>
        public void Genera(string percorso, string fascicolo, DataGridView grigliaTestata, DataGridView grigliaParti, DataGridView grigliaDocumenti)
        {
            identificativo = fascicolo;
            dataGenerazione = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            documento.Info.Title = "Report Fascicolo " + identificativo;
            documento.Info.Creator = "CTUtility - GalsaRix S.r.l.";
            NuovaPagina();

            Sezione("DATI DEL FASCICOLO", 1);
            // The widths must match the header grid's column count exactly, here two columns (525
            // + 244 = 769), or TabellaSemplice throws.
            TabellaSemplice(grigliaTestata, new double[] { 525, 244 });

            NuovaPagina();
            Sezione("PARTI PROCESSUALI", 2);
            // Four widths summing to the same 769-point content width, so the parties grid must
            // have four columns.
            TabellaSemplice(grigliaParti, new double[] { 175, 210, 175, 209 });

            NuovaPagina();
            Sezione("DOCUMENTI E ALLEGATI", 3);
            PreparaColonneDocumenti(grigliaDocumenti);
            IntestazioneDocumenti();
            // Counts drawn rows only, so the alternating background and the empty-list message
            // ignore skipped rows.
            int riga = 0;
            foreach (DataGridViewRow riga2 in grigliaDocumenti.Rows)
            {
                if (riga2.IsNewRow)
                {
                    continue;
                }
                int livello = Convert.ToInt32(riga2.Cells["Livello"].Value);
                // Il report mostra solo le righe di livello 1 e 2.
                if (livello != 1 && livello != 2)
                {
                    continue;
                }
                // Se i campi non entrano in una riga sola, le colonne vengono suddivise su più righe.
                int righeDati = (colonneDocumenti.Count + 2) / 3;
                // The line count follows the column split made by PreparaColonneDocumenti. Up to 5
                // columns fit one 19-point line, 6 to 8 need two lines (38 points), and 9 or more
                // need three (57 points).
                if (colonneDocumenti.Count <= 5)
                {
                    righeDati = 1;
                }
                else if (colonneDocumenti.Count <= 8)
                {
                    righeDati = 2;
                }
                else
                {
                    righeDati = 3;
                }
                double altezzaPartita = altezzaRiga * righeDati;
                // A block is never split across pages. When it would pass limiteY, the section
                // title and the column header are drawn again on the new page.
                if (posizioneY + altezzaPartita > limiteY)
                {
                    NuovaPagina();
                    Sezione("DOCUMENTI E ALLEGATI (CONTINUA)", 3);
                    IntestazioneDocumenti();
                }
                // Rows whose grid background equals RGB 220,245,220 are filled green. The rest
                // alternate white and light blue by drawn-row count.
                XBrush sfondo = riga2.DefaultCellStyle.BackColor == Color.FromArgb(220, 245, 220) ? verde : (riga % 2 == 0 ? bianco : chiaro);
                grafica.DrawRectangle(sfondo, margine, posizioneY, 769, altezzaPartita);
                double xRiga = margine;
                int primeColonne = Math.Min(5, colonneDocumenti.Count);
                for (int indice = 0; indice < primeColonne; indice++)
                {
                    Colonna colonna = colonneDocumenti[indice];
                    string valore = Convert.ToString(riga2.Cells[colonna.Nome].Value) ?? "";
                    double dx = 5;
                    if (indice == 0)
                    {
                        DisegnaIconaGriglia(riga2, xRiga + 6, posizioneY + 4, livello);
                        // The first column also holds the row icon. Its text therefore starts 22
                        // points in for level 1 and 32 for level 2, which indents child rows under
                        // their parent.
                        dx = livello == 2 ? 32 : 22;
                    }
                    // Level 1 rows use bold text in the main line; the lines below always use
                    // regular text.
                    ScriviRidotto(valore, livello == 1 ? testoGrassetto : testo, nero,
                        xRiga + dx, posizioneY + 4, colonna.Larghezza - dx - 4);
                    xRiga += colonna.Larghezza;
                }
                // I gruppi successivi partono dopo la prima colonna, sotto la riga principale.
                for (int gruppo = 1; gruppo < righeDati; gruppo++)
                {
                    // Group 1 holds columns 5 to 7, and group 2 holds column 8 and every column
                    // after it. For example, with 10 columns group 2 draws columns 8 and 9. Both
                    // groups start at the right edge of the first column, so the area under the
                    // name stays empty.
                    int primaColonna = gruppo == 1 ? 5 : 8;
                    int ultimaColonna = gruppo == 2 ? colonneDocumenti.Count : Math.Min(primaColonna + 3, colonneDocumenti.Count);
                    xRiga = margine + colonneDocumenti[0].Larghezza;
                    for (int indice = primaColonna; indice < ultimaColonna; indice++)
                    {
                        Colonna colonna = colonneDocumenti[indice];
                        string valore = Convert.ToString(riga2.Cells[colonna.Nome].Value) ?? "";
                        ScriviRidotto(valore, testo, nero,
                            xRiga + 5, posizioneY + (altezzaRiga * gruppo) + 3, colonna.Larghezza - 10);
                        xRiga += colonna.Larghezza;
                    }
                }
                grafica.DrawLine(linea, margine, posizioneY + altezzaPartita, 805, posizioneY + altezzaPartita);
                posizioneY += altezzaPartita;
                riga++;
            }
            if (riga == 0)
            {
                RigaMessaggio("Nessun documento presente nell'elenco.");
            }

            // Requires 42 points of room for the closing line and its text; otherwise they go on a
            // new page.
            if (posizioneY + 42 > limiteY)
            {
                NuovaPagina();
            }
            posizioneY += 18;
            grafica.DrawLine(new XPen(XColor.FromArgb(24, 66, 112), 1), margine, posizioneY, 805, posizioneY);
            grafica.DrawString("Report generato con CTUtility — Un prodotto GalsaRix S.r.l.", piccolo, blu,
                new XRect(margine, posizioneY + 7, 769, 17), XStringFormats.TopCenter);
            // Disposes the last page's graphics before Save, as NuovaPagina does for earlier
            // pages.
            grafica.Dispose();
            documento.Save(percorso);
        }

        /// <summary>
        /// Disposes the previous page's graphics and adds an A4 landscape page. It draws the banner
        /// with the title, case identifier and generation time, then the footer with a separator at
        /// y 555 and the page number. Finally it places posizioneY below the banner. Callers redraw
        /// any section title or table header themselves.
        /// </summary>
        private void NuovaPagina()
        {
            if (grafica != null)
            {
                grafica.Dispose();
            }
            PdfPage pagina2 = documento.AddPage();
            pagina2.Size = PdfSharp.PageSize.A4;
            pagina2.Orientation = PdfSharp.PageOrientation.Landscape;
            grafica = XGraphics.FromPdfPage(pagina2);
            pagina++;
            grafica.DrawRectangle(blu, 0, 0, pagina2.Width.Point, 82);
            grafica.DrawString("CTUtility", titolo, bianco, new XRect(margine, 15, 320, 28), XStringFormats.TopLeft);
            grafica.DrawString("REPORT FASCICOLO  " + identificativo, sottotitolo, bianco, new XRect(margine, 48, 510, 20), XStringFormats.TopLeft);
            grafica.DrawString("Generato il " + dataGenerazione, piccolo, bianco, new XRect(565, 30, 240, 18), XStringFormats.TopRight);
            grafica.DrawLine(linea, margine, 555, 805, 555);
            grafica.DrawString("CTUtility  |  www.prodotto.example", piccolo, blu, new XRect(margine, 560, 470, 15), XStringFormats.TopLeft);
            grafica.DrawString("Pag. " + pagina.ToString(), piccolo, blu, new XRect(695, 560, 110, 15), XStringFormats.TopRight);
            posizioneY = 98;
        }

        /// <summary>
        /// Draws a 27-point section band with a blue edge strip and moves 32 points down. A new
        /// page opens first if the band plus following space (42 points) would pass limiteY. tipo 1
        /// adds an outlined circle, tipo 2 a dot over a short line, and any other value adds no
        /// mark.
        /// </summary>
        private void Sezione(string nome, int tipo)
        {
            if (posizioneY + 42 > limiteY)
            {
                NuovaPagina();
            }
            grafica.DrawRectangle(azzurro, margine, posizioneY, 769, 27);
            grafica.DrawRectangle(blu, margine, posizioneY, 4, 27);
            grafica.DrawString(nome, sottotitolo, blu, new XRect(71, posizioneY + 6, 720, 20), XStringFormats.TopLeft);
            if (tipo == 1)
            {
                grafica.DrawEllipse(new XPen(XColors.SteelBlue, 1.5), 48, posizioneY + 7, 13, 13);
            }
            else if (tipo == 2)
            {
                grafica.DrawEllipse(XBrushes.SteelBlue, 49, posizioneY + 7, 7, 7);
                grafica.DrawLine(new XPen(XColors.SteelBlue, 2), 46, posizioneY + 20, 60, posizioneY + 20);
            }
            posizioneY += 32;
        }

        /// <summary>
        /// Reads cells by column position, matching larghezze index for index, and draws one
        /// 19-point line per row. The header is repeated after a page break. A grid with no data
        /// rows shows a message line instead, and 12 points of space follow the table.
        /// </summary>
        private void TabellaSemplice(DataGridView griglia, double[] larghezze)
        {
            if (griglia.Columns.Count != larghezze.Length)
            {
                throw new InvalidOperationException("Le colonne della griglia del fascicolo non corrispondono al report.");
            }
            DisegnaIntestazioneSemplice(griglia, larghezze);
            int riga = 0;
            foreach (DataGridViewRow r in griglia.Rows)
            {
                if (r.IsNewRow)
                {
                    continue;
                }
                if (posizioneY + altezzaRiga > limiteY)
                {
                    NuovaPagina();
                    DisegnaIntestazioneSemplice(griglia, larghezze);
                }
                grafica.DrawRectangle(riga % 2 == 0 ? bianco : chiaro, margine, posizioneY, 769, altezzaRiga);
                double x = margine;
                for (int i = 0; i < larghezze.Length; i++)
                {
                    ScriviRidotto(Convert.ToString(r.Cells[i].Value) ?? "", testo, nero, x + 5, posizioneY + 4, larghezze[i] - 10);
                    x += larghezze[i];
                }
                grafica.DrawLine(linea, margine, posizioneY + altezzaRiga, 805, posizioneY + altezzaRiga);
                posizioneY += altezzaRiga;
                riga++;
            }
            if (riga == 0)
            {
                RigaMessaggio("Nessun dato disponibile.");
            }
            posizioneY += 12;
        }

        /// <summary>
        /// Draws a blue 21-point band with the grid's header texts in white, using the same widths
        /// as the rows below.
        /// </summary>
        private void DisegnaIntestazioneSemplice(DataGridView griglia, double[] larghezze)
        {
            grafica.DrawRectangle(blu, margine, posizioneY, 769, 21);
            double x = margine;
            for (int i = 0; i < larghezze.Length; i++)
            {
                ScriviRidotto(griglia.Columns[i].HeaderText, intestazione, bianco, x + 5, posizioneY + 5, larghezze[i] - 10);
                x += larghezze[i];
            }
            posizioneY += 21;
        }

        /// <summary>
        /// Rebuilds colonneDocumenti and assigns each width; it must run before
        /// IntestazioneDocumenti and the row loop, which both read these widths.
        /// </summary>
        private void PreparaColonneDocumenti(DataGridView griglia)
        {
            colonneDocumenti.Clear();
            // La prima colonna è fissa; le successive derivano dalle colonne "arc_" visibili della griglia.
            Colonna atto = new Colonna();
            atto.Nome = "Nome";
            atto.Titolo = "Documento / Allegato";
            colonneDocumenti.Add(atto);
            foreach (DataGridViewColumn colonna in griglia.Columns)
            {
                if (!colonna.Visible || !colonna.Name.StartsWith("arc_", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                Colonna campo = new Colonna();
                campo.Nome = colonna.Name;
                campo.Titolo = colonna.HeaderText;
                colonneDocumenti.Add(campo);
            }
            int primeColonne = Math.Min(5, colonneDocumenti.Count);
            // The first five columns share the main line. The name column takes all 769 points
            // when it is alone; otherwise it takes 310 and the others split the remaining 459. For
            // example, three arc_ columns get 459 / 3 = 153 each, while exactly five columns get
            // fixed widths of 220, 90, 59 and 90.
            atto.Larghezza = primeColonne > 1 ? 310 : 769;
            if (primeColonne == 5)
            {
                colonneDocumenti[1].Larghezza = 220;
                colonneDocumenti[2].Larghezza = 90;
                colonneDocumenti[3].Larghezza = 59;
                colonneDocumenti[4].Larghezza = 90;
            }
            else if (primeColonne > 1)
            {
                double rimanente = 769 - atto.Larghezza;
                for (int indice = 1; indice < primeColonne; indice++)
                {
                    colonneDocumenti[indice].Larghezza = rimanente / (primeColonne - 1);
                }
            }
            // Each group below also spreads 459 points across its columns; two columns in group 1,
            // for example, get 229.5 each. A group with exactly three columns uses fixed widths
            // instead: 195, 135 and 129, or 180, 85 and 194, both summing to 459. An empty group 2
            // is skipped.
            if (colonneDocumenti.Count > 5)
            {
                // Secondo e terzo gruppo su un A4 orizzontale, distribuendo lo spazio disponibile.
                double rimanente = 769 - atto.Larghezza;
                for (int gruppo = 1; gruppo <= 2; gruppo++)
                {
                    int primaColonna = gruppo == 1 ? 5 : 8;
                    int ultimaColonna = gruppo == 2 ? colonneDocumenti.Count : Math.Min(primaColonna + 3, colonneDocumenti.Count);
                    int colonneGruppo = ultimaColonna - primaColonna;
                    if (colonneGruppo <= 0)
                    {
                        continue;
                    }
                    for (int indice = primaColonna; indice < ultimaColonna; indice++)
                    {
                        colonneDocumenti[indice].Larghezza = rimanente / colonneGruppo;
                    }
                    if (colonneGruppo == 3 && gruppo == 1)
                    {
                        colonneDocumenti[5].Larghezza = 195;
                        colonneDocumenti[6].Larghezza = 135;
                        colonneDocumenti[7].Larghezza = 129;
                    }
                    if (colonneGruppo == 3 && gruppo == 2)
                    {
                        colonneDocumenti[8].Larghezza = 180;
                        colonneDocumenti[9].Larghezza = 85;
                        colonneDocumenti[10].Larghezza = 194;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same one-to-three-line layout as the data rows, but with 22 points per line, so
        /// a two-line header is 44 points tall. Each title is placed where its column's values will
        /// be drawn.
        /// </summary>
        private void IntestazioneDocumenti()
        {
            int righe = colonneDocumenti.Count <= 5 ? 1 : colonneDocumenti.Count <= 8 ? 2 : 3;
            double altezza = 22 * righe;
            if (posizioneY + altezza > limiteY)
            {
                NuovaPagina();
                Sezione("DOCUMENTI E ALLEGATI (CONTINUA)", 3);
            }
            grafica.DrawRectangle(blu, margine, posizioneY, 769, altezza);
            double x = margine;
            int primeColonne = Math.Min(5, colonneDocumenti.Count);
            for (int indice = 0; indice < primeColonne; indice++)
            {
                Colonna colonna = colonneDocumenti[indice];
                ScriviRidotto(colonna.Titolo, intestazione, bianco, x + 5, posizioneY + 5, colonna.Larghezza - 10);
                x += colonna.Larghezza;
            }
            for (int gruppo = 1; gruppo < righe; gruppo++)
            {
                int primaColonna = gruppo == 1 ? 5 : 8;
                int ultimaColonna = gruppo == 2 ? colonneDocumenti.Count : Math.Min(primaColonna + 3, colonneDocumenti.Count);
                x = margine + colonneDocumenti[0].Larghezza;
                for (int indice = primaColonna; indice < ultimaColonna; indice++)
                {
                    Colonna colonna = colonneDocumenti[indice];
                    ScriviRidotto(colonna.Titolo, intestazione, bianco, x + 5, posizioneY + (22 * gruppo) + 5, colonna.Larghezza - 10);
                    x += colonna.Larghezza;
                }
            }
            posizioneY += altezza;
        }

        /// <summary>
        /// Reads the icon from the IconaPadre column for level 1 or IconaFiglio for level 2 and
        /// draws it at 16 by 16 points. Nothing is drawn if the column is absent or its value is
        /// not an Image. The image is saved as PNG into memory because XImage is loaded from that
        /// stream.
        /// </summary>
        private void DisegnaIconaGriglia(DataGridViewRow riga, double x, double y, int livello)
        {
            string colonna = livello == 1 ? "IconaPadre" : "IconaFiglio";
            if (!riga.DataGridView.Columns.Contains(colonna))
            {
                return;
            }
            Image icona = riga.Cells[colonna].Value as Image;
            if (icona == null)
            {
                return;
            }
            using (MemoryStream ms = new MemoryStream())
            {
                icona.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                using (XImage immagine = XImage.FromStream(ms))
                {
                    grafica.DrawImage(immagine, x, y, 16, 16);
                }
            }
        }

        /// <summary>
        /// Writes a one-line message across the content width and advances by one normal row
        /// height; it is used when a table has no rows.
        /// </summary>
        private void RigaMessaggio(string messaggio)
        {
            grafica.DrawString(messaggio, testo, nero, new XRect(41, posizioneY + 5, 760, 18), XStringFormats.TopLeft);
            posizioneY += altezzaRiga;
        }

        /// <summary>
        /// Zero or negative widths draw nothing, which happens when a column is narrower than its
        /// padding. Line breaks become spaces so the value stays on one line. Text that is too wide
        /// loses characters from the end until it fits with "..." added. If even "..." alone is too
        /// wide, the value empties and "..." is drawn anyway.
        /// </summary>
        private void ScriviRidotto(string valore, XFont carattere, XBrush colore, double x, double y, double larghezza)
        {
            if (larghezza <= 0)
            {
                return;
            }
            valore = valore.Replace("\r", " ").Replace("\n", " ");
            if (grafica.MeasureString(valore, carattere).Width > larghezza)
            {
                while (valore.Length > 0 && grafica.MeasureString(valore + "...", carattere).Width > larghezza)
                {
                    valore = valore.Substring(0, valore.Length - 1);
                }
                valore += "...";
            }
            grafica.DrawString(valore, carattere, colore, new XRect(x, y, larghezza, 14), XStringFormats.TopLeft);
        }

        /// <summary>
        /// One report column: Nome is the grid column used to read cells, Titolo is the header
        /// text, and Larghezza is the width in points set by PreparaColonneDocumenti.
        /// </summary>
        private sealed class Colonna
        {
            public string Nome;
            public string Titolo;
            public double Larghezza;
        }
    }
}
