/*
 * Main MDI window. On load it fills the status bar, checks the activation code and the dates it
 * carries, and may lock the working menus; menu items open child forms, modal dialogs, the website
 * or a mail client. The check rebuilds the code with KeyCheck from the fiscal code, the license
 * number and the code's two date groups, and DateCheck turns each group into a date. On closing, a
 * flag set by the exit path decides whether a close with open child windows is allowed, then a
 * database parameter decides whether the user's working folder is backed up. The backup copies
 * files, flattens office and register folders, and renames stored documents and attachments to
 * names read from the per-user archive database; Posizione records the current step for error
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;

namespace CTUtility
{
    public partial class mdiMain : Form
    {
        /// <summary>
        /// Last step reached during backup, shown and logged when the closing handler catches an
        /// error.
        /// </summary>
        string Posizione = "";
        /// <summary>
        /// Set to true only by the exit path (menu item or refusing an expired license), so the
        /// closing handler lets the form close even with children open; the handler resets it on
        /// every close attempt.
        /// </summary>
        public bool UserClosing;
        public mdiMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: the license check may set Globals.LicenzaScaduta, which is read right
        /// after to disable the working menus.
        /// </summary>
        private void mdiMain_Load(object sender, EventArgs e)
        {
            Carica_StatusBar();
            Controllo_Licenza();

            if (Globals.LicenzaScaduta == true)
            {
                interrogazionePSTToolStripMenuItem.Enabled = false;
                gestioneUfficiToolStripMenuItem.Enabled = false;
                impostazioneParametriToolStripMenuItem.Enabled = false;

                // Opens the activation input box as an MDI child so a new code can be entered
                // while the other items stay locked.
                estenzioneLicenzaDusoToolStripMenuItem.PerformClick();
            }

            // Appends the process bitness to the title, e.g. "CTUtility x64" for a 64-bit process.
            if (Environment.Is64BitProcess) {
                this.Text = this.Text + " x64";
            } else {
                this.Text = this.Text + " x86";
            }
        }
        private void Carica_StatusBar()
        {
            //StatusBar Carica
            toolStripStatusLabel1.Text = "Utente " + Globals.CodiceFiscale;
            toolStripStatusLabel2.Text = "Versione " + Application.ProductVersion;
            toolStripStatusLabel3.Text = "Licenza d'uso numero " + Globals.NumeroLicenza;

        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs every second through the timer set in the designer; "dddd" and "MMMM" give day
            // and month names in the current culture.
            toolStripStatusLabel4.Text = DateTime.Now.ToString("dddd dd MMMM yyyy - HH:mm:ss");
        }

        private void interrogazionePSTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each click creates a new instance, so several query windows can be open at once.
            frmCTUtility newMDIChild = new frmCTUtility();
            newMDIChild.MdiParent = this;
            newMDIChild.Show();
        }

        private void uscitaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Marks the close as requested from the menu so the closing handler does not block it
            // when child windows are open.
            UserClosing = true;
            Close();
        }

        #region Procedura licenza d'uso
        /// <summary>
        /// Controllo della licenza d'uso del programma
        /// </summary>
        private void Controllo_Licenza()
        {
            // If a parse below fails, the variable keeps this default value and the date
            // arithmetic later runs on it.
            DateTime dti = new DateTime();                      //data rilascio
            DateTime dtf = new DateTime();                      //data scadenza attivazione
            DateTime dto = new DateTime();                      //data di utilizzo
            //Controlla che la licenza attivata sia valida
            if (string.Compare(KeyCheck(Globals.CodiceAttivazione, Globals.CodiceFiscale, Globals.NumeroLicenza), Globals.CodiceAttivazione) != 0)
            {
                // The stored code is accepted only if KeyCheck, given the same fiscal code,
                // license number and the code's own date groups, rebuilds it exactly; any
                // difference ends the check before the dates are read.
                licenza_fasulla();
                return;
            }

            //Controllo licenza
            //date da codici attivazione
            string sDti = DateCheck(Globals.CodiceAttivazione.Substring(18, 5));
            // DateCheck returns YYMMDD, so this reorders it to dd/MM/20yy to fit the ParseExact
            // format below; characters 18 to 22 of the code hold the issue date group and 24 to 28
            // the end date group.
            sDti = sDti.Substring(4, 2) + "/" + sDti.Substring(2, 2) + "/20" + sDti.Substring(0, 2);

            string sDtf = DateCheck(Globals.CodiceAttivazione.Substring(24, 5));
            sDtf = sDtf.Substring(4, 2) + "/" + sDtf.Substring(2, 2) + "/20" + sDtf.Substring(0, 2);

            //data di sistema
            string sDto;
            DateTime oggi = DateTime.Now;
            // Formatting today as a date-only string and parsing it back drops the time of day, so
            // the day differences below are whole numbers.
            sDto = oggi.ToString("dd/MM/yyyy");

            //Converte le stringhe in formato data
            try
            {
                dti = DateTime.ParseExact(sDti, "dd/MM/yyyy", CultureInfo.CurrentCulture);
            }
            catch (FormatException fex)
            {
                int err = fex.HResult;

                // A failed parse is logged with the field name and the method goes on with the
                // default date.
                clsMain.Scrivi_Log(err.ToString() + " " + fex.Message, "mdiMain", "Controllo_Licenza - Campo : dti");
            }
            try
            {
                dtf = DateTime.ParseExact(sDtf, "dd/MM/yyyy", CultureInfo.CurrentCulture);
            }
            catch (FormatException fex)
            {
                int err = fex.HResult;

                clsMain.Scrivi_Log(err.ToString() + " " + fex.Message, "mdiMain", "Controllo_Licenza - Campo : dtf");
            }
            try
            {
                dto = DateTime.ParseExact(sDto, "dd/MM/yyyy", CultureInfo.CurrentCulture);
            }
            catch (FormatException fex)
            {
                int err = fex.HResult;

                clsMain.Scrivi_Log(err.ToString() + " " + fex.Message, "mdiMain", "Controllo_Licenza - Campo : dto");
            }

            //Calcola la diferenza fra giorni del periodo di attivazione
            TimeSpan intPeriodo = dti.Subtract(dtf);
            // An activation period of exactly 30 days marks a demo license; the factor -1 is
            // needed because issue minus end date is negative when the end follows the issue.
            if (intPeriodo.TotalDays * -1 == 30)
            {
                //Controlla se attivazione dimostrativa
                intPeriodo = dto.Subtract(dtf);
                // Days from the end date to today: zero or negative means still valid, e.g. -12
                // means 12 days remain.
                var rgg = intPeriodo.TotalDays;

                // Any day after the end date gives 1 or more, since neither date has a time part.
                if (rgg >= 1)
                {
                    licenza_scaduta();
                    return;
                }
                else
                {
                    toolStripProgressBar1.Visible = true;
                    toolStripProgressBar1.ToolTipText = ((rgg * -1).ToString() + " giorni restanti al termine della versione dimostrativa.");
                    // The designer sets the bar's maximum to 30, the demo length, so the bar shows
                    // the days left.
                    toolStripProgressBar1.Value = Convert.ToInt32(rgg * -1);
                }
            }
            else
            {
                //Calcola la diferenza fra giorni di utilizzo e fine attivazione
                intPeriodo = dto.Subtract(dtf);
                var dgg = intPeriodo.TotalDays;

                // Example: dgg = -10 is inside the warning band from -15 to 0 and shows "tra 10
                // giorni"; dgg = -20 shows nothing; dgg = 1 expires.
                if (dgg >= 1)
                {
                    licenza_scaduta();
                    return;
                }
                else if (dgg >= -15)
                {
                    licenza_in_scadenza(dgg);
                }
            }
        }

        private void licenza_fasulla()
        {
            // Shown when the rebuilt code does not match; Yes opens the product site, and either
            // answer marks the license expired so Load locks the menus.
            if (MessageBox.Show("Il codice licenza indicato non è corretto\r\n" +
                "oppure è terminato il periodo di validità.\r\n" +
                "Per acquistare un codice licenza valido e\r\n" +
                "per ulteriori informazioni consultare il sito:\r\n" +
                "www.prodotto.example\r\n\r\n" +
                "Scegliere Si per accedere al sito.\r\n",
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                Process.Start("https://www.prodotto.example");
            }

            Globals.LicenzaScaduta = true;
        }
        /// <summary>
        /// gg is the non-positive day difference from the check, negated for display.
        /// </summary>
        private void licenza_in_scadenza(Double gg)
        {
            if (MessageBox.Show("La licenza scadrà tra " + (gg * -1).ToString() + " giorni.\r\n" +
                "Per rinnovare la licenza in vostro uso e\r\n" +
                "per ulteriori informazioni consultare il sito:\r\n\r\n" +
                "www.prodotto.example\r\n\r\n" +
                "Scegliere Si per accedere al sito.\r\n" +
                "Scegliere No per continuare.",
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                Process.Start("https://www.prodotto.example");
            }
        }

        private void licenza_scaduta()
        {
            // Yes keeps the program open with the license flagged expired, so Load disables the
            // menus and opens the activation box; No closes the main form through the exit path.
            if (MessageBox.Show("Il periodo di validità della licenza è terminato.\r\n" +
                "Per rinnovare la licenza in vostro uso e\r\n" +
                "per ulteriori informazioni consultare il sito:\r\n\r\n" +
                "www.prodotto.example\r\n\r\n" +
                "Se si è in possesso di un nuovo codice attivazione:\r\n" +
                "Premere Si per inserirlo\r\n" +
                "Premere No per uscire dal programma\r\n",
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                Globals.LicenzaScaduta = true;
            }
            else
            {
                UserClosing = true;
                Close();
            }
        }

        /// <summary>
        /// Funzione controllo codice licenza
        /// </summary>
        private static string KeyCheck(string keycode, string codice, string license)
        {
            // Builds a 29-character code: three five-character groups derived from the fiscal code
            // and license number, joined by "-", then the issue and end date groups copied from
            // keycode; keycode must therefore be at least 29 characters long.
            int LEN = codice.Length;
            // license must be numeric text, otherwise Convert.ToInt64 throws.
            long LIC = Convert.ToInt64(license);

            // Both decoded dates are summed into the seed of every generated character, so
            // changing either date changes the expected code.
            string sdti = DateCheck(keycode.Substring(18, 5));
            float g1 = Convert.ToSingle(sdti.Substring(0, 2));           //anno data rilascio
            float m1 = Convert.ToSingle(sdti.Substring(2, 2));           //mese data rilascio
            float a1 = System.Convert.ToSingle(sdti.Substring(4, 2));    //giorno data rilascio
            string sdtf = DateCheck(keycode.Substring(24, 5));
            float g2 = Convert.ToSingle(sdtf.Substring(0, 2));           //anno data validita
            float m2 = System.Convert.ToSingle(sdtf.Substring(2, 2));    //mese data validita
            float a2 = System.Convert.ToSingle(sdtf.Substring(4, 2));    //giorno data validita
            float K = 0;
            float X = 0;
            float N = 0;
            float I = 0;
            float C = 0;
            float CODEVAL = 0;
            float ASC = 0;
            float temp = 0;
            string codeout = "";

            // The outer loop over K = 1 to 3 gives the three groups, the inner loop over X = 1 to
            // 5 the five characters of each group.
            K = (float)1;
            while (K <= 3)
            {
                X = (float)1;
                while (X <= 5)
                {
                    N = 0;
                    I = Math.Abs(Convert.ToSingle(Math.Truncate(Math.Sin(LEN + Math.Cos((double)K) + 1) * Math.Cos(Math.Sin(K) + 1) * LEN)));

                    ASC = 0;
                    while (ASC < LEN)
                    {
                        CODEVAL = Convert.ToChar(codice.Substring(Convert.ToInt32(ASC), 1));
                        temp = Convert.ToSingle(Math.Truncate(Math.Abs(Convert.ToSingle(Math.Sin(CODEVAL + Math.Cos(K)) * LEN))));
                        I = I + temp + X + (g1 + m1 + a1) + (g2 + m2 + a2);
                        ASC++;
                    }

                    // Each pass leaves CODEVAL at the value computed for the last temp below I; N
                    // shifts the sine argument until an accepted character comes out.
                    while (true)
                    {
                        temp = (float)1;
                        while (temp < I)
                        {
                            double LN = Math.Sin(Convert.ToDouble(LIC));
                            // Truncate(|sin| * 50) + 32 gives values from 32 to 82, which are
                            // printable ASCII characters.
                            CODEVAL = Convert.ToSingle(Math.Truncate(Math.Abs(Math.Sin(Convert.ToDouble(temp * LEN + LN + N))) * (float)50) + (float)32);
                            temp++;
                        }
                        // Rejects values below the ASCII digit '0', those between '9' and 'A', and
                        // a repeat of the previous character C, nudging N by a different step for
                        // each case; only digits and uppercase letters leave the loop.
                        if (CODEVAL <= 47)
                        {
                            N++;
                        }
                        else if (CODEVAL >= 58 && CODEVAL <= 64)
                        {
                            N += 2;
                        }
                        else if (CODEVAL >= 91)
                        {
                            N += 3;
                        }
                        else if (CODEVAL.Equals(C))
                        {
                            N += LEN;
                        }
                        else
                        {
                            break;
                        }
                    }
                    codeout += (char)CODEVAL;
                    // Remembered so the next character differs from this one; C is not reset
                    // between groups, so this holds across the dashes too.
                    C = Convert.ToSingle(CODEVAL);
                    X++;
                }
                // Dashes go only between groups, not after the third.
                if (K < 3)
                    codeout += "-";
                K++;
            }
            // Appends the original date groups unchanged so the result can be compared character
            // for character with the stored code.
            return codeout + "-" + keycode.Substring(18, 5) + "-" + keycode.Substring(24, 5);
        }

        /// <summary>
        /// Converte le date dal formato esadecimale
        /// </summary>
        private static string DateCheck(string test)
        {
            // Decodes a five-character group as year (characters 0 and 1), month (character 2) and
            // day (characters 3 and 4) and returns them as a six-digit YYMMDD string.
            float anno = 0;
            float mese = 0;
            float giorno= 0;
            string codeout = "";
            string s1 = "", s2="", s3="";

            codeout = test;

            // When the first character is a letter, only the second one counts: a digit gives its
            // own value and a letter A to Z gives 10 to 35, its character code minus 55.
            if (Convert.ToChar(codeout.Substring(0, 1)) >= 'A') {
                if (Convert.ToChar(codeout.Substring(1, 1)) <= '9')
                {
                    anno = Convert.ToSingle(codeout.Substring(1, 1));
                }
                if (Convert.ToChar(codeout.Substring(1, 1)) >= 'A')
                {
                    anno = Convert.ToChar(codeout.Substring(1, 1)) - 55;
                }
            }
            else
            {
                // Otherwise the pair is read as hexadecimal, e.g. "17" gives 23.
                anno = Int32.Parse(codeout.Substring(0, 2),System.Globalization.NumberStyles.HexNumber);
            }

            // The month is a single hexadecimal digit, e.g. "C" gives 12.
            mese = Int32.Parse(codeout.Substring(2, 1),System.Globalization.NumberStyles.HexNumber);

            // The day uses the same two cases as the year, e.g. "1F" gives 31 and so does "AV",
            // since 'V' minus 55 is 31.
            if (Convert.ToChar(codeout.Substring(3, 1)) >= 'A')
            {
                if (Convert.ToChar(codeout.Substring(4, 1)) <= '9')
                {
                    giorno = Convert.ToSingle(codeout.Substring(4, 1));
                }
                if (Convert.ToChar(codeout.Substring(4, 1)) >= 'A')
                {
                    giorno = Convert.ToChar(codeout.Substring(4, 1)) - 55;
                }
            }
            else
            {
                giorno = Int32.Parse(codeout.Substring(3, 2),System.Globalization.NumberStyles.HexNumber);
            }

            // Values up to 9 get a leading zero so each part takes two characters and callers can
            // cut the result at positions 0, 2 and 4.
            if (anno <=9)
                s1 = "0" + Convert.ToString(anno);
            else
                s1 = Convert.ToString(anno);
            
            if (mese <=9)
                s2 = "0" + Convert.ToString(mese);
            else
                s2 = Convert.ToString(mese);

            if (giorno <=9)
                s3 = "0" + Convert.ToString(giorno);
            else
                s3 = Convert.ToString(giorno);

            return s1 + s2 + s3;
        }
        #endregion

        private void cTUtilitySulWebToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the product website in the default browser.
            Process.Start("http://www.prodotto.example");
        }

        private void informazioniSullaProceduraToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal, so the main window waits until the information window is closed.
            frmSplash frmSplash=new frmSplash();
            frmSplash.ShowDialog();
        }

        private void aggiornamentoProceduraOnlineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Set before the update dialog opens; the dialog runs modally and may set
            // Globals.ChiudiProgrammaPerAggiornamento.
            Globals.AggiornamentiPrecedenti = true;
            frmAggiornamento frmAggiornamento=new frmAggiornamento();
            frmAggiornamento.ShowDialog();
            // Exits through the menu handler so UserClosing is set and open child windows do not
            // block the close.
            if (Globals.ChiudiProgrammaPerAggiornamento)
                uscitaToolStripMenuItem_Click(sender, e);
        }

        private void supportoTecnicoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The mailto link opens the default mail client with subject and body already filled
            // in.
            Process.Start("mailto:assistenza@prodotto.example?subject=Richiesta assistenza procedura CTUtility&body=Descrivi la tua richiesta o inviaci suggerimenti e commenti");
        }

        private void estenzioneLicenzaDusoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmInputBox newMDIChild = new frmInputBox();
            newMDIChild.MdiParent = this;
            // The title shows the current license number, the one the new activation code must
            // match.
            newMDIChild.Text = "Numero Licenza : " + Globals.NumeroLicenza;
            newMDIChild.Show();
        }

        private void gestioneUfficiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Like the other child forms, a new instance is created on each click and hosted
            // inside this window.
            frmUffici newMDIChild = new frmUffici();
            newMDIChild.MdiParent = this;
            newMDIChild.Show();
        }

        private void impostazioneParametriToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmParametri newMDIChild = new frmParametri();
            newMDIChild.MdiParent = this;
            newMDIChild.Show();
        }

        private void graficiEStatisticheToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmGraficiStatistiche frmGraficiStatistiche = new frmGraficiStatistiche();
            frmGraficiStatistiche.MdiParent = this;
            frmGraficiStatistiche.Show();

        }

        /// <summary>
        /// True while a backup runs; Application.DoEvents during copying lets further close
        /// requests arrive, and this flag cancels them.
        /// </summary>
        private bool backupInCorso = false;

        private void mdiMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the user-initiated case has a rule; every other reason goes straight on to the
            // backup steps.
            switch (e.CloseReason)
            {
                case CloseReason.UserClosing:
                    // Controlla se ci sono finestre MDI aperte
                    if (!UserClosing && this.MdiChildren.Length > 0)
                    {
                        // Clicking the window's close box with child forms open is refused; the
                        // user must use the exit item, which sets UserClosing first.
                        MessageBox.Show("Uscire dal programma utilizzando l'opzione del menù o il pulsante Uscita.",
                                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        e.Cancel = true; // blocca la chiusura
                    }
                    break;

                case CloseReason.None:
                    // Nessuna azione specifica
                    break;

                case CloseReason.WindowsShutDown:
                    // Spegnimento del sistema
                    break;

                case CloseReason.MdiFormClosing:
                    // Chiusura di una child MDI
                    break;

                case CloseReason.TaskManagerClosing:
                    // Chiusura tramite Task Manager
                    break;

                case CloseReason.FormOwnerClosing:
                    // Chiusura da parte del form proprietario
                    break;

                case CloseReason.ApplicationExitCall:
                    // Uscita tramite Application.Exit()
                    break;

                default:
                    // Per eventuali valori futuri
                    break;
            }

            // Reset on every attempt, so one exit from the menu allows one close only.
            UserClosing = false;
            if (e.Cancel)
                return;

            // A close arriving while a backup is already running is refused.
            if (backupInCorso) {
                e.Cancel = true;
                return;
            }

            try {
                // Kept when the parameters row or its value is missing or null: "1" asks the user,
                // "2" skips the backup, "3" backs up without asking.
                string parametroBackup = "1";

                using (OleDbConnection con = new OleDbConnection(Globals.strCON)) {
                    con.Open();
                    using (OleDbCommand cmd = new OleDbCommand("SELECT par_backup FROM parametri WHERE par_id = 1", con)) {
                        object risultato = cmd.ExecuteScalar();
                        if (risultato != null && risultato != DBNull.Value) {
                            parametroBackup = risultato.ToString().Trim();
                        }
                    }
                }

                if (parametroBackup == "2")
                    return;

                if (parametroBackup != "3" &&
                    MessageBox.Show("Eseguire il salvataggio dei dati prima di uscire?",
                                    Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;

                // Set before copying starts so reentrant close events see it; the finally block
                // clears it and restores the cursors whether the backup succeeded or failed.
                backupInCorso = true;
                Cursor.Current = Cursors.WaitCursor;
                this.UseWaitCursor = true;

                Posizione = "Avvio backup";
                Backup_Documenti();
            }
            catch (Exception ex) {
                // Any failure in reading the parameter or backing up is logged with the last step
                // and cancels the close, so the program stays open.
                clsMain.Scrivi_Log(ex.HResult.ToString() + " " + ex.Message, "mdiMain", "Backup_Documenti - Posizione : " + Posizione);
                MessageBox.Show("Errore durante il backup dei documenti:\r\n" + ex.Message + "\r\nPosizione: " + Posizione,
                                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
            finally {
                this.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
                backupInCorso = false;
            }
        }

        private void Backup_Documenti() {
            // The application's working folder under local application data; each user's data sits
            // in a subfolder named by fiscal code.
            string local = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "GalsaRix", "CTUtility");

            // Default destination in the user's Documents, replaced by the par_folder_backup
            // parameter when that is not blank.
            string destinazioneOriginale = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                "Documents", "GalsaRix", "CTUtility");
            string destinazione = destinazioneOriginale;

            using (OleDbConnection con = new OleDbConnection(Globals.strCON)) {
                con.Open();
                using (OleDbCommand cmd = new OleDbCommand("SELECT par_folder_backup FROM parametri WHERE par_id = 1", con)) {
                    object risultato = cmd.ExecuteScalar();
                    if (risultato != null && risultato != DBNull.Value && !string.IsNullOrWhiteSpace(risultato.ToString())) {
                        destinazione = risultato.ToString().Trim();
                    }
                }
            }

            string origine = Path.Combine(local, Globals.CodiceFiscale);
            // Nothing is backed up if the user has no working folder.
            if (!Directory.Exists(origine)) return;

            string destinazioneCf = Path.Combine(destinazione, Globals.CodiceFiscale);
            // Both paths are made absolute and end in one separator, so a folder "ABC" is not
            // taken as containing "ABCD"; the comparison ignores case.
            string origineCfNormalizzata = Path.GetFullPath(origine).TrimEnd('\\') + Path.DirectorySeparatorChar;
            string destinazioneCfNormalizzata = Path.GetFullPath(destinazioneCf).TrimEnd('\\') + Path.DirectorySeparatorChar;

            // Refuses a destination that lies inside the working folder or contains it: deleting
            // the old backup below would then remove working data, or the copy would include its
            // own output.
            if (destinazioneCfNormalizzata.StartsWith(origineCfNormalizzata, StringComparison.OrdinalIgnoreCase) ||
                origineCfNormalizzata.StartsWith(destinazioneCfNormalizzata, StringComparison.OrdinalIgnoreCase))
                throw new IOException("La destinazione del backup coincide con la cartella operativa o la contiene.");

            statusStrip1.Refresh();

            // Reads the archive database before anything at the destination is removed, so a read
            // error cancels the backup with the previous copy still in place.
            var documentiBackup = Carica_Nomi_Backup(origine, Globals.CodiceFiscale);

            Posizione = "Creazione destinazione: " + destinazione;
            Directory.CreateDirectory(destinazione);

            if (Directory.Exists(destinazioneCf)) {
                Posizione = "Cancellazione backup precedente: " + destinazioneCf;
                // The previous backup of this fiscal code is removed entirely, so files deleted
                // from the working folder do not remain in the backup.
                Directory.Delete(destinazioneCf, true);
            }

            Posizione = "Creazione cartella codice fiscale: " + destinazioneCf;
            Directory.CreateDirectory(destinazioneCf);

            // Files directly in the application folder go to the destination root, outside the
            // fiscal code folder; subfolders there are not copied by this loop.
            foreach (string fileAppdata in Directory.GetFiles(local)) {
                string fileDestinazione = Path.Combine(destinazione, Path.GetFileName(fileAppdata));
                Posizione = "Copia file: " + fileDestinazione;
                File.Copy(fileAppdata, fileDestinazione, true);
            }

            foreach (string fileCodiceFiscale in Directory.GetFiles(origine)) {
                string fileDestinazione = Path.Combine(destinazioneCf, Path.GetFileName(fileCodiceFiscale));
                Posizione = "Copia file: " + fileDestinazione;
                File.Copy(fileCodiceFiscale, fileDestinazione, true);
            }

            // Walks exactly three folder levels, office, register and case folder; files lying
            // directly in office or register folders are not copied.
            foreach (string ufficioPath in Directory.GetDirectories(origine)) {
                foreach (string registroPath in Directory.GetDirectories(ufficioPath)) {
                    foreach (string fascicoloPath in Directory.GetDirectories(registroPath)) {
                        string nomeFascicolo = Path.GetFileName(fascicoloPath);
                        string nomeFascicoloDestinazione = nomeFascicolo;
                        int progressivoFascicolo = 1;

                        // Office and register levels are flattened into one folder, so equal folder
                        // names collide and get "(1)", "(2)", and so on. Example: a second
                        // "2023457" becomes "2023457(1)".
                        while (Directory.Exists(Path.Combine(destinazioneCf, nomeFascicoloDestinazione)) ||
                               File.Exists(Path.Combine(destinazioneCf, nomeFascicoloDestinazione)))
                        {
                            nomeFascicoloDestinazione = nomeFascicolo + "(" + progressivoFascicolo.ToString() + ")";
                            progressivoFascicolo++;
                        }

                        string destinazioneFascicolo = Path.Combine(destinazioneCf, nomeFascicoloDestinazione);

                        Posizione = "Copia fascicolo: " + destinazioneFascicolo;
                        Copia_Cartella_Backup(fascicoloPath, destinazioneFascicolo);

                        // A case folder name is read as a four-character year followed by the
                        // number, e.g. "2023457" gives the key office|register|2023|457, the same
                        // shape Carica_Nomi_Backup builds.
                        if (nomeFascicolo.Length >= 5) {
                            string chiaveFascicolo =
                                Path.GetFileName(ufficioPath) + "|" +
                                Path.GetFileName(registroPath) + "|" +
                                nomeFascicolo.Substring(0, 4) + "|" +
                                nomeFascicolo.Substring(4);

                            if (documentiBackup.ContainsKey(chiaveFascicolo)) {
                                Posizione = "Rinomina fascicolo: " + destinazioneFascicolo;
                                Rinomina_Fascicolo_Backup(destinazioneFascicolo, documentiBackup[chiaveFascicolo]);
                            }
                        }

                        // Keeps the window painting during a long backup; this is also why
                        // backupInCorso guards against a second close.
                        Application.DoEvents();
                    }
                }
            }

            statusStrip1.Refresh();
        }

        private void Copia_Cartella_Backup(string cartellaOrigine, string cartellaDestinazione) {
            Posizione = "Creazione sottocartella: " + cartellaDestinazione;
            // Overwrite is on, so copying into an existing folder replaces files with the same
            // name.
            Directory.CreateDirectory(cartellaDestinazione);

            foreach (string fileOrigine in Directory.GetFiles(cartellaOrigine)) {
                string fileDestinazione = Path.Combine(cartellaDestinazione, Path.GetFileName(fileOrigine));
                Posizione = "Copia file: " + fileDestinazione;
                File.Copy(fileOrigine, fileDestinazione, true);
                Application.DoEvents();
            }

            // Recurses, so every level below the case folder is copied.
            foreach (string sottocartellaOrigine in Directory.GetDirectories(cartellaOrigine)) {
                string sottocartellaDestinazione = Path.Combine(cartellaDestinazione, Path.GetFileName(sottocartellaOrigine));
                Posizione = "Copia sottocartella: " + sottocartellaDestinazione;
                Copia_Cartella_Backup(sottocartellaOrigine, sottocartellaDestinazione);
            }
        }

        /// <summary>
        /// Returns a file name that is valid and free in cartella and reserves it in nomiUsati; a
        /// non-empty estensioneCartella names a companion folder (name plus that ending) that must
        /// be free too.
        /// </summary>
        private string Nome_Backup_Univoco(string nomeOriginale, string cartella, string estensioneCartella, HashSet<string> nomiUsati) {
            string nome = nomeOriginale;
            // Each invalid character becomes '_' and trailing spaces and dots are removed, since
            // Windows does not keep them at the end of file names.
            foreach (char caratteriNonValido in Path.GetInvalidFileNameChars())
                nome = nome.Replace(caratteriNonValido, '_');
            nome = nome.TrimEnd(' ', '.');

            if (string.IsNullOrWhiteSpace(nome))
                nome = "Documento";

            // The extension is kept whole and only the base is cut, so ".pdf" survives truncation.
            string estensioneFile = Path.GetExtension(nome);
            string nomeBase = nome.Substring(0, nome.Length - estensioneFile.Length);
            int progressivo = 0;

            while (true) {
                string suffisso = progressivo == 0 ? "" : "_" + progressivo.ToString();
                // Room left for the base: e.g. a 200-character folder, ".Allegati" (9) and ".pdf"
                // (4) with no suffix leave 259 - 200 - 1 - 9 - 4 - 0 = 45 characters; the 1 is the
                // path separator.
                int lunghezzaMaxNomeBase =
                    259 -
                    cartella.Length -
                    1 -
                    estensioneCartella.Length -
                    estensioneFile.Length -
                    suffisso.Length;

                // If not even one character fits, longer suffixes cannot help, so it throws
                // instead of looping.
                if (lunghezzaMaxNomeBase < 1)
                    throw new PathTooLongException("Percorso di esportazione troppo lungo: " + cartella);

                string nomeBaseValido = nomeBase;
                if (nomeBaseValido.Length > lunghezzaMaxNomeBase)
                    nomeBaseValido = nomeBaseValido.Substring(0, lunghezzaMaxNomeBase);

                string nomeFileValido = nomeBaseValido + suffisso + estensioneFile;
                string percorsoFile = Path.Combine(cartella, nomeFileValido);

                // The set also catches names handed out where no file was created under that name,
                // e.g. a document that has only an attachments folder.
                if (!nomiUsati.Contains(nomeFileValido) &&
                    !File.Exists(percorsoFile) &&
                    !Directory.Exists(percorsoFile + estensioneCartella)) {
                    nomiUsati.Add(nomeFileValido);
                    return nomeFileValido;
                }

                // The next try adds "_1", then "_2", and so on, e.g. "Atto.pdf" becomes
                // "Atto_1.pdf".
                progressivo++;
            }
        }

        /// <summary>
        /// Reads the per-user archive database in the working folder and groups its level 1 and 2
        /// rows by office|register|year|number, ignoring case, keeping arc_id order within each
        /// group.
        /// </summary>
        private Dictionary<string, List<System.Data.DataRow>> Carica_Nomi_Backup(string cartellaCodiceFiscale, string codiceFiscale) {
            var documentiPerFascicolo = new Dictionary<string, List<System.Data.DataRow>>(StringComparer.OrdinalIgnoreCase);
            string percorsoDbAccessAccdb = Path.Combine(cartellaCodiceFiscale, "CTUtility.accdb");
            string stringaConnessioneAccess = "Provider=Microsoft.ACE.OLEDB.12.0;Persist Security Info=True;Jet OLEDB:Database Password=<DB_PASSWORD>;Data Source=" + percorsoDbAccessAccdb;

            string query = "SELECT arc_ufficio, arc_registro, arc_rg_anno, arc_rg_numero, arc_nodo_livello, arc_nodo_padre, arc_nodo_chiave, arc_nodo_nome_file ";
            // Levels are compared as text, and rows come in arc_id order, so rename collisions are
            // resolved in that order.
            query += "FROM archivio WHERE arc_codice_fiscale = ? AND arc_nodo_livello BETWEEN '1' AND '2' ORDER BY arc_id";

            var tabella = new System.Data.DataTable();

            using (OleDbConnection connessione = new OleDbConnection(stringaConnessioneAccess)) {
                using (OleDbCommand comando = new OleDbCommand(query, connessione)) {
                    // OleDb binds "?" placeholders by position, so the fiscal code fills the only
                    // one.
                    comando.Parameters.AddWithValue("?", codiceFiscale);
                    using (OleDbDataAdapter adattatore = new OleDbDataAdapter(comando)) {
                        // Fill opens and closes the connection itself.
                        adattatore.Fill(tabella);
                    }
                }
            }

            // The key must match the one built from folder names in Backup_Documenti, or the case
            // folder is copied without renaming.
            foreach (System.Data.DataRow documento in tabella.Rows) {
                string chiaveFascicolo =
                    documento["arc_ufficio"].ToString() + "|" +
                    documento["arc_registro"].ToString() + "|" +
                    documento["arc_rg_anno"].ToString() + "|" +
                    documento["arc_rg_numero"].ToString();

                if (!documentiPerFascicolo.ContainsKey(chiaveFascicolo))
                    documentiPerFascicolo.Add(chiaveFascicolo, new List<System.Data.DataRow>());

                documentiPerFascicolo[chiaveFascicolo].Add(documento);
            }

            return documentiPerFascicolo;
        }

        /// <summary>
        /// Renames files in a copied case folder from their stored names (arc_nodo_chiave) to their
        /// document names (arc_nodo_nome_file); level 1 rows are main documents, level 2 rows
        /// attachments of the level 1 row named in arc_nodo_padre.
        /// </summary>
        private void Rinomina_Fascicolo_Backup(string cartellaDestinazione, List<System.Data.DataRow> documenti) {
            var nomiUsatiFile = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var cartelleAllegato = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Primo passaggio: rinomina documenti principali e relative cartelle allegati.
            foreach (System.Data.DataRow documento in documenti) {
                if (documento["arc_nodo_livello"].ToString() != "1")
                    continue;

                string nomeArchivioOriginale = documento["arc_nodo_chiave"].ToString();
                string pathFileOriginale = Path.Combine(cartellaDestinazione, nomeArchivioOriginale);
                string pathCartellaAllegatiOriginale = Path.Combine(cartellaDestinazione, nomeArchivioOriginale + ".Allegati");
                // A main document's attachments sit in a sibling folder named after its stored
                // name plus ".Allegati".
                bool haAllegati = Directory.Exists(pathCartellaAllegatiOriginale);

                if (!File.Exists(pathFileOriginale) && !haAllegati)
                    continue;

                string nomeFileDocumento = documento["arc_nodo_nome_file"].ToString();
                // Passing ".Allegati" makes the new name free also as a folder with that ending,
                // so the renamed attachments folder cannot collide.
                string nomeProtocollo = Nome_Backup_Univoco(nomeFileDocumento, cartellaDestinazione, haAllegati ? ".Allegati" : "", nomiUsatiFile);

                if (File.Exists(pathFileOriginale)) {
                    Directory.CreateDirectory(cartellaDestinazione);
                    // The move is skipped when the new name equals the old one ignoring case.
                    if (!string.Equals(pathFileOriginale, Path.Combine(cartellaDestinazione, nomeProtocollo), StringComparison.OrdinalIgnoreCase)) {
                        Posizione = "Rinomina documento: " + pathFileOriginale;
                        File.Move(pathFileOriginale, Path.Combine(cartellaDestinazione, nomeProtocollo));
                    }
                }

                if (haAllegati) {
                    string pathCartellaAllegatiProtocollo = Path.Combine(cartellaDestinazione, nomeProtocollo + ".Allegati");
                    if (!string.Equals(pathCartellaAllegatiOriginale, pathCartellaAllegatiProtocollo, StringComparison.OrdinalIgnoreCase)) {
                        Posizione = "Rinomina cartella allegati: " + pathCartellaAllegatiOriginale;
                        Directory.Move(pathCartellaAllegatiOriginale, pathCartellaAllegatiProtocollo);
                    }

                    // Records the renamed folder under the stored name, which level 2 rows use as
                    // their parent; the first pass must finish before the second reads it.
                    cartelleAllegato[nomeArchivioOriginale] = pathCartellaAllegatiProtocollo;
                }
            }

            // Attachment names only need to be unique inside their own folder, so each parent gets
            // its own set.
            var nomiUsatiPerCartella = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

            // Secondo passaggio: rinomina gli allegati nelle rispettive cartelle .Allegati.
            foreach (System.Data.DataRow documento in documenti) {
                if (documento["arc_nodo_livello"].ToString() != "2")
                    continue;

                string archivioPadre = documento["arc_nodo_padre"].ToString();
                // Attachments whose parent had no attachments folder, or was not found on disk,
                // are left as they are.
                if (!cartelleAllegato.ContainsKey(archivioPadre))
                    continue;

                string cartellaAllegati = cartelleAllegato[archivioPadre];
                string nomeArchivioAllegato = documento["arc_nodo_chiave"].ToString();
                string pathAllegatoOriginale = Path.Combine(cartellaAllegati, nomeArchivioAllegato);

                if (!File.Exists(pathAllegatoOriginale))
                    continue;

                if (!nomiUsatiPerCartella.ContainsKey(archivioPadre))
                    nomiUsatiPerCartella[archivioPadre] = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                string nomeFileAllegato = documento["arc_nodo_nome_file"].ToString();
                string nomeFileProtocollo = Nome_Backup_Univoco(nomeFileAllegato, cartellaAllegati, "", nomiUsatiPerCartella[archivioPadre]);

                Directory.CreateDirectory(cartellaAllegati);
                if (!string.Equals(pathAllegatoOriginale, Path.Combine(cartellaAllegati, nomeFileProtocollo), StringComparison.OrdinalIgnoreCase)) {
                    Posizione = "Rinomina allegato: " + pathAllegatoOriginale;
                    File.Move(pathAllegatoOriginale, Path.Combine(cartellaAllegati, nomeFileProtocollo));
                }
            }
        }
    }
}
