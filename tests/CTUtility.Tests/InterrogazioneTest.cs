/*
 * Drives the case query form frmCTUtility against the local server that Aiuti.AvviaServer starts,
 * whose "fascicoli/file" folder holds the files that downloads are compared with. For each test
 * the constructor builds and shows one form and picks the first office and year, and xUnit calls
 * Dispose afterwards to close it. The helpers build on each other: Ricerca lists the cases,
 * Seleziona makes one current, Clicca runs a menu item with its dialogs answered, MenuDocumento
 * targets a document row, and ScaricaTutto downloads a case and then selects it. Tests then check
 * archivio, parti and testate rows and the files under the case folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CTUtility.Tests
{
    public class InterrogazioneTest : IDisposable
    {
        /// <summary>
        /// This is the case as the grid shows it, number/year; its folder name puts the year first:
        /// 202300001234.
        /// </summary>
        private const string Fascicolo = "00001234/2023";
        private readonly frmCTUtility frm;
        private readonly string dati;
        private readonly string cartellaFascicolo;

        public InterrogazioneTest()
        {
            Aiuti.AvviaProfilo();
            dati = Path.Combine(Aiuti.AvviaServer(), "fascicoli", "file");
            // A single preferred office makes index 0 of cmb_ufficio this office, whose code also
            // names the case folder.
            Aiuti.Sql("INSERT INTO uffici (uff_id, uff_cod_ufficio, uff_des_ufficio, uff_distretto, uff_localita, uff_pec, uff_sigla_tribunale, uff_data_inserimento, uff_preferito) VALUES (1, '0100010100', 'TRIBUNALE ORDINARIO DI ANCONA', 'ANCONA', 'ANCONA', 'tribunale.ancona@giustiziacert.example', '0001', '20260101', True)");
            // The case folder is the data root, then the office code, the register, and the year
            // followed by the number.
            cartellaFascicolo = Path.Combine(Globals.pathData, "0100010100", "CONS-SICC-BE", "202300001234");
            frm = new frmCTUtility();
            frm.Show();
            Aiuti.Campo<ComboBox>(frm, "cmb_ufficio").SelectedIndex = 0;
            Aiuti.Campo<ComboBox>(frm, "cmb_anno").SelectedIndex = 0;
        }

        public void Dispose()
        {
            frm.Dispose();
        }

        /// <summary>
        /// The search finishes after the click returns, so Risposte must stay alive until the
        /// new-cases question has shown up.
        /// </summary>
        private void Ricerca()
        {
            using (Risposte risposte = new Risposte())
            {
                Aiuti.Campo<Button>(frm, "btn_ricerca").PerformClick();
                // With coloured roles and cases already listed the question comes after the colouring.
                Aiuti.Attendi(() => risposte.Tutti.Contains("nuovi fascicoli"));
            }
        }

        /// <summary>
        /// scelta, null by default, is handed to Risposte to answer the dialogs raised while the
        /// menu item runs.
        /// </summary>
        private void Clicca(string nome, Func<string, DialogResult> scelta = null)
        {
            using (new Risposte(scelta))
            {
                Aiuti.Campo<ToolStripMenuItem>(frm, nome).PerformClick();
            }
        }

        /// <summary>Selects a listed case, as its click and its menu do.</summary>
        private void Seleziona(string fascicolo)
        {
            DataGridView fascicoli = Aiuti.Campo<DataGridView>(frm, "dvgFascicoli");
            // Column 1 holds number/year. Single fails the test if the case is missing or listed
            // twice.
            DataGridViewCell cella = fascicoli.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == fascicolo).Cells[1];
            fascicoli.CurrentCell = cella;
            // Setting CurrentCell does not raise CellClick, so the handler is called directly with
            // the same cell.
            Aiuti.Chiama(frm, "dvgFascicoli_CellClick", fascicoli, new DataGridViewCellEventArgs(1, cella.RowIndex));
            // FascicoloDaTrattare is a private instance field, so it is written through
            // reflection.
            typeof(frmCTUtility).GetField("FascicoloDaTrattare", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(frm, fascicolo);
        }

        /// <summary>Right-clicks a listed document, as its menu's items then find it.</summary>
        private void MenuDocumento(string chiave)
        {
            DataGridView documenti = Aiuti.Campo<DataGridView>(frm, "dgvDocumenti");
            // Chiave holds the node key, for example 1000001 for a document or 1000002 for one of
            // its attachments.
            int riga = documenti.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Chiave"].Value == chiave).Index;
            // A right click on column 4 of that row is passed straight to the handler.
            Aiuti.Chiama(frm, "dgvDocumenti_CellMouseClick", documenti, new DataGridViewCellMouseEventArgs(4, riga, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)));
            // The context menu is closed at once, so no menu stays on screen while Clicca runs the
            // item.
            Aiuti.Campo<ContextMenuStrip>(frm, "contextMenuStrip2").Close();
        }

        private void ScaricaTutto(string fascicolo)
        {
            Ricerca();
            DataGridView fascicoli = Aiuti.Campo<DataGridView>(frm, "dvgFascicoli");
            // Column 0 is the check box that marks a case for download.
            fascicoli.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == fascicolo).Cells[0].Value = true;
            using (new Risposte())
            {
                Aiuti.Campo<Button>(frm, "btn_scarica").PerformClick();
            }
            // The case is selected after the download so that later menu items and grids work on
            // it.
            Seleziona(fascicolo);
        }

        /// <summary>
        /// Two searches in a row must not add rows: the counts stay at 3 cases, 8 parties and 3
        /// headers.
        /// </summary>
        [Fact]
        public void AggiornamentoElencoFascicoliSalvaFascicoliPartiETestateSenzaDoppioni()
        {
            Ricerca();

            Assert.Equal(3, Aiuti.Campo<DataGridView>(frm, "dvgFascicoli").Rows.Count);
            Assert.Equal(3, Aiuti.Sql("SELECT COUNT(*) FROM archivio WHERE arc_nodo_livello = '0'"));
            Assert.Equal(8, Aiuti.Sql("SELECT COUNT(*) FROM parti"));
            Assert.Equal(3, Aiuti.Sql("SELECT COUNT(*) FROM parti WHERE par_tipo_record = 'A'"));
            Assert.Equal("SECONDA SEZIONE CIVILE", Aiuti.Sql("SELECT tes_sezione_descrizione FROM testate WHERE tes_rg_numero = '00001234'"));
            // Birth dates are stored as yyyyMMdd text.
            Assert.Equal("19700305", Aiuti.Sql("SELECT par_data_nascita FROM parti WHERE par_cognome = 'ESPOSITO'"));

            Ricerca();

            Assert.Equal(3, Aiuti.Sql("SELECT COUNT(*) FROM archivio WHERE arc_nodo_livello = '0'"));
            Assert.Equal(8, Aiuti.Sql("SELECT COUNT(*) FROM parti"));
            Assert.Equal(3, Aiuti.Sql("SELECT COUNT(*) FROM testate"));
        }

        [Fact]
        public void ElencoDocumentiConMasterDettaglioInArchivio()
        {
            Ricerca();
            Seleziona(Fascicolo);

            // The menu item loads the document list of the selected case into archivio and
            // dgvDocumenti.
            Clicca("toolStripMenuItem1");

            Assert.Equal("ATTO DI CITAZIONE", Aiuti.Sql("SELECT arc_tipo FROM archivio WHERE arc_nodo_livello = '1' AND arc_nodo_nome_file = 'AttoDiCitazione.pdf.p7m'"));
            Assert.Equal("20230214", Aiuti.Sql("SELECT arc_data_deposito FROM archivio WHERE arc_nodo_chiave = '1000001'"));
            // Level 1 rows are documents; level 2 rows are attachments, tied to their document
            // through arc_nodo_padre.
            Assert.Equal(2, Aiuti.Sql("SELECT COUNT(*) FROM archivio WHERE arc_nodo_livello = '1'"));
            // DatiAtto.xml.p7m is not an attachment.
            Assert.Equal(2, Aiuti.Sql("SELECT COUNT(*) FROM archivio WHERE arc_nodo_livello = '2' AND arc_nodo_padre = '1000001'"));
            Assert.Equal("CONTRATTI E OBBLIGAZIONI", Aiuti.Sql("SELECT tes_materia_descrizione FROM testate WHERE tes_rg_numero = '00001234'"));
            Assert.Equal(5, Aiuti.Campo<DataGridView>(frm, "dgvDocumenti").Rows.Count);
        }

        [Fact]
        public void DocumentoNonArchiviatoScrittoNelLog()
        {
            Ricerca();
            Seleziona(Fascicolo);
            // This SQLite trigger aborts every level 2 insert, so storing the attachments fails
            // while the documents still go in.
            Aiuti.Sql("CREATE TRIGGER blocco BEFORE INSERT ON archivio WHEN NEW.arc_nodo_livello = '2' BEGIN SELECT RAISE(ABORT, 'archivio bloccato'); END");

            Clicca("toolStripMenuItem1");

            Assert.Equal(0, Aiuti.Sql("SELECT COUNT(*) FROM archivio WHERE arc_nodo_livello = '2'"));
            // The trigger's message must reach CTUtility.log together with the module and routine
            // where it happened.
            Assert.Contains("archivio bloccato CTUtility  - Modulo : frmCTUtility  - Routine : Database_Aggiorna_ElencoDocumentiFascicolo", File.ReadAllText(Path.Combine(Globals.pathLog, "CTUtility.log")));
        }

        [Fact]
        public void ScaricaFileDiUnAllegatoNellaCartellaDelSuoDocumento()
        {
            Ricerca();
            Seleziona(Fascicolo);
            Clicca("toolStripMenuItem1");

            MenuDocumento("1000002");
            Clicca("scaricaFileToolStripMenuItem");

            // 1000002 is an attachment of 1000001, so its file is saved in "1000001.Allegati"
            // under its own key.
            Assert.Equal(File.ReadAllBytes(Path.Combine(dati, "procura.pdf")), File.ReadAllBytes(Path.Combine(cartellaFascicolo, "1000001.Allegati", "1000002")));
        }

        [Fact]
        public void ScaricaFascicoliSelezionatiScriveIFileNellaCartellaDelFascicolo()
        {
            ScaricaTutto(Fascicolo);

            Assert.Equal(File.ReadAllBytes(Path.Combine(dati, "atto.pdf.p7m")), File.ReadAllBytes(Path.Combine(cartellaFascicolo, "1000001")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(dati, "procura.pdf")), File.ReadAllBytes(Path.Combine(cartellaFascicolo, "1000001.Allegati", "1000002")));
            // The source text is trimmed before the comparison, so the saved copy must equal the
            // trimmed text.
            Assert.Equal(File.ReadAllText(Path.Combine(dati, "nota.txt")).Trim(), File.ReadAllText(Path.Combine(cartellaFascicolo, "1000001.Allegati", "1000003")));
            Assert.True(File.Exists(Path.Combine(cartellaFascicolo, "1000011")));
        }

        [Fact]
        public void SenzaRichiestaDiConfermaRicercaEScaricaNonChiedonoNulla()
        {
            // The flags are changed in the database after the form has loaded, so Carica_Parametri
            // must read them again.
            Aiuti.Sql("UPDATE parametri SET par_ric_fascicoli = False, par_ric_documenti = False, par_ric_allegati = False WHERE par_id = 1");
            Aiuti.Chiama(frm, "Carica_Parametri");
            DataGridView fascicoli = Aiuti.Campo<DataGridView>(frm, "dvgFascicoli");
            using (Risposte risposte = new Risposte())
            {
                Aiuti.Campo<Button>(frm, "btn_ricerca").PerformClick();
                // With no question to wait for, the three listed rows are what shows that the
                // search has ended.
                Aiuti.Attendi(() => fascicoli.Rows.Count == 3);
                fascicoli.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == Fascicolo).Cells[0].Value = true;
                Aiuti.Campo<Button>(frm, "btn_scarica").PerformClick();

                // Only the warnings that no smart card is here: no question.
                Assert.DoesNotContain(risposte.Testi, testo => testo.EndsWith("?"));
            }
            // Downloading must leave the case list as it was.
            Assert.Equal(3, fascicoli.Rows.Count);
            Assert.True(File.Exists(Path.Combine(cartellaFascicolo, "1000001.Allegati", "1000002")));
        }

        [Fact]
        public void ApriFileContenutoPassaAlDesktopIlContenutoDellaBusta()
        {
            ScaricaTutto(Fascicolo);
            // The returned file records each path handed to the desktop opener.
            string aperti = Aiuti.RegistraXdgOpen();

            MenuDocumento("1000001");
            Clicca("apriFileContenutoToolStripMenuItem");
            Aiuti.Attendi(() => File.Exists(aperti));

            // Exactly one path must be opened: the extracted content, not the signed envelope.
            string contenuto = Assert.Single(File.ReadAllLines(aperti));
            System.Text.Encoding latino = System.Text.Encoding.GetEncoding("ISO-8859-1");
            Assert.StartsWith("%PDF", File.ReadAllText(contenuto));
            // ISO-8859-1 turns every byte into one character, so the extracted bytes can be
            // searched inside the .p7m bytes as text.
            Assert.Contains(latino.GetString(File.ReadAllBytes(contenuto)), latino.GetString(File.ReadAllBytes(Path.Combine(dati, "atto.pdf.p7m"))));
        }

        [Fact]
        public void ContenutoDiUnP7mAnnidatoSenzaBuste()
        {
            ScaricaTutto("00000567/2022");
            // Two .p7m suffixes mean an envelope inside another envelope.
            string copia = Path.Combine(Globals.pathTemp, "Open", "1000021", "Ricorso.pdf.p7m.p7m");
            Directory.CreateDirectory(Path.GetDirectoryName(copia));
            File.Copy(Path.Combine(Globals.pathData, "0100010100", "CONS-SICC-BE", "202200000567", "1000021"), copia);

            // RimuoviBusta must strip both envelopes and return a path ending in Ricorso.pdf whose
            // content starts as a PDF.
            string contenuto = frm.RimuoviBusta(Globals.pathTemp + "\\Open\\1000021\\Ricorso.pdf.p7m.p7m");

            Assert.EndsWith("Ricorso.pdf", contenuto);
            Assert.StartsWith("%PDF", File.ReadAllText(contenuto));
        }

        /// <summary>
        /// The P7M export keeps the signed file byte for byte; the PDF export writes the extracted
        /// content under the name without ".p7m".
        /// </summary>
        [Theory]
        [InlineData("conFileP7MToolStripMenuItem", "AttoDiCitazione.pdf.p7m", "atto.pdf.p7m")]
        [InlineData("conFilePDFToolStripMenuItem", "AttoDiCitazione.pdf", null)]
        public void EsportazioneConINomiOriginali(string voce, string nome, string originale)
        {
            ScaricaTutto(Fascicolo);
            string destinazione = Path.Combine(Globals.pathLog, "Esportazione");
            Directory.CreateDirectory(destinazione);
            // The folder is set on the dialog beforehand, and the OK answer accepts it.
            Aiuti.Campo<FolderBrowserDialog>(frm, "folderBrowserDialog1").SelectedPath = destinazione;

            Clicca(voce, testo => DialogResult.OK);

            // Exported files take their original names, and attachment folders are named after the
            // exported document plus ".Allegati".
            string esportato = Path.Combine(destinazione, "202300001234");
            Assert.True(File.Exists(Path.Combine(esportato, "Verbale di udienza.pdf")));
            Assert.True(File.Exists(Path.Combine(esportato, nome + ".Allegati", "Procura alle liti.pdf")));
            Assert.True(File.Exists(Path.Combine(esportato, nome + ".Allegati", "Nota di iscrizione.txt")));
            byte[] atto = File.ReadAllBytes(Path.Combine(esportato, nome));
            if (originale != null)
            {
                Assert.Equal(File.ReadAllBytes(Path.Combine(dati, originale)), atto);
            }
            else
            {
                Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(atto));
            }
        }

        [Fact]
        public void ReportDelFascicoloUnaPaginaPerSezione()
        {
            ScaricaTutto(Fascicolo);
            string report = Path.Combine(Globals.pathLog, "Fascicolo 00001234-2023.pdf");

            // What Report does once its save dialog names the file.
            object reportFascicolo = Activator.CreateInstance(typeof(Globals).Assembly.GetType("CTUtility.clsReportFascicolo"), true);
            // The class is not public, so Activator is asked for a non-public constructor; Genera
            // reads the grids that ScaricaTutto filled.
            Aiuti.Chiama(reportFascicolo, "Genera", report, Fascicolo, Aiuti.Campo<DataGridView>(frm, "dvgTestata"), Aiuti.Campo<DataGridView>(frm, "dvgParti"), Aiuti.Campo<DataGridView>(frm, "dgvDocumenti"));

            Assert.True(Aiuti.Campo<DataGridView>(frm, "dvgParti").Rows.Count > 0);
            // The report has one page per section, three in all.
            Assert.Equal(3, PdfSharp.Pdf.IO.PdfReader.Open(report, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount);
            // PDF names write a space as #20, so this finds the Liberation Sans font name in the
            // file.
            Assert.Contains("Liberation#20Sans", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(report)));
        }

        [Fact]
        public void FascicoloEliminatoDallArchivioEDalDisco()
        {
            ScaricaTutto(Fascicolo);

            Clicca("eliminaInteroFascicoloToolStripMenuItem");

            // Every archivio row of the case goes, its folder is removed, and the other two cases
            // stay.
            Assert.Equal(0, Aiuti.Sql("SELECT COUNT(*) FROM archivio WHERE arc_rg_numero = '00001234'"));
            Assert.Equal(2, Aiuti.Sql("SELECT COUNT(*) FROM archivio WHERE arc_nodo_livello = '0'"));
            Assert.False(Directory.Exists(cartellaFascicolo));
        }
    }
}
