/*
 * Loads the main case-file window: office, register, role and year choices, plus saved settings
 * from the local OleDb database. It then rebuilds the case list from a SOAP response and stores
 * per-case parties and headers. btn_ricerca_Click stores the chosen office, register and role in
 * Globals. ChiediAggiornamentoFascicoli fetches the full list, writes folders, parties and
 * headers, then reloads the grid. btn_scarica_Click walks the checked grid rows, setting
 * Globals.Numero and Globals.Anno for each before the per-case fetch, and restores them
 * afterwards. The esciloop flag, set outside this code, stops these sequences partway.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;
using System.Linq;
using System.Data;
using System.Xml.Linq;
using System.Drawing;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Data.OleDb;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Collections;

namespace CTUtility
{
    public partial class frmCTUtility : System.Windows.Forms.Form
    {
        /// <summary>
        /// Declared here but not read in this code; other members of the partial class may use it.
        /// </summary>
        private int TotaleDocumentiFascicolo;
        private int NumeroDocumentiSecondari;
        bool UserClosing;

        /// <summary>
        /// The three chk_ flags are loaded in Carica_Parametri. chk_fascicoli and chk_documenti
        /// decide whether the refresh and per-case download ask first. chk_allegati decides whether
        /// the user is asked about also fetching files.
        /// </summary>
        bool chk_fascicoli;
        bool chk_documenti;
        bool chk_allegati;
        bool chk_allegati_singoli;
        /// <summary>
        /// True only while btn_scarica_Click is looping over checked rows; its finally block resets
        /// it even when the loop leaves early.
        /// </summary>
        bool ScaricamentoMultiplo;
        int opt_albero;
        bool chk_ruoli_colori;
        /// <summary>
        /// Checked right after each remote fetch. When true, ChiediAggiornamentoFascicoli skips the
        /// database update and btn_scarica_Click stops its loop; no code here sets it.
        /// </summary>
        bool esciloop;
        bool settaPIN;
        bool erroreEsportazione;

        /// <summary>
        /// Set fresh by each remote call to timestamped file names, so earlier request and response
        /// files are not overwritten.
        /// </summary>
        string pathRequest = "";
        string pathResponse = "";

        string Path2Open = "";
        string File2Open = "";
        string File2NomeOriginale = "";
        string File2DownFth = "";
        string File2DownKey = "";
        string File2DownLiv = "";

        string FascicoloDaTrattare = "";

        /// <summary>
        /// Holds the decoded value of par_codice_pin from the settings row, with trailing NUL
        /// characters removed.
        /// </summary>
        string CodicePIN = "";

        X509Certificate2 certificatoCNS;

        /// <summary>
        /// SHGetFileInfo fills an SHFILEINFO structure for a path; an icon handle it returns must
        /// later be released with DestroyIcon, declared below.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Set by each search and cleared the first time ChiediAggiornamentoFascicoli runs, so the
        /// refresh question is asked at most once per search.
        /// </summary>
        private bool domandaAggiornamentoFascicoliInAttesa;

        private int generazioneColorazione;

        // === Colonne griglia documenti ===
        private readonly List<string> campiGrigliaDocumenti = new List<string>();

        // === Campi informativi testata fascicolo ===
        private readonly List<string> campiInformazioniTestata = new List<string>();

        // === Campi informativi parti fascicolo ===
        private readonly List<string> campiInformazioniParti = new List<string>();

        /// <summary>
        /// Rebuilt on every list response as "numero/anno" strings, with the number zero-padded to
        /// eight digits.
        /// </summary>
        ArrayList TabRuoli = new ArrayList();

        private ToolTip toolTipLegenda = new ToolTip();

        private readonly HashSet<string> fascicoliColoratiManualmente = new HashSet<string>();

        private System.Windows.Forms.DataGridView dgvDocumenti;
        private System.Windows.Forms.Button btn_ricerca;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmb_ufficio;
        private System.Windows.Forms.ComboBox cmb_registro;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmb_ruolo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridView dvgFascicoli;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem apriFileToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem scaricaFileToolStripMenuItem;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip3;
        private System.Windows.Forms.ToolStripMenuItem scaricaInteroFascicoloToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem apriFileP7MToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem apriFileContenutoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem esportaInteroFascicoloToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolStripMenuItem eliminaInteroFascicoloToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem conFileP7MToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem conFilePDFToolStripMenuItem;
        private System.Windows.Forms.ComboBox cmb_anno;
        private System.Windows.Forms.Label Label4;
        private System.Windows.Forms.Button btn_scarica;
        private System.Windows.Forms.Panel pnlBottom;
        private GalsaRix.Controls.SSGroupBox ssgrpBoxInfoFascicolo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBottom;
        private GalsaRix.Controls.SSGroupBox ssgrpBoxOperazioni;
        private GalsaRix.Controls.SSGroupBox ssgrpBoxLegendaColori;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbl_activity_3;
        private System.Windows.Forms.Label lbl_activity_2;
        private System.Windows.Forms.Label lbl_activity_1;
        private System.Windows.Forms.Label lbl_activity_0;
        private System.Windows.Forms.Button btn_uscita;
        private System.Windows.Forms.Label lblOperazioni;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabTestata;
        private System.Windows.Forms.TabPage tabParti;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.DataGridView dvgTestata;
        private System.Windows.Forms.DataGridView dvgParti;
        private System.Windows.Forms.Button btn_report;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem scaricaDocumentiEAllegatiToolStripMenuItem;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent must run first: the context menu, picture boxes and grids it creates
        /// are used by the lines that follow.
        /// </summary>
        public frmCTUtility()
        {
            InitializeComponent();
            contextMenuStrip4.Opening += contextMenuStrip4_Opening;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Icon = CTUtility.Properties.Resources.RI16;

            // Each legend picture box gets a tooltip describing one case-file state; their colours
            // are set only in Carica_Parametri and only when role colouring is on.
            toolTipLegenda.SetToolTip(pictureBox1, "Fascicolo completamente da scaricare");
            toolTipLegenda.SetToolTip(pictureBox2, "Fascicolo scaricato ma senza documenti");
            toolTipLegenda.SetToolTip(pictureBox3, "Fascicolo con la sola lista documenti");
            toolTipLegenda.SetToolTip(pictureBox4, "Fascicolo con documenti parzialmente scaricati");
            toolTipLegenda.SetToolTip(pictureBox5, "Fascicolo con documenti completamente scaricati");
            toolTipLegenda.SetToolTip(pictureBox6, "Fascicolo rimosso da PST");

            InizializzaGrigliaDocumenti();
            InizializzaGrigliaTestata();
            InizializzaGrigliaParti();
        }

        /// <summary>
        /// Carica_Combo must run before Carica_Parametri, because the saved office, register and
        /// role are applied by searching the items Carica_Combo has just added.
        /// </summary>
        private void frmCTUtility_Load(object sender, EventArgs e)
        {
            Carica_Combo();
            Carica_Parametri();
            // Disabling the settings menu can fail, for example if no active form or menu exists.
            // The failure is only logged, so loading still finishes.
            try
            {
                ActiveForm.MainMenuStrip.Items["impostazioniToolStripMenuItem"].Enabled = false;
            }
            catch (Exception ex)
            {
                clsMain.Scrivi_Log(ex.HResult.ToString() + " " + ex.Message + " " + ex.Source, "frmCTUtility", "frmCTUtility_Load");
            }
        }

        /// <summary>
        /// Offices come from the database, restricted to rows marked as preferred. Registers and
        /// roles are fixed lists. Each ItemData carries a display text, a value, and a third string
        /// that btn_ricerca_Click copies into Globals.
        /// </summary>
        private void Carica_Combo()
        {
            cmb_ufficio.Items.Clear();

            string Query = "SELECT uff_cod_ufficio, uff_des_ufficio, uff_sigla_tribunale FROM uffici " +
                           "WHERE uff_preferito = true";

            using OleDbConnection conn = new OleDbConnection(Globals.strCON);
            // The using declaration disposes the connection when the method returns, even if Fill
            // throws before the explicit Close.
            OleDbDataAdapter ad = new OleDbDataAdapter(Query, conn);

            conn.Open();

            DataSet ds = new DataSet();

            ad.Fill(ds, "uffici");

            foreach (DataRow Row in ds.Tables[0].Rows)
            {
                cmb_ufficio.Items.Add(new ItemData(Row["uff_des_ufficio"].ToString(), Row["uff_cod_ufficio"].ToString(), Row["uff_sigla_tribunale"].ToString()));
            }
            conn.Close();

            cmb_registro.Items.Clear();

            // For registers the third string becomes Globals.urlFolder when a search starts, and
            // the value becomes Globals.Registro.
            cmb_registro.Items.Add(new ItemData("Contenzioso Civile", "CONS-SICC-BE", "JPW_SICID"));
            cmb_registro.Items.Add(new ItemData("Lavoro", "CONS-SIL-BE", "JPW_SICID"));
            cmb_registro.Items.Add(new ItemData("Volontaria Giurisdizione", "CONS-SIVG-BE", "JPW_SICID"));
            cmb_registro.Items.Add(new ItemData("Giudice di Pace", "CONS-SIGP-BE", "JPW_SIGP"));

            cmb_ruolo.Items.Clear();

            cmb_ruolo.Items.Add(new ItemData("Consulente Tecnico Ufficio", "CTU", ""));
            cmb_ruolo.Items.Add(new ItemData("Avvocato"                  , "AVV", ""));
            cmb_ruolo.Items.Add(new ItemData("Parte in Causa"            ,"PARTE", ""));

            // The empty first entry lets the year be left blank. The years follow from the current
            // one down to 1990, so index 1 always selects the current year.
            cmb_anno.Items.Add("");
            for (int x = DateTime.Now.Year; x >= 1990; x--)
            {
                cmb_anno.Items.Add(x);
            }
            if (cmb_anno.SelectedIndex == -1)
            {
                cmb_anno.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Reads the single settings row with par_id 1 and assumes it exists; an empty table makes
        /// Rows[0] throw. The row configures the grids, preselects the combos, loads the prompt
        /// flags and decodes the stored PIN.
        /// </summary>
        private void Carica_Parametri()
        {
            string Query = "SELECT * FROM parametri " + 
                           "WHERE par_id = 1";

            using OleDbConnection conn = new OleDbConnection(Globals.strCON);
            OleDbDataAdapter ad = new OleDbDataAdapter(Query, conn);

            conn.Open();

            DataSet ds = new DataSet();

            ad.Fill(ds, "parametri");

            DataRow Row = ds.Tables[0].Rows[0];

            ConfiguraColonneDocumenti(Row);
            ConfiguraCampiInformazioniTestata(Row);
            ConfiguraCampiInformazioniParti(Row);

            // The saved office is matched by code, not by display text. If no item matches, the
            // combo stays unselected and btn_ricerca_Click will ask for it.
            for (int i = 0; i < cmb_ufficio.Items.Count; i++)
            {
                if ((cmb_ufficio.Items[i] as ItemData).valore.Equals(Row["par_ufficio"].ToString()))
                {
                    cmb_ufficio.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < cmb_registro.Items.Count; i++)
            {
                if ((cmb_registro.Items[i] as ItemData).valore.Equals(Row["par_registro"].ToString()))
                {
                    cmb_registro.SelectedIndex = i;
                    break;
                }
            }

            // Only the first three characters of each role value are compared. "CTU" and "AVV" are
            // compared whole, while "PARTE" becomes "PAR", so par_ruolo must hold "PAR" to select
            // that entry.
            for (int i = 0; i < cmb_ruolo.Items.Count; i++)
            {
                if ((cmb_ruolo.Items[i] as ItemData).valore.Substring(0, 3).Equals(Row["par_ruolo"].ToString()))
                {
                    cmb_ruolo.SelectedIndex = i;
                    break;
                }
            }

            chk_fascicoli = Convert.ToBoolean(Row["par_ric_fascicoli"]);
            chk_documenti = Convert.ToBoolean(Row["par_ric_documenti"]);
            chk_allegati = Convert.ToBoolean(Row["par_ric_allegati"]);

            // Loaded from par_albero; it is not read elsewhere in this code.
            opt_albero = Convert.ToInt32(Row["par_albero"]);

            chk_ruoli_colori = Convert.ToBoolean(Row["par_ruoli_colori"]);
            // The legend box is shown, and its six boxes coloured, only when role colouring is on;
            // otherwise the legend is hidden and the colours are left as they were.
            if (chk_ruoli_colori)
            {
                pictureBox1.BackColor = System.Drawing.ColorTranslator.FromHtml("#EC1C23");
                pictureBox2.BackColor = System.Drawing.ColorTranslator.FromHtml("#F9BB09");
                pictureBox3.BackColor = System.Drawing.ColorTranslator.FromHtml("#FEF402");
                pictureBox4.BackColor = System.Drawing.ColorTranslator.FromHtml("#BFD731");
                pictureBox5.BackColor = System.Drawing.ColorTranslator.FromHtml("#00A653");
                pictureBox6.BackColor = System.Drawing.ColorTranslator.FromHtml("#C0C0C0");
                ssgrpBoxLegendaColori.Visible = true;
            }
            else
            {
                ssgrpBoxLegendaColori.Visible = false;
            }

            CodicePIN = clsEncodeDecode.Decode_String(Row["par_codice_pin"].ToString()).TrimEnd('\0');

            conn.Close();
        }

        /// <summary>
        /// Collects every missing choice into one message before returning, so the user sees all
        /// problems at once. Only after validation does it copy the selections into Globals, which
        /// the SOAP and database code read.
        /// </summary>
        private void btn_ricerca_Click(object sender, EventArgs e)
        {
            var Message = "";
            if (cmb_ufficio.SelectedIndex == -1)
            {
                Message += "Indicare l'ufficio" + Environment.NewLine;
            }
            else
            {
                Globals.Ufficio = (cmb_ufficio.SelectedItem as ItemData).valore;
                Globals.Sigla = (cmb_ufficio.SelectedItem as ItemData).sigla;
            }

            if (cmb_registro.SelectedIndex == -1)
            {
                Message += "Indicare il registro" + Environment.NewLine;
            }
            else
            {
                Globals.Registro = (cmb_registro.SelectedItem as ItemData).valore;
                Globals.urlFolder = (cmb_registro.SelectedItem as ItemData).sigla;
            }

            if (cmb_ruolo.SelectedIndex == -1)
            {
                Message += "Indicare il ruolo" + Environment.NewLine;
            }
            else
            {
                Globals.Ruolo = (cmb_ruolo.SelectedItem as ItemData).valore;
            }

            if (!string.IsNullOrEmpty(Message))
            {
                MessageBox.Show(Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;

            // Armed before the grid loads. When role colouring is on and rows exist, the question
            // is not asked here, and the flag keeps it pending for a later call to
            // ChiediAggiornamentoFascicoli.
            domandaAggiornamentoFascicoliInAttesa = true;

            Database_Carica_ListaCompletaFascicoli();

            if (!chk_ruoli_colori || dvgFascicoli.Rows.Count == 0)
            {
                ChiediAggiornamentoFascicoli();
            }

            Application.UseWaitCursor = false;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// When chk_fascicoli is false the refresh runs without asking. When true, it runs only on
        /// a Yes answer.
        /// </summary>
        private void ChiediAggiornamentoFascicoli()
        {
            if (!domandaAggiornamentoFascicoliInAttesa)
            {
                return;
            }

            domandaAggiornamentoFascicoliInAttesa = false;

            var Message = "Si desidera connettersi per scaricare eventuali nuovi fascicoli ed aggiornare quelli esistenti ?";

            if (!chk_fascicoli || MessageBox.Show(Message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Application.UseWaitCursor = true;
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    Recupera_ListaCompletaFascicoli_DaPST();
                    if (!esciloop)
                    {
                        Database_Aggiorna_ListaCompletaFascicoli();
                    }
                    // The grid is reloaded even when the fetch was stopped and the update skipped,
                    // so it always reflects what is stored.
                    Database_Carica_ListaCompletaFascicoli();
                }
                finally
                {
                    Application.UseWaitCursor = false;
                    Cursor.Current = Cursors.Default;
                    lblOperazioni.Text = "";
                }
            }
        }

        private void btn_scarica_Click(object sender, EventArgs e)
        {
            // Commits any checkbox edit still in progress, otherwise the last click would not yet
            // be in cell 0 when the rows are read.
            dvgFascicoli.EndEdit();

            // Cell 1 holds "numero/anno"; collecting the values first keeps the later loop
            // independent of the grid, which is reloaded at the end.
            List<string> fascicoliDaScaricare = new List<string>();
            foreach (DataGridViewRow row in dvgFascicoli.Rows)
            {
                if (Convert.ToBoolean(row.Cells[0].Value) == true)
                {
                    fascicoliDaScaricare.Add(Convert.ToString(row.Cells[1].Value));
                }
            }

            if (fascicoliDaScaricare.Count == 0)
            {
                MessageBox.Show("Nessun fascicolo selezionato.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var Message = "Si desidera connettersi per scaricare eventuali nuovi documenti ed aggiornare quelli esistenti nei fascicoli selezionati ?";

            // With chk_documenti off, the download proceeds without asking; with it on, anything
            // but Yes cancels before any state is changed.
            if (chk_documenti && MessageBox.Show(Message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Stays true when chk_allegati is off, so files are then downloaded without asking.
            // The answer is also kept in chk_allegati_singoli for the per-case code.
            var Downl = true;

            if (chk_allegati)
            {
                var Msg = "Si desidera scaricare anche tutti i documenti e gli allegati ?";
                Downl = MessageBox.Show(Msg, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }

            // The per-case methods read the current case from Globals.Anno and Globals.Numero. The
            // caller's values are saved here and restored in the finally block.
            var anno = Globals.Anno;
            var numero = Globals.Numero;

            ScaricamentoMultiplo = true;
            chk_allegati_singoli = Downl;

            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                foreach (string rowValue in fascicoliDaScaricare)
                {
                    // Splits at the first '/': "00000042/X" gives Numero "00000042" and Anno "X".
                    // Values without '/' are skipped.
                    var sepIndex = rowValue.IndexOf('/');

                    if (sepIndex >= 0)
                    {
                        Globals.Numero = rowValue.Substring(0, sepIndex);
                        Globals.Anno = rowValue.Substring(sepIndex + 1);

                        Recupera_ElencoDocumentiFascicolo_DaPST();

                        if (!esciloop)
                        {
                            if (Downl)
                            {
                                // Files are fetched only when the metadata check returns false;
                                // otherwise only the document list of that case is refreshed.
                                if (!Metadati_Documenti_Da_Completare())
                                {
                                    Solo_Download_File();
                                }
                            }
                        }

                        // Leaving with return still runs the finally block, so globals, cursor and
                        // grid are restored after a stop.
                        if (esciloop)
                        {
                            return;
                        }
                    }
                }
            }
            finally
            {
                ScaricamentoMultiplo = false;

                Globals.Anno = anno;
                Globals.Numero = numero;

                Application.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;

                Database_Carica_ListaCompletaFascicoli();
                lblOperazioni.Text = "";
            }
        }

        /// <summary>
        /// The timestamp prefix in yyyyMMddHHmmssfff form makes each pair of request and response
        /// file names unique and sortable by time. The request is built from the request path, and
        /// the reply is saved to the response path. An empty reply is not parsed.
        /// </summary>
        public void Recupera_ListaCompletaFascicoli_DaPST()
        {
            string strPrefisso = DateTime.Now.ToString("yyyyMMddHHmmssfff") + " ";

            pathRequest = Globals.pathTemp + "//" + strPrefisso + "RequestListaCompleta - Codice Fiscale [" + Globals.CodiceFiscale + "].xml";
            pathResponse = Globals.pathTemp + "//" + strPrefisso + "ResponseListaCompleta - Codice Fiscale [" + Globals.CodiceFiscale + "].xml";

            var QuerySoap = QuerySOAP_ListaCompletaFascicoli(pathRequest);

            string soapResult = WebRequestAndResponse(QuerySoap, pathResponse);

            if (!string.IsNullOrEmpty(soapResult))
            {
                Response_ListaCompletaFascicoli(soapResult);
            }
        }

        /// <summary>
        /// The year and the eight-digit padded number are joined with no separator. Year A and
        /// number "00000042" give folder "A00000042" under the office and register folders.
        /// </summary>
        private string Path_Fascicolo(string Anno, string Numero)
        {
            return Globals.pathData + "\\" + Globals.Ufficio + "\\" + Globals.Registro + "\\" + Anno + Numero;
        }

        /// <summary>
        /// Walks every node in document order. A property whose first attribute contains ANNORUOLO
        /// sets the current year. A later NUMERORUOLO property pairs its padded number with that
        /// year, so each year must come before its number in the reply.
        /// </summary>
        public void Response_ListaCompletaFascicoli(string soapResult)
        {
            var xdoc = XDocument.Parse(soapResult);

            int cont = 0;
            string wAnno = string.Empty;
            string wNumero = string.Empty;

            TabRuoli.Clear();

            foreach (var node in xdoc.DescendantNodes())
            {
                if (node is XElement element)
                {
                    if (element.Name.LocalName.Equals("return"))
                    {
                        Convert.ToInt32(element.FirstAttribute.Value);
                    }

                    if (element.Name.LocalName.Equals("property"))
                    {
                        if (element.FirstAttribute.ToString().IndexOf("ANNORUOLO") > 0)
                        {
                            wAnno = element.Value;
                        }

                        if (element.FirstAttribute.ToString().IndexOf("NUMERORUOLO") > 0)
                        {
                            // Pads to eight digits: "42" becomes "00000042", matching the keys
                            // used by the database methods and Path_Fascicolo.
                            wNumero = element.Value.PadLeft(8, '0');
                            TabRuoli.Add(wNumero + "/" + wAnno);
                            string wPath1 = Path_Fascicolo(wAnno, wNumero);
                            // Creates the case folder on first sight; cases already known keep
                            // their existing folder.
                            if (!Directory.Exists(wPath1))
                            {
                                Directory.CreateDirectory(wPath1);
                            }
                            cont++;
                        }
                    }
                }
            }

            // Parties and headers are written in separate transactions, so a failure in the header
            // update does not undo parties already committed.
            Database_Aggiorna_PartiFascicoli(xdoc);
            Database_Aggiorna_TestateFascicoli(xdoc);

            lbl_activity_0.Text = "Ruoli Generali presenti " + cont;
        }

        /// <summary>
        /// Adds parties, and their lawyers, that are not yet stored for each case in the reply,
        /// inside one transaction. Existing rows are found with TrovaPartePST and are not updated;
        /// any exception rolls back the whole batch and rethrows.
        /// </summary>
        private void Database_Aggiorna_PartiFascicoli(System.Xml.Linq.XDocument doc)
        {
            using (var conn = new OleDbConnection(Globals.strCON))
            {
                conn.Open();
                using (var trans = conn.BeginTransaction())
                {
                    try
                    {
                        // New ids are MAX(par_id)+1, counted up in memory within the transaction.
                        // An empty table gives 1.
                        int nextParId = 1;
                        using (var getCmd = new OleDbCommand("SELECT MAX(par_id) FROM parti", conn, trans))
                        {
                            object res = getCmd.ExecuteScalar();
                            if (res != null && res != DBNull.Value)
                            {
                                nextParId = Convert.ToInt32(res) + 1;
                            }
                        }

                        // Only case rows with class InfoFascicoloExt or InfoFascicolo are read;
                        // their parties sit in a direct subRows child with class InfoParte.
                        foreach (XElement fascicoloElement in doc.Descendants().Where(x => x.Name.LocalName == "row" &&
                            ((string)x.Attribute("class") == "InfoFascicoloExt" || (string)x.Attribute("class") == "InfoFascicolo")))
                        {
                            string anno = LeggiProprietaPST(fascicoloElement, "ANNORUOLO");
                            string numero = LeggiProprietaPST(fascicoloElement, "NUMERORUOLO").PadLeft(8, '0');

                            var parti = fascicoloElement.Elements().FirstOrDefault(
                                x => x.Name.LocalName == "subRows" && (string)x.Attribute("class") == "InfoParte"
                                );

                            if (parti != null)
                            {
                                foreach (XElement parteElement in parti.Elements().Where(x => x.Name.LocalName == "row"))
                                {
                                    string cognome = LeggiProprietaPST(parteElement, "COGNOME");
                                    string nome = LeggiProprietaPST(parteElement, "NOME");
                                    string tipo = LeggiProprietaPST(parteElement, "TIPO");
                                    string dataNascita = LeggiProprietaPST(parteElement, "DATANASCITA");
                                    string codFiscParte = LeggiProprietaPST(parteElement, "CODICEFISCALEPARTE");

                                    string avvocato = LeggiProprietaPST(parteElement, "AVVOCATO");
                                    string codFiscAvv = LeggiProprietaPST(parteElement, "CODICEFISCALEAVVOCATO");

                                    DateTime outDate;
                                    // The birth date must match "dd/MM/yyyy HH:mm:ss.fff" exactly.
                                    // For example "05/03/1970 00:00:00.000" becomes "19700305".
                                    // Any other form, or a missing value, is stored as an empty
                                    // string.
                                    if (DateTime.TryParseExact(dataNascita, "dd/MM/yyyy HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out outDate))
                                    {
                                        dataNascita = outDate.ToString("yyyyMMdd");
                                    }
                                    else dataNascita = "";

                                    // A result of 0 means no match. The party is then inserted as
                                    // kind "P" with parent 0, and nextParId advances only when an
                                    // insert happens.
                                    int mainParId = TrovaPartePST(conn, trans, anno, numero, "P", 0, codFiscParte, cognome, nome, tipo);
                                    if (mainParId == 0)
                                    {
                                        mainParId = nextParId;
                                        nextParId++;
                                        InserisciPartePST(conn, trans, mainParId, 0, anno, numero, "P", codFiscParte, cognome, nome, dataNascita, tipo);
                                    }

                                    // A lawyer row is written only when a name or a tax code is
                                    // present. It has kind "A" and is linked to its party through
                                    // mainParId as parent.
                                    if (!string.IsNullOrWhiteSpace(avvocato) || !string.IsNullOrWhiteSpace(codFiscAvv))
                                    {
                                        int avvId = TrovaPartePST(conn, trans, anno, numero, "A", mainParId, codFiscAvv, avvocato, "", "");
                                        if (avvId == 0)
                                        {
                                            avvId = nextParId;
                                            nextParId++;
                                            InserisciPartePST(conn, trans, avvId, mainParId, anno, numero, "A", codFiscAvv, avvocato, "", "", "");
                                        }
                                    }
                                }
                            }
                        }
                        trans.Commit();
                    }
                    catch (Exception)
                    {
                        trans.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a header for each case in the reply that is not yet stored, or updates the party
        /// counts of an existing one, in one transaction. A failure rolls back every change from
        /// this reply.
        /// </summary>
        private void Database_Aggiorna_TestateFascicoli(System.Xml.Linq.XDocument doc)
        {
            using (var conn = new OleDbConnection(Globals.strCON))
            {
                conn.Open();
                using (var trans = conn.BeginTransaction())
                {
                    try
                    {
                        // The header id is MAX(tes_id)+1, incremented in memory per insert, as in
                        // the party update.
                        int nextTesId = 1;
                        using (var getCmd = new OleDbCommand("SELECT MAX(tes_id) FROM testate", conn, trans))
                        {
                            object res = getCmd.ExecuteScalar();
                            if (res != null && res != DBNull.Value)
                            {
                                nextTesId = Convert.ToInt32(res) + 1;
                            }
                        }

                        foreach (XElement fascicoloElement in doc.Descendants().Where(x => x.Name.LocalName == "row" &&
                            ((string)x.Attribute("class") == "InfoFascicoloExt" || (string)x.Attribute("class") == "InfoFascicolo")))
                        {
                            string anno                     = LeggiProprietaPST(fascicoloElement, "ANNORUOLO");
                            string numero                   = LeggiProprietaPST(fascicoloElement, "NUMERORUOLO").PadLeft(8, '0');
                            string numero_attori            = LeggiProprietaPST(fascicoloElement,"NUMEROATTORI");
                            string numero_convenuti         = LeggiProprietaPST(fascicoloElement,"NUMEROCONVENUTI");
                            string sezione                  = LeggiProprietaPST(fascicoloElement, "SEZIONE");
                            string giudice                  = LeggiProprietaPST(fascicoloElement, "GIUDICE");
                            

                            // A header is identified by tax code, office, register, role, year and
                            // padded number, so the same case seen under another role gets its own
                            // row.
                            string sqlCheck = "SELECT tes_id FROM testate WHERE tes_codice_fiscale = ? AND tes_ufficio = ? AND tes_registro = ? AND tes_ruolo = ? AND tes_rg_anno = ? AND tes_rg_numero = ?";
                            int existingId = 0;

                            using (var checkCmd = new OleDbCommand(sqlCheck, conn, trans))
                            {
                                // OleDb binds ? placeholders by position, so the @p names are
                                // ignored. The order of the AddWithValue calls must match the
                                // order of the placeholders.
                                checkCmd.Parameters.AddWithValue("@p1", Globals.CodiceFiscale);
                                checkCmd.Parameters.AddWithValue("@p2", Globals.Ufficio);
                                checkCmd.Parameters.AddWithValue("@p3", Globals.Registro);
                                checkCmd.Parameters.AddWithValue("@p4", Globals.Ruolo);
                                checkCmd.Parameters.AddWithValue("@p5", anno);
                                checkCmd.Parameters.AddWithValue("@p6", numero);

                                object result = checkCmd.ExecuteScalar();
                                if (result != null && result != DBNull.Value)
                                {
                                    existingId = Convert.ToInt32(result);
                                }
                            }

                            if (existingId == 0)
                            {
                                existingId = nextTesId;
                                nextTesId++;

                                // Twenty-six columns get twenty-six values. Only the key fields,
                                // the two party counts and the section are filled here; the
                                // section goes into tes_sezione_descrizione, the seventeenth
                                // column, and the rest are empty strings.
                                string sqlInsert = "INSERT INTO testate (tes_id, tes_codice_fiscale, tes_ufficio, tes_registro, tes_ruolo, tes_rg_anno, tes_rg_numero, tes_data_iscrizione_ruolo, tes_grado_giudizio, tes_materia_codice, tes_materia_descrizione, tes_numero_attori, tes_numero_convenuti, tes_oggetto_codice, tes_oggetto_descrizione, tes_sezione_codice, tes_sezione_descrizione, tes_stato_codice, tes_stato_descrizione, tes_valore_causa, tes_giudice_codice_fiscale, tes_giudice_cognome, tes_giudice_nome, tes_giudice_est_codice_fiscale, tes_giudice_est_cognome, tes_giudice_est_nome) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                                using (var cmd = new OleDbCommand(sqlInsert, conn, trans))
                                {
                                    cmd.Parameters.AddWithValue("@p1", existingId);
                                    cmd.Parameters.AddWithValue("@p2", Globals.CodiceFiscale);
                                    cmd.Parameters.AddWithValue("@p3", Globals.Ufficio);
                                    cmd.Parameters.AddWithValue("@p4", Globals.Registro);
                                    cmd.Parameters.AddWithValue("@p5", Globals.Ruolo);
                                    cmd.Parameters.AddWithValue("@p6", anno);
                                    cmd.Parameters.AddWithValue("@p7", numero);
                                    cmd.Parameters.AddWithValue("@p8", "");
                                    cmd.Parameters.AddWithValue("@p9", "");
                                    cmd.Parameters.AddWithValue("@p10", "");
                                    cmd.Parameters.AddWithValue("@p11", "");
                                    cmd.Parameters.AddWithValue("@p12", numero_attori);
                                    cmd.Parameters.AddWithValue("@p13", numero_convenuti);
                                    cmd.Parameters.AddWithValue("@p14", "");
                                    cmd.Parameters.AddWithValue("@p15", "");
                                    cmd.Parameters.AddWithValue("@p16", "");
                                    cmd.Parameters.AddWithValue("@p17", sezione);
                                    cmd.Parameters.AddWithValue("@p18", "");
                                    cmd.Parameters.AddWithValue("@p19", "");
                                    cmd.Parameters.AddWithValue("@p20", "");
                                    cmd.Parameters.AddWithValue("@p21", "");
                                    cmd.Parameters.AddWithValue("@p22", "");
                                    cmd.Parameters.AddWithValue("@p23", "");
                                    cmd.Parameters.AddWithValue("@p24", "");
                                    cmd.Parameters.AddWithValue("@p25", "");
                                    cmd.Parameters.AddWithValue("@p26", "");

                                    cmd.ExecuteNonQuery();
                                }
                            }
                            else
                            {
                                // Only the two party counts are changed on an existing header, so
                                // the section and other columns keep what was written when the
                                // header was first inserted.
                                string sqlUpdate = "UPDATE testate SET tes_numero_attori = ?, tes_numero_convenuti = ? WHERE tes_id = ?";
                                using (var cmd = new OleDbCommand(sqlUpdate, conn, trans))
                                {
                                    cmd.Parameters.AddWithValue("@p1", numero_attori);
                                    cmd.Parameters.AddWithValue("@p2", numero_convenuti);
                                    cmd.Parameters.AddWithValue("@p3", existingId);
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                        trans.Commit();
                    }
                    catch (Exception)
                    {
                        trans.Rollback();
                        throw;
                    }
                }
            }
        }
    }
}
