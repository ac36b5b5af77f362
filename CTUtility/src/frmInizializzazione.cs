/*
 * Collects the professional's e-mail and fiscal code at first setup, validates them, then
 * registers the installation with a licence service over HTTP. On Conferma the checks run in
 * order: e-mail length, e-mail pattern, a 16-character code, then the clsMain code check. Any
 * failure sets Globals.Inizializzazione to false and returns, leaving the form open for
 * correction. When every check passes, Inizializzazione sends a pipe-separated request and parses
 * the licence number and activation code from the reply. It stores them through clsProfessionisti,
 * and the form closes with the flag recording the outcome.
 */
using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CTUtility;

public class frmInizializzazione : Form
{
    private IContainer components;

    private Label labelInfo;

    private Button btnConferma;

    private TextBox txtCodiceFiscale;

    private Label labelCodiceFiscale;

    private Label labelEmail;

    private TextBox txtEmail;

    private Label labelOther;

    private LinkLabel linkLabel;

    public frmInizializzazione()
    {
        InitializeComponent();
    }

    private void frmInizializzazione_Load(object sender, EventArgs e)
    {
        txtCodiceFiscale.Focus();
        string msg = "Le informazioni raccolte saranno utilizzate esclusivamente ai fini del funzionamento del programma e per eventuali comunicazioni inerenti lo stesso.";
        msg += Environment.NewLine;
        msg += "L'indirizzo e-mail (username) ed il codice fiscale (password) saranno inoltre le credenziali di accesso al sito di riferimento del programma di seguito indicato.";
        labelOther.Text = msg;
    }

