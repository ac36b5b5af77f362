/*
 * Edits the single settings row (par_id = 1) of the parametri table in a dialog. On Load, the
 * combo boxes are filled first so stored codes can be matched to entries. Then the fixed fields
 * are loaded. The columns whose names start with par_grd_, par_inf_ or par_prt_ are found through
 * the schema and shown as three reorderable checked lists, each entry labelled with the share of
 * rows filled in the matching column of archivio, testate or parti. Each such column stores its
 * entry's checked state and list position as a short string. Saving happens in the Uscita handler,
 * which writes the fixed fields and then the list columns before closing. A user close by any
 * other route is refused unless UserClosing has been set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;

namespace CTUtility
{
    public partial class frmParametri : Form
    {
        /// <summary>
        /// One entry of the three checked lists, bound to one par_grd_/par_inf_/par_prt_ column of
        /// parametri.
        /// </summary>
        private class ParametroDinamico
        {
            /// <summary>
            /// Full column name in parametri. It is used as the SQL column on save and as the
            /// tie-breaker when sorting.
            /// </summary>
            public string NomeCampo;
            public string Descrizione;
            /// <summary>
            /// Raw stored string: the first character is the checked flag and characters 1-2 are
            /// the position. For example, "103" means checked at position 3. It is empty when the
            /// column is NULL.
            /// </summary>
            public string Valore;
            /// <summary>
            /// Fill-rate text such as "67%", or "N/D" when it could not be computed.
            /// </summary>
            public string Percentuale;

            /// <summary>
            /// Gives the text the CheckedListBox displays, e.g. "Numero (67%)".
            /// </summary>
            public override string ToString()
            {
                return Descrizione + " (" + Percentuale + ")";
            }
        }


        /// <summary>
        /// Set by the exit button just before Close so FormClosing lets a user-initiated close
        /// through. FormClosing clears it again at the end of every close attempt.
        /// </summary>
        public bool UserClosing = false;
        public frmParametri()
        {
            // The exit button, Load and FormClosing are wired in InitializeComponent. Only the
            // list buttons and the folder button are wired here.
            InitializeComponent();
            btpParGrdUp.Click += new EventHandler(btpParGrdUp_Click);
            btpParGrdDn.Click += new EventHandler(btpParGrdDn_Click);
            btpParGrdTt.Click += new EventHandler(btpParGrdTt_Click);
            btpParGrdNn.Click += new EventHandler(btpParGrdNn_Click);

            btpParInfUp.Click += new EventHandler(btpParInfUp_Click);
            btpParInfDn.Click += new EventHandler(btpParInfDn_Click);
            btpParInfTt.Click += new EventHandler(btpParInfTt_Click);
            btpParInfNn.Click += new EventHandler(btpParInfNn_Click);

            btpParPrtUp.Click += new EventHandler(btpParPrtUp_Click);
            btpParPrtDn.Click += new EventHandler(btpParPrtDn_Click);
            btpParPrtTt.Click += new EventHandler(btpParPrtTt_Click);
            btpParPrtNn.Click += new EventHandler(btpParPrtNn_Click);
            btn_folder_backup.Click += new EventHandler(btn_folder_backup_Click);
        }

        /// <summary>
        /// The order matters: Carica_Parametri selects combo entries by searching their items, so
        /// Carica_Combo must fill them first.
        /// </summary>
        private void frmParametri_Load(object sender, EventArgs e)
        {
            Carica_Combo();
            Carica_Parametri();
            Carica_Parametri_Dinamici();
        }

        private void Carica_Combo()
        {

            // Only offices flagged as favourite are offered. Each item keeps the office code as
            // valore and the tribunal code as sigla.
            cmb_ufficio.Items.Clear();
            // SELECT
            string strSQL = "SELECT uff_cod_ufficio, uff_des_ufficio, uff_sigla_tribunale FROM uffici "
                      + "WHERE uff_preferito = true";
            OleDbConnection myCon = new OleDbConnection(Globals.strCON);
            OleDbDataAdapter myCmd = new OleDbDataAdapter(strSQL, myCon);
            myCon.Open();
            DataSet dsDati = new DataSet();
            myCmd.Fill(dsDati, "uffici");
            foreach (DataRow curRow in dsDati.Tables[0].Rows)
            {
                cmb_ufficio.Items.Add(new ItemData(
                    curRow["uff_des_ufficio"].ToString(), curRow["uff_cod_ufficio"].ToString(), curRow["uff_sigla_tribunale"].ToString()));
            }
            myCon.Close();

            // The registry and role choices are fixed lists. Their valore codes are what
            // Salva_Parametri stores.
            cmb_registro.Items.Clear();
            cmb_registro.Items.Add(new ItemData("Contenzioso Civile", "CONS-SICC-BE", ""));
            cmb_registro.Items.Add(new ItemData("Lavoro", "CONS-SIL-BE", ""));
            cmb_registro.Items.Add(new ItemData("Volontaria Giurusdizione", "CONS-SIVG-BE", ""));
            cmb_registro.Items.Add(new ItemData("Giudice di Pace", "CONS-SIGP-BE", ""));

            cmb_ruolo.Items.Clear();
            cmb_ruolo.Items.Add(new ItemData("Consulente Tecnico Ufficio", "CTU", ""));
            cmb_ruolo.Items.Add(new ItemData("Avvocato", "AVV", ""));
            cmb_ruolo.Items.Add(new ItemData("Parte in Causa", "PARTE", ""));

        }

        private void Carica_Parametri()
        {
            // SELECT
            string strSQL = "SELECT * FROM parametri WHERE par_id = 1";
            OleDbConnection myCon = new OleDbConnection(Globals.strCON);
            OleDbDataAdapter myCmd = new OleDbDataAdapter(strSQL, myCon);
            myCon.Open();
            DataSet dsDati = new DataSet();
            myCmd.Fill(dsDati, "parametri");
            // Reads the first row returned for par_id = 1. Every control below is set from it.
            DataRow myCurrentRow = dsDati.Tables[0].Rows[0];

            // Selects the office whose code equals par_ufficio. If nothing matches, the combo is
            // left with no selection, which Salva_Parametri stores as an empty code.
            for (int n = 0; n < cmb_ufficio.Items.Count; n++)
            {
                if (((ItemData)cmb_ufficio.Items[n]).valore.Equals(myCurrentRow["par_ufficio"].ToString()))
                {
                    cmb_ufficio.SelectedIndex = n;
                    break;
                }
            }

            for (int n = 0; n < cmb_registro.Items.Count; n++)
            {
                if (((ItemData)cmb_registro.Items[n]).valore.Equals(myCurrentRow["par_registro"].ToString()))
                {
                    cmb_registro.SelectedIndex = n;
                    break;
                }
            }

            for (int n = 0; n < cmb_ruolo.Items.Count; n++)
            {
                // Roles are stored as their first three characters, so "PARTE" matches a stored
                // "PAR", while "CTU" and "AVV" match as they are.
                if (((ItemData)cmb_ruolo.Items[n]).valore.Substring(0, 3).Equals(myCurrentRow["par_ruolo"].ToString()))
                {
                    cmb_ruolo.SelectedIndex = n;
                    break;
                }
            }

            chk_fascicoli.Checked = (bool)(myCurrentRow["par_ric_fascicoli"]);
            chk_documenti.Checked = (bool)(myCurrentRow["par_ric_documenti"]);
            chk_allegati.Checked = (bool)(myCurrentRow["par_ric_allegati"]);

            // The `as string` cast yields null for a NULL or non-text value, and any value other
            // than "0", "1" or "2" falls to the default "Compresso" option.
            switch (myCurrentRow["par_albero"] as string)
            {
                case "0":
                    this.opt_albero_0.Checked = true;
                    break;
                case "1":
                    this.opt_albero_1.Checked = true;
                    break;
                case "2":
                    this.opt_albero_2.Checked = true;
                    break;
                default:
                    this.opt_albero_0.Checked = true;
                    break;
            }

            // Any value other than "2" or "3", including NULL (which ToString turns into ""),
            // selects the first option ("Chiedi").
            switch (myCurrentRow["par_backup"].ToString())
            {
                case "2":
                    this.opt_backup_2.Checked = true;
                    break;
                case "3":
                    this.opt_backup_3.Checked = true;
                    break;
                default:
                    this.opt_backup_1.Checked = true;
                    break;
            }

            chk_ruoli_colori.Checked = (bool)(myCurrentRow["par_ruoli_colori"]);
            // The stored PIN is decoded and trailing '\0' characters are removed, since new
            // char[1] holds a single null character.
            this.txt_codice_pin.Text = clsEncodeDecode.Decode_String(myCurrentRow["par_codice_pin"].ToString()).TrimEnd(new char[1]);
            txt_folder_backup.Text = myCurrentRow["par_folder_backup"].ToString();
            // An empty or whitespace-only stored folder is replaced by a fixed subfolder of
            // Documents under the user profile. The save then writes this default back.
            if (string.IsNullOrWhiteSpace(txt_folder_backup.Text))
            {
                txt_folder_backup.Text = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                    "Documents",
                    "GalsaRix",
                    "CTUtility");
            }

            myCon.Close();
        }

        /// <summary>
        /// Writes the fixed settings, then calls Salva_Parametri_Dinamici for the list columns.
        /// Both updates target par_id = 1.
        /// </summary>
        private void Salva_Parametri()
        {
            string strSQL = "UPDATE parametri SET ";
            strSQL += "par_ufficio = ?,";
            strSQL += "par_registro = ?,";
            strSQL += "par_ruolo = ?,";
            // Booleans are written as the literals "True"/"False" straight into the SQL text. Only
            // the combo values, PIN and folder go through parameters.
            strSQL += "par_ric_fascicoli = " + chk_fascicoli.Checked.ToString() + ",";
            strSQL += "par_ric_documenti = " + chk_documenti.Checked.ToString() + ",";
            strSQL += "par_ric_allegati = " + chk_allegati.Checked.ToString() + ",";
            if (this.opt_albero_0.Checked)
            {
                strSQL += "par_albero = '0',";
            }
            if (this.opt_albero_1.Checked)
            {
                strSQL += "par_albero = '1',";
            }
            if (this.opt_albero_2.Checked)
            {
                strSQL += "par_albero = '2',";
            }
            if (this.opt_backup_1.Checked)
            {
                strSQL += "par_backup = '1',";
            }
            if (this.opt_backup_2.Checked)
            {
                strSQL += "par_backup = '2',";
            }
            if (this.opt_backup_3.Checked)
            {
                strSQL += "par_backup = '3',";
            }
            strSQL += "par_ruoli_colori = " + chk_ruoli_colori.Checked.ToString() + ",";
            // Both year-range columns are reset to zero on every save.
            strSQL += "par_ruoli_anno_ini = 0000,";
            strSQL += "par_ruoli_anno_fin = 0000,";
            // With an empty PIN, a literal '' is written and no parameter is added below. This
            // keeps the count of ? markers equal to the parameters supplied.
            if (string.IsNullOrEmpty(this.txt_codice_pin.Text))
            {
                strSQL += "par_codice_pin = '' ";
            }
            else
            {
                strSQL += "par_codice_pin = ? ";
            }

            // OleDb binds ? markers by position, so the AddWithValue calls below must follow this
            // order: office, registry, role, PIN (only when present), folder.
            strSQL += " ,par_folder_backup = ? WHERE par_id = 1";
            // With no favourite office there is no selection, and the empty code is stored.
            string valoreUfficio = cmb_ufficio.SelectedItem == null ? "" : ((ItemData)cmb_ufficio.SelectedItem).valore;
            // The registry and role combos are read without a null check and cast to ItemData,
            // which unboxes the struct.
            string valoreRegistro = ((ItemData)cmb_registro.SelectedItem).valore;
            // Only the first three characters of the role code are stored, to match how
            // Carica_Parametri compares it.
            string valoreRuolo = ((ItemData)cmb_ruolo.SelectedItem).valore.Substring(0, 3);
            OleDbConnection myCon = new OleDbConnection(Globals.strCON);
            OleDbCommand myCmd = new OleDbCommand();
            myCmd.CommandType = CommandType.Text;
            myCmd.Connection = myCon;
            myCon.Open();
            myCmd.CommandText = strSQL;
            myCmd.Parameters.AddWithValue("@par_ufficio", valoreUfficio);
            myCmd.Parameters.AddWithValue("@par_registro", valoreRegistro);
            myCmd.Parameters.AddWithValue("@par_ruolo", valoreRuolo);
            if (!string.IsNullOrEmpty(this.txt_codice_pin.Text))
            {
                // The PIN is trimmed, encoded, and stripped of trailing '\0' characters before
                // being stored.
                myCmd.Parameters.AddWithValue("@par_codice_pin", clsEncodeDecode.Encode_String(this.txt_codice_pin.Text.Trim()).TrimEnd(new char[1]));
            }
            // The folder is bound with an explicit text type and a length of 255 rather than
            // through AddWithValue.
            myCmd.Parameters.Add("@par_folder_backup", OleDbType.VarWChar, 255).Value = this.txt_folder_backup.Text.Trim();
            myCmd.ExecuteNonQuery();

            myCon.Close();

            Salva_Parametri_Dinamici();
        }

        /// <summary>
        /// Builds the three checked lists from the parametri schema: it groups columns by prefix,
        /// reads their stored values, computes fill rates, then sorts and loads each list.
        /// </summary>
        private void Carica_Parametri_Dinamici()
        {
            clbGrd.Items.Clear();
            clbInf.Items.Clear();
            clbPrt.Items.Clear();

            OleDbConnection myCon = new OleDbConnection(Globals.strCON);
            myCon.Open();
            // The schema query restricts to the table name "parametri" (the fourth restriction is
            // left null), so every column of that table is listed.
            DataTable myColumns = myCon.GetSchema("Columns", new string[] { null, null, "parametri", null });

            OleDbCommand myCmd = new OleDbCommand("SELECT * FROM parametri WHERE par_id = 1", myCon);
            OleDbDataReader myReader = myCmd.ExecuteReader();
            // Without a settings row the lists stay empty, and saving later skips the list update.
            if (!myReader.Read())
            {
                myReader.Close();
                myCon.Close();
                return;
            }

            var parametriGRD = new List<ParametroDinamico>();
            var parametriINF = new List<ParametroDinamico>();
            var parametriPRT = new List<ParametroDinamico>();

            foreach (DataRow curRow in myColumns.Rows)
            {
                string nomeCampo = curRow["COLUMN_NAME"].ToString();
                if (nomeCampo.StartsWith("par_grd_", StringComparison.OrdinalIgnoreCase))
                {
                    // The prefixes are compared case-insensitively, and each column goes into at
                    // most one group.
                    Aggiungi_Parametro_Dinamico(myReader, parametriGRD, nomeCampo, "par_grd_");
                }
                else if (nomeCampo.StartsWith("par_inf_", StringComparison.OrdinalIgnoreCase))
                {
                    Aggiungi_Parametro_Dinamico(myReader, parametriINF, nomeCampo, "par_inf_");
                }
                else if (nomeCampo.StartsWith("par_prt_", StringComparison.OrdinalIgnoreCase))
                {
                    Aggiungi_Parametro_Dinamico(myReader, parametriPRT, nomeCampo, "par_prt_");
                }
            }

            // The reader is closed before the adapters in Calcola_Percentuali_Parametri run their
            // queries on the same connection.
            myReader.Close();
            Calcola_Percentuali_Parametri(myCon, parametriGRD, "archivio", "arc_");
            Calcola_Percentuali_Parametri(myCon, parametriINF, "testate", "tes_");
            Calcola_Percentuali_Parametri(myCon, parametriPRT, "parti", "par_");
            myCon.Close();

            Carica_CheckedListBox(clbGrd, parametriGRD);
            Carica_CheckedListBox(clbInf, parametriINF);
            Carica_CheckedListBox(clbPrt, parametriPRT);
        }

        /// <summary>
        /// Adds one entry for column nomeCampo. Its label is built from the part after the prefix,
        /// and its percentage starts as "N/D" until computed.
        /// </summary>
        private void Aggiungi_Parametro_Dinamico(OleDbDataReader myReader, List<ParametroDinamico> elenco,
            string nomeCampo, string prefisso)
        {
            string valoreParametro = "";
            try
            {
                // A NULL value leaves the stored string empty, so the entry loads unchecked and
                // sorts with position 999.
                if (myReader[nomeCampo] != DBNull.Value)
                {
                    valoreParametro = myReader[nomeCampo].ToString();
                }
            }
            catch
            {
                // Se la colonna non e' presente saltiamo il parametro.
                return;
            }

            ParametroDinamico parametro = new ParametroDinamico();
            parametro.NomeCampo = nomeCampo;
            parametro.Descrizione = Crea_Descrizione_Parametro(nomeCampo.Substring(prefisso.Length));
            parametro.Valore = valoreParametro;
            parametro.Percentuale = "N/D";
            elenco.Add(parametro);
        }

        /// <summary>
        /// Computes, for each entry, the percentage of rows in tabella whose matching column holds
        /// non-blank text. The whole table is loaded once per group.
        /// </summary>
        private void Calcola_Percentuali_Parametri(OleDbConnection connessione,
            List<ParametroDinamico> parametri, string tabella, string prefisso)
        {
            // An empty group skips the table query entirely.
            if (parametri.Count == 0)
            {
                return;
            }

            DataTable dtDati = new DataTable();
            using (OleDbDataAdapter myCmd = new OleDbDataAdapter("SELECT * FROM [" + tabella + "]", connessione))
            {
                myCmd.Fill(dtDati);
            }

            int totaleRighe = dtDati.Rows.Count;
            for (int n = 0; n < parametri.Count; n++)
            {
                ParametroDinamico parametro = parametri[n];
                // Maps the table name back to the parametri prefix. Any table other than testate
                // or parti is treated as par_grd_.
                string prefissoParametro = "par_grd_";
                if (tabella == "testate")
                {
                    prefissoParametro = "par_inf_";
                }
                if (tabella == "parti")
                {
                    prefissoParametro = "par_prt_";
                }
                // The parametri column suffix is reattached to the data table's prefix. For
                // example, par_grd_numero with prefisso "arc_" looks up arc_numero.
                string nomeColonna = prefisso + parametro.NomeCampo.Substring(prefissoParametro.Length);
                if (!dtDati.Columns.Contains(nomeColonna))
                {
                    parametro.Percentuale = "N/D";
                    continue;
                }
                if (totaleRighe == 0)
                {
                    parametro.Percentuale = "N/D";
                    continue;
                }

                int quantitaValorizzate = 0;
                for (int indiceRiga = 0; indiceRiga < totaleRighe; indiceRiga++)
                {
                    object valoreCelle = dtDati.Rows[indiceRiga][nomeColonna];
                    // NULL and whitespace-only values both count as empty.
                    if (valoreCelle != DBNull.Value && !string.IsNullOrWhiteSpace(Convert.ToString(valoreCelle)))
                    {
                        quantitaValorizzate++;
                    }
                }

                // The result is rounded to a whole number. For example, 2 filled rows out of 3
                // give 66.67, shown as "67%".
                double percentuale = quantitaValorizzate * 100d / totaleRighe;
                parametro.Percentuale = percentuale.ToString("0") + "%";
            }
        }

        /// <summary>
        /// Turns a column suffix into a label: underscores and hyphens become spaces, the text is
        /// lowercased, and the first letter is capitalised. For example, "DATA_deposito" becomes
        /// "Data deposito". An empty input returns "".
        /// </summary>
        private string Crea_Descrizione_Parametro(string nome)
        {
            string descrizione = nome.Replace("_", " ").Replace("-", " ").Trim().ToLower();
            if (descrizione.Length > 0)
            {
                descrizione = descrizione.Substring(0, 1).ToUpper() + descrizione.Substring(1);
            }
            return descrizione;
        }

        /// <summary>
        /// Sorts the entries by stored position, then adds them with their checked state. The
        /// list's visual order becomes the order the next save writes back.
        /// </summary>
        private void Carica_CheckedListBox(CheckedListBox lista, List<ParametroDinamico> parametri)
        {
            // Ordiniamo i campi in base al valore del parametro skip/posizione.
            parametri.Sort(Confronta_Parametri_Dinamici);

            for (int n = 0; n < parametri.Count; n++)
            {
                ParametroDinamico parametro = parametri[n];
                bool skip = false;
                if (!string.IsNullOrEmpty(parametro.Valore))
                {
                    // Only the first character of the stored value sets the check box, so "103"
                    // loads checked and "003" unchecked.
                    skip = parametro.Valore.Substring(0, 1).Equals("1");
                }
                lista.Items.Add(parametro, skip);
            }
        }

        /// <summary>
        /// Comparison for List.Sort: ascending stored position, with ties broken by column name
        /// ignoring case, so entries without a position end up last in name order.
        /// </summary>
        private int Confronta_Parametri_Dinamici(ParametroDinamico parametro1, ParametroDinamico parametro2)
        {
            int posizione1 = Leggi_Ordine_Parametro(parametro1.Valore);
            int posizione2 = Leggi_Ordine_Parametro(parametro2.Valore);
            if (posizione1 == posizione2)
            {
                return string.Compare(parametro1.NomeCampo, parametro2.NomeCampo, StringComparison.OrdinalIgnoreCase);
            }

            return posizione1.CompareTo(posizione2);
        }

        /// <summary>
        /// Reads the two digits after the flag character as the position. Values shorter than 3
        /// characters give 999. A failed parse leaves 0, which is also turned into 999, so "1ab"
        /// and "100" both sort last.
        /// </summary>
        private int Leggi_Ordine_Parametro(string valore)
        {
            int posizione = 999;
            if (!string.IsNullOrEmpty(valore) && valore.Length >= 3)
            {
                int.TryParse(valore.Substring(1, 2), out posizione);
                if (posizione == 0)
                {
                    posizione = 999;
                }
            }
            return posizione;
        }

        /// <summary>
        /// Builds one UPDATE that sets every list column. The columns are listed grd, inf, prt in
        /// list-box order, and Aggiungi_Valori_Parametri walks the same lists in the same order, so
        /// each positional ? receives its own column's value.
        /// </summary>
        private void Salva_Parametri_Dinamici()
        {
            var listaParametri = new List<ParametroDinamico>();
            Aggiungi_Parametri_Da_Lista(clbGrd, listaParametri);
            Aggiungi_Parametri_Da_Lista(clbInf, listaParametri);
            Aggiungi_Parametri_Da_Lista(clbPrt, listaParametri);

            // With no entries the SET clause would be empty, so no statement is run.
            if (listaParametri.Count == 0)
            {
                return;
            }

            string strSQL = "UPDATE parametri SET ";
            for (int n = 0; n < listaParametri.Count; n++)
            {
                if (n > 0)
                {
                    strSQL += ", ";
                }
                // Column names come from the schema and are bracketed. The values are bound as
                // parameters.
                strSQL += "[" + listaParametri[n].NomeCampo + "] = ?";
            }
            strSQL += " WHERE par_id = 1";

            OleDbConnection myCon = new OleDbConnection(Globals.strCON);
            OleDbCommand myCmd = new OleDbCommand(strSQL, myCon);
            // A single counter is shared across the three lists, so the parameter names run @p1,
            // @p2, … continuously. OleDb still binds them by position.
            int numeroParametroSQL = 0;
            Aggiungi_Valori_Parametri(myCmd, clbGrd, ref numeroParametroSQL);
            Aggiungi_Valori_Parametri(myCmd, clbInf, ref numeroParametroSQL);
            Aggiungi_Valori_Parametri(myCmd, clbPrt, ref numeroParametroSQL);

            myCon.Open();
            myCmd.ExecuteNonQuery();
            myCon.Close();
        }

        private void Aggiungi_Parametri_Da_Lista(CheckedListBox lista, List<ParametroDinamico> parametri)
        {
            for (int n = 0; n < lista.Items.Count; n++)
            {
                parametri.Add((ParametroDinamico)lista.Items[n]);
            }
        }

        private void Aggiungi_Valori_Parametri(OleDbCommand myCmd, CheckedListBox lista, ref int numeroParametroSQL)
        {
            for (int n = 0; n < lista.Items.Count; n++)
            {
                numeroParametroSQL++;
                string stato = "0";
                if (lista.GetItemChecked(n))
                {
                    stato = "1";
                }
                // The value is the check flag followed by the 1-based position as two digits. For
                // example, a checked third item gives "103". This is the format
                // Leggi_Ordine_Parametro and Carica_CheckedListBox read back.
                string valoreParametro = stato + (n + 1).ToString("00");
                myCmd.Parameters.AddWithValue("@p" + numeroParametroSQL.ToString(), valoreParametro);
            }
        }

        private void Seleziona_Tutti(CheckedListBox lista, bool selezionato)
        {
            for (int n = 0; n < lista.Items.Count; n++)
            {
                lista.SetItemChecked(n, selezionato);
            }
        }

        /// <summary>
        /// Moves the selected item one place up (-1) or down (+1). Nothing happens with no
        /// selection or when the move would leave the list, e.g. Up on the first item.
        /// </summary>
        private void Sposta_Elemento(CheckedListBox lista, int direzione)
        {
            int indiceSelezionato = lista.SelectedIndex;
            if (indiceSelezionato < 0)
            {
                return;
            }
            int nuovoIndice = indiceSelezionato + direzione;
            if (nuovoIndice < 0 || nuovoIndice >= lista.Items.Count)
            {
                return;
            }

            object valoreSpostato = lista.Items[indiceSelezionato];
            // Removing and reinserting an item loses its check state, so the state is saved here
            // and restored after the insert.
            bool statoSelezionato = lista.GetItemChecked(indiceSelezionato);
            lista.Items.RemoveAt(indiceSelezionato);
            lista.Items.Insert(nuovoIndice, valoreSpostato);
            lista.SetItemChecked(nuovoIndice, statoSelezionato);
            // Keeping the moved item selected lets repeated clicks keep moving it.
            lista.SelectedIndex = nuovoIndice;
        }

        private void btpParGrdUp_Click(object sender, EventArgs e)
        {
            Sposta_Elemento(clbGrd, -1);
        }

        private void btpParGrdDn_Click(object sender, EventArgs e)
        {
            Sposta_Elemento(clbGrd, 1);
        }

        private void btpParGrdTt_Click(object sender, EventArgs e)
        {
            Seleziona_Tutti(clbGrd, true);
        }

        private void btpParGrdNn_Click(object sender, EventArgs e)
        {
            Seleziona_Tutti(clbGrd, false);
        }

        private void btpParInfUp_Click(object sender, EventArgs e)
        {
            Sposta_Elemento(clbInf, -1);
        }

        private void btpParInfDn_Click(object sender, EventArgs e)
        {
            Sposta_Elemento(clbInf, 1);
        }

        private void btpParInfTt_Click(object sender, EventArgs e)
        {
            Seleziona_Tutti(clbInf, true);
        }

        private void btpParInfNn_Click(object sender, EventArgs e)
        {
            Seleziona_Tutti(clbInf, false);
        }

        private void btpParPrtUp_Click(object sender, EventArgs e)
        {
            Sposta_Elemento(clbPrt, -1);
        }

        private void btpParPrtDn_Click(object sender, EventArgs e)
        {
            Sposta_Elemento(clbPrt, 1);
        }

        private void btpParPrtTt_Click(object sender, EventArgs e)
        {
            Seleziona_Tutti(clbPrt, true);
        }

        private void btpParPrtNn_Click(object sender, EventArgs e)
        {
            Seleziona_Tutti(clbPrt, false);
        }

        private void btn_folder_backup_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.Description = "Seleziona la cartella per il backup di CTUtility";
            // The current text is preset as the starting folder only if that folder exists.
            // Cancelling the dialog leaves the text unchanged.
            if (Directory.Exists(txt_folder_backup.Text))
            {
                folderBrowserDialog1.SelectedPath = txt_folder_backup.Text;
            }
            if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
            {
                txt_folder_backup.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void btn_uscita_Click(object sender, EventArgs e)
        {
            // Settings are saved before closing.
            Salva_Parametri();
            UserClosing = true;
            this.Close();
        }

        private void frmParametri_FormClosing(object sender, FormClosingEventArgs e)
        {
            switch (e.CloseReason)
            {
                case CloseReason.UserClosing:
                    // Title-bar or Alt+F4 closes are refused with a message unless the exit button
                    // set UserClosing. Closes for any other reason proceed.
                    if (!UserClosing)
                    {
                        MessageBox.Show("Uscire dal programma utilizzando l'opzione del menù o il pulsante Uscita.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        e.Cancel = true;
                    }
                    break;
                case CloseReason.None:
                    break;
                case CloseReason.WindowsShutDown:
                    break;
                case CloseReason.MdiFormClosing:
                    break;
                case CloseReason.TaskManagerClosing:
                    break;
                case CloseReason.FormOwnerClosing:
                    break;
                case CloseReason.ApplicationExitCall:
                    break;
                default:
                    break;
            }
            // The flag is cleared after every attempt, so a later close that does not go through
            // the exit button is refused again.
            UserClosing = false;
        }

        /// <summary>
        /// Combo box item: testo is shown, valore is the stored code, and sigla is filled only for
        /// offices. Being a struct, it is unboxed when cast from SelectedItem.
        /// </summary>
        public struct ItemData
        {
            public string testo;
            public string valore;
            public string sigla;

            public ItemData(string _testo, string _valore, string _sigla)
            {
                this.testo = _testo;
                this.valore = _valore;
                this.sigla = _sigla;
            }

            public override string ToString()
            {
                return this.testo;
            }
        }
    }
}
