/*
 * Runs the first-start, update-check and offices-update flows against a local server started by
 * Aiuti.AvviaServer. The folder it returns holds files such as aggiornamento.txt and uffici.txt,
 * which the tests rewrite before the form fetches them. Each test forces one outcome this way, or
 * by stopping the listener, then drives the form. It then checks the recorded texts and what was
 * left in the profile store or the database. The offices tests seed one old row first, so a
 * replaced table can be told from an untouched one.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CTUtility.Tests
{
    public class ServerTest
    {
        /// <summary>
        /// Three refusals: a malformed e-mail, a tax code with a wrong last character, and a valid
        /// pair that reaches the request and fails there; none may create a profile.
        /// </summary>
        [Theory]
        [InlineData("mario.rossi", "RSSMRA85T10A562S", "E-mail non è formalmente corretto")]
        [InlineData("mario.rossi@posta.example", "RSSMRA85T10A562T", "RSSMRA85T10A562T non è corretto")]
        [InlineData("mario.rossi@posta.example", "RSSMRA85T10A562S", "Impossibile contattare il server")]
        public void PrimoAvvioRifiutatoNonCreaIlProfilo(string email, string codiceFiscale, string messaggio)
        {
            Aiuti.NuovaCartella();
            Aiuti.AvviaServer();
            // Set true so the test can see the refusal turn it back to false.
            Globals.Inizializzazione = true;
            using (Risposte risposte = new Risposte())
            {
                frmInizializzazione frm = new frmInizializzazione();
                Aiuti.Mostra(frm, () =>
                {
                    Aiuti.Campo<TextBox>(frm, "txtEmail").Text = email;
                    Aiuti.Campo<TextBox>(frm, "txtCodiceFiscale").Text = codiceFiscale;
                    Aiuti.Campo<Button>(frm, "btnConferma").PerformClick();
                    // Closed right after the click so Mostra returns whatever the click did.
                    frm.Close();
                });

                // One message only: a wrong e-mail or tax code is refused before any request.
                Assert.Contains(messaggio, Assert.Single(risposte.Testi));
            }
            Assert.False(Globals.Inizializzazione);
            Assert.Empty(clsProfessionisti.Carica());
        }

        /// <summary>
        /// A newer version is offered when the flag is true; the running assembly's own version
        /// shows nothing with the flag false and an up-to-date note with it true.
        /// </summary>
        [Theory]
        [InlineData("9.9.9.9", true, "È disponibile la versione 9.9.9.9")]
        [InlineData("", false, null)]
        [InlineData("", true, "già aggiornata")]
        public void VerificaAggiornamentoOffreSoloUnaVersionePiuRecente(string versione, bool menu, string messaggio)
        {
            Aiuti.NuovaCartella();
            string dati = Aiuti.AvviaServer();
            // The line is version, a pipe, then the setup URL; an empty version writes the
            // assembly's own version, which is therefore not newer.
            File.WriteAllText(Path.Combine(dati, "aggiornamento.txt"), (versione == "" ? typeof(Globals).Assembly.GetName().Version.ToString() : versione) + "|http://127.0.0.1:18765/CTUtilitySetup.exe");
            Globals.AggiornamentiPrecedenti = menu;
            // Answering No declines any offered update, so ChiudiProgrammaPerAggiornamento must
            // stay false.
            using (Risposte risposte = new Risposte(testo => DialogResult.No))
            {
                new frmAggiornamento().ShowDialog();

                // Texts containing the expected message are mapped to it; SingleOrDefault then
                // allows at most one text, and yields null when none was shown.
                Assert.Equal(messaggio, risposte.Testi.Select(testo => messaggio != null && testo.Contains(messaggio) ? messaggio : testo).SingleOrDefault());
            }
            Assert.False(Globals.ChiudiProgrammaPerAggiornamento);
        }

        [Fact]
        public void AggiornamentoUfficiMantieneIPreferitiERiempieLeCombo()
        {
            Aiuti.AvviaProfilo();
            Aiuti.AvviaServer();
            InserisciUfficio();
            using (Risposte risposte = new Risposte())
            {
                frmUffici frm = new frmUffici();
                Aiuti.Mostra(frm, () =>
                {
                    Aiuti.Campo<Button>(frm, "btn_aggiorna").PerformClick();
                    ComboBox distretti = Aiuti.Campo<ComboBox>(frm, "cmb_distretto");
                    ComboBox localita = Aiuti.Campo<ComboBox>(frm, "cmb_localita");
                    // Counts follow from the served uffici.txt: 26 districts, 9 localities under
                    // ROMA, 7 offices under TIVOLI.
                    Assert.Equal(26, distretti.Items.Count);
                    distretti.SelectedItem = "ROMA";
                    Assert.Equal(9, localita.Items.Count);
                    localita.SelectedItem = "TIVOLI";
                    Assert.Equal(7, Aiuti.Campo<ComboBox>(frm, "cmb_ufficio").Items.Count);
                    Aiuti.Campo<Button>(frm, "btn_ricerca").PerformClick();
                    DataGridView griglia = Aiuti.Campo<DataGridView>(frm, "dg_selezionati");
                    Assert.Equal(7, griglia.Rows.Count);
                    // Cell 1 of the first found row is ticked, making that office preferred.
                    griglia.Rows[0].Cells[1].Value = true;
                    Aiuti.Campo<Button>(frm, "btn_uscita").PerformClick();
                });

                Assert.Contains("Uffici inseriti: 1136", risposte.Tutti);
            }
            Assert.Equal(1136, Aiuti.Sql("SELECT COUNT(*) FROM uffici"));
            // Two preferred rows: the ticked one, and the one described as TRIBUNALE ORDINARIO DI
            // ANCONA, so the seeded row's preference carries over to the reloaded data although
            // its description changed.
            Assert.Equal(2, Aiuti.Sql("SELECT COUNT(*) FROM uffici WHERE uff_preferito = True"));
            Assert.Equal(1, Aiuti.Sql("SELECT COUNT(*) FROM uffici WHERE uff_preferito = True AND uff_des_ufficio = 'TRIBUNALE ORDINARIO DI ANCONA'"));
        }

        /// <summary>
        /// Three rejected downloads: too few lines (999), a repeated code in the last line, and a
        /// stopped listener; each must keep the single seeded row and clear the wait cursor.
        /// </summary>
        [Theory]
        [InlineData(999, false, "non sufficientemente corposa")]
        [InlineData(1136, true, "duplicato")]
        [InlineData(1136, false, "ConnectFailure", true)]
        public void AggiornamentoUfficiRifiutatoLasciaLaTabellaComEra(int righe, bool codiceRipetuto, string messaggio, bool serverFermo = false)
        {
            Aiuti.AvviaProfilo();
            string file = Path.Combine(Aiuti.AvviaServer(), "uffici.txt");
            string[] uffici = File.ReadAllLines(file).Take(righe).ToArray();
            if (codiceRipetuto)
            {
                uffici[righe - 1] = uffici[0].Split('|')[0] + uffici[righe - 1].Substring(uffici[righe - 1].IndexOf('|'));
            }
            File.WriteAllLines(file, uffici);
            InserisciUfficio();
            if (serverFermo)
            {
                // Stopped only after the file is written and the row seeded, so only the download
                // itself fails.
                Aiuti.Ascolto.Stop();
            }
            using (Risposte risposte = new Risposte())
            {
                frmUffici frm = new frmUffici();
                Aiuti.Mostra(frm, () =>
                {
                    Aiuti.Campo<Button>(frm, "btn_aggiorna").PerformClick();
                    Aiuti.Campo<Button>(frm, "btn_uscita").PerformClick();
                });

                Assert.Contains(messaggio, risposte.Tutti);
            }
            // The wait cursor is cleared on failure too.
            Assert.False(Application.UseWaitCursor);
            Assert.Equal(1, Aiuti.Sql("SELECT COUNT(*) FROM uffici"));
            Assert.Equal("VECCHIA DESCRIZIONE", Aiuti.Sql("SELECT uff_des_ufficio FROM uffici"));
        }

        /// <summary>
        /// Seeds one preferred office with a known code and description, so a replaced table can be
        /// told from an untouched one.
        /// </summary>
        private static void InserisciUfficio()
        {
            Aiuti.Sql("INSERT INTO uffici (uff_id, uff_cod_ufficio, uff_des_ufficio, uff_distretto, uff_localita, uff_pec, uff_sigla_tribunale, uff_data_inserimento, uff_preferito) VALUES (7, '0100010100', 'VECCHIA DESCRIZIONE', 'ANCONA', 'ANCONA', '', '0001', '20200101', True)");
        }
    }
}