    private void btnConferma_Click(object sender, EventArgs e)
    {
        if (txtEmail.Text.Length < 3)
        {
            MessageBox.Show("La lunghezza dell'indirizzo E-mail non può essere minore di 3 caratteri", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Globals.Inizializzazione = false;
            return;
        }

        // The pattern is not anchored, so any substring shaped like an address passes. The 250 ms
        // timeout makes a slow match throw instead of blocking the UI.
        string regex = "[A-z0-9\\.\\+_-]+@[A-z0-9\\._-]+\\.[A-z]{2,6}";
        if (!Regex.IsMatch(txtEmail.Text, regex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250.0)))
        {
            MessageBox.Show("L'indirizzo E-mail non è formalmente corretto.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Globals.Inizializzazione = false;
            return;
        }
        // The e-mail is stored before the fiscal code is checked, so Globals.Email can hold a
        // value even when setup later stops.
        Globals.Email = txtEmail.Text;
        if (txtCodiceFiscale.Text.Length != 16)
        {
            MessageBox.Show("La lunghezza del codice fiscale deve essere di 16 caratteri", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Globals.Inizializzazione = false;
            return;
        }
        if (!CTUtility.clsMain.Controlla_Codice_Fiscale(txtCodiceFiscale.Text))
        {
            MessageBox.Show("Il codice fiscale " + txtCodiceFiscale.Text + " non è corretto!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Globals.Inizializzazione = false;
            return;
        }
        Globals.CodiceFiscale = txtCodiceFiscale.Text;
        bool risultato = Inizializzazione();
        if (!risultato)
        {
            Globals.Inizializzazione = false;
        }
        else
        {
            Globals.Inizializzazione = true;
            MessageBox.Show("L'installazione è andata a buon fine.\r\nGrazie per aver scelto i nostri prodotti.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        Close();
    }

    /// <summary>
    /// Builds the request from the upper-cased product name, a fixed 0 and placeholder, the fiscal
    /// code and the e-mail, joined by '|' and appended as-is to the URL. An empty reply or no
    /// fields returns false, and nothing is stored.
    /// </summary>
    private static bool Inizializzazione()
    {
        string parametri = "";
        string url_richiesta = "";
        string risposta = "";
        parametri = Application.ProductName.ToUpper() + "|0|$UTENTE$DEMO$|" + Globals.CodiceFiscale + "|" + Globals.Email;
        // Under a debugger the request goes to a local development server. Otherwise the URL comes
        // from the UrlLicenze app setting, with a built-in fallback.
        if (Debugger.IsAttached)
        {
            url_richiesta = "http://localhost:52467/SSReleaser.aspx?data=";
        }
        else
        {
            url_richiesta = System.Configuration.ConfigurationManager.AppSettings["UrlLicenze"] ?? "http://releaser.example/ssreleaser.aspx?data=";
        }
        risposta = Web_Request(url_richiesta + parametri);
        if (!string.IsNullOrEmpty(risposta))
        {
            // Keeps only the text before the blank line that precedes the HTML doctype, which is
            // the pipe-separated data the page writes ahead of its markup.
            risposta = risposta.Substring(0, risposta.IndexOf("\r\n\r\n<!DOCTYPE html>"));
        }
        // RemoveEmptyEntries drops empty fields, so the indexes below count only non-empty values.
        string[] dati = risposta.Split(new string[1] { "|" }, StringSplitOptions.RemoveEmptyEntries);
        if (string.IsNullOrEmpty(risposta) || dati.Length == 0)
        {
            return false;
        }
        // Example: the reply "OK|L42|" followed by a code of 29 or more characters splits into
        // three fields. Field 1 becomes the licence number and the first 29 characters of field 2
        // become the activation code.
        Globals.NumeroLicenza = dati[1];
        Globals.CodiceAttivazione = dati[2].Substring(0, 29);
        clsProfessionisti.Aggiungi(Globals.CodiceFiscale, Globals.NumeroLicenza, Globals.CodiceAttivazione);
        return true;
    }

    /// <summary>
    /// Issues a GET with a 3-second timeout and reads the whole body using the system default
    /// encoding. Any exception is logged and returns an empty string, which Inizializzazione treats
    /// as failure.
    /// </summary>
    private static string Web_Request(string richiesta)
    {
        WebRequest richiestaWeb = WebRequest.Create(richiesta);
        richiestaWeb.Timeout = 3000;
        string risposta = "";
        try
        {
            WebResponse webResponse = richiestaWeb.GetResponse();
            using (Stream stream = webResponse.GetResponseStream())
            {
                Encoding encoding = Encoding.Default;
                StreamReader streamReader = new StreamReader(stream, encoding);
                risposta = streamReader.ReadToEnd();
            }
            webResponse.Close();
            return risposta;
        }
        catch (Exception ex)
        {
            clsMain.Scrivi_Log(ex.HResult.ToString() + " " + ex.Message + " " + ex.Source, "frmInizializzazione", "Web_Request");
            // For this HResult the user is also told that the server could not be reached, and
            // Globals.Inizializzazione is cleared.
            if (ex.HResult == -2146233079)
            {
                MessageBox.Show("Impossibile contattare il server per la convalida dell'installazione.\r\nRiprovare più tardi. Ci scusiamo per il disagio.\r\n\r\nMessaggio : " + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Globals.Inizializzazione = false;
                return "";
            }
            return "";
        }
    }

    private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        Process.Start("https://" + linkLabel.Text);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(frmInizializzazione));
        labelInfo = new Label();
        btnConferma = new Button();
        txtCodiceFiscale = new TextBox();
        labelCodiceFiscale = new Label();
        labelEmail = new Label();
        txtEmail = new TextBox();
        labelOther = new Label();
        linkLabel = new LinkLabel();
        SuspendLayout();
        labelInfo.BorderStyle = BorderStyle.Fixed3D;
        labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        labelInfo.Location = new System.Drawing.Point(12, 9);
        labelInfo.Name = "labelInfo";
        labelInfo.Size = new System.Drawing.Size(378, 51);
        labelInfo.TabIndex = 2;
        labelInfo.Text = "Inserire le informazioni richieste del professionista che utilizzerà questo programma e premere il pulsante Conferma";
        labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        btnConferma.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        btnConferma.Location = new System.Drawing.Point(315, 311);
        btnConferma.Name = "btnConferma";
        btnConferma.Size = new System.Drawing.Size(75, 23);
        btnConferma.TabIndex = 2;
        btnConferma.Text = "&Conferma";
        btnConferma.UseVisualStyleBackColor = true;
        btnConferma.Click += new System.EventHandler(btnConferma_Click);
        txtCodiceFiscale.CharacterCasing = CharacterCasing.Upper;
        txtCodiceFiscale.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        txtCodiceFiscale.Location = new System.Drawing.Point(239, 123);
        txtCodiceFiscale.Name = "txtCodiceFiscale";
        txtCodiceFiscale.Size = new System.Drawing.Size(151, 22);
        txtCodiceFiscale.TabIndex = 1;
        labelCodiceFiscale.BorderStyle = BorderStyle.Fixed3D;
        labelCodiceFiscale.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        labelCodiceFiscale.Location = new System.Drawing.Point(12, 123);
        labelCodiceFiscale.Name = "labelCodiceFiscale";
        labelCodiceFiscale.Size = new System.Drawing.Size(227, 23);
        labelCodiceFiscale.TabIndex = 3;
        labelCodiceFiscale.Text = "Codice Fiscale";
        labelCodiceFiscale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        labelEmail.BorderStyle = BorderStyle.Fixed3D;
        labelEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        labelEmail.Location = new System.Drawing.Point(12, 68);
        labelEmail.Name = "labelEmail";
        labelEmail.Size = new System.Drawing.Size(378, 23);
        labelEmail.TabIndex = 4;
        labelEmail.Text = "Indirizzo di posta elettornica (E-mail)";
        labelEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        txtEmail.CharacterCasing = CharacterCasing.Lower;
        txtEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        txtEmail.Location = new System.Drawing.Point(12, 94);
        txtEmail.Name = "txtEmail";
        txtEmail.Size = new System.Drawing.Size(378, 22);
        txtEmail.TabIndex = 0;
        labelOther.BorderStyle = BorderStyle.Fixed3D;
        labelOther.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        labelOther.Location = new System.Drawing.Point(12, 157);
        labelOther.Name = "labelOther";
        labelOther.Size = new System.Drawing.Size(378, 137);
        labelOther.TabIndex = 6;
        labelOther.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        linkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        linkLabel.Location = new System.Drawing.Point(9, 311);
        linkLabel.Name = "linkLabel";
        linkLabel.Size = new System.Drawing.Size(227, 23);
        linkLabel.TabIndex = 7;
        linkLabel.TabStop = true;
        linkLabel.Text = "www.ctutility.example";
        linkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(402, 346);
        base.Controls.Add(linkLabel);
        base.Controls.Add(labelOther);
        base.Controls.Add(txtEmail);
        base.Controls.Add(labelEmail);
        base.Controls.Add(labelCodiceFiscale);
        base.Controls.Add(txtCodiceFiscale);
        base.Controls.Add(btnConferma);
        base.Controls.Add(labelInfo);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        base.Name = "frmInizializzazione";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "CTUtility - Inizializzazione";
        Load += new System.EventHandler(frmInizializzazione_Load);
        ResumeLayout(performLayout: false);
        PerformLayout();
    }
}
