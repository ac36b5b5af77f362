/*
 * Builds SOAP request envelopes as plain strings for four remote operations and loads the local
 * OleDb archive into the form's grids. Database_Carica_ListaCompletaFascicoli fills the case grid
 * from level-0 archive rows. When colouring is enabled it starts a background thread that counts,
 * per "numero/anno" key, the level 1 and 2 records and the files found on disk. That thread hands
 * its counts back to the UI thread, where Ruoli_BackColor turns them into cell colours; a
 * generation counter makes results from an older load get dropped. The parties and header grids
 * are laid out once, get their visible fields from a parameters row (the Configura methods), and
 * are refilled from Globals.Anno and Globals.Numero, which must already point at the wanted case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Globalization;
using System.Xml.Serialization;
using System.Net.Security;

namespace CTUtility
{
    public partial class frmCTUtility : Form
    {
        /// <summary>
        /// Builds the RicercaInformazioniFascicoloPerTipo request from Globals. The header's group
        /// and role attributes repeat Ufficio and Ruolo. The body asks for type RGN, page 1 of at
        /// most 1000 entries, ordered by annoruolo then numeroruolo. Values are concatenated into
        /// the XML exactly as they are held in Globals.
        /// </summary>
        public String QuerySOAP_ListaCompletaFascicoli(String pathRequest)
        {
            String soapRequest = "";

            soapRequest += "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            soapRequest += "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\">";
            soapRequest += "<soap-env:Header>";
            soapRequest += "<ws:invocationDomain ";
            soapRequest += "soap-env:actor=\"http://schemas.xmlsoap.org/soap/actor/next\" ";
            soapRequest += "xmlns:ws=\"http://www.netserv.it/anag/security\" ";
            soapRequest += "soap-env:MustUnderstand=\"true\" ";
            soapRequest += "group=\"" + Globals.Ufficio + "\" ";
            soapRequest += "role=\"" + Globals.Ruolo + "\" ";
            soapRequest += "name=\"JPW\">";
            soapRequest += "</ws:invocationDomain>";
            soapRequest += "</soap-env:Header>";
            soapRequest += "<soap-env:Body>";
            soapRequest += "<m:execute xmlns:m=\"urn:" + Globals.Registro + "\">";
            soapRequest += "<m:name>RicercaInformazioniFascicoloPerTipo</m:name>";
            soapRequest += "<m:valueSet>";
            soapRequest += "<m:value name=\"idUfficio\" type=\"string\">" + Globals.Ufficio + "</m:value>";
            soapRequest += "<m:value name=\"idSezione\" type=\"string\"></m:value>";
            soapRequest += "<m:value name=\"numero\" type=\"string\"></m:value>";
            soapRequest += "<m:value name=\"tipo\" type=\"string\">RGN</m:value>";
            // With AnnoAvvio false the anno element is sent empty. Otherwise the year comes from
            // cmb_anno, so an item must be selected or ToString throws a NullReferenceException.
            if (!Globals.AnnoAvvio) { soapRequest += "<m:value name=\"anno\" type=\"string\"></m:value>"; }
            else { soapRequest += "<m:value name=\"anno\" type=\"string\">" + cmb_anno.SelectedItem.ToString() + "</m:value>"; }
            // These two tests are independent. With registry CONS-SIGP-BE and role PARTE both
            // apply, and the request then carries an empty subpro followed by subpro 1 plus the pa
            // value.
            if (Globals.Registro.Equals("CONS-SIGP-BE")) { soapRequest += "<m:value name=\"subpro\" type=\"integer\"></m:value>"; }
            if (Globals.Ruolo.Equals("PARTE"))
            {
                soapRequest += "<m:value name=\"subpro\" type=\"integer\">1</m:value>";
                soapRequest += "<m:value name=\"pa\" type=\"string\">" + Globals.CodiceFiscale + "</m:value>";
            }
            // Only the first page is requested, so at most 1000 cases come back from one call.
            soapRequest += "<m:value name=\"pageSize\" type=\"integer\">1000</m:value>";
            soapRequest += "<m:value name=\"pageNo\" type=\"integer\">1</m:value>";
            soapRequest += "</m:valueSet>";
            soapRequest += "<m:orderBy>";
            soapRequest += "<m:entry property=\"annoruolo\" mode=\"asc\"/>";
            soapRequest += "<m:entry property=\"numeroruolo\" mode=\"asc\"/>";
            soapRequest += "</m:orderBy>";
            soapRequest += "</m:execute>";
            soapRequest += "</soap-env:Body>";
            soapRequest += "</soap-env:Envelope>";
            // In debug mode the exact text is also written to pathRequest, overwriting any earlier
            // file. The returned string is the same either way.
            if (Globals.DebugMode) { using (StreamWriter outWrite = new StreamWriter(pathRequest, false)) { outWrite.WriteLine(soapRequest); } }
            return (soapRequest);
        }
        /// <summary>
        /// Builds the DocumentiFascicolo request for the case held in Globals.Anno and
        /// Globals.Numero. Callers must set these first; Determina_Colore, for example, does so.
        /// The envelope shape matches QuerySOAP_ListaCompletaFascicoli, only the operation name and
        /// value set differ.
        /// </summary>
        public String QuerySOAP_DocumentiFascicolo(String pathRequest)
        {
            String soapRequest = "";

            soapRequest += "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            soapRequest += "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\">";
            soapRequest += "<soap-env:Header>";
            soapRequest += "<ws:invocationDomain ";
            soapRequest += "soap-env:actor=\"http://schemas.xmlsoap.org/soap/actor/next\" ";
            soapRequest += "xmlns:ws=\"http://www.netserv.it/anag/security\" ";
            soapRequest += "soap-env:MustUnderstand=\"true\" ";
            soapRequest += "group=\"" + Globals.Ufficio + "\" ";
            soapRequest += "role=\"" + Globals.Ruolo + "\" ";
            soapRequest += "name=\"JPW\">";
            soapRequest += "</ws:invocationDomain>";
            soapRequest += "</soap-env:Header>";
            soapRequest += "<soap-env:Body>";
            soapRequest += "<m:execute xmlns:m=\"urn:" + Globals.Registro + "\">";
            soapRequest += "<m:name>DocumentiFascicolo</m:name>";
            soapRequest += "<m:valueSet>";
            soapRequest += "<m:value name=\"idUfficio\" type=\"string\">" + Globals.Ufficio + "</m:value>";
            // numero is declared as integer in the envelope but is written as the text of
            // Globals.Numero.
            soapRequest += "<m:value name=\"numero\" type=\"integer\">" + Globals.Numero.ToString() + "</m:value>";
            soapRequest += "<m:value name=\"subpro\" type=\"integer\"></m:value>";
            soapRequest += "<m:value name=\"anno\" type=\"string\">" + Globals.Anno.ToString() + "</m:value>";
            soapRequest += "<m:value name=\"pageSize\" type=\"integer\">1000</m:value>";
            soapRequest += "<m:value name=\"pageNo\" type=\"integer\">1</m:value>";
            soapRequest += "</m:valueSet>";
            soapRequest += "<m:orderBy>";
            soapRequest += "<m:entry property=\"annoruolo\" mode=\"asc\"/>";
            soapRequest += "<m:entry property=\"numeroruolo\" mode=\"asc\"/>";
            soapRequest += "</m:orderBy>";
            soapRequest += "</m:execute>";
            soapRequest += "</soap-env:Body>";
            soapRequest += "</soap-env:Envelope>";
            if (Globals.DebugMode) { using (StreamWriter outWrite = new StreamWriter(pathRequest, false)) { outWrite.WriteLine(soapRequest); } }
            return soapRequest;
        }
        /// <summary>
        /// Builds the estraiMasterDetailAtto request for the document IdDocMaster. Unlike the two
        /// requests above, it has no XML declaration, uses the fixed
        /// urn:BEAFascicoloInformatico-distr namespace instead of Globals.Registro, and sets
        /// mustUnderstand to "1". The value named registro carries Globals.urlFolder.
        /// </summary>
        public String QuerySOAP_MasterDettagliAtto(String pathRequest, String IdDocMaster)
        {
            String soapRequest = "";
            soapRequest += "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:urn=\"urn:BEAFascicoloInformatico-distr\">";
            soapRequest += "<soap-env:Header> ";
            soapRequest += "<ws:invocationDomain ";
            soapRequest += "soap-env:actor=\"http://schemas.xmlsoap.org/soap/actor/next\" xmlns:ws=\"http://www.netserv.it/anag/security\" ";
            soapRequest += "soap-env:mustUnderstand=\"1\" ";
            soapRequest += "group=\"" + Globals.Ufficio + "\" ";
            soapRequest += "role=\"" + Globals.Ruolo + "\" ";
            soapRequest += "name=\"JPW\"/>";
            soapRequest += "</soap-env:Header>";
            soapRequest += "<soap-env:Body>";
            soapRequest += "<m:estraiMasterDetailAtto xmlns:m=\"urn:BEAFascicoloInformatico-distr\">";
            soapRequest += "<value name=\"idUtenteCorrente\" type=\"string\">" + Globals.CodiceFiscale + "</value>";
            soapRequest += "<value name=\"idDoc\" type=\"string\">" + IdDocMaster + "</value>";
            soapRequest += "<value name=\"ruoloApplicativo\" type=\"string\">" + Globals.Ruolo + "</value>";
            soapRequest += "<value name=\"registro\" type=\"string\">" + Globals.urlFolder + "</value>";
            soapRequest += "</m:estraiMasterDetailAtto>";
            soapRequest += "</soap-env:Body>";
            soapRequest += "</soap-env:Envelope>";
            if (Globals.DebugMode) { using (StreamWriter outWrite = new StreamWriter(pathRequest, false)) { outWrite.WriteLine(soapRequest); } }
            return soapRequest;
        }
        /// <summary>
        /// Builds the downloadDocumento request for IdDocumento, with original set to true. The
        /// role attribute is the literal CTU rather than Globals.Ruolo, and the user is identified
        /// by Globals.CodiceFiscale.
        /// </summary>
        public String QuerySOAP_DownloadFile(String pathRequest, String IdDocumento)
        {
            String soapRequest = "";
            soapRequest += "<soap-env:Envelope ";
            soapRequest += "xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\" ";
            soapRequest += "xmlns:urn=\"urn:BEAFascicoloInformatico-distr\"> ";
            soapRequest += "<soap-env:Header> ";
            soapRequest += "<ws:invocationDomain ";
            soapRequest += "soap-env:actor=\"http://schemas.xmlsoap.org/soap/actor/next\" ";
            soapRequest += "xmlns:ws=\"http://www.netserv.it/anag/security\" ";
            soapRequest += "soap-env:mustUnderstand=\"1\" ";
            soapRequest += "group=\"" + Globals.Ufficio + "\" ";
            soapRequest += "role=\"CTU\" ";
            soapRequest += "name=\"JPW\"/> ";
            soapRequest += "</soap-env:Header> ";
            soapRequest += "<soap-env:Body> ";
            soapRequest += "<m:downloadDocumento xmlns:m=\"urn:BEAFascicoloInformatico-distr\"> ";
            soapRequest += "<value name=\"idUtenteCorrente\" type=\"string\">" + Globals.CodiceFiscale + "</value>";
            soapRequest += "<value name=\"idDoc\" type=\"string\">" + IdDocumento + "</value>";
            soapRequest += "<value name=\"original\" type=\"string\">true</value>";
            soapRequest += "</m:downloadDocumento>";
            soapRequest += "</soap-env:Body>";
            soapRequest += "</soap-env:Envelope>";
            if (Globals.DebugMode) { using (StreamWriter outWrite = new StreamWriter(pathRequest, false)) { outWrite.WriteLine(soapRequest); } }
            return soapRequest;
        }
        /// <summary>
        /// Reloads the case grid from the archive and returns false when no case row results. The
        /// counter is bumped before anything else, so a colouring thread from an earlier load finds
        /// a different generation and its results are discarded. The set of manually coloured cases
        /// starts empty for the new load.
        /// </summary>
        public bool Database_Carica_ListaCompletaFascicoli()
        {
            generazioneColorazione++;
            fascicoliColoratiManualmente.Clear();
            dvgFascicoli.Rows.Clear();
            String strSQL = "SELECT * FROM archivio ";
            strSQL += "WHERE arc_codice_fiscale = ? ";
            strSQL += "AND arc_ufficio = ? ";
            strSQL += "AND arc_registro = ? ";
            strSQL += "AND arc_ruolo = ? ";
            strSQL += "AND arc_nodo_livello = '0' ";
            // An empty selected year means no year filter, so cases of every year are listed.
            bool filtroAnno = !string.IsNullOrEmpty(cmb_anno.SelectedItem.ToString());
            if (filtroAnno) { strSQL += "AND arc_rg_anno = ? "; }
            strSQL += "ORDER BY arc_rg_anno, arc_rg_numero";
            OleDbConnection conn = new OleDbConnection(Globals.strCON);
            OleDbDataAdapter da = new OleDbDataAdapter(strSQL, conn);
            // OleDb binds "?" placeholders by position, so these Add calls must follow the order
            // of the placeholders in the SQL. Null Globals are sent as empty strings.
            da.SelectCommand.Parameters.AddWithValue("?", Globals.CodiceFiscale ?? "");
            da.SelectCommand.Parameters.AddWithValue("?", Globals.Ufficio ?? "");
            da.SelectCommand.Parameters.AddWithValue("?", Globals.Registro ?? "");
            da.SelectCommand.Parameters.AddWithValue("?", Globals.Ruolo ?? "");
            // The year parameter goes last because its placeholder comes after arc_ruolo and
            // before ORDER BY.
            if (filtroAnno) { da.SelectCommand.Parameters.AddWithValue("?", cmb_anno.SelectedItem?.ToString() ?? ""); }
            conn.Open();
            DataSet ds = new DataSet();
            da.Fill(ds, "archivio");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each case becomes an unchecked row whose column 1 holds "numero/anno", for
                // example numero 123 and anno 2021 give "123/2021". This text is the key that the
                // colouring code matches on.
                dvgFascicoli.Rows.Add(false, dr["arc_rg_numero"].ToString() + "/" + dr["arc_rg_anno"].ToString());
            }
            conn.Close();
            lbl_activity_0.Text = "Ruoli Generali presenti " + dvgFascicoli.Rows.Count.ToString();
            // The cell texts and the Globals values are copied into locals here. The thread then
            // works on the state of this load and never reads Globals or the grid while it runs.
            if (chk_ruoli_colori)
            {
                List<string> fascicoli = new List<string>();
                foreach (DataGridViewRow r in dvgFascicoli.Rows)
                {
                    if (r.Cells[1].Value != null)
                        fascicoli.Add(r.Cells[1].Value.ToString());
                }
                string codiceFiscale = Globals.CodiceFiscale, ufficio = Globals.Ufficio, registro = Globals.Registro, ruolo = Globals.Ruolo,
                    connessione = Globals.strCON, cartellaDati = Globals.pathData;
                int generazione = generazioneColorazione;
                Thread t = new Thread(() => ColoraGrigliaRuoliThread(fascicoli, codiceFiscale, ufficio, registro, ruolo, connessione, cartellaDati, generazione));
                // A background thread does not keep the process alive after the form closes.
                t.IsBackground = true;
                t.Start();
            }
            if (dvgFascicoli.Rows.Count == 0) { return false; }
            return true;
        }
        /// <summary>
        /// Runs off the UI thread. It reads every level 1 and 2 row for this user, office, registry
        /// and role, across all years, and fills conteggi with { records, files on disk } per
        /// "numero/anno" key. It then queues the colour update with BeginInvoke. Any exception ends
        /// the work with no colours applied.
        /// </summary>
        void ColoraGrigliaRuoliThread(List<string> fascicoli, string codiceFiscale, string ufficio, string registro, string ruolo, string connessione, string cartellaDati, int generazione)
        {
            try
            {
                // Una sola query su tutto l'archivio per i nodi di livello 1 e 2: i conteggi vengono sommati
                // fascicolo per fascicolo in memoria, senza una query per riga.
                string strSQL = "SELECT arc_rg_anno, arc_rg_numero, arc_nodo_livello, arc_nodo_padre, arc_nodo_chiave "
                              + "FROM archivio WHERE arc_codice_fiscale = ? AND arc_ufficio = ? AND arc_registro = ? AND arc_ruolo = ? "
                              + "AND arc_nodo_livello BETWEEN '1' AND '2' ORDER BY arc_rg_anno, arc_rg_numero, arc_id";
                // Per ogni fascicolo: { record letti, file presenti }.
                var conteggi = new Dictionary<string, int[]>();
                using (OleDbConnection conn = new OleDbConnection(connessione))
                using (OleDbCommand cmd = new OleDbCommand(strSQL, conn))
                {
                    // The parameter names are ignored by OleDb; only their order, which matches
                    // the four placeholders, counts.
                    cmd.Parameters.AddWithValue("@p1", codiceFiscale);
                    cmd.Parameters.AddWithValue("@p2", ufficio);
                    cmd.Parameters.AddWithValue("@p3", registro);
                    cmd.Parameters.AddWithValue("@p4", ruolo);
                    conn.Open();
                    using (OleDbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string anno = reader["arc_rg_anno"].ToString();
                            string numero = reader["arc_rg_numero"].ToString();
                            // The key is built the same way as the grid text, so "123/2021" here
                            // matches the row added by Database_Carica_ListaCompletaFascicoli.
                            string fascicolo = numero + "/" + anno;
                            int[] conteggio;
                            // The array stored in the dictionary is incremented in place, so no
                            // write-back is needed.
                            if (!conteggi.TryGetValue(fascicolo, out conteggio)) { conteggio = new[] { 0, 0 }; conteggi.Add(fascicolo, conteggio); }
                            conteggio[0]++;
                            // I documenti principali stanno nella cartella del fascicolo, gli allegati nella cartella ".Allegati" del padre.
                            string chiave = reader["arc_nodo_chiave"].ToString();
                            // The case folder is cartellaDati/ufficio/registro/annonumero, with
                            // year and number joined without a separator, e.g. anno 2021 and
                            // numero 123 give folder "2021123". Level 1 files sit in that folder,
                            // and level 2 files sit in a subfolder named after arc_nodo_padre with
                            // ".Allegati" added.
                            string nomeFile = Path.Combine(cartellaDati, ufficio, registro, anno + numero);
                            if (reader["arc_nodo_livello"].ToString() == "1") { nomeFile = Path.Combine(nomeFile, chiave); }
                            else { nomeFile = Path.Combine(nomeFile, reader["arc_nodo_padre"].ToString() + ".Allegati", chiave); }
                            if (File.Exists(nomeFile)) { conteggio[1]++; }
                        }
                    }
                }
                // All'interfaccia torna solo il risultato: gli stili delle celle si modificano sul thread della GUI.
                if (IsDisposed || !IsHandleCreated) { return; }
                // The checks are repeated on the UI thread because the form may close, the
                // checkbox may be cleared, or a newer load may raise the generation while the call
                // waits in the queue.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || !chk_ruoli_colori || generazione != generazioneColorazione) { return; }
                    foreach (string fascicolo in fascicoli)
                    {
                        // Se l'utente ha colorato il ruolo a mano mentre il calcolo era in corso, non lo si sovrascrive.
                        if (fascicoliColoratiManualmente.Contains(fascicolo)) { continue; }
                        int[] conteggio;
                        // A case with no level 1 or 2 rows is coloured as { 0, 0 }.
                        if (!conteggi.TryGetValue(fascicolo, out conteggio)) { conteggio = new[] { 0, 0 }; }
                        int idx = fascicolo.IndexOf('/');
                        // A key without a slash cannot be split into number and year and is left
                        // uncoloured.
                        if (idx < 0) { continue; }
                        string numero = fascicolo.Substring(0, idx), anno = fascicolo.Substring(idx + 1);
                        string colore = Ruoli_BackColor(conteggio[0], conteggio[1], anno, numero);
                        // A linear scan finds the first row with this key. Only that row's cell is
                        // restyled, and its existing Style object is kept.
                        for (int r = 0; r < dvgFascicoli.Rows.Count; r++)
                        {
                            if (Convert.ToString(dvgFascicoli.Rows[r].Cells[1].Value) != fascicolo) { continue; }
                            dvgFascicoli.Rows[r].Cells[1].Style.BackColor = ColorTranslator.FromHtml(colore);
                            dvgFascicoli.Rows[r].Cells[1].Style.ForeColor = Color.Black;
                            break;
                        }
                    }
                    // ChiediAggiornamentoFascicoli is called once, after all rows of this pass
                    // have been coloured.
                    ChiediAggiornamentoFascicoli();
                }));
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Colours the single case "numero/anno" synchronously through Determina_Colore. A value
        /// without "/" makes IndexOf return -1, and Substring then throws an
        /// ArgumentOutOfRangeException. Only the first matching row gets the new style object,
        /// which replaces its whole cell style.
        /// </summary>
        public void ColoraGrigliaRuoli(String fascicolo)
        {
            String strNumero = "", strAnno = "";
            strNumero = fascicolo.Substring(0, fascicolo.IndexOf("/"));
            strAnno = fascicolo.Substring(fascicolo.IndexOf("/") + 1);
            DataGridViewCellStyle dg = new DataGridViewCellStyle();
            dg.BackColor = ColorTranslator.FromHtml(this.Determina_Colore(strAnno, strNumero, false));
            dg.ForeColor = Color.Black;
            for (int r = 0; r < dvgFascicoli.Rows.Count; r++)
            {
                if (String.Compare(dvgFascicoli.Rows[r].Cells[1].Value.ToString(), fascicolo) == 0)
                {
                    dvgFascicoli.Rows[r].Cells[1].Style = dg; break;
                }
            }
        }
        /// <summary>
        /// As a side effect it sets Globals.Anno and Globals.Numero to this case, so later code
        /// that reads Globals works on it. The count array is read as [0] records and [1] files
        /// present, the same layout the colouring thread uses.
        /// </summary>
        public String Determina_Colore(String anno, String numero, bool modo)
        {
            Globals.Anno = anno;
            Globals.Numero = numero;
            int[] conteggi = Database_Carica_ElencoDocumentiFascicolo(modo);
            int record_letti = conteggi[0], file_presenti = conteggi[1];
            return Ruoli_BackColor(record_letti, file_presenti, anno, numero);
        }
        /// <summary>
        /// When TabRuoli has entries, a case missing from it gets #C0C0C0 whatever its counts.
        /// Otherwise the checks run in order: (0,0) gives #EC1C23, (1,0) gives #F9BB09, (3,0) gives
        /// #FEF402, (3,2) gives #BFD731, (3,3) gives #00A653. Cases with more files than records,
        /// such as (2,3) or (0,2), fall through to #FFFFFF.
        /// </summary>
        public String Ruoli_BackColor(int record_letti, int file_presenti, String anno, String numero)
        {
            if (TabRuoli.Count != 0)
            {
                if (TabRuoli.IndexOf(numero + "/" + anno) == -1)
                {
                    return "#C0C0C0";
                }
            }
            // The (1,0) test must come before the general "records > 0, files 0" test, or one
            // record without a file would never get its own colour.
            if (record_letti == 0 && file_presenti == 0) return "#EC1C23";
            else if (record_letti == 1 && file_presenti == 0) return "#F9BB09";
            else if (record_letti > 0 && file_presenti == 0) return "#FEF402";
            else if (record_letti > 0 && file_presenti > 0 && record_letti > file_presenti) return "#BFD731";
            else if (record_letti > 0 && file_presenti > 0 && record_letti == file_presenti) return "#00A653";
            else return "#FFFFFF";
        }

        /// <summary>
        /// Lays out the parties grid once with four columns of equal weight: field and value for
        /// record type A on the left, and for type P on the right.
        /// </summary>
        void InizializzaGrigliaParti()
        {
            // Tabella statica: sola lettura, senza righe aggiunte o ridimensionate dall'utente.
            dvgParti.Columns.Clear();
            dvgParti.Rows.Clear();
            dvgParti.ReadOnly = true;
            dvgParti.AllowUserToAddRows = false;
            dvgParti.AllowUserToDeleteRows = false;
            dvgParti.AllowUserToResizeRows = false;
            dvgParti.RowHeadersVisible = false;
            dvgParti.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dvgParti.MultiSelect = false;
            dvgParti.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dvgParti.BackgroundColor = Color.White;
            dvgParti.RowsDefaultCellStyle.BackColor = Color.White;
            dvgParti.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(220, 235, 250);
            dvgParti.Columns.Add("CampoA", "Campo A");
            dvgParti.Columns.Add("ValoreA", "A");
            dvgParti.Columns.Add("CampoP", "Campo P");
            dvgParti.Columns.Add("ValoreP", "P");
            // Sorting is disabled so the field-by-field order built by AggiornaGrigliaParti cannot
            // be rearranged from the headers.
            foreach (DataGridViewColumn column in dvgParti.Columns) { column.SortMode = DataGridViewColumnSortMode.NotSortable; }
            dvgParti.Columns["CampoA"].FillWeight = 25;
            dvgParti.Columns["ValoreA"].FillWeight = 25;
            dvgParti.Columns["CampoP"].FillWeight = 25;
            dvgParti.Columns["ValoreP"].FillWeight = 25;
            dvgParti.ClearSelection();
        }

        /// <summary>
        /// Rebuilds campiInformazioniParti from the parameter row's par_prt_ columns. A value such
        /// as "105" marks the field active (first character '1') with order 5 taken from characters
        /// two and three, so par_prt_cognome becomes ("par_cognome", 5). Values shorter than three
        /// characters, not starting with '1', or with a non-numeric order are skipped. Extra
        /// characters after the third are ignored.
        /// </summary>
        void ConfiguraCampiInformazioniParti(DataRow parametri)
        {
            campiInformazioniParti.Clear();
            // Ogni informazione parti dichiarata attiva (valore 1 in prima posizione, ordine alle posizioni 2-3) viene aggiunta alla griglia.
            var lista = new List<KeyValuePair<int, string>>();
            foreach (DataColumn colonna in parametri.Table.Columns)
            {
                string nome = colonna.ColumnName;
                if (!nome.StartsWith("par_prt_", StringComparison.OrdinalIgnoreCase)) { continue; }
                string valore = Convert.ToString(parametri[nome]);
                if (String.IsNullOrEmpty(valore) || valore.Length < 3 || !valore.Substring(0, 1).Equals("1")) { continue; }
                int ordine;
                if (!Int32.TryParse(valore.Substring(1, 2), out ordine)) { continue; }
                string campo = "par_" + nome.Substring("par_prt_".Length);
                lista.Add(new KeyValuePair<int, string>(ordine, campo));
            }
            // Se lo stesso campo compare piu' volte si tiene il primo ordine rilevato.
            lista.Sort(delegate (KeyValuePair<int, string> primo, KeyValuePair<int, string> secondo)
            {
                // Ties on order are broken by name, ignoring case, so the resulting column order
                // does not depend on the order of the table's columns.
                int controlloOrdine = primo.Key.CompareTo(secondo.Key);
                if (controlloOrdine != 0) { return controlloOrdine; }
                return String.Compare(primo.Value, secondo.Value, StringComparison.OrdinalIgnoreCase);
            });
            foreach (KeyValuePair<int, string> record in lista)
            {
                // Because the list is already sorted, the first occurrence of a name kept here is
                // the one with the lowest order.
                if (!campiInformazioniParti.Contains(record.Value)) { campiInformazioniParti.Add(record.Value); }
            }
        }

        /// <summary>
        /// Refills the parties grid for the case in Globals.Anno and Globals.Numero, using the
        /// fields chosen by ConfiguraCampiInformazioniParti. With no configured fields it returns
        /// with an empty grid and runs no query.
        /// </summary>
        void AggiornaGrigliaParti()
        {
            dvgParti.Rows.Clear();
            if (campiInformazioniParti.Count == 0) { return; }
            string strSQL = "SELECT * FROM parti WHERE par_codice_fiscale = ? AND par_ufficio = ? AND par_registro = ? AND par_ruolo = ? "
                          + "AND par_rg_anno = ? AND par_rg_numero = ? ORDER BY par_id";
            DataTable parti = new DataTable();
            using (OleDbConnection conn = new OleDbConnection(Globals.strCON))
            {
                using (OleDbCommand comando = new OleDbCommand(strSQL, conn))
                {
                    comando.Parameters.AddWithValue("?", Globals.CodiceFiscale);
                    comando.Parameters.AddWithValue("?", Globals.Ufficio);
                    comando.Parameters.AddWithValue("?", Globals.Registro);
                    comando.Parameters.AddWithValue("?", Globals.Ruolo);
                    comando.Parameters.AddWithValue("?", Globals.Anno);
                    comando.Parameters.AddWithValue("?", Globals.Numero);
                    // Fill opens and closes the connection itself, so no explicit Open is needed.
                    using (OleDbDataAdapter adattatore = new OleDbDataAdapter(comando)) { adattatore.Fill(parti); }
                }
            }
            // Separazione per tipo record: A a sinistra, P a destra, allineate per ciclo record.
            List<DataRow> partiA = new List<DataRow>();
            List<DataRow> partiP = new List<DataRow>();
            foreach (DataRow parte in parti.Rows)
            {
                // Rows of any other record type are not shown.
                string tipoRecord = Convert.ToString(parte["par_tipo_record"]);
                if (tipoRecord == "A") { partiA.Add(parte); }
                if (tipoRecord == "P") { partiP.Add(parte); }
            }
            // The nth A record is shown beside the nth P record. For example, 2 A rows, 1 P row
            // and 3 fields give 6 grid rows, and in the second cycle the P side is blank.
            int righe = Math.Max(partiA.Count, partiP.Count);
            for (int ciclo = 0; ciclo < righe; ciclo++)
            {
                for (int i = 0; i < campiInformazioniParti.Count; i++)
                {
                    string campo = campiInformazioniParti[i];
                    // A configured field that the parti table does not have is skipped, so no grid
                    // row is added for it.
                    if (!parti.Columns.Contains(campo)) { continue; }
                    // The label is the column name without its "par_" prefix, with underscores
                    // turned into spaces, lowercased, and its first letter capitalised. For
                    // example "par_data_nascita" becomes "Data nascita".
                    string descrizione = campo.Substring(4).Replace("_", " ").ToLower();
                    if (descrizione.Length > 0) { descrizione = descrizione.Substring(0, 1).ToUpper() + descrizione.Substring(1); }
                    string valoreA = "";
                    string valoreP = "";
                    if (ciclo < partiA.Count) { valoreA = FormattaValoreArchivio(campo, partiA[ciclo][campo]); }
                    if (ciclo < partiP.Count) { valoreP = FormattaValoreArchivio(campo, partiP[ciclo][campo]); }
                    // The label is written only on the side that has a record in this cycle, so an
                    // empty side stays fully blank.
                    dvgParti.Rows.Add(ciclo < partiA.Count ? descrizione : "", valoreA, ciclo < partiP.Count ? descrizione : "", valoreP);
                }
            }
            dvgParti.ClearSelection();
        }

        /// <summary>
        /// Writes a PDF report of the case shown in dgvDocumenti. The first row must be the level-0
        /// node, and its Nome must contain "/". The suggested file name swaps "/" for "-", so
        /// "123/2021" becomes "Fascicolo 123-2021.pdf". clsReportFascicolo.Genera receives the
        /// header, parties and documents grids as they are displayed.
        /// </summary>
        private void btn_report_Click(object sender, EventArgs e)
        {
            if (dgvDocumenti.Rows.Count == 0 || Convert.ToInt32(dgvDocumenti.Rows[0].Cells["Livello"].Value) != 0)
            {
                MessageBox.Show("Selezionare prima un fascicolo.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string fascicolo = Convert.ToString(dgvDocumenti.Rows[0].Cells["Nome"].Value);
            if (String.IsNullOrWhiteSpace(fascicolo) || !fascicolo.Contains("/"))
            {
                MessageBox.Show("Fascicolo visualizzato non valido.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            using (SaveFileDialog salvataggio = new SaveFileDialog())
            {
                salvataggio.Title = "Report Fascicolo";
                salvataggio.Filter = "Documento PDF (*.pdf)|*.pdf";
                salvataggio.FileName = "Fascicolo " + fascicolo.Replace("/", "-") + ".pdf";
                if (salvataggio.ShowDialog(this) != DialogResult.OK) { return; }
                try
                {
                    // The wait cursor is reset in the finally block whether generation succeeds or
                    // throws.
                    Cursor.Current = Cursors.WaitCursor;
                    clsReportFascicolo reportFascicolo = new clsReportFascicolo();
                    reportFascicolo.Genera(salvataggio.FileName, fascicolo, dvgTestata, dvgParti, dgvDocumenti);
                    MessageBox.Show("Report Fascicolo generato correttamente.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception exc)
                {
                    // On failure two message boxes appear in turn: a short message with the error
                    // text, then the full exception including its stack trace.
                    MessageBox.Show("Errore nella generazione del report: " + exc.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MessageBox.Show(exc.ToString());
                }
                finally { Cursor.Current = Cursors.Default; }
            }
        }

        /// <summary>
        /// Lays out the header grid with a 75/25 split and right-aligned values. It ends by filling
        /// the grid with zero counts, so every count row shows "0 / 0" until real counts arrive.
        /// </summary>
        void InizializzaGrigliaTestata()
        {
            // Tabella statica: sola lettura, senza righe aggiunte o ridimensionate dall'utente.
            dvgTestata.Columns.Clear();
            dvgTestata.Rows.Clear();
            dvgTestata.ReadOnly = true;
            dvgTestata.AllowUserToAddRows = false;
            dvgTestata.AllowUserToDeleteRows = false;
            dvgTestata.AllowUserToResizeRows = false;
            dvgTestata.RowHeadersVisible = false;
            dvgTestata.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dvgTestata.MultiSelect = false;
            dvgTestata.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dvgTestata.BackgroundColor = Color.White;
            dvgTestata.RowsDefaultCellStyle.BackColor = Color.White;
            dvgTestata.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(220, 235, 250);
            dvgTestata.Columns.Add("Descrizione", "Descrizione");
            dvgTestata.Columns.Add("Valore", "Valore");
            dvgTestata.Columns["Descrizione"].SortMode = DataGridViewColumnSortMode.NotSortable;
            dvgTestata.Columns["Valore"].SortMode = DataGridViewColumnSortMode.NotSortable;
            dvgTestata.Columns["Descrizione"].FillWeight = 75;
            dvgTestata.Columns["Valore"].FillWeight = 25;
            dvgTestata.Columns["Valore"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            AggiornaGrigliaTestata(0, 0, 0, 0);
        }

        /// <summary>
        /// Clears and rebuilds the grid on each call, so repeated calls do not pile up rows. Each
        /// count row shows database count, a slash, then disk count. For example (5, 3, 4, 2) gives
        /// totals "8 / 6", principal documents "5 / 4" and attachments "3 / 2".
        /// CaricaCampiInformazioniTestata runs after these three rows are added.
        /// </summary>
        void AggiornaGrigliaTestata(int numeroPrincipali, int numeroAllegati, int principaliHD, int allegatiHD)
        {
            dvgTestata.Rows.Clear();
            dvgTestata.Rows.Add("Numero Documenti Totali (DB / HD)", (numeroPrincipali + numeroAllegati).ToString() + " / " + (principaliHD + allegatiHD).ToString());
            dvgTestata.Rows.Add("Numero Documenti Principali (DB / HD)", numeroPrincipali.ToString() + " / " + principaliHD.ToString());
            dvgTestata.Rows.Add("Numero Allegati (DB / HD)", numeroAllegati.ToString() + " / " + allegatiHD.ToString());
            CaricaCampiInformazioniTestata();
            dvgTestata.ClearSelection();
        }

        /// <summary>
        /// Rebuilds campiInformazioniTestata with the same rules as
        /// ConfiguraCampiInformazioniParti. Here the columns start with par_inf_ and map to tes_
        /// names, so par_inf_stato with "112" becomes ("tes_stato", 12).
        /// </summary>
        void ConfiguraCampiInformazioniTestata(DataRow parametri)
        {
            campiInformazioniTestata.Clear();
            // Ogni informazione dichiarata attiva (valore 1 in prima posizione, ordine alle posizioni 2-3) viene aggiunta alla griglia.
            var lista = new List<KeyValuePair<int, string>>();
            foreach (DataColumn colonna in parametri.Table.Columns)
            {
                string nome = colonna.ColumnName;
                if (!nome.StartsWith("par_inf_", StringComparison.OrdinalIgnoreCase)) { continue; }
                string valore = Convert.ToString(parametri[nome]);
                if (String.IsNullOrEmpty(valore) || valore.Length < 3 || !valore.Substring(0, 1).Equals("1")) { continue; }
                int ordine = 0;
                // A failed parse skips the column, so the initial 0 is never used as an order.
                if (!Int32.TryParse(valore.Substring(1, 2), out ordine)) { continue; }
                string campo = "tes_" + nome.Substring("par_inf_".Length);
                lista.Add(new KeyValuePair<int, string>(ordine, campo));
            }
            // Se lo stesso campo compare piu' volte si tiene il primo ordine rilevato.
            lista.Sort(delegate (KeyValuePair<int, string> primo, KeyValuePair<int, string> secondo)
            {
                // Ties on order are settled by name, ignoring case, so the order is repeatable.
                int controlloOrdine = primo.Key.CompareTo(secondo.Key);
                if (controlloOrdine != 0) { return controlloOrdine; }
                return String.Compare(primo.Value, secondo.Value, StringComparison.OrdinalIgnoreCase);
            });
            foreach (KeyValuePair<int, string> record in lista)
            {
                // Since the list is sorted, a duplicate name keeps its lowest order.
                if (!campiInformazioniTestata.Contains(record.Value)) { campiInformazioniTestata.Add(record.Value); }
            }
        }

        /// <summary>
        /// Turns an archive value into display text: null and DBNull become an empty string. A
        /// field whose name contains "data" (any case) and whose text is exactly eight characters
        /// that parse as yyyyMMdd is shown as day/month/year, so "20210315" becomes "15/03/2021".
        /// Every other value is returned unchanged as text.
        /// </summary>
        string FormattaValoreArchivio(string nomeCampo, object valore)
        {
            if (valore == null || valore == DBNull.Value) { return ""; }
            string testo = Convert.ToString(valore);
            DateTime data;
            if (nomeCampo.IndexOf("data", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                if (testo.Length == 8 && DateTime.TryParseExact(testo, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
                {
                    // In a custom format, "/" stands for the current culture's date separator, so
                    // the separator shown depends on the machine's culture.
                    return data.ToString("dd/MM/yyyy");
                }
            }
            return testo;
        }
    }
}
