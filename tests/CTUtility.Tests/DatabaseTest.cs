/*
 * Exercises the program's database through its own update routine and forms. xUnit builds a new
 * DatabaseTest for every test, so each one starts from the profile AvviaProfilo prepares. Tests
 * change rows with Aiuti.Sql (with ? placeholders), drive forms through Aiuti.Mostra and controls
 * reached by Aiuti.Campo, then read the stored values back with Aiuti.Sql. Risposte answers the
 * dialogs a form raises, so closing the main window does not wait on a person. The update test
 * also depends on the static Globals.DatabaseDriverMissed and on the program assembly's version.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CTUtility.Tests
{
    public class DatabaseTest
    {
        public DatabaseTest()
        {
            Aiuti.AvviaProfilo();
        }

        /// <summary>
        /// Each row leaves the database in an older state: one keeps the versione table with an
        /// older number, the other has no versione table at all.
        /// </summary>
        [Theory]
        [InlineData("UPDATE versione SET vrs_versione = '1.0.0.7'")]
        [InlineData("DROP TABLE versione")]
        public void AggiornamentoAggiungeCodicePinADatabaseDiVersionePrecedente(string versionePrecedente)
        {
            // Dropping the PIN column first means the test proves the update adds it, not that it
            // was already there.
            Aiuti.Sql("ALTER TABLE parametri DROP COLUMN par_codice_pin");
            Aiuti.Sql(versionePrecedente);

            // The static update routine is reached by its class and method names.
            Aiuti.Statico("clsAggiornaDatabase", "Aggiorna_Database");
            // A database with no versione table gets it at the first start, and the next start reads it.
            Globals.DatabaseDriverMissed = false;
            // Both rows must end in the same state after this second run.
            Aiuti.Statico("clsAggiornaDatabase", "Aggiorna_Database");

            Assert.Equal("", Aiuti.Sql("SELECT par_codice_pin FROM parametri WHERE par_id = 1"));
            // The stored version must match the version of the program assembly itself, not a
            // constant.
            Assert.Equal(typeof(Globals).Assembly.GetName().Version.ToString(), Aiuti.Sql("SELECT vrs_versione FROM versione"));
            // The flag was reset before the second run, so this checks that the second run left it
            // false.
            Assert.False(Globals.DatabaseDriverMissed);
        }

        /// <summary>
        /// par_backup 3 must make the exit copy the archived files and 2 must not; with 2, even the
        /// destination folder is not created.
        /// </summary>
        [Theory]
        [InlineData("3", true)]
        [InlineData("2", false)]
        public void BackupAllUscitaRinominaIFileSecondoArchivio(string parBackup, bool eseguito)
        {
            string destinazione = Path.Combine(Globals.pathLog, "Backup");
            Aiuti.Sql("UPDATE parametri SET par_backup = ?, par_folder_backup = ? WHERE par_id = 1", parBackup, destinazione);
            // On disk a document is named by its node key (D1), and its attachments sit in a
            // folder named after that key plus ".Allegati".
            string fascicolo = Path.Combine(Globals.pathData, "T0001", "CONS-SICC-BE", "202300001234");
            Directory.CreateDirectory(Path.Combine(fascicolo, "D1.Allegati"));
            File.WriteAllText(Path.Combine(fascicolo, "D1"), "atto");
            File.WriteAllText(Path.Combine(fascicolo, "D1.Allegati", "A1"), "allegato");
            string inserisci = "INSERT INTO archivio (arc_codice_fiscale, arc_ufficio, arc_registro, arc_ruolo, arc_rg_anno, arc_rg_numero, arc_nodo_livello, arc_nodo_padre, arc_nodo_chiave, arc_nodo_nome_file) VALUES (?, 'T0001', 'CONS-SICC-BE', 'CTU', '2023', '00001234', ?, ?, ?, ?)";
            Aiuti.Sql(inserisci, Globals.CodiceFiscale, "1", "D1", "D1", "Atto di citazione.pdf");
            // The level 2 row A1 has D1 as its parent, which is how the copy puts Perizia.pdf
            // under "Atto di citazione.pdf.Allegati".
            Aiuti.Sql(inserisci, Globals.CodiceFiscale, "2", "D1", "A1", "Perizia.pdf");

            // Every question is answered No, so the exit goes ahead unattended; the files are
            // checked only after Risposte is disposed.
            using (Risposte risposte = new Risposte(testo => DialogResult.No))
            {
                mdiMain main = new mdiMain();
                // The menu item closes the window by its own path, which is where the backup runs.
                Aiuti.Mostra(main, () => Aiuti.Campo<ToolStripMenuItem>(main, "uscitaToolStripMenuItem").PerformClick());

                // A closed main window may be disposed or only hidden; either counts as exited.
                Assert.True(main.IsDisposed || !main.Visible);
            }

            // Copies are grouped by codice fiscale, then by year followed by number: 2023 and
            // 00001234 give 202300001234.
            string copia = Path.Combine(destinazione, Globals.CodiceFiscale, "202300001234");
            Assert.Equal(eseguito, File.Exists(Path.Combine(copia, "Atto di citazione.pdf")));
            Assert.Equal(eseguito, File.Exists(Path.Combine(copia, "Atto di citazione.pdf.Allegati", "Perizia.pdf")));
            Assert.Equal(eseguito, Directory.Exists(destinazione));
        }

        [Fact]
        public void ParametriSalvatiSonoLettiDallInterrogazione()
        {
            // The only office is the preferred one, so index 0 of cmb_ufficio selects it.
            Aiuti.Sql("INSERT INTO uffici (uff_id, uff_cod_ufficio, uff_des_ufficio, uff_distretto, uff_localita, uff_pec, uff_sigla_tribunale, uff_data_inserimento, uff_preferito) VALUES (1, 'T0001', 'TRIBUNALE DI PROVA', 'ROMA', 'ROMA', 'prova@pec.example', '0580', '20260101', True)");

            frmParametri parametri = new frmParametri();
            Aiuti.Mostra(parametri, () =>
            {
                Aiuti.Campo<ComboBox>(parametri, "cmb_ufficio").SelectedIndex = 0;
                // Index 2 of cmb_ruolo is the role that the query form must later show as PARTE.
                Aiuti.Campo<ComboBox>(parametri, "cmb_ruolo").SelectedIndex = 2;
                Aiuti.Campo<TextBox>(parametri, "txt_codice_pin").Text = "12345";
                Aiuti.Campo<Button>(parametri, "btn_uscita").PerformClick();
            });

            // The PIN must not be stored as it was typed.
            Assert.NotEqual("12345", Aiuti.Sql("SELECT par_codice_pin FROM parametri WHERE par_id = 1"));
            // The role is stored by its first three letters ("PAR") and must be found again.
            parametri = new frmParametri();
            int ruolo = -1;
            Aiuti.Mostra(parametri, () =>
            {
                ruolo = Aiuti.Campo<ComboBox>(parametri, "cmb_ruolo").SelectedIndex;
                Aiuti.Campo<Button>(parametri, "btn_uscita").PerformClick();
            });
            Assert.Equal(2, ruolo);
            // The query form must load the same settings: the office code, the full role value and
            // the PIN as typed, read from its CodicePIN field.
            using (frmCTUtility interrogazione = new frmCTUtility())
            {
                interrogazione.Show();

                Assert.Equal("T0001", ((frmCTUtility.ItemData)Aiuti.Campo<ComboBox>(interrogazione, "cmb_ufficio").SelectedItem).valore);
                Assert.Equal("PARTE", ((frmCTUtility.ItemData)Aiuti.Campo<ComboBox>(interrogazione, "cmb_ruolo").SelectedItem).valore);
                Assert.Equal("12345", Aiuti.Campo<string>(interrogazione, "CodicePIN"));
            }
        }

        /// <summary>
        /// Saving must also work when no office is picked: the form hides, the unchecked option is
        /// stored as false, and par_ufficio holds no office code.
        /// </summary>
        [Fact]
        public void UscitaSenzaUfficioPreferitoSalvaIParametri()
        {
            frmParametri parametri = new frmParametri();
            Aiuti.Mostra(parametri, () =>
            {
                Aiuti.Campo<CheckBox>(parametri, "chk_fascicoli").Checked = false;
                Aiuti.Campo<Button>(parametri, "btn_uscita").PerformClick();
            });

            Assert.False(parametri.Visible);
            Assert.False(Convert.ToBoolean(Aiuti.Sql("SELECT par_ric_fascicoli FROM parametri WHERE par_id = 1")));
            Assert.Equal("", Aiuti.Sql("SELECT par_ufficio FROM parametri WHERE par_id = 1"));
        }
    }
}
