/*
 * Exports, deletes and refreshes case files (fascicoli) for the main form, and drives the case
 * grid's painting and context menu. A case is identified by a "number/year" string, and its values
 * are combined with the office, register and role held in Globals to select rows in the archivio
 * table and a folder from Path_Fascicolo. Export reads level-1 document rows and level-2
 * attachment rows, and copies the stored files under their original names, made unique per target
 * folder. The grid context menu's Opening handler sets the current cell, and the menu item
 * handlers then read that cell to find the case to refresh or download.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

#endregion

namespace CTUtility
{
    /// <summary>Summary description for frmCTUtility.</summary>
    public partial class frmCTUtility : Form
    {
        /// <summary>
        /// Splits FascicoloDaTrattare around its first "/" into number and year (for example
        /// "15/2021" gives number "15" and year "2021"), asks for a target folder and a
        /// confirmation, then runs the export with TipoExport passed through unchanged.
        /// </summary>
        private void EsportaInteroFascicolo(string TipoExport)
        {
            string AnnoFascicolo = FascicoloDaTrattare.Substring(FascicoloDaTrattare.IndexOf("/") + 1);
            string NumeroFascicolo = FascicoloDaTrattare.Substring(0, FascicoloDaTrattare.IndexOf("/"));

            string CartellaSrc = Path_Fascicolo(AnnoFascicolo, NumeroFascicolo);

            // The dialog's return value is not checked; only a non-empty SelectedPath lets the
            // export go ahead.
            folderBrowserDialog1.ShowDialog();
            if (!string.IsNullOrEmpty(folderBrowserDialog1.SelectedPath))
            {
                // The subfolder name is year followed by number with no separator, so "15/2021"
                // under C:\Export becomes C:\Export\202115.
                string CartellaDst = folderBrowserDialog1.SelectedPath + @"\" + AnnoFascicolo +
                                     NumeroFascicolo;

                string Mess = "Si desidera copiare il fascicolo " + FascicoloDaTrattare +
                              Environment.NewLine + Environment.NewLine;
                Mess = Mess + "dalla posizione : " + Environment.NewLine + CartellaSrc +
                       Environment.NewLine + Environment.NewLine;
                Mess = Mess + "alla posizione  : " + Environment.NewLine + CartellaDst +
                       Environment.NewLine + Environment.NewLine;
                Mess += "Scegliere OK per confermare, Annulla per NON eseguire la copia.";

                DialogResult dlgRes = MessageBox.Show(Mess, Application.ProductName, MessageBoxButtons.OKCancel,
                                                      MessageBoxIcon.Question);

                // The wait cursor is set before the export and restored after it;
                // EsportaFascicoloConNomiOriginali catches its own exceptions, so control normally
                // returns here.
                if (dlgRes == DialogResult.OK)
                {
                    Application.UseWaitCursor = true;
                    Cursor.Current = Cursors.WaitCursor;

                    EsportaFascicoloConNomiOriginali(CartellaSrc, CartellaDst, TipoExport);

                    Application.UseWaitCursor = false;
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// After a Yes confirmation, removes every archivio row of the case and then its whole
        /// folder (false means full removal in both calls). A database exception is not caught
        /// here, so the folder step is then skipped.
        /// </summary>
        private void eliminaInteroFascicoloToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string Mess = "Si desidera veramente eliminare l'intero fascicolo ?";
            DialogResult dlgRes = MessageBox.Show(Mess, Application.ProductName, MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Question);
            if (dlgRes == DialogResult.Yes)
            {
                Application.UseWaitCursor = true;
                Cursor.Current = Cursors.WaitCursor;

                Database_Rimuovi_Fascicolo(FascicoloDaTrattare, false);
                Folder_Rimuovi_Fascicolo(FascicoloDaTrattare, false);

                // The complete case list is reloaded only when chk_ruoli_colori is set.
                if (chk_ruoli_colori)
                {
                    Database_Carica_ListaCompletaFascicoli();
                }

                Application.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Turns a stored file name into one that is free in the target folder, and records it in
        /// nomiUsati so later calls with the same set avoid it. The loop ends only by returning a
        /// name or by throwing PathTooLongException.
        /// </summary>
        private string NomeEsportazioneUnivoco(string nomeOriginale, string cartella, string estensioneCartella,
                                               HashSet<string> nomiUsati)
        {
            string nome = nomeOriginale;
            // Every character that is invalid in a file name becomes '_', so "a:b?.pdf" becomes
            // "a_b_.pdf".
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                nome = nome.Replace(c, '_');
            }

            // Trailing spaces and dots are dropped; a name left empty or blank falls back to
            // "Documento", which has no extension.
            nome = nome.TrimEnd(' ', '.');
            if (string.IsNullOrWhiteSpace(nome))
            {
                nome = "Documento";
            }

            string estensione = Path.GetExtension(nome);
            string base1 = nome.Substring(0, nome.Length - estensione.Length);

            for (int i = 0;; i++)
            {
                string suffisso = i == 0 ? "" : "_" + i;
                // Keeps cartella + separator + name + optional folder extension within 259
                // characters. Example: a 50-character folder, ".Allegati" (9) and ".pdf" (4) give
                // max = 259-50-1-9-4 = 195 for the first try, and 193 once the suffix is "_1".
                int max = 259 - cartella.Length - 1 - estensioneCartella.Length - estensione.Length - suffisso.Length;
                if (max < 1)
                {
                    throw new PathTooLongException("Percorso di esportazione troppo lungo: " + cartella);
                }

                // Only the base part is shortened, so the extension and the numeric suffix always
                // stay whole.
                string base2 = base1.Length <= max ? base1 : base1.Substring(0, max);
                string candidato = base2 + suffisso + estensione;
                string percorso = Path.Combine(cartella, candidato);
                // A candidate is rejected if it was already handed out in this run, if a file
                // exists with that name, or if a directory exists at the path plus
                // estensioneCartella. With an empty estensioneCartella, that check is for a
                // directory with the candidate's own name.
                if (!nomiUsati.Contains(candidato) && !File.Exists(percorso) &&
                    !Directory.Exists(percorso + estensioneCartella))
                {
                    nomiUsati.Add(candidato);
                    return candidato;
                }
            }
        }

        /// <summary>
        /// Copies a case's documents into cartellaDestinazione under their original names, and
        /// copies each document's attachments into a sibling "&lt;name&gt;.Allegati" folder. Any
        /// exception ends the whole export: it sets erroreEsportazione, logs the error and shows
        /// it, and files already copied stay in place.
        /// </summary>
        private void EsportaFascicoloConNomiOriginali(string cartellaOrigine, string cartellaDestinazione,
                                                      string tipoExport)
        {
            try
            {
                // The OleDb "?" placeholders are bound by position, so the six parameters below
                // must stay in this order. The case is selected by Globals.Anno and
                // Globals.Numero, not by the folder arguments.
                string sql =
                    "SELECT arc_nodo_livello, arc_nodo_padre, arc_nodo_chiave, arc_nodo_nome_file FROM archivio ";
                sql += "WHERE arc_codice_fiscale = ? ";
                sql += "AND arc_ufficio = ? ";
                sql += "AND arc_registro = ? ";
                sql += "AND arc_ruolo = ? ";
                sql += "AND arc_rg_anno = ? ";
                sql += "AND arc_rg_numero = ? ";
                sql += "AND arc_nodo_livello BETWEEN '1' AND '2' ORDER BY arc_id";

                var dt = new System.Data.DataTable();
                using (var cnn = new OleDbConnection(Globals.strCON))
                using (var daLst = new OleDbDataAdapter(sql, cnn))
                {
                    daLst.SelectCommand.Parameters.AddWithValue("@p1", Globals.CodiceFiscale);
                    daLst.SelectCommand.Parameters.AddWithValue("@p2", Globals.Ufficio);
                    daLst.SelectCommand.Parameters.AddWithValue("@p3", Globals.Registro);
                    daLst.SelectCommand.Parameters.AddWithValue("@p4", Globals.Ruolo);
                    daLst.SelectCommand.Parameters.AddWithValue("@p5", Globals.Anno);
                    daLst.SelectCommand.Parameters.AddWithValue("@p6", Globals.Numero);
                    daLst.Fill(dt);
                }

                // Names are compared case-insensitively, matching how Windows treats file names.
                Directory.CreateDirectory(cartellaDestinazione);
                var nomiBreviUsati = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // Maps a document's archive key to the attachments folder created for it. The
                // second pass uses this map to place level-2 rows.
                var cartelleAllegati = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                // First pass: level-1 rows only. The source file is named by its key, and its
                // attachments, if any, live in "<key>.Allegati".
                foreach (System.Data.DataRow r in dt.Rows)
                {
                    if (r["arc_nodo_livello"].ToString() != "1")
                    {
                        continue;
                    }

                    string chiave = r["arc_nodo_chiave"].ToString();
                    string fileOriginale = r["arc_nodo_nome_file"].ToString();
                    string sorgente = Path.Combine(cartellaOrigine, chiave);
                    bool haAllegati = Directory.Exists(Path.Combine(cartellaOrigine, chiave + ".Allegati"));
                    string nomeDaUsare = fileOriginale;
                    // The copy source and the exported name start as the stored file and its
                    // original name; the p7m branch below can replace both.
                    string fileDaCopiare = sorgente;

                    //Rimuovere la busta p7m se è abilitata l'esportazione in formato PDF
                    if (tipoExport == "PDF" && File.Exists(sorgente) &&
                        Path.GetExtension(fileOriginale).Equals(".p7m", StringComparison.OrdinalIgnoreCase))
                    {
                        // For PDF export the file copied is the one RimuoviBusta returns. Every
                        // trailing ".p7m" is then removed from the name, so "x.pdf.p7m.p7m"
                        // becomes "x.pdf".
                        fileDaCopiare = RimuoviBusta(sorgente);
                        nomeDaUsare = fileOriginale;
                        while (nomeDaUsare.EndsWith(".p7m", StringComparison.OrdinalIgnoreCase))
                        {
                            nomeDaUsare = nomeDaUsare.Substring(0, nomeDaUsare.Length - 4);
                        }
                    }

                    // The ".Allegati" extension is passed only when attachments exist, so the
                    // chosen name also leaves room for, and does not collide with, the attachments
                    // folder.
                    string nomeBreveDocumento = NomeEsportazioneUnivoco(
                        nomeDaUsare,
                        cartellaDestinazione,
                        haAllegati ? ".Allegati" : "",
                        nomiBreviUsati);

                    // A missing source file is skipped without error, but its name stays reserved
                    // and its attachments folder is still created.
                    if (File.Exists(fileDaCopiare))
                    {
                        // overwrite is false, so a file already at the target makes File.Copy
                        // throw and ends the export.
                        File.Copy(fileDaCopiare, Path.Combine(cartellaDestinazione, nomeBreveDocumento), false);
                    }

                    if (haAllegati)
                    {
                        string cartellaNuovi = Path.Combine(cartellaDestinazione, nomeBreveDocumento + ".Allegati");
                        Directory.CreateDirectory(cartellaNuovi);
                        cartelleAllegati[chiave] = cartellaNuovi;
                    }
                }

                // Second pass: it runs after every document is handled, so the folder map is
                // complete whatever the row order. Each attachments folder gets its own name set,
                // because the same name may appear under different documents.
                var nomiUsatiPerCartella = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
                foreach (System.Data.DataRow r in dt.Rows)
                {
                    if (r["arc_nodo_livello"].ToString() != "2")
                    {
                        continue;
                    }

                    string chiave = r["arc_nodo_padre"].ToString();
                    // Attachments whose parent has no exported attachments folder, and attachment
                    // files missing at the source, are skipped.
                    if (!cartelleAllegati.ContainsKey(chiave))
                    {
                        continue;
                    }

                    string cartellaNuovi = cartelleAllegati[chiave];
                    string vecchioNome = r["arc_nodo_chiave"].ToString();
                    string sorgente = Path.Combine(Path.Combine(cartellaOrigine, chiave + ".Allegati"), vecchioNome);
                    if (!File.Exists(sorgente))
                    {
                        continue;
                    }

                    string nomeOriginale = r["arc_nodo_nome_file"].ToString();
                    string fileDaCopiare = sorgente;
                    if (tipoExport == "PDF" &&
                        Path.GetExtension(nomeOriginale).Equals(".p7m", StringComparison.OrdinalIgnoreCase))
                    {
                        fileDaCopiare = RimuoviBusta(sorgente);
                        while (nomeOriginale.EndsWith(".p7m", StringComparison.OrdinalIgnoreCase))
                        {
                            nomeOriginale = nomeOriginale.Substring(0, nomeOriginale.Length - 4);
                        }
                    }

                    if (!nomiUsatiPerCartella.ContainsKey(chiave))
                    {
                        nomiUsatiPerCartella[chiave] = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    }

                    string nomeBreve = NomeEsportazioneUnivoco(nomeOriginale, cartellaNuovi, "",
                                                               nomiUsatiPerCartella[chiave]);
                    File.Copy(fileDaCopiare, Path.Combine(cartellaNuovi, nomeBreve), false);
                }
            }
            catch (Exception ex)
            {
                erroreEsportazione = true;
                clsMain.Scrivi_Log(ex.Message, "frmCTUtility", "EsportaFascicoloConNomiOriginali");
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deletes the archive rows of the case given as "number/year", scoped by the Globals
        /// office, register, role and tax code. A string with no "/" makes the number Substring
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        private void Database_Rimuovi_Fascicolo(string RinuoviFascicolo, bool RimozioneParziale)
        {
            using var conn = new OleDbConnection(Globals.strCON);
            using var cmd = new OleDbCommand();

            string AnnoFascicolo = RinuoviFascicolo.Substring(RinuoviFascicolo.IndexOf("/") + 1);
            string NumeroFascicolo = RinuoviFascicolo.Substring(0, RinuoviFascicolo.IndexOf("/"));

            string SQL = "DELETE FROM archivio ";
            SQL += "WHERE arc_codice_fiscale = ? ";
            SQL += "AND arc_ufficio = ? ";
            SQL += "AND arc_registro = ? ";
            SQL += "AND arc_ruolo = ? ";
            SQL += "AND arc_rg_anno = ? ";
            SQL += "AND arc_rg_numero = ? ";
            // A partial removal deletes only level 1 and 2 rows; otherwise all rows of the case
            // go.
            if (RimozioneParziale)
            {
                SQL = SQL + "AND arc_nodo_livello BETWEEN '1' AND '2' ";
            }

            cmd.CommandType = CommandType.Text;
            cmd.CommandText = SQL;
            cmd.Connection = conn;
            // Null globals are sent as empty strings; the positional "?" binding again fixes the
            // parameter order.
            cmd.Parameters.AddWithValue("@p1", Globals.CodiceFiscale ?? "");
            cmd.Parameters.AddWithValue("@p2", Globals.Ufficio ?? "");
            cmd.Parameters.AddWithValue("@p3", Globals.Registro ?? "");
            cmd.Parameters.AddWithValue("@p4", Globals.Ruolo ?? "");
            cmd.Parameters.AddWithValue("@p5", AnnoFascicolo);
            cmd.Parameters.AddWithValue("@p6", NumeroFascicolo);

            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Recursively deletes the case folder; a partial removal recreates it empty. Errors are
        /// only logged, not rethrown.
        /// </summary>
        private void Folder_Rimuovi_Fascicolo(string RinuoviFascicolo, bool RimozioneParziale)
        {
            // rimuovi il folder del fascicolo

            string AnnoFascicolo = RinuoviFascicolo.Substring(RinuoviFascicolo.IndexOf("/") + 1);
            string NumeroFascicolo = RinuoviFascicolo.Substring(0, RinuoviFascicolo.IndexOf("/"));

            string FolderFascicolo = Path_Fascicolo(AnnoFascicolo, NumeroFascicolo);
            try
            {
                // If the folder does not exist, Delete throws, the error is logged, and a partial
                // removal then does not recreate the folder.
                Directory.Delete(FolderFascicolo, true);

                if (RimozioneParziale)
                {
                    Directory.CreateDirectory(FolderFascicolo);
                }
            }
            catch (Exception ex)
            {
                clsMain.Scrivi_Log(ex.HResult + " " + ex.Message, "frmCTUtility", "Folder_Rimuovi_Fascicolo");
            }
        }

        /// <summary>
        /// Sets a cell's selection back color to its own back color, so selecting that cell does
        /// not change its color.
        /// </summary>
        private void SetCellSelectionBackColor(int ir, int ic)
        {
            DataGridViewCellStyle f = dvgFascicoli.Rows[ir].Cells[ic].Style;
            f.SelectionBackColor = f.BackColor;
        }

        /// <summary>
        /// Custom-paints selected cells outside column 0 and the header row: the cell is painted
        /// normally, and a 3-pixel black frame is drawn inside its bounds.
        /// </summary>
        private void dvgFascicoli_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex > 0 & e.RowIndex > -1)
            {
                using (var pen = new Pen(Color.Black, 3))
                {
                    if (dvgFascicoli[e.ColumnIndex, e.RowIndex].Selected)
                    {
                        // Doing this allows the cell to be colored the normal way,
                        // just draw the border over the cell
                        e.Paint(e.ClipBounds, DataGridViewPaintParts.All);

                        // The rectangle is inset by 1 and shrunk by 4 so the 3-pixel pen, which is
                        // centred on the edge, stays within the cell.
                        e.Graphics.DrawRectangle(pen,
                                                 new Rectangle(e.CellBounds.Left + 1, e.CellBounds.Top + 1,
                                                               e.CellBounds.Width - 4, e.CellBounds.Height - 4));
                        // Handled stops the grid from painting the cell again over the frame.
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the selected office's value and code into Globals. A null SelectedItem makes the
        /// member access throw.
        /// </summary>
        public void cmb_ufficio_SelectedIndexChanged(object sender, EventArgs e)
        {
            Globals.Ufficio = ((ItemData)cmb_ufficio.SelectedItem).valore;
            Globals.Sigla = ((ItemData)cmb_ufficio.SelectedItem).sigla;
        }

        /// <summary>
        /// Copies the selected register's value into Globals.Registro and its code into
        /// Globals.urlFolder.
        /// </summary>
        public void cmb_registro_SelectedIndexChanged(object sender, EventArgs e)
        {
            Globals.Registro = ((ItemData)cmb_registro.SelectedItem).valore;
            Globals.urlFolder = ((ItemData)cmb_registro.SelectedItem).sigla;
        }

        /// <summary>
        /// Shows the case menu only for a right-click on column 1 of a filled data row. When
        /// TabRuoli is non-empty, the case must also be listed in it.
        /// </summary>
        private void contextMenuStrip4_Opening(object sender, CancelEventArgs e)
        {
            System.Drawing.Point localPoint = dvgFascicoli.PointToClient(Cursor.Position);
            DataGridView.HitTestInfo hitTestInfo = dvgFascicoli.HitTest(localPoint.X, localPoint.Y);

            if (hitTestInfo.RowIndex < 0 || hitTestInfo.ColumnIndex != 1)
            {
                e.Cancel = true;
                return;
            }

            DataGridViewRow row = dvgFascicoli.Rows[hitTestInfo.RowIndex];
            if (row.IsNewRow || row.Cells[1].Value == null)
            {
                e.Cancel = true;
                return;
            }

            string fascicolo = row.Cells[1].Value.ToString();
            if (TabRuoli.Count != 0 && TabRuoli.IndexOf(fascicolo) == -1)
            {
                e.Cancel = true;
                return;
            }

            // Moving CurrentCell to the clicked row is what the menu item handlers rely on,
            // because they read the case from CurrentCell.
            dvgFascicoli.CurrentCell = row.Cells[1];
        }

        /// <summary>
        /// Reloads the document list of the current case: it sets Globals.Numero and Globals.Anno
        /// from "number/year", then fetches the list and reloads it. The finally block restores the
        /// cursor and clears the status label even after an exception.
        /// </summary>
        private void aggiornaElencoDocumentiToolStripMenuItem(object sender, EventArgs e)
        {
            if (dvgFascicoli.CurrentCell == null || dvgFascicoli.CurrentCell.ColumnIndex != 1)
            {
                return;
            }

            string fascicolo = Convert.ToString(dvgFascicoli.CurrentCell.Value);
            int slash = fascicolo.IndexOf('/');
            if (slash < 0)
            {
                return;
            }

            Globals.Numero = fascicolo.Substring(0, slash);
            Globals.Anno = fascicolo.Substring(slash + 1);
            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Recupera_ElencoDocumentiFascicolo_DaPST();
                Database_Carica_ElencoDocumentiFascicolo(false);
                if (chk_ruoli_colori)
                {
                    ColoraGrigliaRuoli(fascicolo);
                }
            }
            finally
            {
                Application.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
                lblOperazioni.Text = "";
            }
        }

        /// <summary>
        /// Downloads the documents of the current case. If the archive has no level 1 or 2 rows
        /// with a key other than '00000000', the list is fetched first. The list is reloaded at the
        /// end in every case.
        /// </summary>
        private void scaricaDocumentiAllegatiToolStripMenuItem(object sender, EventArgs e)
        {
            if (dvgFascicoli.CurrentCell == null || dvgFascicoli.CurrentCell.ColumnIndex != 1)
            {
                return;
            }

            string fascicolo = Convert.ToString(dvgFascicoli.CurrentCell.Value);
            int slash = fascicolo.IndexOf('/');
            if (slash < 0)
            {
                return;
            }

            Globals.Numero = fascicolo.Substring(0, slash);
            Globals.Anno = fascicolo.Substring(slash + 1);
            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // esciloop is reset before the steps that may set it, and it is checked afterwards
                // to decide whether the download runs.
                esciloop = false;
                string sql =
                    "SELECT COUNT(*) FROM archivio WHERE arc_codice_fiscale = ? AND arc_ufficio = ? AND arc_registro = ? AND arc_ruolo = ? AND arc_rg_anno = ? AND arc_rg_numero = ? AND arc_nodo_livello BETWEEN '1' AND '2' AND arc_nodo_chiave <> '00000000'";
                int cnt = 0;
                using (var cn = new OleDbConnection(Globals.strCON))
                using (var cmd = new OleDbCommand(sql, cn))
                {
                    cmd.Parameters.AddWithValue("@p1", Globals.CodiceFiscale);
                    cmd.Parameters.AddWithValue("@p2", Globals.Ufficio);
                    cmd.Parameters.AddWithValue("@p3", Globals.Registro);
                    cmd.Parameters.AddWithValue("@p4", Globals.Ruolo);
                    cmd.Parameters.AddWithValue("@p5", Globals.Anno);
                    cmd.Parameters.AddWithValue("@p6", Globals.Numero);
                    cn.Open();
                    cnt = Convert.ToInt32(cmd.ExecuteScalar());
                }

                if (cnt == 0)
                {
                    Recupera_ElencoDocumentiFascicolo_DaPST();
                }

                // Because of short-circuit evaluation, Metadati_Documenti_Da_Completare is not
                // called when esciloop is set; the download runs only when that method returns
                // false.
                if (!esciloop && !Metadati_Documenti_Da_Completare())
                {
                    Solo_Download_File();
                }

                Database_Carica_ElencoDocumentiFascicolo(false);
                if (chk_ruoli_colori)
                {
                    ColoraGrigliaRuoli(fascicolo);
                }
            }
            finally
            {
                Application.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
                lblOperazioni.Text = "";
            }
        }

        #region WinFormsDesignerSkeleton

        /// <summary>
        /// Disposes the designer's component container when it exists, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
