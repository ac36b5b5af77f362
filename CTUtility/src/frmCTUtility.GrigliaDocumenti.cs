/*
 * Loads the current case's data from the OleDb database into the form's grids. The six key values
 * in Globals select one header record from testate, whose configured fields fill dvgTestata, and
 * the level 1 and 2 rows of archivio, which are counted, checked against files on disk and shown
 * in dgvDocumenti as a two-level tree under a top case row. ConfiguraColonneDocumenti (through
 * InizializzaGrigliaDocumenti) must run before the grid is filled: rows are added as positional
 * value arrays that match the column order, and extra cells are set by the field names it stores
 * in campiGrigliaDocumenti. opt_albero sets how much of the tree starts open, the hidden Gruppo,
 * Livello and HaFigli cells drive expand and collapse on click, and a right click stores the
 * clicked document's path and key in form fields before opening a context menu.
 * Database_Aggiorna_ListaCompletaFascicoli separately makes sure that a level 0 row exists in
 * archivio for each entry of TabRuoli.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CTUtility {
    public partial class frmCTUtility : Form {

        /// <summary>
        /// Adds one label and value row to dvgTestata for each field name in
        /// campiInformazioniTestata, in list order, taken from the first testate record that
        /// matches the current key. Fields missing from the table are skipped. The grid is not
        /// cleared here, so the caller decides whether rows accumulate.
        /// </summary>
        private void CaricaCampiInformazioniTestata() {
            // Se non ci sono campi da mostrare non interroga nemmeno il database archivio.
            if (campiInformazioniTestata.Count == 0) {
                return;
            }

            // OleDb binds "?" placeholders by position, not by name, so the six parameters below
            // must be added in the same order as the conditions in this WHERE clause.
            string query = "SELECT * FROM testate " +
                           "WHERE tes_codice_fiscale = ? " +
                           "AND tes_ufficio = ? " +
                           "AND tes_registro = ? " +
                           "AND tes_ruolo = ? " +
                           "AND tes_rg_anno = ? " +
                           "AND tes_rg_numero = ?";

            using (OleDbConnection dataConn = new OleDbConnection(Globals.strCON))
            using (OleDbCommand dataCmd = new OleDbCommand(query, dataConn)) {
                dataCmd.Parameters.AddWithValue("?", Globals.CodiceFiscale);
                dataCmd.Parameters.AddWithValue("?", Globals.Ufficio);
                dataCmd.Parameters.AddWithValue("?", Globals.Registro);
                dataCmd.Parameters.AddWithValue("?", Globals.Ruolo);
                dataCmd.Parameters.AddWithValue("?", Globals.Anno);
                dataCmd.Parameters.AddWithValue("?", Globals.Numero);

                // The connection opens only after all parameters are attached; the using blocks
                // close it on every return path, including the early returns below.
                dataConn.Open();

                using (OleDbDataReader dataReader = dataCmd.ExecuteReader()) {
                    // If no record matches, nothing is added and the grid keeps whatever it
                    // already held.
                    if (dataReader == null || !dataReader.Read()) {
                        return;
                    }

                    // Usa l'Indice della tabella parametri come ordine delle informazioni.
                    for (int i = 0; i < campiInformazioniTestata.Count; i++) {
                        string nomeCampo = campiInformazioniTestata[i];
                        bool campoEsiste = false;

                        // Su database vecchi un campo indicato può non esistere ancora nella tabella testate.
                        for (int indiceCampo = 0; indiceCampo < dataReader.FieldCount; indiceCampo++) {
                            if (string.Equals(dataReader.GetName(indiceCampo), nomeCampo, StringComparison.OrdinalIgnoreCase)) {
                                campoEsiste = true;
                                break;
                            }
                        }

                        if (!campoEsiste) {
                            continue;
                        }

                        // The first four characters are always dropped, so every configured name
                        // must be at least four characters long or Substring throws. Example:
                        // "tes_rg_anno" becomes "rg anno", then "Rg anno" after the first letter
                        // is capitalized.
                        string etichetta = nomeCampo.Substring("tes_".Length).Replace("_", " ").ToLower();
                        if (etichetta.Length > 0) {
                            etichetta = etichetta.Substring(0, 1).ToUpper() + etichetta.Substring(1);
                        }

                        // The row is passed as a two-value array, so dvgTestata must have exactly
                        // a label column followed by a value column.
                        dvgTestata.Rows.Add(new object[] {
                            etichetta,
                            FormattaValoreArchivio(nomeCampo, dataReader[nomeCampo])
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns a two-element array: the number of level 1 and 2 archive rows for the current
        /// case, then how many of them have their file on disk. With SoloConteggio true the grid is
        /// left untouched and only the counts are computed. Example: 3 root rows with 2 files
        /// present and 4 attachments with 1 file present return {7, 3}, and the header grid
        /// receives (3, 4, 2, 1).
        /// </summary>
        public int[] Database_Carica_ElencoDocumentiFascicolo(bool SoloConteggio) {
            int Conteggio = 0, Riconosciuti = 0, QtaRadice = 0, QtaAllegati = 0, FileRadice = 0, FileAllegati = 0;

            if (!SoloConteggio) {
                // Layout stays suspended while rows are rebuilt and is resumed only on the same
                // non-counting path further down.
                dgvDocumenti.SuspendLayout();
                dgvDocumenti.Rows.Clear();
            }

            // arc_nodo_livello is compared as text. ORDER BY arc_id fixes the order in which roots
            // and attachments later appear in the grid.
            string mySelectQuery = "SELECT * FROM archivio " +
                                    "WHERE arc_codice_fiscale = ? " +
                                    "AND arc_ufficio = ? " +
                                    "AND arc_registro = ? " +
                                    "AND arc_ruolo = ? " +
                                    "AND arc_rg_anno = ? " +
                                    "AND arc_rg_numero = ? " +
                                    "AND arc_nodo_livello BETWEEN '1' AND '2' " +
                                    "ORDER BY arc_id";

            using OleDbConnection myCon = new OleDbConnection(Globals.strCON);
            using OleDbDataAdapter adapter = new OleDbDataAdapter(mySelectQuery, myCon);
            adapter.SelectCommand.Parameters.AddWithValue("?", Globals.CodiceFiscale);
            adapter.SelectCommand.Parameters.AddWithValue("?", Globals.Ufficio);
            adapter.SelectCommand.Parameters.AddWithValue("?", Globals.Registro);
            adapter.SelectCommand.Parameters.AddWithValue("?", Globals.Ruolo);
            adapter.SelectCommand.Parameters.AddWithValue("?", Globals.Anno);
            adapter.SelectCommand.Parameters.AddWithValue("?", Globals.Numero);

            myCon.Open();

            DataSet ds = new DataSet();
            // The table is read into memory in full, so the counting loop and the grid building
            // both work on the same snapshot.
            adapter.Fill(ds, "archivio");

            DataTable dt = ds.Tables[0];

            foreach (DataRow myRow in dt.Rows) {
                Conteggio++;

                // Controllo sui documenti radice
                if (myRow["arc_nodo_livello"].Equals("1")) {
                    QtaRadice++;

                    // A root document's file is expected directly in the case folder, named by its
                    // arc_nodo_chiave.
                    if (File.Exists(Path_Fascicolo(myRow["arc_rg_anno"].ToString(), myRow["arc_rg_numero"].ToString()) + "\\" + myRow["arc_nodo_chiave"].ToString())) {
                        Riconosciuti++;
                        FileRadice++;
                    }
                }

                // Controllo sugli allegati
                if (myRow["arc_nodo_livello"].Equals("2")) {
                    QtaAllegati++;
                    // An attachment's file is expected in a subfolder named after the parent key
                    // plus ".Allegati", for example folder\K1.Allegati\K2 for key K2 under parent
                    // K1.
                    if (File.Exists(Path_Fascicolo(myRow["arc_rg_anno"].ToString(), myRow["arc_rg_numero"].ToString()) + "\\" + myRow["arc_nodo_padre"].ToString() + ".Allegati\\" + myRow["arc_nodo_chiave"].ToString())) {
                        Riconosciuti++;
                        FileAllegati++;
                    }
                }
            }

            if (!SoloConteggio) {
                // The header totals are passed before the document rows are built, so they reflect
                // the same snapshot as the returned counts.
                AggiornaGrigliaTestata(QtaRadice, QtaAllegati, FileRadice, FileAllegati);
                AggiornaGrigliaParti();
                PopolaGrigliaDocumenti(dt);
                dgvDocumenti.ResumeLayout();
            }

            // Closing here is explicit; the using declaration still disposes the connection if
            // anything above throws.
            myCon.Close();

            return new int[] { Conteggio, Riconosciuti };
        }

        /// <summary>
        /// Clears all columns and rebuilds the fixed layout: four 24-pixel image columns, the Nome
        /// text column, then eight hidden state columns, 13 in all. Every Rows.Add array in
        /// PopolaGrigliaDocumenti and AggiungiRigaDocumento lists 13 values in exactly this order,
        /// so reordering or adding a fixed column means changing those arrays too.
        /// </summary>
        private void InizializzaGrigliaDocumenti() {
            dgvDocumenti.Columns.Clear();
            dgvDocumenti.RowTemplate.Height = 22;
            dgvDocumenti.ColumnHeadersHeight = 24;

            DataGridViewImageColumn albero = new DataGridViewImageColumn();
            albero.Name = "Albero";
            albero.HeaderText = "";
            albero.Width = 24;
            albero.MinimumWidth = 24;
            albero.ImageLayout = DataGridViewImageCellLayout.Normal;
            albero.SortMode = DataGridViewColumnSortMode.NotSortable;
            albero.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // A null NullValue makes empty image cells draw nothing instead of the grid's default
            // placeholder image.
            albero.DefaultCellStyle.NullValue = null;
            dgvDocumenti.Columns.Add(albero);

            DataGridViewImageColumn fascicolo = new DataGridViewImageColumn();
            fascicolo.Name = "Fascicolo";
            fascicolo.HeaderText = "";
            fascicolo.Width = 24;
            fascicolo.MinimumWidth = 24;
            fascicolo.ImageLayout = DataGridViewImageCellLayout.Normal;
            fascicolo.SortMode = DataGridViewColumnSortMode.NotSortable;
            fascicolo.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            fascicolo.DefaultCellStyle.NullValue = null;
            dgvDocumenti.Columns.Add(fascicolo);

            DataGridViewImageColumn iconaPadre = new DataGridViewImageColumn();
            iconaPadre.Name = "IconaPadre";
            iconaPadre.HeaderText = "";
            iconaPadre.Width = 24;
            iconaPadre.MinimumWidth = 24;
            iconaPadre.ImageLayout = DataGridViewImageCellLayout.Normal;
            iconaPadre.SortMode = DataGridViewColumnSortMode.NotSortable;
            iconaPadre.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            iconaPadre.DefaultCellStyle.NullValue = null;
            dgvDocumenti.Columns.Add(iconaPadre);

            DataGridViewImageColumn iconaFiglio = new DataGridViewImageColumn();
            iconaFiglio.Name = "IconaFiglio";
            iconaFiglio.HeaderText = "";
            iconaFiglio.Width = 24;
            iconaFiglio.MinimumWidth = 24;
            iconaFiglio.ImageLayout = DataGridViewImageCellLayout.Normal;
            iconaFiglio.SortMode = DataGridViewColumnSortMode.NotSortable;
            iconaFiglio.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            iconaFiglio.DefaultCellStyle.NullValue = null;
            dgvDocumenti.Columns.Add(iconaFiglio);

            DataGridViewTextBoxColumn nome = new DataGridViewTextBoxColumn();
            nome.Name = "Nome";
            nome.HeaderText = "Nome documento";
            // Fill lets Nome take the remaining width; ConfiguraColonneDocumenti switches this off
            // when extra columns follow.
            nome.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            nome.SortMode = DataGridViewColumnSortMode.NotSortable;
            nome.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dgvDocumenti.Columns.Add(nome);

            // These hidden cells hold per-row state: the click handlers read Gruppo, Livello and
            // HaFigli, and the right-click handler reads Chiave and Percorso.
            AggiungiColonnaNascosta("Gruppo");
            AggiungiColonnaNascosta("Ordine");
            AggiungiColonnaNascosta("Livello");
            AggiungiColonnaNascosta("Chiave");
            AggiungiColonnaNascosta("Padre");
            AggiungiColonnaNascosta("Percorso");
            AggiungiColonnaNascosta("Esiste");
            AggiungiColonnaNascosta("HaFigli");
        }

        /// <summary>
        /// Builds the list of extra archive fields to show from the parameter row. Each column
        /// named par_grd_X holds a string whose first character must be "1" for the field to be
        /// shown and whose second and third characters give its position. Example:
        /// par_grd_data_acquisizione = "105" yields position 5 and field arc_data_acquisizione;
        /// "012" is skipped as hidden, "1x3" fails to parse and "15" is too short.
        /// </summary>
        private void ConfiguraColonneDocumenti(DataRow parametri) {
            // Cleared first so fields from an earlier configuration are not copied into rows by
            // AggiungiRigaDocumento.
            campiGrigliaDocumenti.Clear();

            List<KeyValuePair<int, string>> campiVisibili = new List<KeyValuePair<int, string>>();

            for (int i = 0; i < parametri.Table.Columns.Count; i++) {
                string nomeParametro = parametri.Table.Columns[i].ColumnName;

                if (!nomeParametro.StartsWith("par_grd_", StringComparison.OrdinalIgnoreCase)) {
                    continue;
                }

                string valoreIndice = Convert.ToString(parametri[nomeParametro]);

                if (string.IsNullOrEmpty(valoreIndice) || valoreIndice.Length < 3 || valoreIndice.Substring(0, 1) != "1") {
                    continue;
                }

                int posizione = 0;

                // Secondo e terzo carattere della stringa: Posizione.
                if (!int.TryParse(valoreIndice.Substring(1, 2), out posizione)) {
                    continue;
                }

                // Primo carattere della stringa: Visibile/Invisibile.
                // Il campo viene valutato solo se il primo carattere è 1.
                string nomeCampo = "arc_" + nomeParametro.Substring("par_grd_".Length);

                // La posizione gestisce l'ordine di visualizzazione nella griglia.
                campiVisibili.Add(new KeyValuePair<int, string>(posizione, nomeCampo));
            }

            // Sorts by position and breaks ties by field name, so two fields with the same
            // position always come out in the same order.
            campiVisibili.Sort(delegate (KeyValuePair<int, string> primo, KeyValuePair<int, string> secondo) {
                int ordine = primo.Key.CompareTo(secondo.Key);

                if (ordine != 0) {
                    return ordine;
                }

                return string.Compare(primo.Value, secondo.Value, StringComparison.OrdinalIgnoreCase);
            });

            // Le colonne tecniche restano sempre presenti.
            // Quelle configurabili vengono create partendo da zero.
            InizializzaGrigliaDocumenti();

            for (int i = 0; i < campiVisibili.Count; i++) {
                string nomeCampo = campiVisibili[i].Value;

                // Il nome file è gestito dalle regole tecniche della griglia e non deve essere duplicato.
                if (nomeCampo == "arc_nodo_nome_file" || campiGrigliaDocumenti.Contains(nomeCampo)) {
                    continue;
                }

                campiGrigliaDocumenti.Add(nomeCampo);

                DataGridViewTextBoxColumn colonna = new DataGridViewTextBoxColumn();
                colonna.Name = nomeCampo;

                // Esempio arc_nodo_id_doc diventa id doc.
                string etichetta = nomeCampo.Substring(4).Replace("_", " ").ToLower();

                if (etichetta.Length > 0) {
                    etichetta = etichetta.Substring(0, 1).ToUpper() + etichetta.Substring(1);
                }

                colonna.HeaderText = etichetta;
                colonna.Width = 140;
                colonna.SortMode = DataGridViewColumnSortMode.NotSortable;

                dgvDocumenti.Columns.Add(colonna);
            }

            // Con colonne aggiuntive visibili riduce dinamicamente la colonna Nome per
            // lasciare spazio concreto ai campi successivi.
            if (campiGrigliaDocumenti.Count > 0) {
                // With extra columns present, Nome no longer fills the width and gets a fixed 300
                // pixels, so the 140-pixel extra columns stay on screen.
                dgvDocumenti.Columns["Nome"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgvDocumenti.Columns["Nome"].Width = 300;
            }
        }

        private void AggiungiColonnaNascosta(string nome) {
            DataGridViewTextBoxColumn colonna = new DataGridViewTextBoxColumn();
            colonna.Name = nome;
            colonna.HeaderText = nome;
            colonna.Visible = false;
            colonna.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvDocumenti.Columns.Add(colonna);
        }

        /// <summary>
        /// Adds the case row at index 0 with level 0 and group 0, then each root document in table
        /// order, each followed directly by its attachments. Each root and its attachments share a
        /// group number counted from 1, and one group's rows are always contiguous, which the click
        /// handlers rely on. opt_albero decides what starts visible: at 0 only the case row, at 1
        /// also the roots, at 2 everything.
        /// </summary>
        private void PopolaGrigliaDocumenti(DataTable tabella) {
            int gruppo = 0;
            // The case row's name and key are the case number, a slash and the year, taken from
            // Globals.
            string idFascicolo = Globals.Numero + "/" + Globals.Anno;

            // La riga fascicolo rappresenta la cartella radice.
            // Se non esistono documenti radice non mostra il pulsante per espandere l'albero.
            bool haDocumentiRadice = tabella.Rows.Count > 0;

            // The case row's Esiste cell is always true, and its Chiave cell holds the same
            // number/year text as its name.
            int rowIdx = dgvDocumenti.Rows.Add(new object[] {
                haDocumentiRadice ? CreaIconaEspansione(opt_albero != 0) : null,
                RidimensionaImmagine16(Properties.Resources.DWN.ToBitmap()),
                null,
                null,
                idFascicolo,
                0,
                0,
                0,
                idFascicolo,
                "",
                "",
                true,
                haDocumentiRadice
            });

            dgvDocumenti.Rows[rowIdx].Height = 22;
            dgvDocumenti.Rows[rowIdx].DefaultCellStyle.Font = new Font(dgvDocumenti.Font, FontStyle.Bold);

            // Elabora i nodi radice e i relativi allegati.
            foreach (DataRow rowRadice in tabella.Rows) {
                if (!rowRadice["arc_nodo_livello"].ToString().Equals("1")) {
                    continue;
                }

                gruppo++;

                // The root gets order 1 and its attachments 2, 3 and so on within the same group.
                int ordinePadre = 1;
                string chiavePadre = rowRadice["arc_nodo_chiave"].ToString();
                string nomePadre = rowRadice["arc_nodo_nome_file"].ToString();

                bool haFigli = false;
                // A first scan only finds out whether any attachment points to this root, so that
                // the row can be given an expand icon before the attachments are added.
                foreach (DataRow rowFiglio in tabella.Rows) {
                    if (rowFiglio["arc_nodo_livello"].ToString().Equals("2") && rowFiglio["arc_nodo_padre"].ToString().Equals(chiavePadre)) {
                        haFigli = true;
                        break;
                    }
                }

                string percorsoPadre = Path_Fascicolo(rowRadice["arc_rg_anno"].ToString(), rowRadice["arc_rg_numero"].ToString()) + "\\" + chiavePadre;
                // The root's icon shows the open state only when it has attachments and the tree
                // starts fully open.
                bool padreEspanso = haFigli && opt_albero == 2;

                int idxPadre = AggiungiRigaDocumento(
                    nomePadre,
                    1, // livello radice
                    chiavePadre,
                    "", // padre vuoto perché è un nodo radice
                    percorsoPadre,
                    gruppo,
                    ordinePadre,
                    true,
                    haFigli,
                    padreEspanso,
                    rowRadice["arc_data_acquisizione"].ToString(),
                    rowRadice
                );

                // I nodi radice sono visibili solo quando l'albero non è completamente chiuso.
                dgvDocumenti.Rows[idxPadre].Visible = opt_albero != 0;
                // A second scan adds the matching attachments right after their root. An
                // attachment whose arc_nodo_padre matches no root never gets a row, though
                // Database_Carica_ElencoDocumentiFascicolo still counts it.
                foreach (DataRow rowFiglio in tabella.Rows) {
                    if (!rowFiglio["arc_nodo_livello"].ToString().Equals("2") || !rowFiglio["arc_nodo_padre"].ToString().Equals(chiavePadre)) {
                        continue;
                    }

                    ordinePadre++;

                    string nomeFiglio = rowFiglio["arc_nodo_nome_file"].ToString();
                    // Built with the same folder layout used when counting, so the Esiste flag and
                    // the counts agree.
                    string percorsoFiglio = Path_Fascicolo(rowFiglio["arc_rg_anno"].ToString(), rowFiglio["arc_rg_numero"].ToString()) + "\\" + chiavePadre + ".Allegati\\" + rowFiglio["arc_nodo_chiave"].ToString();

                    int idxFiglio = AggiungiRigaDocumento(
                        nomeFiglio,
                        2, // livello allegato
                        rowFiglio["arc_nodo_chiave"].ToString(),
                        chiavePadre,
                        percorsoFiglio,
                        gruppo,
                        ordinePadre,
                        false,
                        false,
                        false,
                        rowFiglio["arc_data_acquisizione"].ToString(),
                        rowFiglio
                    );

                    // Gli allegati partono nascosti e vengono visualizzati solo con l'albero completamente aperto.
                    dgvDocumenti.Rows[idxFiglio].Visible = opt_albero == 2;
                }
            }
        }

        /// <summary>
        /// Adds one document row and returns its index. A level 1 document's file icon goes in the
        /// third column and a level 2 document's in the fourth, so attachments appear one column
        /// further right; the second column stays empty for documents. Extra configured fields are
        /// filled by name after the row exists.
        /// </summary>
        private int AggiungiRigaDocumento(string nome, int livello, string chiave, string padre, string percorso, int gruppo, int ordine, bool rigaPadre, bool haFigli, bool espanso, string dataAcquisizione = "", DataRow datiDocumento = null) {
            // Checked once at creation; the grey text and the Esiste cell do not update if the
            // file appears or disappears later.
            bool esiste = File.Exists(percorso);

            Image iconaEspansione = haFigli ? CreaIconaEspansione(espanso) : null;
            Image iconaPadre = null;
            Image iconaFascicolo = null;
            Image iconaFiglio = null;

            // Documenti radice e allegati mostrano l'icona del proprio tipo di file.
            if (livello == 1) {
                iconaFascicolo = OttieniIconaFile(percorso, nome);
            }

            if (livello == 2) {
                iconaFiglio = OttieniIconaFile(percorso, nome);
            }

            int riga = dgvDocumenti.Rows.Add(new object[] {
                iconaEspansione,
                iconaPadre,
                iconaFascicolo,
                iconaFiglio,
                nome,
                gruppo,
                ordine,
                livello,
                chiave,
                padre,
                percorso,
                esiste,
                haFigli
            });

            // Copia nella griglia tutti i campi extra richiesti da Parametri.
            if (datiDocumento != null) {
                // Only fields present in the source row are copied; the others stay empty in this
                // row.
                for (int i = 0; i < campiGrigliaDocumenti.Count; i++) {
                    string nomeCampo = campiGrigliaDocumenti[i];

                    if (datiDocumento.Table.Columns.Contains(nomeCampo)) {
                        dgvDocumenti.Rows[riga].Cells[nomeCampo].Value = FormattaValoreArchivio(nomeCampo, datiDocumento[nomeCampo]);
                    }
                }
            }

            dgvDocumenti.Rows[riga].Height = 22;

            // Highlights documents whose acquisition value is exactly today's date written as
            // yyyyMMdd; any other stored format never matches.
            if (dataAcquisizione == DateTime.Now.ToString("yyyyMMdd")) {
                dgvDocumenti.Rows[riga].DefaultCellStyle.BackColor = Color.FromArgb(165, 214, 167);
            }

            if (rigaPadre) {
                // A new Font is created for each bold row from the grid's current font.
                dgvDocumenti.Rows[riga].DefaultCellStyle.Font = new Font(dgvDocumenti.Font, FontStyle.Bold);
            }

            // Rows whose file is missing are greyed out, and right-clicking them opens a different
            // menu.
            if (!esiste) {
                dgvDocumenti.Rows[riga].DefaultCellStyle.ForeColor = Color.Gray;
            }

            return riga;
        }

        /// <summary>
        /// Returns an 18x18 thumbnail for existing files with a common raster image extension,
        /// otherwise the shell's icon for the extension, otherwise a 16x16 generic application
        /// icon. The extension comes from nomeOriginale, not from percorso, whose file name is the
        /// stored key. Any exception along the way ends in the generic icon.
        /// </summary>
        private Image OttieniIconaFile(string percorso, string nomeOriginale) {
            Image icona = null;
            Image esito = null;

            try {
                string estensione = Path.GetExtension(nomeOriginale).ToLowerInvariant();

                // Anteprima reale per le immagini gestibili da .NET.
                if (File.Exists(percorso) && (estensione.Equals(".jpg") || estensione.Equals(".jpeg") || estensione.Equals(".png") || estensione.Equals(".bmp") || estensione.Equals(".gif"))) {
                    // The source image is disposed as soon as the thumbnail is drawn, releasing
                    // its hold on the file.
                    using (Image originale = Image.FromFile(percorso)) {
                        Bitmap anteprima = new Bitmap(18, 18);
                        icona = anteprima;
                        using (Graphics grafica = Graphics.FromImage(anteprima)) {
                            grafica.Clear(Color.Transparent);
                            grafica.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            grafica.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                            grafica.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                            // Mantiene le proporzioni nel riquadro 18x18.
                            float rapporto = Math.Min((float)18 / originale.Width, (float)18 / originale.Height);
                            // The minimum of 1 keeps very thin images drawable: a 1000x10 image
                            // scales to a height of 0.18, which truncates to 0 and is raised to 1.
                            int larghezza = Math.Max(1, (int)(originale.Width * rapporto));
                            int altezza = Math.Max(1, (int)(originale.Height * rapporto));
                            int xCentrata = (18 - larghezza) / 2;
                            int yCentrata = (18 - altezza) / 2;

                            grafica.DrawImage(originale, new Rectangle(xCentrata, yCentrata, larghezza, altezza));
                        }

                        // The finished bitmap is handed to esito and icona is cleared before
                        // returning.
                        esito = icona;
                        icona = null;
                        return esito;
                    }
                }

                // Per PDF, office, zip e altri formati usa l'icona associata dal sistema operativo.
                if (!string.IsNullOrEmpty(estensione)) {
                    SHFILEINFO info = new SHFILEINFO();
                    uint flags = 0x000000100 | 0x000000001 | 0x000000010;
                    // The name passed is "documento" plus the extension, not the real path, so the
                    // icon looked up depends only on the extension.
                    IntPtr ritorno = SHGetFileInfo("documento" + estensione, 0x00000080, ref info, (uint)Marshal.SizeOf(typeof(SHFILEINFO)), flags);

                    if (ritorno != IntPtr.Zero && info.hIcon != IntPtr.Zero) {
                        try {
                            // The icon is cloned and converted to a bitmap before the finally
                            // block destroys the handle returned by the shell.
                            using (Icon icone = (Icon)Icon.FromHandle(info.hIcon).Clone()) {
                                return icone.ToBitmap();
                            }
                        }
                        finally {
                            DestroyIcon(info.hIcon);
                        }
                    }
                }
            }
            catch {
            }

            // Scaled to 16x16 so the generic icon has the same size as the other small images.
            return RidimensionaImmagine16(SystemIcons.Application.ToBitmap());
        }

        /// <summary>
        /// Stretches any image into a new 16x16 bitmap without keeping its proportions; the source
        /// image is left to the caller.
        /// </summary>
        private Image RidimensionaImmagine16(Image originale) {
            Bitmap adattata = new Bitmap(16, 16);

            using (Graphics grafica = Graphics.FromImage(adattata)) {
                grafica.Clear(Color.Transparent);
                grafica.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                grafica.DrawImage(originale, new Rectangle(0, 0, 16, 16));
            }

            return adattata;
        }

        /// <summary>
        /// Draws the 16x16 expand button: a square with a horizontal bar, plus a vertical bar when
        /// collapsed, so it shows "-" when espanso is true and "+" when false.
        /// </summary>
        private Image CreaIconaEspansione(bool espanso) {
            Bitmap icona = new Bitmap(16, 16);

            using (Graphics grafica = Graphics.FromImage(icona)) {
                grafica.Clear(Color.Transparent);
                grafica.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                // An 11-pixel square inset by 2 pixels, spanning 2 to 13, leaves a margin within
                // the 16-pixel cell.
                Rectangle riquadro = new Rectangle(2, 2, 11, 11);

                using (Pen pennaRiquadro = new Pen(Color.FromArgb(105, 105, 105))) {
                    grafica.DrawRectangle(pennaRiquadro, riquadro);
                }

                using (Pen pennaSegni = new Pen(Color.FromArgb(55, 55, 55), 1.4f)) {
                    // Linea orizzontale: compare sia nello stato aperto che chiuso.
                    grafica.DrawLine(pennaSegni, 5, 7, 10, 7);

                    // Linea verticale: visibile solo quando il ramo è chiuso.
                    if (!espanso) {
                        grafica.DrawLine(pennaSegni, 7.5f, 4.5f, 7.5f, 9.5f);
                    }
                }
            }

            return icona;
        }

        /// <summary>
        /// Reacts only to clicks in the Albero column on rows whose HaFigli cell is true. The case
        /// row toggles the whole tree; a root row toggles only its own attachments.
        /// </summary>
        private void dgvDocumenti_CellClick(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0) {
                return;
            }

            // Apre o chiude solo cliccando direttamente il pulsante in prima colonna.
            if (e.ColumnIndex != dgvDocumenti.Columns["Albero"].Index) {
                return;
            }

            bool haFigli = Convert.ToBoolean(dgvDocumenti.Rows[e.RowIndex].Cells["HaFigli"].Value);
            if (!haFigli) {
                return;
            }

            int livello = Convert.ToInt32(dgvDocumenti.Rows[e.RowIndex].Cells["Livello"].Value);

            // Il fascicolo gestisce l'albero completo: chiuso, radici aperte o tutto aperto.
            if (livello == 0) {
                // Row 1 is the first root when any exist, and roots change visibility together
                // only through this branch, so its state stands for all of them.
                bool radiciVisibili = false;
                if (dgvDocumenti.Rows.Count > 1) {
                    radiciVisibili = dgvDocumenti.Rows[1].Visible;
                }

                // Se le radici sono visibili chiude tutto. Se sono nascoste le mostra tutte.
                // Gli allegati vengono resi visibili solo se l'opzione generale è completamente aperta.
                bool mostraAlbero = !radiciVisibili;
                // Starts at 1 so the case row itself always stays visible.
                for (int i = 1; i < dgvDocumenti.Rows.Count; i++) {
                    int livelloRiga = Convert.ToInt32(dgvDocumenti.Rows[i].Cells["Livello"].Value);

                    if (livelloRiga == 1) {
                        dgvDocumenti.Rows[i].Visible = mostraAlbero;
                    }
                    else if (livelloRiga == 2) {
                        // Opening from the case row shows attachments only when opt_albero is 2,
                        // so attachments opened one root at a time are hidden again after the tree
                        // is closed and reopened.
                        dgvDocumenti.Rows[i].Visible = mostraAlbero && opt_albero == 2;
                    }
                }

                dgvDocumenti.Rows[e.RowIndex].Cells["Albero"].Value = CreaIconaEspansione(mostraAlbero);
                return;
            }

            // Espansione del singolo documento radice.
            bool figliVisibili = false;
            // Whether the attachments are open is read from the row right after the clicked root:
            // if it is in the same group, it is the first attachment.
            int gruppo = Convert.ToInt32(dgvDocumenti.Rows[e.RowIndex].Cells["Gruppo"].Value);

            // Controlla se gli allegati di questo nodo sono già visibili.
            // Se almeno il primo allegato del gruppo è visibile, allora bisogna chiudere.
            if (e.RowIndex + 1 < dgvDocumenti.Rows.Count) {
                int gruppoSuccessivo = Convert.ToInt32(dgvDocumenti.Rows[e.RowIndex + 1].Cells["Gruppo"].Value);

                if (gruppoSuccessivo == gruppo) {
                    figliVisibili = dgvDocumenti.Rows[e.RowIndex + 1].Visible;
                }
            }

            bool mostraFigli = !figliVisibili;

            // The root's icon is replaced after the rows change so it matches their new state.
            MostraNascondiFigliGriglia(e.RowIndex, mostraFigli);
            dgvDocumenti.Rows[e.RowIndex].Cells["Albero"].Value = CreaIconaEspansione(mostraFigli);
        }

        /// <summary>
        /// Shows or hides every row after rigaPadre until the group number changes. It depends on
        /// PopolaGrigliaDocumenti keeping each group contiguous; the last group runs to the end of
        /// the grid.
        /// </summary>
        private void MostraNascondiFigliGriglia(int rigaPadre, bool mostra) {
            int gruppo = Convert.ToInt32(dgvDocumenti.Rows[rigaPadre].Cells["Gruppo"].Value);

            // Tutti gli allegati stanno dopo la riga padre e condividono stesso gruppo.
            for (int i = rigaPadre + 1; i < dgvDocumenti.Rows.Count; i++) {
                // Interrompe quando inizia il documento successivo o il fascicolo.
                if (Convert.ToInt32(dgvDocumenti.Rows[i].Cells["Gruppo"].Value) != gruppo) {
                    break;
                }

                dgvDocumenti.Rows[i].Visible = mostra;
            }
        }

        /// <summary>
        /// On a right click, makes the clicked row the only selection and prepares the form fields
        /// the menu actions use, then opens one of three menus: one for the case row, one for an
        /// existing file and one for a missing file.
        /// </summary>
        private void dgvDocumenti_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            if (e.RowIndex < 0 || e.Button != MouseButtons.Right) {
                return;
            }

            // Il menu contestuale opera sul documento/fascicolo cliccato, non solo sulla selezione precedente.
            dgvDocumenti.ClearSelection();
            // The current cell goes to the visible Nome column, since a hidden column's cell
            // cannot become the current cell.
            dgvDocumenti.CurrentCell = dgvDocumenti.Rows[e.RowIndex].Cells["Nome"];
            dgvDocumenti.Rows[e.RowIndex].Selected = true;

            int livello = Convert.ToInt32(dgvDocumenti.Rows[e.RowIndex].Cells["Livello"].Value);

            if (livello == 0) {
                // For the case row the Nome text, number and year, is what the case menu acts on.
                FascicoloDaTrattare = Convert.ToString(dgvDocumenti.Rows[e.RowIndex].Cells["Nome"].Value);
                Point puntoFascicolo = dgvDocumenti.PointToClient(Cursor.Position);
                contextMenuStrip3.Show(dgvDocumenti, puntoFascicolo);
                return;
            }

            string percorsoSessione = Convert.ToString(dgvDocumenti.Rows[e.RowIndex].Cells["Percorso"].Value);
            string chiaveDocumento = Convert.ToString(dgvDocumenti.Rows[e.RowIndex].Cells["Chiave"].Value);
            string nomeOriginaleDocumento = Convert.ToString(dgvDocumenti.Rows[e.RowIndex].Cells["Nome"].Value);

            // Example: for a level 2 row with Percorso folder\K1.Allegati\K2, Path2Open becomes
            // "folder\K1.Allegati\", File2Open "K2" and File2DownFth "K1.Allegati\"; for level 1
            // rows File2DownFth stays empty.
            Path2Open = Path.GetDirectoryName(percorsoSessione) + "\\";
            File2Open = Path.GetFileName(percorsoSessione);
            File2NomeOriginale = nomeOriginaleDocumento;
            File2DownKey = chiaveDocumento;
            File2DownLiv = livello.ToString();
            File2DownFth = (livello == 2) ? Path.GetFileName(Path.GetDirectoryName(percorsoSessione)) + "\\" : "";

            Point puntoDocumento = dgvDocumenti.PointToClient(Cursor.Position);

            if (File.Exists(percorsoSessione)) {
                // The choice follows the extension of the displayed name, not of the stored file;
                // items 1 and 2 appear only for .p7m documents and item 0 only for the others.
                if (Path.GetExtension(nomeOriginaleDocumento).ToLower().Equals(".p7m")) {
                    contextMenuStrip1.Items[0].Visible = false; // PdfA
                    contextMenuStrip1.Items[1].Visible = true;  // P7M
                    contextMenuStrip1.Items[2].Visible = true;  // P7M
                }
                else {
                    contextMenuStrip1.Items[0].Visible = true;  // PdfA
                    contextMenuStrip1.Items[1].Visible = false; // P7M
                    contextMenuStrip1.Items[2].Visible = false; // P7M
                }

                contextMenuStrip1.Show(dgvDocumenti, puntoDocumento);
            }
            else {
                contextMenuStrip2.Show(dgvDocumenti, puntoDocumento);
            }
        }

        /// <summary>
        /// For each "number/year" entry in TabRuoli, makes sure archivio holds a level 0 row for
        /// that case under the current fiscal code, office, register and role. It runs an UPDATE on
        /// that row and, if no row was affected, INSERTs one. One command object is reused and the
        /// connection is opened and closed once per entry.
        /// </summary>
        public void Database_Aggiorna_ListaCompletaFascicoli() {
            OleDbConnection myCon = new OleDbConnection(Globals.strCON);
            OleDbCommand myCmd = new OleDbCommand();
            string strSQL = "";

            for (int i = 0; i < TabRuoli.Count; i++) {
                string strNomeFasc = TabRuoli[i].ToString();
                // Every entry must contain "/": without it the year becomes the whole string and
                // the next line throws an ArgumentOutOfRangeException outside the try block,
                // ending the loop.
                string strAnnoFasc = strNomeFasc.Substring(strNomeFasc.IndexOf("/") + 1);
                // The number is left-padded to eight digits, so "123/45" gives number "00000123"
                // and year "45", which must match how arc_rg_numero is stored.
                string strNumeFasc = strNomeFasc.Substring(0, strNomeFasc.IndexOf("/")).PadLeft(8, '0');

                // The SET writes the same key values the WHERE matches and blanks the node fields,
                // so the affected-row count works as an existence check for the level 0 row.
                strSQL = "UPDATE archivio SET ";
                strSQL = strSQL + "arc_codice_fiscale = ?,";
                strSQL = strSQL + "arc_ufficio = ?,";
                strSQL = strSQL + "arc_registro = ?,";
                strSQL = strSQL + "arc_ruolo = ?,";
                strSQL = strSQL + "arc_rg_anno = ?,";
                strSQL = strSQL + "arc_rg_numero = ?,";
                strSQL = strSQL + "arc_nodo_livello = '0',";
                strSQL = strSQL + "arc_nodo_padre = '',";
                strSQL = strSQL + "arc_nodo_chiave = '',";
                strSQL = strSQL + "arc_nodo_nome_file = '' ";
                strSQL = strSQL + "WHERE arc_codice_fiscale = ? ";
                strSQL = strSQL + "AND arc_ufficio = ? ";
                strSQL = strSQL + "AND arc_registro = ? ";
                strSQL = strSQL + "AND arc_ruolo = ? ";
                strSQL = strSQL + "AND arc_rg_anno = ? ";
                strSQL = strSQL + "AND arc_rg_numero = ? ";
                strSQL = strSQL + "AND arc_nodo_livello = '0'";

                myCmd.CommandType = CommandType.Text;
                myCmd.CommandText = strSQL;
                myCmd.Connection = myCon;
                // The reused command's parameters are cleared each time; the first six bind the
                // SET values and the last six the WHERE values, in placeholder order.
                myCmd.Parameters.Clear();
                myCmd.Parameters.AddWithValue("?", Globals.CodiceFiscale);
                myCmd.Parameters.AddWithValue("?", Globals.Ufficio);
                myCmd.Parameters.AddWithValue("?", Globals.Registro);
                myCmd.Parameters.AddWithValue("?", Globals.Ruolo);
                myCmd.Parameters.AddWithValue("?", strAnnoFasc);
                myCmd.Parameters.AddWithValue("?", strNumeFasc);
                myCmd.Parameters.AddWithValue("?", Globals.CodiceFiscale);
                myCmd.Parameters.AddWithValue("?", Globals.Ufficio);
                myCmd.Parameters.AddWithValue("?", Globals.Registro);
                myCmd.Parameters.AddWithValue("?", Globals.Ruolo);
                myCmd.Parameters.AddWithValue("?", strAnnoFasc);
                myCmd.Parameters.AddWithValue("?", strNumeFasc);
                // Open is outside the try, so a connection failure is not logged here and
                // propagates to the caller.
                myCon.Open();

                try {
                    int nRiga = myCmd.ExecuteNonQuery();
                    // Zero affected rows means this case has no level 0 row yet, so one is
                    // inserted with the same six key values.
                    if (nRiga == 0) {
                        strSQL = "INSERT INTO archivio (";
                        strSQL = strSQL + "arc_codice_fiscale,";
                        strSQL = strSQL + "arc_ufficio,";
                        strSQL = strSQL + "arc_registro,";
                        strSQL = strSQL + "arc_ruolo,";
                        strSQL = strSQL + "arc_rg_anno,";
                        strSQL = strSQL + "arc_rg_numero,";
                        strSQL = strSQL + "arc_nodo_livello,";
                        strSQL = strSQL + "arc_nodo_padre,";
                        strSQL = strSQL + "arc_nodo_chiave,";
                        strSQL = strSQL + "arc_nodo_nome_file";
                        strSQL = strSQL + ") VALUES (";
                        strSQL = strSQL + "?,";
                        strSQL = strSQL + "?,";
                        strSQL = strSQL + "?,";
                        strSQL = strSQL + "?,";
                        strSQL = strSQL + "?,";
                        strSQL = strSQL + "?,";
                        strSQL = strSQL + "'0',";
                        strSQL = strSQL + "'',";
                        strSQL = strSQL + "'',";
                        strSQL = strSQL + "''";
                        strSQL = strSQL + ")";

                        myCmd.CommandType = CommandType.Text;
                        myCmd.CommandText = strSQL;
                        myCmd.Connection = myCon;
                        // The INSERT has only six placeholders, so the twelve UPDATE parameters
                        // are cleared before these six are added.
                        myCmd.Parameters.Clear();
                        myCmd.Parameters.AddWithValue("?", Globals.CodiceFiscale);
                        myCmd.Parameters.AddWithValue("?", Globals.Ufficio);
                        myCmd.Parameters.AddWithValue("?", Globals.Registro);
                        myCmd.Parameters.AddWithValue("?", Globals.Ruolo);
                        myCmd.Parameters.AddWithValue("?", strAnnoFasc);
                        myCmd.Parameters.AddWithValue("?", strNumeFasc);
                        myCmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex) {
                    // A failed UPDATE or INSERT is logged and the loop goes on to the next entry.
                    clsMain.Scrivi_Log(ex.HResult.ToString() + " " + ex.Message + " " + ex.Source, "frmCTUtility", "Database_Aggiorna_ListaCompletaFascicoli");
                }
                // The connection is closed after every entry so the next iteration can open it
                // again.
                myCon.Close();
            }
        }
    }
}
