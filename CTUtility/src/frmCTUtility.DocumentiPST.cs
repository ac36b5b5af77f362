/*
 * Downloads the document list, per-document details and file contents for the file chosen in the
 * dvgFascicoli grid from a SOAP service, and keeps the archivio, testate and parti tables in step
 * with them. A click on column 1 sets Globals.Anno and Globals.Numero.
 * Recupera_ElencoDocumentiFascicolo_DaPST then records new level-1 keys through
 * Response_DocumentiFascicolo and hands off to Recupera_SingoliDocumentiFascicolo_DaPST, which
 * asks for each pending document's details and passes them to Response_MasterDettagliAtto to
 * update testate and record level-2 attachments. Solo_Download_File walks the stored level-1 and
 * level-2 rows and calls Download_File, whose multipart reply ResponseDownloadFile cuts out and
 * writes to disk. Every query filters on the shared Globals key (CodiceFiscale, Ufficio, Registro,
 * Ruolo, Anno, Numero), so Anno and Numero must be set before any of these run. The methods also
 * share pathRequest, pathResponse, esciloop and TotaleDocumentiFascicolo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;


namespace CTUtility
{
    public partial class frmCTUtility : Form
    {
        /// <summary>
        /// Copies the datiSGR block of a detail response into the testate row matched by the
        /// Globals key plus the anno/numero read from that block, issuing one UPDATE per non-blank
        /// value; without datiSGR, anno or numero nothing is changed.
        /// </summary>
        private void Database_Aggiorna_TestataDettaglio(XDocument doc)
        {
            // Searches the whole document by local name, so namespace prefixes do not matter, and
            // only the first datiSGR element is used.
            XElement datiSGR = doc.Descendants().FirstOrDefault(x => x.Name.LocalName == "datiSGR");
            if (datiSGR == null)
            {
                return;
            }

            string dataIscrizioneRuolo = LeggiElementoSGR(datiSGR, "dataIscrizioneRuolo");
            DateTime d;
            // A parseable date is rewritten as eight digits in yyyyMMdd form; an unparseable or
            // missing one becomes empty and is then skipped by the update loop, so the stored
            // value is kept.
            if (DateTime.TryParse(dataIscrizioneRuolo, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d))
            {
                dataIscrizioneRuolo = d.ToString("yyyyMMdd");
            }
            else
            {
                dataIscrizioneRuolo = "";
            }

            string annoRg = LeggiElementoSGR(datiSGR, "annoRuoloGenerale");
            string numeroRg = LeggiElementoSGR(datiSGR, "numeroRuoloGenerale");

            if (string.IsNullOrWhiteSpace(annoRg) || string.IsNullOrWhiteSpace(numeroRg))
            {
                return;
            }
            // The number is left-padded to eight digits, e.g. "123" becomes "00000123", and that
            // padded form is what is compared with tes_rg_numero.
            numeroRg = numeroRg.PadLeft(8, '0');

            // colonne and valori are parallel arrays: valori[i] is written into colonne[i], so a
            // new column must be added at the same position in both or every later pair shifts.
            string[] colonne = 
            {
                "tes_data_iscrizione_ruolo",
                "tes_grado_giudizio",
                "tes_materia_codice",
                "tes_materia_descrizione",
                "tes_numero_attori",
                "tes_numero_convenuti",
                "tes_oggetto_codice",
                "tes_oggetto_descrizione",
                "tes_sezione_codice",
                "tes_sezione_descrizione",
                "tes_stato_codice",
                "tes_stato_descrizione",
                "tes_valore_causa",
                "tes_giudice_codice_fiscale",
                "tes_giudice_cognome",
                "tes_giudice_nome",
                "tes_giudice_est_codice_fiscale",
                "tes_giudice_est_cognome",
                "tes_giudice_est_nome"
            };

            string[] valori =
            {
                dataIscrizioneRuolo,
                LeggiElementoSGR(datiSGR, "gradoGiudizio"),
                LeggiSottoElementoSGR(datiSGR, "materia", "codice"),
                LeggiSottoElementoSGR(datiSGR, "materia", "descrizione"),
                LeggiElementoSGR(datiSGR, "numeroAttoriFascicolo"),
                LeggiElementoSGR(datiSGR, "numeroConvenutiFascicolo"),
                LeggiSottoElementoSGR(datiSGR, "oggetto", "codice"),
                LeggiSottoElementoSGR(datiSGR, "oggetto", "descrizione"),
                LeggiSottoElementoSGR(datiSGR, "sezione", "codice"),
                LeggiSottoElementoSGR(datiSGR, "sezione", "descrizione"),
                LeggiSottoElementoSGR(datiSGR, "statoFascicolo", "codice"),
                LeggiSottoElementoSGR(datiSGR, "statoFascicolo", "descrizione"),
                LeggiElementoSGR(datiSGR, "valoreCausa"),
                LeggiSottoElementoSGR(datiSGR, "giudice", "codiceFiscale"),
                LeggiSottoElementoSGR(datiSGR, "giudice", "cognome"),
                LeggiSottoElementoSGR(datiSGR, "giudice", "nome"),
                LeggiSottoElementoSGR(datiSGR, "giudiceEstensore", "codiceFiscale"),
                LeggiSottoElementoSGR(datiSGR, "giudiceEstensore", "cognome"),
                LeggiSottoElementoSGR(datiSGR, "giudiceEstensore", "nome")
            };

            // One connection serves all the updates; each column gets its own UPDATE so that blank
            // values can be left out one by one.
            using (OleDbConnection CON = new OleDbConnection(Globals.strCON))
            {
                CON.Open();
                for (int i = 0; i < colonne.Length; i++)
                {
                    // Skipping blanks means an element absent from the response never overwrites
                    // stored data with an empty string.
                    if (string.IsNullOrWhiteSpace(valori[i]))
                    {
                        continue;
                    }

                    // Only the column name is concatenated, and it comes from the fixed colonne
                    // array; all values go through ? placeholders.
                    string sql =
                        "UPDATE testate SET " + colonne[i] + " = ? " +
                        "WHERE tes_codice_fiscale = ? AND " +
                        "tes_ufficio = ? AND " +
                        "tes_registro = ? AND " +
                        "tes_ruolo = ? AND " +
                        "tes_rg_anno = ? AND " +
                        "tes_rg_numero = ?";

                    // OleDb binds parameters by position, not by name, so the AddWithValue calls
                    // must follow the order of the ? marks in the SQL.
                    using (OleDbCommand cmd = new OleDbCommand(sql, CON))
                    {
                        cmd.Parameters.AddWithValue("@p1", valori[i]);
                        cmd.Parameters.AddWithValue("@p2", Globals.CodiceFiscale);
                        cmd.Parameters.AddWithValue("@p3", Globals.Ufficio);
                        cmd.Parameters.AddWithValue("@p4", Globals.Registro);
                        cmd.Parameters.AddWithValue("@p5", Globals.Ruolo);
                        cmd.Parameters.AddWithValue("@p6", annoRg);
                        cmd.Parameters.AddWithValue("@p7", numeroRg);

                        int aggiornati = cmd.ExecuteNonQuery();

                        if (aggiornati == 0)
                        {
                            // se non c'é alcun processo con questi parametri, esce: non aggiornerebbe comunque niente
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks only at direct children of padre, takes the first whose local name matches and
        /// returns its trimmed text, or "" when it is absent; callers treat "" as "no value".
        /// </summary>
        private string LeggiElementoSGR(XElement padre, string nome)
        {
            XElement e = padre.Elements().FirstOrDefault(x => x.Name.LocalName == nome);
            if (e == null)
            {
                return "";
            }
            return e.Value.Trim();
        }

        /// <summary>
        /// Reads a two-level path such as materia/codice; returns "" if either the nome child or
        /// its figlio child is missing.
        /// </summary>
        private string LeggiSottoElementoSGR(XElement padre, string nome, string figlio)
        {
            XElement parent = padre.Elements().FirstOrDefault(x => x.Name.LocalName == nome);
            if (parent == null)
            {
                return "";
            }
            return LeggiElementoSGR(parent, figlio);
        }

        /// <summary>
        /// Finds the first child &lt;property&gt; element whose name attribute equals nome and
        /// returns its trimmed text, or "" when none matches; an element without a name attribute
        /// casts to null and never matches.
        /// </summary>
        private string LeggiProprietaPST(XElement riga, string nome)
        {
            XElement e = riga.Elements().FirstOrDefault(x =>
                x.Name.LocalName == "property" && (string)x.Attribute("name") == nome);
            if (e == null)
            {
                return "";
            }
            return e.Value.Trim();
        }

        /// <summary>
        /// Returns the par_id of a parti row matching all twelve criteria inside the caller's
        /// transaction, or 0 when none exists, so 0 stands for "not found"; if several rows match,
        /// ExecuteScalar yields the first row's value.
        /// </summary>
        private int TrovaPartePST(OleDbConnection connessione, OleDbTransaction transazione, string anno, string numero, string tipoRecord, int padre, string codiceFiscaleSoggetto, string cognome, string nome, string tipoParte)
        {
            string sql = "SELECT par_id FROM parti " +
                         "WHERE par_codice_fiscale = ? AND par_ufficio = ? AND par_registro = ? AND par_ruolo = ? " +
                         "AND par_rg_anno = ? AND par_rg_numero = ? AND par_tipo_record = ? AND par_padre = ? " +
                         "AND par_codice_fiscale_soggetto = ? AND par_cognome = ? AND par_nome = ? AND par_tipo_parte = ?";

            // The command must carry the caller's transaction, since OleDb rejects commands on a
            // connection with an open transaction unless they are enlisted in it.
            using (OleDbCommand cmd = new OleDbCommand(sql, connessione, transazione))
            {
                cmd.Parameters.AddWithValue("@p1", Globals.CodiceFiscale);
                cmd.Parameters.AddWithValue("@p2", Globals.Ufficio);
                cmd.Parameters.AddWithValue("@p3", Globals.Registro);
                cmd.Parameters.AddWithValue("@p4", Globals.Ruolo);
                cmd.Parameters.AddWithValue("@p5", anno);
                cmd.Parameters.AddWithValue("@p6", numero);
                cmd.Parameters.AddWithValue("@p7", tipoRecord);
                cmd.Parameters.AddWithValue("@p8", padre);
                cmd.Parameters.AddWithValue("@p9", codiceFiscaleSoggetto);
                cmd.Parameters.AddWithValue("@p10", cognome);
                cmd.Parameters.AddWithValue("@p11", nome);
                cmd.Parameters.AddWithValue("@p12", tipoParte);

                object risultato = cmd.ExecuteScalar();
                if (risultato == null || risultato == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt32(risultato);
            }
        }

        /// <summary>
        /// Inserts a parti row whose par_id is supplied by the caller; par_id_parte_pst,
        /// par_id_avvocato_pst and par_natura_giuridica are always written as empty strings.
        /// </summary>
        private void InserisciPartePST(OleDbConnection connessione, OleDbTransaction transazione, int id, int padre, string anno, string numero, string tipoRecord, string codiceFiscaleSoggetto, string cognome, string nome, string dataNascita, string tipoParte)
        {
            string sql = "INSERT INTO parti (par_id, par_padre, par_codice_fiscale, par_ufficio, par_registro, par_ruolo, " +
                         "par_rg_anno, par_rg_numero, par_tipo_record, par_id_parte_pst, par_id_avvocato_pst, " +
                         "par_codice_fiscale_soggetto, par_cognome, par_nome, par_data_nascita, par_natura_giuridica, par_tipo_parte) " +
                         "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

            using (OleDbCommand cmd = new OleDbCommand(sql, connessione, transazione))
            {
                // The seventeen values must stay in the same order as the column list above,
                // because the ? placeholders are filled by position.
                cmd.Parameters.AddWithValue("@p1", id);
                cmd.Parameters.AddWithValue("@p2", padre);
                cmd.Parameters.AddWithValue("@p3", Globals.CodiceFiscale);
                cmd.Parameters.AddWithValue("@p4", Globals.Ufficio);
                cmd.Parameters.AddWithValue("@p5", Globals.Registro);
                cmd.Parameters.AddWithValue("@p6", Globals.Ruolo);
                cmd.Parameters.AddWithValue("@p7", anno);
                cmd.Parameters.AddWithValue("@p8", numero);
                cmd.Parameters.AddWithValue("@p9", tipoRecord);
                cmd.Parameters.AddWithValue("@p10", "");
                cmd.Parameters.AddWithValue("@p11", "");
                cmd.Parameters.AddWithValue("@p12", codiceFiscaleSoggetto);
                cmd.Parameters.AddWithValue("@p13", cognome);
                cmd.Parameters.AddWithValue("@p14", nome);
                cmd.Parameters.AddWithValue("@p15", dataNascita);
                cmd.Parameters.AddWithValue("@p16", "");
                cmd.Parameters.AddWithValue("@p17", tipoParte);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Handles a click on the fascicoli grid: optionally recolours the clicked cell and, for
        /// column 1 only, loads that file's documents.
        /// </summary>
        private void dvgFascicoli_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on header cells arrive with index -1 and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            if (chk_ruoli_colori)
            {
                SetCellSelectionBackColor(e.RowIndex, e.ColumnIndex);
            }

            // Only column 1 holds the "numero/anno" value that selects a file; clicks on other
            // cells stop after the optional colouring.
            if (e.ColumnIndex != 1)
            {
                return;
            }

            // The wait cursor and the disabled grid block further clicks while loading runs; the
            // finally block restores both even if loading throws.
            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;
            dvgFascicoli.Enabled = false;
            try
            {
                // The cell text must contain "/": "123/2020" gives Numero "123" and Anno "2020",
                // which then become the Globals key used by every query in this class.
                string fasc = dvgFascicoli.Rows[e.RowIndex].Cells[1].Value.ToString();
                string Anno = fasc.Substring(fasc.IndexOf("/") + 1);
                string Numero = fasc.Substring(0, fasc.IndexOf("/"));

                Globals.Anno = Anno;
                Globals.Numero = Numero;

                // The clicked value is added to fascicoliColoratiManualmente before the reload and
                // before ColoraGrigliaRuoli runs.
                fascicoliColoratiManualmente.Add(fasc);

                Database_Carica_ElencoDocumentiFascicolo(false);

                if (chk_ruoli_colori)
                {
                    ColoraGrigliaRuoli(fasc);
                }
            }
            finally
            {
                Application.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
                dvgFascicoli.Enabled = true;
            }
        }

        /// <summary>
        /// Returns true when at least one level-1 archivio row of the current file, other than the
        /// "00000000" row, still has a file name that is empty, null or equal to its own key, which
        /// is how Response_DocumentiFascicolo leaves a new row by passing the id for every value.
        /// </summary>
        private bool Metadati_Documenti_Da_Completare()
        {
            string sql = "SELECT COUNT(*) FROM archivio WHERE " +
                         "arc_codice_fiscale = ? " +
                         "AND arc_ufficio = ? " +
                         "AND arc_registro = ? " +
                         "AND arc_ruolo = ? " +
                         "AND arc_rg_anno = ? " +
                         "AND arc_rg_numero = ? " +
                         "AND arc_nodo_livello = '1' " +
                         "AND arc_nodo_chiave <> '00000000' " +
                         "AND (arc_nodo_nome_file = arc_nodo_chiave OR arc_nodo_nome_file IS NULL OR arc_nodo_nome_file = '')";
            using (OleDbConnection connessione = new OleDbConnection(Globals.strCON))
            {
                using (OleDbCommand cmd = new OleDbCommand(sql, connessione))
                {
                    cmd.Parameters.AddWithValue("@p1", Globals.CodiceFiscale);
                    cmd.Parameters.AddWithValue("@p2", Globals.Ufficio);
                    cmd.Parameters.AddWithValue("@p3", Globals.Registro);
                    cmd.Parameters.AddWithValue("@p4", Globals.Ruolo);
                    cmd.Parameters.AddWithValue("@p5", Globals.Anno);
                    cmd.Parameters.AddWithValue("@p6", Globals.Numero);
                    // The connection is opened only after the parameters are bound and is closed
                    // by the using block as soon as the count is read.
                    connessione.Open();
                    int daAggiornare = Convert.ToInt32(cmd.ExecuteScalar());
                    return daAggiornare > 0;
                }
            }
        }

        /// <summary>
        /// Asks the service for the current file's document list and then fetches each document's
        /// details; an empty reply ends the method without any database change.
        /// </summary>
        private void Recupera_ElencoDocumentiFascicolo_DaPST()
        {
            // A timestamp down to milliseconds prefixes the request and response file names so
            // that repeated calls for the same file write separate logs in pathTemp.
            string marcatempo = DateTime.Now.ToString("yyyyMMddHHmmssfff") + " ";
            pathRequest = Globals.pathTemp + "//" + marcatempo + "RequestDocumentiFascicolo - Fascicolo [" + Globals.Numero + Globals.Anno + "].xml";
            pathResponse = Globals.pathTemp + "//" + marcatempo + "ResponseDocumentiFascicolo - Fascicolo [" + Globals.Numero + Globals.Anno + "].xml";
            string soapRequest = QuerySOAP_DocumentiFascicolo(pathRequest);
            string soapResult = WebRequestAndResponse(soapRequest, pathResponse);

            if (!string.IsNullOrEmpty(soapResult))
            {
                // Response_DocumentiFascicolo both stores new document keys and sets
                // TotaleDocumentiFascicolo, which the check below relies on.
                Response_DocumentiFascicolo(soapResult);
            }
            else
            {
                return;
            }

            lbl_activity_1.Text = "Elaborazione di " + Globals.Numero.ToString() + "/" + Globals.Anno.ToString();

            // A file the service reports as empty gets a single level-1 row keyed "00000000", the
            // key that the pending-document queries in this class exclude.
            if (TotaleDocumentiFascicolo == 0)
            {
                Database_Aggiorna_ElencoDocumentiFascicolo("1", "00000000", "00000000", "Fascicolo senza documenti.", null);
                return;
            }
            else
            {
                Recupera_SingoliDocumentiFascicolo_DaPST();
            }
        }

        /// <summary>
        /// Fetches details for every level-1 document that is its own parent and still lacks a file
        /// name, in arc_id order, sending one MasterDettagliAtto request each and passing each
        /// reply to Response_MasterDettagliAtto.
        /// </summary>
        public void Recupera_SingoliDocumentiFascicolo_DaPST()
        {
            DataTable dt = new DataTable();
            string criteri = "SELECT arc_nodo_chiave FROM archivio ";
            criteri += "WHERE arc_codice_fiscale = ? ";
            criteri += "AND arc_ufficio = ? ";
            criteri += "AND arc_registro = ? ";
            criteri += "AND arc_ruolo = ? ";
            criteri += "AND arc_rg_anno = ? ";
            criteri += "AND arc_rg_numero = ? ";
            criteri += "AND arc_nodo_livello = '1' ";
            criteri += "AND arc_nodo_padre = arc_nodo_chiave ";
            criteri += "AND arc_nodo_chiave <> '00000000' ";
            criteri += "AND (arc_nodo_nome_file = arc_nodo_chiave OR arc_nodo_nome_file IS NULL OR arc_nodo_nome_file = '') ";
            criteri += "ORDER BY arc_id";
            // The rows are read into a DataTable and the connection is closed before the loop, so
            // no connection stays open during the network calls.
            using (OleDbConnection CON = new OleDbConnection(Globals.strCON))
            {
                using (OleDbCommand comando = new OleDbCommand(criteri, CON))
                {
                    comando.Parameters.AddWithValue("@p1", Globals.CodiceFiscale);
                    comando.Parameters.AddWithValue("@p2", Globals.Ufficio);
                    comando.Parameters.AddWithValue("@p3", Globals.Registro);
                    comando.Parameters.AddWithValue("@p4", Globals.Ruolo);
                    comando.Parameters.AddWithValue("@p5", Globals.Anno);
                    comando.Parameters.AddWithValue("@p6", Globals.Numero);
                    using (OleDbDataAdapter cmd = new OleDbDataAdapter(comando))
                    {
                        cmd.Fill(dt);
                    }
                }
            }
            for (int x = 0; x < dt.Rows.Count; x++)
            {
                // DoEvents lets pending UI events run, such as those that can set esciloop, and
                // repaints the progress labels.
                Application.DoEvents();
                lbl_activity_2.Text = "Documento " + (x + 1).ToString() + " di " + dt.Rows.Count.ToString();
                string IdDocMaster = dt.Rows[x]["arc_nodo_chiave"].ToString();
                string marcatempo = DateTime.Now.ToString("yyyyMMddHHmmssfff") + " ";
                pathRequest = Globals.pathTemp + "//" + marcatempo + "RequestMasterDettagliAtto - IdDocMaster [" + IdDocMaster + "].xml";
                pathResponse = Globals.pathTemp + "//" + marcatempo + "ResponseMasterDettagliAtto - IdDocMaster [" + IdDocMaster + "].xml";
                string soapRequest = QuerySOAP_MasterDettagliAtto(pathRequest, IdDocMaster);
                string soapResult = WebRequestAndResponse(soapRequest, pathResponse);
                // esciloop is checked after the request, so the reply just received is discarded;
                // documents not reached stay pending and Metadati_Documenti_Da_Completare still
                // reports them.
                if (esciloop)
                {
                    break;
                }
                if (string.IsNullOrEmpty(soapResult))
                {
                    break;
                }
                Response_MasterDettagliAtto(soapResult, IdDocMaster);
            }
        }

        /// <summary>
        /// Parses the document-list reply: loads the level-1 keys already stored for the current
        /// file into a set, reads the expected total from the "return" element and inserts a
        /// level-1 row for each IDDOCUMENTO property not yet in the set.
        /// </summary>
        public void Response_DocumentiFascicolo(string soapResult)
        {
            XDocument doc = XDocument.Parse(soapResult);
            HashSet<string> idGiaPresenti = new HashSet<string>();
            string criteri = "SELECT arc_nodo_chiave FROM archivio WHERE arc_codice_fiscale = ? AND arc_ufficio = ? ";
            criteri += "AND arc_registro = ? AND arc_ruolo = ? AND arc_rg_anno = ? AND arc_rg_numero = ? AND arc_nodo_livello = '1'";
            using (OleDbConnection CON = new OleDbConnection(Globals.strCON))
            {
                using (OleDbCommand cmd = new OleDbCommand(criteri, CON))
                {
                    cmd.Parameters.AddWithValue("@p1", Globals.CodiceFiscale);
                    cmd.Parameters.AddWithValue("@p2", Globals.Ufficio);
                    cmd.Parameters.AddWithValue("@p3", Globals.Registro);
                    cmd.Parameters.AddWithValue("@p4", Globals.Ruolo);
                    cmd.Parameters.AddWithValue("@p5", Globals.Anno);
                    cmd.Parameters.AddWithValue("@p6", Globals.Numero);
                    CON.Open();
                    using (OleDbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Reading the existing keys first lets repeated runs add only new
                            // documents instead of duplicating rows.
                            idGiaPresenti.Add(reader["arc_nodo_chiave"].ToString());
                        }
                    }
                }
            }
            int numDoc = 0;
            foreach (var nodo in doc.DescendantNodes())
            {
                if (nodo is XElement)
                {
                    XElement elemento = (XElement)nodo;
                    if (elemento.Name.LocalName.Equals("return"))
                    {
                        // The total is taken from the first attribute of "return" and must be
                        // numeric; if several "return" elements occur, the last one wins.
                        TotaleDocumentiFascicolo = Convert.ToInt32(elemento.FirstAttribute.Value);
                    }
                    if (elemento.Name.LocalName.Equals("property"))
                    {
                        // FirstAttribute.ToString() gives text of the form name="value", so the
                        // search string can never sit at index 0 and a result above 0 means it was
                        // found anywhere in that text.
                        if (elemento.FirstAttribute.ToString().IndexOf("IDDOCUMENTO") > 0 == true)
                        {
                            numDoc++;
                            if (idGiaPresenti.Contains(elemento.Value) == false)
                            {
                                Database_Aggiorna_ElencoDocumentiFascicolo("1", elemento.Value, elemento.Value, elemento.Value, null);
                                // Adding the id to the set also stops the same id repeated within
                                // this reply from being inserted twice.
                                idGiaPresenti.Add(elemento.Value);
                            }
                        }
                    }
                }
            }
            // numDoc counts every IDDOCUMENTO property, stored before or not, so the warning
            // compares what the reply listed with what it announced; rows already inserted are
            // kept either way.
            if (numDoc != TotaleDocumentiFascicolo)
            {
                MessageBox.Show("Il numero di documenti individuati (" + numDoc.ToString() + ") non corrisponde a quelli previsti (" + TotaleDocumentiFascicolo.ToString() + ")", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Handles one document's detail reply: updates testate, then makes two passes over the
        /// elements, the first counting attachments for the progress label and the second recording
        /// the master document and its attachments.
        /// </summary>
        public void Response_MasterDettagliAtto(string soapResult, string IdDocMaster)
        {
            XDocument doc = XDocument.Parse(soapResult);
            Database_Aggiorna_TestataDettaglio(doc);
            string IdCat = "";
            int numAll = 0;
            string folderContainer = "";
            int numAllTot = 0;
            string idCatPadre = "";

            foreach (var nodo in doc.DescendantNodes())
            {
                if (nodo is XElement)
                {
                    XElement elemento = (XElement)nodo;
                    // Each nomeFileOriginale is tied to the nearest idCat before it in document
                    // order, so the reply must list idCat ahead of its file name.
                    if (elemento.Name.LocalName.Equals("idCat")) idCatPadre = elemento.Value;
                    if (elemento.Name.LocalName.Equals("nomeFileOriginale") && !idCatPadre.Equals(IdDocMaster))
                    {
                        string nome = elemento.Value;
                        // Names shorter than eight characters always count, since Substring(0, 8)
                        // would throw on them; otherwise names starting with "datiatto" or ending
                        // in ".xml.p7m" (case-insensitive) are left out, e.g. "a.pdf" counts but
                        // "DatiAtto.xml" and "x.xml.p7m" do not.
                        if (nome.Length < 8) { numAllTot++; }
                        else if (nome.Substring(0, 8).ToLower().Equals("datiatto") == false && nome.Substring(nome.Length - 8).ToLower().Equals(".xml.p7m") == false) { numAllTot++; }
                    }
                }
            }

            foreach (var nodo in doc.DescendantNodes())
            {
                if (nodo is XElement)
                {
                    Application.DoEvents();
                    XElement elemento = (XElement)nodo;

                    if (elemento.Name.LocalName.Equals("numeroDocumentiSecondari"))
                    {
                        // NumeroDocumentiSecondari is only stored in the shared field here and is
                        // not read by this method.
                        NumeroDocumentiSecondari = Convert.ToInt32(elemento.Value);
                    }
                    if (elemento.Name.LocalName.Equals("idCat"))
                    {
                        IdCat = elemento.Value;
                    }
                    if (elemento.Name.LocalName.Equals("nomeFileOriginale"))
                    {
                        // The entry whose idCat equals the requested id is the master document: it
                        // is stored as level 1 and gets an "<IdCat>.Allegati" folder under the
                        // file's path for its attachments.
                        if (IdDocMaster.Equals(IdCat))
                        {
                            Database_Aggiorna_ElencoDocumentiFascicolo("1", IdCat, IdCat, elemento.Value, elemento.Parent);
                            folderContainer = IdCat + ".Allegati";
                            string CartellaLocaleDaCreare = Path_Fascicolo(Globals.Anno, Globals.Numero) + "\\" + folderContainer;
                            if (!Directory.Exists(CartellaLocaleDaCreare))
                            {
                                Directory.CreateDirectory(CartellaLocaleDaCreare);
                            }
                        }
                        else if (elemento.Value.Length >= 8)
                        {
                            // Same exclusion rule as the counting pass, so numAll and numAllTot
                            // stay comparable.
                            if (elemento.Value.Substring(0, 8).ToLower().Equals("datiatto") == false && elemento.Value.Substring(elemento.Value.Length - 8).ToLower().Equals(".xml.p7m") == false)
                            {
                                numAll++;
                                lbl_activity_3.Text = "Allegato " + numAll.ToString() + " di " + numAllTot.ToString();
                                // Attachments are stored as level 2 with the master id as parent
                                // and their own idCat as key, together with the element's parent
                                // node.
                                Database_Aggiorna_ElencoDocumentiFascicolo("2", IdDocMaster, IdCat, elemento.Value, elemento.Parent);
                            }
                        }
                        else
                        {
                            numAll++;
                            lbl_activity_3.Text = "Allegato " + numAll.ToString() + " di " + numAllTot.ToString();
                            Database_Aggiorna_ElencoDocumentiFascicolo("2", IdDocMaster, IdCat, elemento.Value, elemento.Parent);
                        }
                        // Cancellation is checked only after a file-name element, so at most one
                        // more entry is processed once esciloop is set.
                        if (esciloop)
                        {
                            break;
                        }
                    }
                    lbl_activity_3.Text = "Allegato " + numAll.ToString() + " di " + numAllTot.ToString();
                }
            }
        }

        /// <summary>
        /// Downloads every level-1 document and level-2 attachment of the current file that is not
        /// yet on disk, showing progress, and removes empty .Allegati folders once the loaded list
        /// reports completion.
        /// </summary>
        private void Solo_Download_File()
        {
            string criteri = "SELECT arc_nodo_livello, arc_nodo_padre, arc_nodo_chiave ";
            criteri += "FROM archivio WHERE arc_codice_fiscale = ? ";
            criteri += "AND arc_ufficio = ? ";
            criteri += "AND arc_registro = ? ";
            criteri += "AND arc_ruolo = ? ";
            criteri += "AND arc_rg_anno = ? ";
            criteri += "AND arc_rg_numero = ? ";
            // arc_nodo_livello is compared as text; for the single-digit values "1" and "2" the
            // text range matches the numeric one.
            criteri += "AND arc_nodo_livello BETWEEN '1' AND '2' ";
            criteri += "AND arc_nodo_chiave <> '00000000' ";
            // Ordering by parent, then level, places a document whose key equals its own parent
            // before its attachments, so the level-1 row resets the counters before they are used.
            criteri += "ORDER BY arc_nodo_padre, arc_nodo_livello, arc_nodo_chiave";
            DataTable dt = new DataTable();
            using (OleDbConnection CON = new OleDbConnection(Globals.strCON))
            {
                using (OleDbCommand cmd = new OleDbCommand(criteri, CON))
                {
                    cmd.Parameters.AddWithValue("@p1", Globals.CodiceFiscale);
                    cmd.Parameters.AddWithValue("@p2", Globals.Ufficio);
                    cmd.Parameters.AddWithValue("@p3", Globals.Registro);
                    cmd.Parameters.AddWithValue("@p4", Globals.Ruolo);
                    cmd.Parameters.AddWithValue("@p5", Globals.Anno);
                    cmd.Parameters.AddWithValue("@p6", Globals.Numero);
                    using (OleDbDataAdapter cmd2 = new OleDbDataAdapter(cmd))
                    {
                        cmd2.Fill(dt);
                    }
                }
            }
            // A first pass counts documents and attachments per parent so the labels can show "x
            // di y" totals.
            int totDocumenti = 0;
            Dictionary<string, int> allegatiPerPadre = new Dictionary<string, int>();
            foreach (DataRow r in dt.Rows)
            {
                string livello = r["arc_nodo_livello"].ToString();
                string padre = r["arc_nodo_padre"].ToString();

                if (livello == "1")
                {
                    totDocumenti++;
                }

                if (livello == "2")
                {
                    if (!allegatiPerPadre.ContainsKey(padre))
                    {
                        allegatiPerPadre[padre] = 0;
                    }
                    allegatiPerPadre[padre]++;
                }
            }
            int documentoCorrente = 0;
            int allegatoCorrente = 0;
            int totAllegatiDocumento = 0;
            string documentoPadreCorrente = "";
            string basePath = Path_Fascicolo(Globals.Anno, Globals.Numero);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (esciloop)
                {
                    break;
                }

                Application.DoEvents();
                string livello = dt.Rows[i]["arc_nodo_livello"].ToString();
                string idNode = dt.Rows[i]["arc_nodo_chiave"].ToString(); // id del file
                string parentId = dt.Rows[i]["arc_nodo_padre"].ToString();
                string subFolder = "";
                if (livello == "1")
                {
                    documentoCorrente++;
                    documentoPadreCorrente = idNode;
                    allegatoCorrente = 0;
                    totAllegatiDocumento =
                        allegatiPerPadre.ContainsKey(idNode) ? allegatiPerPadre[idNode] : 0;
                    lbl_activity_2.Text =
                        "Documento " + documentoCorrente + " di " + totDocumenti;
                    lbl_activity_3.Text =
                        "Allegato 0 di " + totAllegatiDocumento;
                }
                if (livello == "2")
                {
                    // If an attachment's parent differs from the last document seen, the counters
                    // are resynchronised to that parent so numbering restarts at 1.
                    if (documentoPadreCorrente != parentId)
                    {
                        documentoPadreCorrente = parentId;
                        allegatoCorrente = 0;

                        totAllegatiDocumento =
                            allegatiPerPadre.ContainsKey(parentId) ? allegatiPerPadre[parentId] : 0;
                    }

                    allegatoCorrente++;

                    lbl_activity_3.Text =
                        "Allegato " + allegatoCorrente +
                        " di " + totAllegatiDocumento;
                    subFolder = parentId + ".Allegati";
                    // CreateDirectory does nothing when the folder already exists, so calling it
                    // for every attachment is harmless.
                    Directory.CreateDirectory(Path.Combine(basePath, subFolder));
                }
                string checkPath = Path.Combine(basePath, idNode);
                if (livello == "2")
                {
                    checkPath = Path.Combine(basePath, subFolder, idNode);
                }
                // Files already on disk are skipped here; Direct = true then makes Download_File
                // skip its own existence check and its chk_allegati_singoli gate.
                if (!File.Exists(checkPath))
                {
                    Download_File(idNode, idNode, subFolder, true);
                }
            }

            // A cancelled run stops before the folder cleanup.
            if (esciloop) return;
            int[] z = Database_Carica_ElencoDocumentiFascicolo(true);
            // Cleanup runs only when the first two values returned by
            // Database_Carica_ElencoDocumentiFascicolo are equal and positive; it deletes
            // .Allegati folders holding neither files nor subfolders, such as those made for
            // documents without attachments.
            if (z[0] > 0 && z[0] == z[1])
            {
                foreach (string folder in Directory.GetDirectories(basePath, "*.Allegati"))
                {
                    if (Directory.GetFiles(folder).Length == 0 &&
                        Directory.GetDirectories(folder).Length == 0)
                    {
                        Directory.Delete(folder);
                    }
                }
            }
        }

        /// <summary>
        /// Downloads one file when chk_allegati_singoli is set or Direct is true, and otherwise
        /// returns NomeDocumento untouched; returns ResponseDownloadFile's result ("" on failure)
        /// or NomeDocumento when the reply is empty or the file already exists.
        /// </summary>
        public string Download_File(string IdDocumento, string NomeDocumento, string FolderContainer, bool Direct)
        {
            lblOperazioni.Text = "Download_File";

            if (chk_allegati_singoli || Direct)
            {
                // Without Direct the method does its own existence check, looking in the
                // FolderContainer subfolder when one is given.
                if (!Direct)
                {
                    string Percorso = Path_Fascicolo(Globals.Anno, Globals.Numero);
                    string File_Path = Path.Combine(Percorso, IdDocumento);
                    if (!string.IsNullOrEmpty(FolderContainer))
                    {
                        File_Path = Path.Combine(Percorso, FolderContainer, IdDocumento);
                    }
                    if (File.Exists(File_Path))
                    {
                        return NomeDocumento;
                    }
                }

                Application.DoEvents();
                string marcatempo = DateTime.Now.ToString("yyyyMMddHHmmssfff") + " ";
                pathRequest = Globals.pathTemp + "//" + marcatempo + "RequestDownloadFile - IdDocumento [" + IdDocumento + "].xml";
                pathResponse = Globals.pathTemp + "//" + marcatempo + "ResponseDownloadFile - IdDocumento [" + IdDocumento + "].xml";
                string soapRequest = QuerySOAP_DownloadFile(pathRequest, IdDocumento);
                string soapResult = WebRequestAndResponse(soapRequest, pathResponse);

                if (!string.IsNullOrEmpty(soapResult))
                {
                    return ResponseDownloadFile(soapResult, IdDocumento, NomeDocumento, FolderContainer);
                }
                return NomeDocumento;
            }
            return NomeDocumento;
        }

        /// <summary>
        /// Extracts one attachment from a multipart reply: takes the content-id after "cid:", finds
        /// the part that repeats it, reads that part's headers and body up to the next boundary,
        /// writes the body to the file's folder and returns the written file name, or "" at any
        /// failing step.
        /// </summary>
        public string ResponseDownloadFile(string soapResult, string IdDocumento, string NomeDocumento, string FolderContainer)
        {
            string idx = "cid:";
            int cidPos = soapResult.IndexOf(idx);
            if (cidPos < 0)
            {
                return "";
            }
            int confine = soapResult.IndexOf("/>", cidPos);
            if (confine < 0)
            {
                return "";
            }

            // The id stops one character before "/>", dropping the closing quote: for
            // href="cid:abc"/> the id is "abc".
            string cid = soapResult.Substring(cidPos + 4, confine - (cidPos + 5));

            // Searching from the end of the reference skips the reference itself and lands in the
            // MIME part that carries the attachment.
            int cidOccorrenzaPos = soapResult.IndexOf(cid, confine);
            if (cidOccorrenzaPos < 0)
            {
                return "";
            }

            // Searching backwards for Content-Type finds the start of that part's header block;
            // the blank line after the id ends it, tried first as CRLF CRLF and then as LF LF,
            // with separatorLen skipping it.
            int headerPos = soapResult.LastIndexOf("Content-Type:", cidOccorrenzaPos, StringComparison.OrdinalIgnoreCase);
            int separatorPos = soapResult.IndexOf("\r\n\r\n", cidOccorrenzaPos);
            int separatorLen = 4;
            if (separatorPos < 0)
            {
                separatorPos = soapResult.IndexOf("\n\n", cidOccorrenzaPos);
                separatorLen = 2;
            }
            if (separatorPos < 0)
            {
                return "";
            }
            string headers = "";
            if (headerPos >= 0 && separatorPos > headerPos)
            {
                headers = soapResult.Substring(headerPos, separatorPos - headerPos);
            }
            // Without a Content-Transfer-Encoding: base64 header the body is written as text
            // instead of decoded.
            bool base64 = headers.IndexOf("Content-Transfer-Encoding: base64", StringComparison.OrdinalIgnoreCase) >= 0;
            int start = separatorPos + separatorLen;
            string payload = soapResult.Substring(start);
            // The body ends at the next line beginning with "--", the multipart boundary, and
            // surrounding whitespace is trimmed.
            int boundaryPos = payload.IndexOf("\r\n--");
            if (boundaryPos < 0)
            {
                boundaryPos = payload.IndexOf("\n--");
            }
            if (boundaryPos >= 0)
            {
                payload = payload.Substring(0, boundaryPos);
            }
            payload = payload.Trim();
            string LocationFolderNavigation = "";
            // The target is the file's folder, or its FolderContainer subfolder, named
            // NomeDocumento; neither folder is created here.
            if (string.IsNullOrEmpty(FolderContainer))
            {
                LocationFolderNavigation = Path_Fascicolo(Globals.Anno, Globals.Numero) + "\\" + NomeDocumento;
            }
            else
            {
                LocationFolderNavigation = Path_Fascicolo(Globals.Anno, Globals.Numero) + "\\" + FolderContainer + "\\" + NomeDocumento;
            }

            try
            {
                if (base64)
                {
                    byte[] bytes = Convert.FromBase64String(payload);
                    File.WriteAllBytes(LocationFolderNavigation, bytes);
                }
                else
                {
                    // WriteAllText writes the string as UTF-8, so a non-base64 body is stored as
                    // text rather than as raw bytes.
                    File.WriteAllText(LocationFolderNavigation, payload);
                }
            }
            catch (FormatException)
            {
                // Invalid base64, an over-long path, a missing folder or any other write error all
                // yield "", the same result as a malformed reply.
                return "";
            }
            catch (PathTooLongException)
            {
                return "";
            }
            catch (DirectoryNotFoundException)
            {
                return "";
            }
            catch (Exception)
            {
                return "";
            }
            // Returns only the part after the last backslash, i.e. NomeDocumento itself when it
            // contains no backslash.
            return LocationFolderNavigation.Substring(LocationFolderNavigation.LastIndexOf("\\") + 1);
        }
    }
}
