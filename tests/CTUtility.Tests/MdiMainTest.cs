/*
 * Tests main window menu items that hand a web address to the desktop. The constructor prepares a
 * profile and a file into which each opened address is written, and each test waits for that file
 * and reads it.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CTUtility.Tests
{
    public class MdiMainTest
    {
        private readonly string aperti;

        public MdiMainTest()
        {
            Aiuti.AvviaProfilo();
            aperti = Aiuti.RegistraXdgOpen();
        }

        [Fact]
        public void SulWebPassaLIndirizzoDelSitoAlDesktop()
        {
            // Every question is answered No, so the window's other prompts do not hold up the
            // test.
            using (new Risposte(testo => DialogResult.No))
            using (mdiMain main = new mdiMain())
            {
                main.Show();
                Aiuti.Campo<ToolStripMenuItem>(main, "cTUtilitySulWebToolStripMenuItem").PerformClick();
                Aiuti.Attendi(() => File.Exists(aperti));
            }

            Assert.Equal(new[] { "http://www.prodotto.example" }, File.ReadAllLines(aperti));
        }

        [Fact]
        public void AggiornamentoAccettatoPassaLIndirizzoEChiudeIlProgramma()
        {
            // The local server offers a version and a setup address, separated by "|".
            File.WriteAllText(Path.Combine(Aiuti.AvviaServer(), "aggiornamento.txt"), "9.9.9.9|http://127.0.0.1:18765/CTUtilitySetup.exe");
            try
            {
                using (Risposte risposte = new Risposte(testo => testo.Contains("9.9.9.9") ? DialogResult.Yes : DialogResult.No))
                using (mdiMain main = new mdiMain())
                {
                    main.Show();
                    Aiuti.Campo<ToolStripMenuItem>(main, "aggiornamentoProceduraOnlineToolStripMenuItem").PerformClick();

                    // Closed the main window's own way: the backup question is asked.
                    Assert.True(main.IsDisposed);
                    // The update closed the window the normal way, so the backup question was
                    // asked before it closed.
                    Assert.Contains("salvataggio dei dati", risposte.Tutti);
                }
                Aiuti.Attendi(() => File.Exists(aperti));
                Assert.Equal(new[] { "http://127.0.0.1:18765/CTUtilitySetup.exe" }, File.ReadAllLines(aperti));
            }
            finally
            {
                // The flag is static, so it is reset here; later tests then start with it false.
                Globals.ChiudiProgrammaPerAggiornamento = false;
            }
        }
    }
}
