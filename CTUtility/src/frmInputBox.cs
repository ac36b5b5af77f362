/*
 * A dialog that accepts a new activation code only when it is exactly 29 characters after
 * trimming. It saves the code through clsProfessionisti.Modifica under Globals.CodiceFiscale and
 * Globals.NumeroLicenza, then into Globals.CodiceAttivazione. A wrong length only warns, and the
 * form stays open for another try.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CTUtility;

public class frmInputBox : Form
{
    private IContainer components;

    private Label labelInfo;

    private TextBox txtCodiceAttivazione;

    private Button btnConferma;

    public frmInputBox()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Stores the new activation code for the current profile. The code is not checked here:
    /// mdiMain's licence check judges it at the next start.
    /// </summary>
    private void btnConferma_Click(object sender, EventArgs e)
    {
        // The text box already upper-cases input and stops typing at 29 characters, so most wrong
        // lengths come from short codes or pasted spaces.
        string codice = txtCodiceAttivazione.Text.Trim();
        // KeyCheck and DateCheck read the code up to its 29th character.
        if (codice.Length != 29)
        {
            MessageBox.Show("Il codice di attivazione deve essere di 29 caratteri.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        // The code is saved to the profile first, so the stored value and Globals agree before the
        // form closes.
        clsProfessionisti.Modifica(Globals.CodiceFiscale, Globals.NumeroLicenza, codice);
        Globals.CodiceAttivazione = codice;
        MessageBox.Show("Il nuovo codice di attivazione è stato memorizzato.\r\nSarà verificato al prossimo avvio del programma.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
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
        labelInfo = new Label();
        txtCodiceAttivazione = new TextBox();
        btnConferma = new Button();
        SuspendLayout();
        labelInfo.BorderStyle = BorderStyle.Fixed3D;
        labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        labelInfo.Location = new System.Drawing.Point(12, 9);
        labelInfo.Name = "labelInfo";
        labelInfo.Size = new System.Drawing.Size(378, 40);
        labelInfo.TabIndex = 2;
        labelInfo.Text = "Inserire il nuovo codice di attivazione e premere il pulsante Conferma";
        labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        txtCodiceAttivazione.CharacterCasing = CharacterCasing.Upper;
        txtCodiceAttivazione.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        txtCodiceAttivazione.Location = new System.Drawing.Point(12, 57);
        txtCodiceAttivazione.MaxLength = 29;
        txtCodiceAttivazione.Name = "txtCodiceAttivazione";
        txtCodiceAttivazione.Size = new System.Drawing.Size(378, 22);
        txtCodiceAttivazione.TabIndex = 0;
        btnConferma.Location = new System.Drawing.Point(315, 89);
        btnConferma.Name = "btnConferma";
        btnConferma.Size = new System.Drawing.Size(75, 23);
        btnConferma.TabIndex = 1;
        btnConferma.Text = "&Conferma";
        btnConferma.UseVisualStyleBackColor = true;
        btnConferma.Click += new System.EventHandler(btnConferma_Click);
        AcceptButton = btnConferma;
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(402, 124);
        base.Controls.Add(btnConferma);
        base.Controls.Add(txtCodiceAttivazione);
        base.Controls.Add(labelInfo);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        base.Name = "frmInputBox";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "CTUtility - Estensione licenza d'uso";
        ResumeLayout(performLayout: false);
        PerformLayout();
    }
}
