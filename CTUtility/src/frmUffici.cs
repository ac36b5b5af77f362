/*
 * Lets the user browse a database table of offices (uffici) through OLE DB, filter it by district,
 * locality and office description, flag favourites, copy PEC addresses, and rebuild the whole
 * table from a SOAP web service. On load, the district combo and the last-update label are filled.
 * Picking a district fills the locality combo, and picking a locality fills the office combo.
 * Ricerca fills the grid from whatever combo texts are set, and ticking a grid checkbox writes the
 * flag straight back to the table. Aggiorna sends the SOAP request with a client certificate,
 * checks the reply in memory, then replaces every row in one transaction while keeping favourites.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace CTUtility
{
    public partial class frmUffici : Form
    {
        public frmUffici()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Last mouse position inside the grid, taken on MouseDown and used to place the context
        /// menu after a right click on a PEC cell.
        /// </summary>
        private int savePEC_X, savePEC_Y;
        /// <summary>
        /// Set by the Uscita button so frmUffici_FormClosing lets a user-initiated close through.
        /// The handler resets it to false after every close attempt.
        /// </summary>
        public bool UserClosing = false;

        private void frmUffici_Load(object sender, EventArgs e)
        {
            // The district combo must be filled first, because the locality and office combos are
            // filtered by its text.
            CaricaCombo(cmb_distretto);
            CaricaDataAggiornamento();
        }

        /// <summary>
        /// PEC address picked by the last right click on column 5. It stays empty until then and is
        /// emptied again after Copia.
        /// </summary>
        private string savePEC = "";
        /// <summary>
        /// Grid index of the dg_preferito checkbox column, the second column added to
        /// dg_selezionati (index 0 is the hidden id).
        /// </summary>
        private int mydgchkboxfieldcolonnum = 1;

        /// <summary>
        /// Shows the insertion date of the lowest-id row that has one. The value is stored as eight
        /// characters, year then month then day. For example, "YYYYMMDD" becomes "DD/MM/YYYY"
        /// through Substring(6,2), Substring(4,2) and Substring(0,4). Any other length leaves the
        /// label empty.
        /// </summary>
        private void CaricaDataAggiornamento()
        {
            lbl_data_aggiornamento.Text = "";

            using (OleDbConnection cn = new OleDbConnection(Globals.strCON))
            using (OleDbCommand cm = new OleDbCommand(
                "SELECT TOP 1 uff_data_inserimento FROM uffici WHERE uff_data_inserimento IS NOT NULL ORDER BY uff_id", cn))
            {
                cn.Open();
                object raw = cm.ExecuteScalar();
                if (raw != null && raw != DBNull.Value)
                {
                    string yyyymmdd = raw.ToString();
                    if (yyyymmdd.Length == 8)
                        lbl_data_aggiornamento.Text = yyyymmdd.Substring(6, 2) + "/" + yyyymmdd.Substring(4, 2) + "/" + yyyymmdd.Substring(0, 4);
                }
            }
        }

        /// <summary>
        /// Returns true only when the uffici table has no rows, so callers can tell that it still
        /// needs a first load.
        /// </summary>
        private bool ControllaUffici()
        {
            int Totale = 0;
            string strSQL = "SELECT COUNT(*) FROM uffici";
            using (OleDbConnection cn = new OleDbConnection(Globals.strCON))
            using (OleDbCommand cm = new OleDbCommand(strSQL, cn))
            {
                cn.Open();
                Totale = (int)cm.ExecuteScalar();
                cn.Close();
            }
            if (Totale == 0)
                return true;
            else return false;
        }

        /// <summary>
        /// Picks the query by the combo's Name, so only the three names checked below produce a
        /// query. Each branch clears the target combo's items and text before reloading, so there
        /// are no duplicates left from an earlier selection.
        /// </summary>
        public void CaricaCombo(ComboBox Combo)
        {
            string StrSQL = "";
            List<string> parametri = new List<string>();
            if (Combo.Name.Equals("cmb_distretto"))
            {
                cmb_distretto.Text = "";
                cmb_distretto.Items.Clear();
                StrSQL = "SELECT DISTINCT(uff_distretto) FROM uffici ";
                StrSQL = StrSQL + "ORDER BY uff_distretto";
            }

            if (Combo.Name.Equals("cmb_localita"))
            {
                cmb_localita.Text = "";
                cmb_localita.Items.Clear();
                StrSQL = "SELECT DISTINCT(uff_localita) FROM uffici ";
                StrSQL = StrSQL + "WHERE uff_distretto = ? ";
                // The locality list is filtered by the district combo's current text, so the
                // district must be chosen before this runs.
                parametri.Add(cmb_distretto.Text);
                StrSQL = StrSQL + "ORDER BY uff_localita";
            }

            if (Combo.Name.Equals("cmb_ufficio"))
            {
                cmb_ufficio.Text = "";
                cmb_ufficio.Items.Clear();
                StrSQL = "SELECT DISTINCT(uff_des_ufficio) FROM uffici ";
                StrSQL = StrSQL + "WHERE uff_distretto = ? ";
                parametri.Add(cmb_distretto.Text);
                StrSQL = StrSQL + "AND uff_localita = ? ";
                // OLE DB binds "?" placeholders by position, not by name, so the values must be
                // added in the same order as the placeholders: district, then locality.
                parametri.Add(cmb_localita.Text);
                StrSQL = StrSQL + "ORDER BY uff_des_ufficio";
            }

            OleDbConnection myConnection = new OleDbConnection(Globals.strCON);
            OleDbDataAdapter adapter = new OleDbDataAdapter(StrSQL, myConnection);
            foreach (string parametro in parametri)
                adapter.SelectCommand.Parameters.AddWithValue("?", parametro);

            myConnection.Open();
            DataSet Set = new DataSet();
            // The adapter runs the SELECT on the connection opened just above, and every distinct
            // value becomes one combo item in ORDER BY order.
            adapter.Fill(Set, "uffici");

            foreach (DataRow row in Set.Tables[0].Rows)
            {
                if (Combo.Name.Equals("cmb_distretto"))
                    Combo.Items.Add(row["uff_distretto"]);
                if (Combo.Name.Equals("cmb_localita"))
                    Combo.Items.Add(row["uff_localita"]);
                if (Combo.Name.Equals("cmb_ufficio"))
                    Combo.Items.Add(row["uff_des_ufficio"]);
            }
            myConnection.Close();
        }

        private void btn_uscita_Click(object sender, EventArgs e)
        {
            UserClosing = true;
            Close();
        }

        /// <summary>
        /// Each new district reloads the locality combo. Reloading it clears the localities chosen
        /// under the old district.
        /// </summary>
        private void cmb_distretto_SelectedValueChanged(object sender, EventArgs e)
        {
            CaricaCombo(cmb_localita);
        }

        /// <summary>
        /// Each new locality reloads the office combo with the descriptions that match both the
        /// district and the locality.
        /// </summary>
        private void cmb_localita_SelectedIndexChanged(object sender, EventArgs e)
        {
            CaricaCombo(cmb_ufficio);
        }

        /// <summary>
        /// Resets the filters and empties the grid. The district items are kept, so the user can
        /// pick again without a database read.
        /// </summary>
        private void btn_pulisci_Click(object sender, EventArgs e)
        {
            cmb_distretto.Text = "";
            cmb_localita.Text = "";
            cmb_localita.Items.Clear();
            cmb_ufficio.Text = "";
            cmb_ufficio.Items.Clear();

            dg_selezionati.Rows.Clear();
        }

        private void btn_ricerca_Click(object sender, EventArgs e)
        {
            CaricaGrigliaSelezionati();
        }

        /// <summary>
        /// Builds the grid query from the three combo texts and adds one "AND ... = ?" per
        /// non-empty text. With no combo filled, every row with a non-zero id is listed.
        /// </summary>
        private void CaricaGrigliaSelezionati()
        {
            dg_selezionati.Rows.Clear();
            string StrSQL = "";
            List<string> parametri = new List<string>();

            StrSQL = "SELECT uff_id, uff_des_ufficio, uff_distretto, uff_localita, uff_pec, uff_preferito FROM uffici ";
            // The always-true "uff_id <> 0" condition lets each optional filter be appended with
            // AND, no matter which ones are present.
            StrSQL = StrSQL + "WHERE uff_id <> 0  ";

            if (!String.IsNullOrEmpty(cmb_distretto.Text))
            {
                StrSQL = StrSQL + "AND uff_distretto = ? ";
                parametri.Add(cmb_distretto.Text);
            }

            if (!String.IsNullOrEmpty(cmb_localita.Text))
            {
                StrSQL = StrSQL + "AND uff_localita = ? ";
                parametri.Add(cmb_localita.Text);
            }

            if (!String.IsNullOrEmpty(cmb_ufficio.Text))
            {
                StrSQL = StrSQL + "AND uff_des_ufficio = ? ";
                parametri.Add(cmb_ufficio.Text);
            }

            StrSQL = StrSQL + "ORDER BY uff_des_ufficio";

            OleDbConnection myConnection = new OleDbConnection(Globals.strCON);
            OleDbDataAdapter adapter = new OleDbDataAdapter(StrSQL, myConnection);
            foreach (string parametro in parametri)
                adapter.SelectCommand.Parameters.AddWithValue("?", parametro);

            myConnection.Open();
            DataSet Set = new DataSet();
            adapter.Fill(Set, "uffici");

            foreach (DataRow row in Set.Tables[0].Rows)
            {
                // The value order must match the grid's column order: hidden id, favourite
                // checkbox, description, district, locality, PEC. Other handlers rely on index 0
                // for the id, 1 for the checkbox and 5 for the PEC.
                dg_selezionati.Rows.Add(new object[] { row["uff_id"]
                                                          , row["uff_preferito"]
                                                          , row["uff_des_ufficio"]
                                                          , row["uff_distretto"]
                                                          , row["uff_localita"]
                                                          , row["uff_pec"] });
            }
            myConnection.Close();
        }

        /// <summary>
        /// Saves a favourite change as soon as the checkbox value is committed, keyed by the id in
        /// hidden column 0. Header events have RowIndex -1 and are skipped.
        /// </summary>
        private void dg_selezionati_OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == mydgchkboxfieldcolonnum && e.RowIndex != -1)
            {
                Metti_Leva_Spunta((int)dg_selezionati.Rows[e.RowIndex].Cells[0].Value
                                , (bool)dg_selezionati.Rows[e.RowIndex].Cells[mydgchkboxfieldcolonnum].Value);
            }
        }

        /// <summary>
        /// A checkbox click stays an uncommitted edit until the cell loses focus. Calling EndEdit
        /// on mouse-up commits it right away, which raises CellValueChanged and so saves the flag.
        /// </summary>
        private void dg_selezionati_OnCellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == mydgchkboxfieldcolonnum && e.RowIndex != -1)
            {
                dg_selezionati.EndEdit();
            }
        }

        /// <summary>
        /// Same commit as on mouse-up, so that a quick double click on the checkbox is also written
        /// to the table.
        /// </summary>
        private void dg_selezionati_OnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == mydgchkboxfieldcolonnum && e.RowIndex != -1)
            {
                dg_selezionati.EndEdit();
            }
        }

        /// <summary>
        /// Writes the favourite flag of one row. bool.ToString gives "True" or "False", the same
        /// literal the favourites query in aggiornaUffici compares with.
        /// </summary>
        private void Metti_Leva_Spunta(int indice, bool valore)
        {
            string StrSQL = "";
            StrSQL = "UPDATE uffici SET ";
            StrSQL = StrSQL + "uff_preferito = " + valore.ToString() + " ";
            StrSQL = StrSQL + "WHERE uff_id = " + indice.ToString();

            OleDbConnection myConnection = new OleDbConnection(Globals.strCON);
            OleDbCommand myCommand = new OleDbCommand
            {
                CommandType = CommandType.Text,
                Connection = myConnection
            };
            myConnection.Open();

            myCommand.CommandText = StrSQL;
            myCommand.ExecuteNonQuery();
            myConnection.Close();
        }

        /// <summary>
        /// Keeps the click point in grid coordinates, because the CellMouseClick arguments give
        /// coordinates inside the cell, not inside the grid.
        /// </summary>
        private void dg_selezionati_MouseDown(object sender, MouseEventArgs e)
        {
            savePEC_X = e.X;
            savePEC_Y = e.Y;
        }

        private void dg_selezionati_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Column 5 is dg_pec. Only right clicks on data rows of that column open the menu.
            if (e.Button == MouseButtons.Right && e.ColumnIndex == 5 && e.RowIndex >= 0)
            {
                savePEC = dg_selezionati.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                contextMenuStrip1.Show(dg_selezionati, savePEC_X, savePEC_Y);
            }
        }

        /// <summary>
        /// Copies the saved PEC, then clears it and the saved position. If nothing was saved, Copia
        /// does nothing.
        /// </summary>
        private void copiaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(savePEC))
            {
                Clipboard.SetText(savePEC);
                savePEC = "";
                savePEC_X = 0;
                savePEC_Y = 0;
            }
        }

        private void frmUffici_FormClosing(object sender, FormClosingEventArgs e)
        {
            switch (e.CloseReason)
            {
                // Only closes that the user starts, such as the title-bar button, are checked.
                // Closes for other reasons, such as application exit or system shutdown, fall to
                // default and always go through.
                case CloseReason.UserClosing:
                    if (!UserClosing)
                    {
                        MessageBox.Show("Uscire dal programma utilizzando l'opzione del menù o il pulsante Uscita."
                                , Application.ProductName
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Information);
                        e.Cancel = true;
                    }
                    break;

                default:
                    // do nothing
                    break;
            }
            // Reset on every attempt, so a title-bar close after a Uscita attempt that was
            // cancelled elsewhere is blocked again.
            UserClosing = false;
        }

        /// <summary>
        /// The update runs on the UI thread and waits for the web service, so a wait cursor is
        /// shown for its whole length.
        /// </summary>
        private void btn_aggiorna_Click(object sender, EventArgs e)
        {
            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;

            aggiornaUffici();

            Application.UseWaitCursor = false;
            Cursor.Current = Cursors.Default;
        }

        private void aggiornaUffici()
        {
            // The millisecond timestamp plus a trailing space is prefixed to the debug file names,
            // so each run writes its own request and response files.
            string Now = DateTime.Now.ToString("yyyyMMddHHmmssfff") + " ";
            string requestfilepath = Globals.pathTemp + "//" + Now + "RequestListaUfficiGiudiziari.xml";
            string responsefilepath = Globals.pathTemp + "//" + Now + "ResponseListaUfficiGiudiziari.xml";

            string soapRequest = QuerySOAP_ListaUfficiGiudiziari();

            // In debug mode the request is saved before sending. The response is saved only when
            // one was received.
            if (Globals.DebugMode)
            {
                using (StreamWriter outfile = new StreamWriter(requestfilepath, false))
                { outfile.WriteLine(soapRequest); }
            }

            string soapResult = WebRequestAndResponse(soapRequest);

            if (Globals.DebugMode && !string.IsNullOrEmpty(soapResult))
            {
                using (StreamWriter outfile = new StreamWriter(responsefilepath, false))
                { outfile.WriteLine(soapResult); }
            }

            // An empty result means WebRequestAndResponse has already logged or reported the
            // failure, so nothing is changed.
            if (string.IsNullOrEmpty(soapResult)) return;

            try
            {
                XDocument xdoc = XDocument.Parse(soapResult);

                // Controllo che non sia una fault!
                foreach (XElement el in xdoc.Descendants())
                {
                    // Elements are matched by local name, so a Fault element in any namespace
                    // stops the update before the database is touched.
                    if (el.Name.LocalName == "Fault")
                    {
                        MessageBox.Show("La risposta SOAP contiene un errore. La tabella uffici non è stata modificata."
                                , Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // Parsing in memoria.
                List<XElement> uffici = new List<XElement>();
                // Office codes are compared case-insensitively, so two codes that differ only in
                // letter case count as duplicates and cancel the whole update.
                HashSet<string> codici = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (XElement el in xdoc.Descendants())
                {
                    // Each "return" element in the reply is one office, and its fields are read
                    // from its direct children.
                    if (el.Name.LocalName != "return")
                        continue;

                    string cod = LeggiCampoUfficio(el, "codiceUfficio");

                    if (string.IsNullOrWhiteSpace(cod) || !codici.Add(cod))
                    {
                        MessageBox.Show("Codice ufficio mancante o duplicato nella risposta SOAP. Nessuna modifica effettuata."
                                , Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    uffici.Add(el);
                }

                // Soglia di sicurezza: sotto 1000 uffici la risposta è sospetta.
                if (uffici.Count < 1000)
                {
                    MessageBox.Show("Risposta SOAP non sufficientemente corposa: " + uffici.Count.ToString() + " uffici. Nessuna modifica effettuata."
                            , Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // A questo punto il feed è valido: procedi con la sostituzione.
                string dataAggiornamento = DateTime.Now.ToString("yyyyMMdd");

                // Favourites are read, the table is emptied and the new rows are inserted all in
                // one transaction. A failure at any step leaves the old table as it was.
                using (OleDbConnection myConnection = new OleDbConnection(Globals.strCON))
                {
                    myConnection.Open();

                    using (OleDbTransaction tr = myConnection.BeginTransaction())
                    {
                        try
                        {
                            // 1) Salva l'elenco dei codici ufficio preferiti prima di cancellare,
                            //    per poterli ripristinare dopo l'inserimento.
                            HashSet<string> preferiti = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                            using (OleDbCommand cmdPref = new OleDbCommand(
                                "SELECT uff_cod_ufficio FROM uffici WHERE uff_preferito = True", myConnection, tr))
                            using (OleDbDataReader rdrPref = cmdPref.ExecuteReader())
                            {
                                // Codes are trimmed when saved, and LeggiCampoUfficio trims the
                                // new codes too, so a favourite is kept when its code matches
                                // apart from surrounding spaces and letter case.
                                while (rdrPref.Read())
                                    if (!rdrPref.IsDBNull(0))
                                        preferiti.Add(rdrPref.GetString(0).Trim());
                            }

                            // 2) Svuota la tabella.
                            using (OleDbCommand cmdDelete = new OleDbCommand("DELETE FROM uffici", myConnection, tr))
                            {
                                cmdDelete.ExecuteNonQuery();
                            }

                            // 3) Ricalcola l'ID partendo dall'attuale massimo.
                            int nextId = 0;
                            using (OleDbCommand cmdMax = new OleDbCommand("SELECT MAX(uff_id) FROM uffici", myConnection, tr))
                            {
                                object result = cmdMax.ExecuteScalar();
                                // A NULL or DBNull maximum leaves nextId at 0, so the first
                                // inserted row gets id 1 and each next row one more.
                                if (result != null && result != DBNull.Value)
                                    nextId = Convert.ToInt32(result);
                            }

                            // 4) Inserimento riga per riga con ripristino del preferito.
                            using (OleDbCommand cmdInsert = new OleDbCommand(
                                "INSERT INTO uffici (uff_id, uff_cod_ufficio, uff_des_ufficio, uff_distretto, " +
                                "uff_localita, uff_pec, uff_sigla_tribunale, uff_data_inserimento, uff_preferito) " +
                                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", myConnection, tr))
                            {
                                // The parameters are created once and reused for every row. Their
                                // names are labels only, because OLE DB matches them to the "?"
                                // placeholders by position, so the order here must follow the
                                // column list of the INSERT.
                                cmdInsert.Parameters.Add("uff_id", OleDbType.Integer);
                                cmdInsert.Parameters.Add("uff_cod_ufficio", OleDbType.VarWChar, 12);
                                cmdInsert.Parameters.Add("uff_des_ufficio", OleDbType.VarWChar, 150);
                                cmdInsert.Parameters.Add("uff_distretto", OleDbType.VarWChar, 30);
                                cmdInsert.Parameters.Add("uff_localita", OleDbType.VarWChar, 100);
                                cmdInsert.Parameters.Add("uff_pec", OleDbType.VarWChar, 100);
                                cmdInsert.Parameters.Add("uff_sigla_tribunale", OleDbType.VarWChar, 4);
                                cmdInsert.Parameters.Add("uff_data_inserimento", OleDbType.VarWChar, 8);
                                cmdInsert.Parameters.Add("uff_preferito", OleDbType.Boolean);

                                foreach (XElement ufficio in uffici)
                                {
                                    nextId++;

                                    string codiceUfficio = LeggiCampoUfficio(ufficio, "codiceUfficio");

                                    cmdInsert.Parameters[0].Value = nextId;
                                    cmdInsert.Parameters[1].Value = codiceUfficio;
                                    cmdInsert.Parameters[2].Value = LeggiCampoUfficio(ufficio, "descrizione");
                                    cmdInsert.Parameters[3].Value = LeggiCampoUfficio(ufficio, "distretto");
                                    cmdInsert.Parameters[4].Value = LeggiCampoUfficio(ufficio, "comune");
                                    cmdInsert.Parameters[5].Value = LeggiCampoUfficio(ufficio, "indirizzoPec");
                                    cmdInsert.Parameters[6].Value = LeggiCampoUfficio(ufficio, "codiceGL");
                                    cmdInsert.Parameters[7].Value = dataAggiornamento;
                                    // The favourite flag comes back only for codes that were
                                    // flagged before the delete. Offices that are new in the reply
                                    // start as not favourite.
                                    cmdInsert.Parameters[8].Value = preferiti.Contains(codiceUfficio);

                                    cmdInsert.ExecuteNonQuery();
                                }
                            }

                            tr.Commit();
                        }
                        catch
                        {
                            // The exception is thrown again after the rollback, so the outer catch
                            // logs it and tells the user that the update did not finish.
                            tr.Rollback();
                            throw;
                        }
                    } // using transaction
                } // using connection

                // Ricarica le combo con gli uffici nuovi.
                CaricaCombo(cmb_distretto);
                // After the rebuild, the old localities, offices and grid rows may no longer
                // exist, so they are cleared and only the district list is reloaded.
                cmb_localita.Items.Clear(); cmb_localita.Text = "";
                cmb_ufficio.Items.Clear(); cmb_ufficio.Text = "";
                dg_selezionati.Rows.Clear();
                // Reads back the date just stored in uff_data_inserimento, which is in the
                // eight-character form this method expects.
                CaricaDataAggiornamento();

                MessageBox.Show("Aggiornamento completato. Uffici inseriti: " + uffici.Count.ToString()
                        , Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                clsMain.Scrivi_Log(ex.HResult.ToString() + " " + ex.Message + " " + ex.Source, "frmUffici", "btn_aggiorna_Click");
                MessageBox.Show("Aggiornamento uffici non completato: " + ex.Message
                        , Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the trimmed text of the first direct child whose local name matches, ignoring
        /// its namespace. Returns "" when there is no such child, which is how a missing code
        /// becomes a validation error.
        /// </summary>
        private string LeggiCampoUfficio(XElement ufficio, string nomeCampo)
        {
            foreach (XElement el in ufficio.Elements())
                if (el.Name.LocalName == nomeCampo)
                    return (el.Value ?? "").Trim();
            return "";
        }

        /// <summary>
        /// The three filter elements are sent empty, which asks for the complete list of offices.
        /// aggiornaUffici needs the complete list, because it replaces the whole table.
        /// </summary>
        public string QuerySOAP_ListaUfficiGiudiziari()
        {
            string rex_soap = "";

            rex_soap += "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            rex_soap += "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\">";
            rex_soap += "<soap-env:Body>";
            rex_soap += "<getListaUfficiGiudiziari xmlns=\"http://www.giustizia.it/serviziTelematici/serviziGenerici\">";
            rex_soap += "<distretto></distretto>";
            rex_soap += "<comune></comune>";
            rex_soap += "<tipoUfficio></tipoUfficio>";
            rex_soap += "</getListaUfficiGiudiziari>";
            rex_soap += "</soap-env:Body>";
            rex_soap += "</soap-env:Envelope>";

            return rex_soap;
        }

        public string WebRequestAndResponse(string soapRequest)
        {
            // These ServicePointManager settings apply to the whole process, not only to this
            // request.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            String response = "";
            // The endpoint is read from the UrlCatalogoServizi app setting, and the built-in
            // address is used only when that setting is missing.
            String url = System.Configuration.ConfigurationManager.AppSettings["UrlCatalogoServizi"] ?? "https://ext.processotelematico.giustizia.it/servizi/CatalogoServizi";

            HttpWebRequest request = CreateWebRequest(url);

            try
            {
                byte[] data = Encoding.ASCII.GetBytes(soapRequest);
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                }

                // The call starts asynchronously but waits on the handle right away, so the UI
                // thread is blocked until the reply arrives.
                IAsyncResult result = request.BeginGetResponse(null, null);

                // this is where we wait for the response
                result.AsyncWaitHandle.WaitOne();

                // wait for the response and store it in webResponse
                using (WebResponse webResponse = request.EndGetResponse(result))
                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                {
                    response = sr.ReadToEnd();
                }
                return response;
            }
            catch (Exception err)
            {
                // This check matches the exact text of the 401 message, so it depends on the
                // language of the runtime's error messages. When it matches, the user is asked to
                // insert the key and nothing is logged.
                if (err.Message.Equals("Errore del server remoto: (401) Non autorizzato."))
                {
                    MessageBox.Show("Verificare di aver inserito la chiavetta"
                                , Application.ProductName
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Warning);
                }
                else
                {
                    clsMain.Scrivi_Log(err.HResult.ToString() + " " + err.Message + " " + err.Source, "frmUffici", "WebRequestAndResponse");
                    // Every other error is logged, but a message box is shown only for this one
                    // HResult. All other failures return quietly.
                    if (err.HResult == -2146233079)
                    {
                        MessageBox.Show(err.Message
                                , Application.ProductName
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Error);
                    }
                }
                // "" is the failure signal that aggiornaUffici checks for before it does any
                // parsing.
                return "";
            }
        }

        private HttpWebRequest CreateWebRequest(string url)
        {
            // The request uses HTTP/1.0, no proxy, and the user's fiscal code as a header. It
            // requires mutual authentication, so the server must also check the client
            // certificate.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.ProtocolVersion = HttpVersion.Version10;
            req.Proxy = null;
            req.Headers.Add("X-WASP-User", Globals.CodiceFiscale);
            req.KeepAlive = true;
            req.ContentType = "text/xml;charset=\"utf-8\"";
            req.Accept = "text/xml";
            req.Method = "POST";
            req.ServicePoint.Expect100Continue = false;
            req.AuthenticationLevel = System.Net.Security.AuthenticationLevel.MutualAuthRequired;

            // When no certificate matches, the search shows its warning once and returns null. The
            // request is then sent without a client certificate, and any error from the server is
            // handled in WebRequestAndResponse.
            if (CercaCertificatoPerCodiceFiscale(Globals.CodiceFiscale) != null)
            {
                req.ClientCertificates.Add(CercaCertificatoPerCodiceFiscale(Globals.CodiceFiscale));
            }

            return req;
        }

        /// <summary>
        /// Searches the current user's personal store in enumeration order and returns the first
        /// certificate whose Subject contains CN=" followed by the fiscal code. This is a substring
        /// match, so the code only has to be at the start of the quoted CN.
        /// </summary>
        private static X509Certificate CercaCertificatoPerCodiceFiscale(string CodFis)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2Enumerator en = store.Certificates.GetEnumerator();
            while (en.MoveNext())
            {
                X509Certificate currentCertificate = en.Current;
                if (currentCertificate.Subject.IndexOf("CN=\"" + CodFis) >= 0)
                {
                    return currentCertificate;
                }
            }
            MessageBox.Show("Il certificato di sicurezza " + CodFis + " non è installato in questo sistema."
                            , Application.ProductName
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Warning);
            return null;
        }

    }
}
