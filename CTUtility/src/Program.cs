/*
 * Starts the application: it refuses a second running instance and reads a start-up flag. It then
 * loops, loading the professionals list into Globals.Doctors and showing frmInizializzazione when
 * the list is empty or frmSelezione otherwise, until a row is chosen. The chosen row's codes go
 * into Globals, and Crea_Folder_Principali then prepares folders, the database file and the
 * connection string that clsAggiornaDatabase and later forms read. An update dialog, a splash and
 * the main MDI form follow in order, all sharing state through Globals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Data.OleDb;
using System.Diagnostics;


namespace CTUtility
{
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The running process matches its own name too, so a count above one means another
            // copy of the same executable is already running.
            if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location)).Count() > 1)
            {
                MessageBox.Show("Procedura già avviata!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            // Only the first argument is checked, with an exact case-sensitive match against "rdm"
            // or "anno"; anything else is ignored.
            if (args.Length > 0)
            {
                if (args[0].Equals("rdm"))
                    Globals.DebugMode = true;
                if (args[0].Equals("anno"))
                    Globals.AnnoAvvio = true;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            while (true)
            {
                // Each pass clears and reloads the table, so rows added by the dialogs are seen.
                // iDoc ends as the index of the last loaded row, or stays -1 when no rows load.
                Globals.iDoc = -1;
                for (int z = 0; z < 99; z++)
                {
                    Globals.Doctors[z, 0] = ""; //CF
                    Globals.Doctors[z, 1] = ""; //NL
                    Globals.Doctors[z, 2] = ""; //CA
                }
                List<clsProfessionista> lstP = clsProfessionisti.Carica();
                for (int x = 0; x < lstP.Count; x++)
                {
                    Globals.Doctors[x, 0] = lstP[x].CodiceFiscale; //CF
                    Globals.Doctors[x, 1] = lstP[x].NumeroLicenza; //NL
                    Globals.Doctors[x, 2] = lstP[x].CodiceAttivazione; //CA
                    Globals.iDoc = x;
                }
                // With no rows the setup dialog runs; if it leaves Globals.Inizializzazione false
                // the program ends, otherwise the loop reloads the list.
                if (Globals.iDoc == -1)
                {
                    Globals.iDoc = 0;
                    frmInizializzazione frm1 = new frmInizializzazione();
                    frm1.ShowDialog();
                    if (!Globals.Inizializzazione)
                        return;
                    continue;
                }
                // Main reads Globals.iDoc after frmSelezione closes. A value of 1000 ends the
                // program, -1 reopens the dialog, 100 restarts the outer loop to reload the list,
                // and any other value is used as the row index.
                do
                {
                    frmSelezione frm1 = new frmSelezione();
                    frm1.ShowDialog();
                    if (Globals.iDoc == 1000)
                        return;
                } while (Globals.iDoc == -1);
                if (Globals.iDoc == 100)
                {
                    continue;
                }
                else
                    break;
            }

            // Must run before Crea_Folder_Principali, which names the data folder after
            // CodiceFiscale.
            Globals.CodiceFiscale = Globals.Doctors[Globals.iDoc, 0];   //CF
            Globals.NumeroLicenza = Globals.Doctors[Globals.iDoc, 1];   //NL
            Globals.CodiceAttivazione = Globals.Doctors[Globals.iDoc, 2];   //CA

            Crea_Folder_Principali();

            // Depends on Globals.strCON, which Crea_Folder_Principali has just set.
            clsAggiornaDatabase.Aggiorna_Database();

            if (Globals.DatabaseDriverMissed)
            {
                MessageBox.Show("Scaricare ed installare Access Database Engine dal sito www.software-download.example .", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A failure in the update dialog is only logged, and start-up goes on.
            try
            {
                frmAggiornamento frm = new frmAggiornamento();
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                clsMain.Scrivi_Log(ex.HResult.ToString() + " " + ex.Message + " " + ex.Source, System.IO.Path.GetFileName(@"Program.cs"), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            // Read after the update dialog; when set, the process exits before the splash and main
            // form appear.
            if (Globals.ChiudiProgrammaPerAggiornamento)
            {
                Environment.Exit(0);
            }
            frmSplash frm2 = new frmSplash();
            frm2.ShowDialog();
            mdiMain frmMain = new mdiMain();
            frmMain.ShowDialog();
        }

        /// <summary>
        /// Creates any missing log folder, per-fiscal-code data folder and temp folder under the
        /// user's local application data, then publishes these paths and the connection string in
        /// Globals.
        /// </summary>
        private static void Crea_Folder_Principali()
        {
            string pathLog = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\GalsaRix\CTUtility";
            if (!Directory.Exists(pathLog))
            {
                Directory.CreateDirectory(pathLog);
            }
         
            string pathData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\GalsaRix\CTUtility\" + Globals.CodiceFiscale;
            if (!Directory.Exists(pathData))
            {
                Directory.CreateDirectory(pathData);
            }
            
            string pathTemp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Temp\CTUtility";
            if (!Directory.Exists(pathTemp))
            {
                Directory.CreateDirectory(pathTemp);
            }

            string pathProg;
            // Under a debugger the executable path points beside the running build rather than at
            // the Program Files (x86) install folder.
            if (Debugger.IsAttached)
            {
                pathProg = Application.StartupPath + @"\CTUtility.exe";
            }
            else
            {
                pathProg = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\GalsaRix\CTUtility\CTUtility.exe";
            }
            // The database template is copied from the executable's folder only when this data
            // folder has none, so an existing database is never overwritten.
            if (!File.Exists(pathData + @"\CTUtility.accdb"))
            {
                File.Copy(pathProg.Substring(0, pathProg.LastIndexOf(@"\") + 1) + @"\CTUtility.accdb", pathData + @"\CTUtility.accdb");
            }
            string strCON = "Provider = Microsoft.ACE.OLEDB.12.0; Persist Security Info = True;Jet OLEDB:Database Password=<DATABASE_PASSWORD>; Data Source = " + pathData + @"\CTUtility.accdb";
            Globals.pathLog = pathLog;
            Globals.pathData = pathData;
            Globals.pathTemp = pathTemp;
            Globals.pathProg = pathProg;
            Globals.strCON = strCON;

        }
    }

    public static class Globals
    {
        /// <summary>
        /// Main reads it after frmInizializzazione closes; false stops start-up.
        /// </summary>
        public static bool Inizializzazione = false;

        public static string pathLog = "";
        public static string pathData = "";
        public static string pathTemp = "";
        public static string pathProg = "";
        public static string strCON = "";
        public static string Email = "";
        public static string NumeroLicenza = "";
        public static string CodiceAttivazione = "";
        public static bool LicenzaScaduta = false;
        public static bool DebugMode = false;
        public static bool AggiornamentiPrecedenti = false;
        public static bool DatabaseDriverMissed = false;

        /// <summary>
        /// Taken from the UrlServizi app setting, falling back to a built-in template when the key
        /// is absent.
        /// </summary>
        public static string URL = System.Configuration.ConfigurationManager.AppSettings["UrlServizi"] ?? @"https://ext.processotelematico.giustizia.it/pda/pycons/####/@@@@";
        public static string urlFolder = "";
        public static string Sigla = "";
        public static string CodiceFiscale = "";
        public static string Ufficio = "";
        public static string Registro = "";
        public static string Ruolo = "";
        public static string Numero = "";
        public static string Anno = "";
        public static string DataScadenzaCertificato = "";

        public static bool ChiudiProgrammaPerAggiornamento = false;
        public static bool AnnoAvvio = false;

        /// <summary>
        /// Rows of three codes: column 0 is the fiscal code, 1 the licence number and 2 the
        /// activation code, as marked in Main.
        /// </summary>
        public static string[,] Doctors = new string[99, 3];
        /// <summary>
        /// Holds the selected row of Doctors, or one of the special values -1, 100 or 1000 that
        /// Main checks after the selection dialog.
        /// </summary>
        public static int iDoc = 0;
    }
}
