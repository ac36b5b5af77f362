using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The program keeps its state in static globals, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CTUtility.Tests
{
    /// <summary>
    /// Answers the message boxes that the program shows (Mono's MessageBoxForm), from a WinForms
    /// timer that ticks inside their modal loop, and keeps their texts.
    /// </summary>
    internal sealed class Risposte : IDisposable
    {
        public readonly List<string> Testi = new List<string>();
        private readonly HashSet<Form> risposte = new HashSet<Form>();
        private readonly Timer timer = new Timer { Interval = 50 };

        public Risposte(Func<string, DialogResult> scelta = null)
        {
            timer.Tick += (s, e) =>
            {
                // Other dialogs of Windows Forms itself (the folder browser) are cancelled.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Assembly == typeof(Form).Assembly && !risposte.Contains(f)).ToList())
                {
                    risposte.Add(f);
                    if (f.GetType().Name != "MessageBoxForm")
                    {
                        f.DialogResult = DialogResult.Cancel;
                        continue;
                    }
                    string testo = Aiuti.Campo<string>(f, "msgbox_text");
                    Testi.Add(testo);
                    f.DialogResult = scelta == null ? DialogResult.Yes : scelta(testo);
                }
            };
            timer.Start();
        }

        public string Tutti => string.Join("\n", Testi);

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    internal static class Aiuti
    {
        /// <summary>
        /// A fresh LocalApplicationData (XDG_DATA_HOME under Mono) and log folder, so profiles and
        /// databases of one test never meet another's.
        /// </summary>
        public static string NuovaCartella()
        {
            // Under Mono a request that the UI thread awaits with a plain WaitOne (frmUffici) can
            // wait for its own continuation, posted to the WinForms synchronization context of
            // that blocked thread, until it times out: the tests run without that context.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            string cartella = Path.Combine(Path.GetTempPath(), "ctutility-test", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cartella);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", cartella);
            Globals.pathLog = cartella;
            return cartella;
        }

        /// <summary>
        /// A profile started as Program.Main starts it once chosen: folders, the database copied
        /// from the template (put where the install would have it) and brought up to date.
        /// </summary>
        public static void AvviaProfilo()
        {
            NuovaCartella();
            Globals.CodiceFiscale = "RSSMRA85T10A562S";
            Globals.NumeroLicenza = "12345";
            Globals.CodiceAttivazione = "AAAAA-BBBBB-CCCCC-11111-11111";
            string dati = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GalsaRix", "CTUtility", Globals.CodiceFiscale);
            Directory.CreateDirectory(dati);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CTUtility.accdb"), Path.Combine(dati, "CTUtility.accdb"));
            Statico("Program", "Crea_Folder_Principali");
            Statico("clsAggiornaDatabase", "Aggiorna_Database");
        }

        /// <summary>The stand-in servers; a test may stop them, and the next AvviaServer starts them again.</summary>
        public static System.Net.HttpListener Ascolto;

        /// <summary>
        /// Starts, where they aren't listening, the stand-in servers at the address that the tests'
        /// App.config names, and resets their data folder to the stand-in's own data; a test may
        /// then change it.
        /// </summary>
        public static string AvviaServer()
        {
            string dati = Path.Combine(Path.GetTempPath(), "ctutility-test", "server");
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dati"), "*", SearchOption.AllDirectories))
            {
                string copia = Path.Combine(dati, file.Substring(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dati").Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copia));
                File.Copy(file, copia, true);
            }
            if (Ascolto == null || !Ascolto.IsListening)
            {
                Ascolto = Server.Programma.Avvia("http://127.0.0.1:18765/", dati);
            }
            return dati;
        }

        /// <summary>
        /// Puts first on PATH an xdg-open that only writes its arguments, one a line, to the file
        /// whose path it returns; the file appears once the program has handed something over.
        /// </summary>
        public static string RegistraXdgOpen()
        {
            string cartella = Path.Combine(Path.GetTempPath(), "ctutility-test", Guid.NewGuid().ToString("N"));
            string registro = Path.Combine(cartella, "argomenti.txt");
            Directory.CreateDirectory(cartella);
            File.WriteAllText(Path.Combine(cartella, "xdg-open"), "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$0.tmp\" && mv \"$0.tmp\" \"" + registro + "\"\n");
            Process.Start("chmod", "+x \"" + Path.Combine(cartella, "xdg-open") + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", cartella + ":" + Environment.GetEnvironmentVariable("PATH"));
            return registro;
        }

        /// <summary>Calls a static method of one of the program's internal classes.</summary>
        public static object Statico(string classe, string metodo)
        {
            return typeof(Globals).Assembly.GetType("CTUtility." + classe).GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
        }

        /// <summary>Runs SQL on the profile database, the program's way.</summary>
        public static object Sql(string sql, params object[] valori)
        {
            using (OleDbConnection connessione = new OleDbConnection(Globals.strCON))
            using (OleDbCommand comando = new OleDbCommand(sql, connessione))
            {
                foreach (object valore in valori)
                {
                    comando.Parameters.AddWithValue("?", valore);
                }
                connessione.Open();
                return sql.StartsWith("SELECT") ? comando.ExecuteScalar() : comando.ExecuteNonQuery();
            }
        }

        /// <summary>Fills Globals.Doctors from the stored profiles, as Program.Main does.</summary>
        public static void CaricaProfessionisti()
        {
            for (int z = 0; z < 99; z++)
            {
                Globals.Doctors[z, 0] = Globals.Doctors[z, 1] = Globals.Doctors[z, 2] = "";
            }
            List<clsProfessionista> lstP = clsProfessionisti.Carica();
            for (int x = 0; x < lstP.Count; x++)
            {
                Globals.Doctors[x, 0] = lstP[x].CodiceFiscale;
                Globals.Doctors[x, 1] = lstP[x].NumeroLicenza;
                Globals.Doctors[x, 2] = lstP[x].CodiceAttivazione;
            }
        }

        public static T Campo<T>(object oggetto, string nome)
        {
            Type tipo = oggetto.GetType();
            FieldInfo campo = null;
            while (campo == null && tipo != null)
            {
                campo = tipo.GetField(nome, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                tipo = tipo.BaseType;
            }
            return (T)campo.GetValue(oggetto);
        }

        public static object Chiama(object oggetto, string nome, params object[] argomenti)
        {
            try
            {
                return oggetto.GetType().GetMethod(nome, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Invoke(oggetto, argomenti);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>Shows a form modally and runs azione on it once it is shown.</summary>
        public static void Mostra(Form form, Action azione)
        {
            form.Shown += (s, e) => azione();
            form.ShowDialog();
        }

        /// <summary>Lets the form's message loop run until condizione holds, for ten seconds at most.</summary>
        public static void Attendi(Func<bool> condizione)
        {
            for (int i = 0; i < 200 && !condizione(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>Runs a program of the solution (under mono where it isn't Windows) and waits for it.</summary>
        public static Process Esegui(string programma, string argomenti)
        {
            bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
            ProcessStartInfo info = new ProcessStartInfo(windows ? programma : "mono", windows ? argomenti : "\"" + programma + "\" " + argomenti)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process processo = Process.Start(info);
            processo.WaitForExit(60000);
            return processo;
        }
    }
}
