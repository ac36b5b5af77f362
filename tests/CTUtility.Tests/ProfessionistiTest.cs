/*
 * Exercises the clsProfessionisti store and the frmSelezione and frmInputBox forms. xUnit builds a
 * new instance for each test, so each test starts from a fresh folder seeded with two entries that
 * share one code. Forms are driven through Aiuti.Mostra with a callback that finds controls by
 * field name and clicks them. Risposte records the texts shown meanwhile, and results are read
 * back through Globals and clsProfessionisti.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace CTUtility.Tests
{
    public class ProfessionistiTest
    {
        /// <summary>
        /// 29 characters: five groups of five joined by four dashes, the length frmInputBox accepts
        /// below.
        /// </summary>
        private const string Codice = "AAAAA-BBBBB-CCCCC-11111-11111";

        public ProfessionistiTest()
        {
            Aiuti.NuovaCartella();
            clsProfessionisti.Aggiungi("RSSMRA85T10A562S", "1001", Codice);
            clsProfessionisti.Aggiungi("VRDGNN80A01H501U", "1002", Codice);
            // Runs after both adds so it sees them.
            Aiuti.CaricaProfessionisti();
        }

        [Fact]
        public void ProfessionistaAggiuntoModificatoEdEliminato()
        {
            // The lower-case form of an existing code still counts as a duplicate, so lookups
            // ignore case, as Modifica on the next line also shows.
            Assert.Throws<Exception>(() => clsProfessionisti.Aggiungi("rssmra85t10a562s", "9", Codice));

            clsProfessionisti.Modifica("rssmra85t10a562s", "2001", "ZZZZZ-BBBBB-CCCCC-11111-11111");
            Assert.Equal("2001", clsProfessionisti.Cerca("RSSMRA85T10A562S").NumeroLicenza);
            // An unknown code throws instead of being added.
            Assert.Throws<Exception>(() => clsProfessionisti.Modifica("XXXXXX00X00X000X", "1", Codice));

            clsProfessionisti.Elimina("RSSMRA85T10A562S");
            Assert.False(clsProfessionisti.Esiste("RSSMRA85T10A562S"));
            // Two seeded, one deleted: exactly one left.
            Assert.Single(clsProfessionisti.Carica());
        }

        [Fact]
        public void SelezioneSceltaUscitaEChiusuraSenzaScelta()
        {
            frmSelezione frm = new frmSelezione();
            Aiuti.Mostra(frm, () =>
            {
                // Each way out leaves its own value in Globals.iDoc: confirming a choice at index
                // 1 gives 1, the exit button 1000, a plain close -1.
                Aiuti.Campo<ListBox>(frm, "lstProfessionisti").SelectedIndex = 1;
                Aiuti.Campo<Button>(frm, "btnSeleziona").PerformClick();
            });
            Assert.Equal(1, Globals.iDoc);

            frm = new frmSelezione();
            Aiuti.Mostra(frm, () => Aiuti.Campo<Button>(frm, "btnEsci").PerformClick());
            Assert.Equal(1000, Globals.iDoc);

            frm = new frmSelezione();
            Aiuti.Mostra(frm, frm.Close);
            Assert.Equal(-1, Globals.iDoc);
        }

        [Fact]
        public void SelezioneEliminaIlProfessionistaScelto()
        {
            // Every question is answered Yes, so the deletion goes ahead.
            using (Risposte risposte = new Risposte(testo => DialogResult.Yes))
            {
                frmSelezione frm = new frmSelezione();
                Aiuti.Mostra(frm, () =>
                {
                    Aiuti.Campo<ListBox>(frm, "lstProfessionisti").SelectedIndex = 1;
                    Aiuti.Campo<Button>(frm, "btnElimina").PerformClick();
                });

                // The question must name the entry at index 1, here the second one added.
                Assert.Contains("VRDGNN80A01H501U", risposte.Tutti);
            }
            // After a delete, iDoc holds 100 and only the chosen entry is gone.
            Assert.Equal(100, Globals.iDoc);
            Assert.False(clsProfessionisti.Esiste("VRDGNN80A01H501U"));
            Assert.True(clsProfessionisti.Esiste("RSSMRA85T10A562S"));
        }

        [Fact]
        public void CodiceDiAttivazioneMemorizzatoSoloDiVentinoveCaratteri()
        {
            // Set first so the form knows which entry to update.
            Globals.CodiceFiscale = "RSSMRA85T10A562S";
            Globals.NumeroLicenza = "1001";
            using (Risposte risposte = new Risposte())
            {
                frmInputBox frm = new frmInputBox();
                Aiuti.Mostra(frm, () =>
                {
                    // An 11-character code is refused with a text naming 29 characters, then the
                    // full-length one is stored; the two texts arrive in that order in Testi.
                    Aiuti.Campo<TextBox>(frm, "txtCodiceAttivazione").Text = "AAAAA-BBBBB";
                    Aiuti.Campo<Button>(frm, "btnConferma").PerformClick();
                    Aiuti.Campo<TextBox>(frm, "txtCodiceAttivazione").Text = "QQQQQ-BBBBB-CCCCC-22222-33333";
                    Aiuti.Campo<Button>(frm, "btnConferma").PerformClick();
                });

                Assert.Contains("29 caratteri", risposte.Testi[0]);
                Assert.Contains("prossimo avvio", risposte.Testi[1]);
            }
            // The new code lands both in the stored entry and in Globals.
            Assert.Equal("QQQQQ-BBBBB-CCCCC-22222-33333", clsProfessionisti.Cerca("RSSMRA85T10A562S").CodiceAttivazione);
            Assert.Equal("QQQQQ-BBBBB-CCCCC-22222-33333", Globals.CodiceAttivazione);
        }
    }
}
