/*
 * A borderless splash that shows the product name, version, Globals.CodiceFiscale and
 * Globals.NumeroLicenza. It closes after 3000 ms, or earlier at a click on the form or on any of
 * its labels, because the timer tick and every Click event share one handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CTUtility;

public class frmSplash : Form
{
    private IContainer components;

    private Label labelProdotto;

    private Label labelVersione;

    private Label labelUtente;

    private Label labelLicenza;

    private Timer timerChiusura;

    public frmSplash()
    {
        InitializeComponent();
    }

    private void frmSplash_Load(object sender, EventArgs e)
    {
        labelProdotto.Text = Application.ProductName;
        labelVersione.Text = "Versione " + Application.ProductVersion;
        labelUtente.Text = "Utente " + Globals.CodiceFiscale;
        labelLicenza.Text = "Licenza d'uso numero " + Globals.NumeroLicenza;
        timerChiusura.Start();
    }

    private void frmSplash_Chiudi(object sender, EventArgs e)
    {
        // Stopping the timer first means that, after an early click, the timer does not tick
        // again.
        timerChiusura.Stop();
        Close();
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
        components = new Container();
        labelProdotto = new Label();
        labelVersione = new Label();
        labelUtente = new Label();
        labelLicenza = new Label();
        timerChiusura = new Timer(components);
        SuspendLayout();
        labelProdotto.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        labelProdotto.Location = new System.Drawing.Point(12, 20);
        labelProdotto.Name = "labelProdotto";
        labelProdotto.Size = new System.Drawing.Size(378, 40);
        labelProdotto.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        labelProdotto.Click += new System.EventHandler(frmSplash_Chiudi);
        labelVersione.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        labelVersione.Location = new System.Drawing.Point(12, 70);
        labelVersione.Name = "labelVersione";
        labelVersione.Size = new System.Drawing.Size(378, 23);
        labelVersione.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        labelVersione.Click += new System.EventHandler(frmSplash_Chiudi);
        labelUtente.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        labelUtente.Location = new System.Drawing.Point(12, 100);
        labelUtente.Name = "labelUtente";
        labelUtente.Size = new System.Drawing.Size(378, 23);
        labelUtente.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        labelUtente.Click += new System.EventHandler(frmSplash_Chiudi);
        labelLicenza.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        labelLicenza.Location = new System.Drawing.Point(12, 130);
        labelLicenza.Name = "labelLicenza";
        labelLicenza.Size = new System.Drawing.Size(378, 23);
        labelLicenza.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        labelLicenza.Click += new System.EventHandler(frmSplash_Chiudi);
        timerChiusura.Interval = 3000;
        timerChiusura.Tick += new System.EventHandler(frmSplash_Chiudi);
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(402, 180);
        base.Controls.Add(labelLicenza);
        base.Controls.Add(labelUtente);
        base.Controls.Add(labelVersione);
        base.Controls.Add(labelProdotto);
        FormBorderStyle = FormBorderStyle.None;
        base.Name = "frmSplash";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "CTUtility";
        Click += new System.EventHandler(frmSplash_Chiudi);
        Load += new System.EventHandler(frmSplash_Load);
        ResumeLayout(performLayout: false);
    }
}
