/*
 * A small notice window that checks for a newer release as soon as it appears and then closes
 * itself. The Shown handler first lets the label paint, then runs the check, then closes. The only
 * result it leaves for the rest of the program is Globals.ChiudiProgrammaPerAggiornamento, which
 * is set only when the user accepts the download.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace CTUtility;

public class frmAggiornamento : Form
{
    private IContainer components;

    private Label labelInfo;

    public frmAggiornamento()
    {
        InitializeComponent();
    }

    private void frmAggiornamento_Shown(object sender, EventArgs e)
    {
        // Pumps pending messages so the label is painted before the synchronous web request blocks
        // the UI thread.
        Application.DoEvents();
        Verifica_Aggiornamento();
        Close();
    }

    /// <summary>
    /// Asks the update server for "version|download address". Only a start from the menu
    /// (Globals.AggiornamentiPrecedenti) is told that nothing is newer or that the server can't be
    /// reached.
    /// </summary>
    private static void Verifica_Aggiornamento()
    {
        // The upper-cased product name is appended to this address, so the query names the
        // program. The literal is used only when the config key is absent.
        string url_richiesta = ConfigurationManager.AppSettings["UrlAggiornamento"] ?? "http://releaser.example/ssaggiornamento.aspx?data=";
        string[] dati;
        Version versione;
        try
        {
            WebRequest richiestaWeb = WebRequest.Create(url_richiesta + Application.ProductName.ToUpper());
            // 3000 ms, so an unreachable server costs about three seconds before the catch below
            // handles it.
            richiestaWeb.Timeout = 3000;
            using (WebResponse webResponse = richiestaWeb.GetResponse())
            using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream(), Encoding.Default))
            {
                dati = streamReader.ReadToEnd().Trim().Split('|');
            }
            // An empty or non-version first part makes Version throw. For example, an empty reply
            // gives dati[0] == "". That case is logged and handled like an unreachable server.
            versione = new Version(dati[0]);
        }
        catch (Exception ex)
        {
            clsMain.Scrivi_Log(ex.HResult.ToString() + " " + ex.Message + " " + ex.Source, "frmAggiornamento", "Verifica_Aggiornamento");
            if (Globals.AggiornamentiPrecedenti)
            {
                MessageBox.Show("Impossibile contattare il server degli aggiornamenti.\r\nRiprovare più tardi.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return;
        }
        if (versione > new Version(Application.ProductVersion) && dati.Length > 1)
        {
            if (MessageBox.Show("È disponibile la versione " + versione.ToString() + " della procedura.\r\nScaricarla ed installarla ora?\r\n\r\nIl programma verrà chiuso.", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Process.Start(dati[1]);
                // Only the flag is set here. The program is not closed by this method.
                Globals.ChiudiProgrammaPerAggiornamento = true;
            }
        }
        else if (Globals.AggiornamentiPrecedenti)
        {
            MessageBox.Show("La procedura è già aggiornata alla versione più recente.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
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
        labelInfo = new Label();
        SuspendLayout();
        labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        labelInfo.Location = new System.Drawing.Point(12, 9);
        labelInfo.Name = "labelInfo";
        labelInfo.Size = new System.Drawing.Size(378, 51);
        labelInfo.Text = "Verifica aggiornamenti della procedura in corso ...";
        labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(402, 69);
        base.Controls.Add(labelInfo);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        base.Name = "frmAggiornamento";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "CTUtility - Aggiornamento procedura";
        Shown += new System.EventHandler(frmAggiornamento_Shown);
        ResumeLayout(performLayout: false);
    }
}
