/*
 * A profile picker over Globals.Doctors that reports its outcome only through Globals.iDoc. A
 * choice leaves the row index, closing without a choice leaves -1, adding or deleting a profile
 * leaves 100, and Esci leaves 1000. Each button sets iDoc before Close, so the value is in place
 * when ShowDialog returns to the caller.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CTUtility;

public class frmSelezione : Form
{
    private IContainer components;

    private Label labelInfo;

    private ListBox lstProfessionisti;

    private Button btnSeleziona;

    private Button btnNuovo;

    private Button btnElimina;

    private Button btnEsci;

    public frmSelezione()
    {
        InitializeComponent();
    }

    private void frmSelezione_Load(object sender, EventArgs e)
    {
        // Closing without a choice leaves -1, so Program shows the list again.
        Globals.iDoc = -1;
        // Program fills Doctors from row 0 without gaps, so a list index is also a row index.
        for (int x = 0; x < 99 && !string.IsNullOrEmpty(Globals.Doctors[x, 0]); x++)
        {
            // Rows are read until the first one with an empty column 0, and at most 99 of them.
            // Each entry shows column 0 followed by column 1 as the licence number.
            lstProfessionisti.Items.Add(Globals.Doctors[x, 0] + "  -  Licenza d'uso numero " + Globals.Doctors[x, 1]);
        }
        // Preselecting row 0 lets Enter, via AcceptButton, choose it at once. An empty list keeps
        // SelectedIndex at -1, so Seleziona only warns.
        if (lstProfessionisti.Items.Count > 0)
        {
            lstProfessionisti.SelectedIndex = 0;
        }
    }

    private void btnSeleziona_Click(object sender, EventArgs e)
    {
        // A double-click on the list also arrives here. With nothing selected it gets the same
        // warning.
        if (lstProfessionisti.SelectedIndex == -1)
        {
            MessageBox.Show("Selezionare un professionista dall'elenco.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        Globals.iDoc = lstProfessionisti.SelectedIndex;
        Close();
    }

    private void btnNuovo_Click(object sender, EventArgs e)
    {
        // Globals.Inizializzazione is read after the dialog closes. If it is false, this form
        // stays open with its list unchanged.
        frmInizializzazione frm1 = new frmInizializzazione();
        frm1.ShowDialog();
        // 100 makes Program reload the list with the new profile.
        if (Globals.Inizializzazione)
        {
            Globals.iDoc = 100;
            Close();
        }
    }

    private void btnElimina_Click(object sender, EventArgs e)
    {
        if (lstProfessionisti.SelectedIndex == -1)
        {
            MessageBox.Show("Selezionare un professionista dall'elenco.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        // The selected index equals the Doctors row, so this is column 0 of the profile shown.
        string codiceFiscale = Globals.Doctors[lstProfessionisti.SelectedIndex, 0];
        if (MessageBox.Show("Eliminare il professionista " + codiceFiscale + " dall'elenco?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }
        // The profile is deleted before iDoc is set to 100, so the reloaded list no longer
        // contains it.
        clsProfessionisti.Elimina(codiceFiscale);
        Globals.iDoc = 100;
        Close();
    }

    private void btnEsci_Click(object sender, EventArgs e)
    {
        Globals.iDoc = 1000;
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
        lstProfessionisti = new ListBox();
        btnSeleziona = new Button();
        btnNuovo = new Button();
        btnElimina = new Button();
        btnEsci = new Button();
        SuspendLayout();
        labelInfo.BorderStyle = BorderStyle.Fixed3D;
        labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        labelInfo.Location = new System.Drawing.Point(12, 9);
        labelInfo.Name = "labelInfo";
        labelInfo.Size = new System.Drawing.Size(378, 23);
        labelInfo.TabIndex = 5;
        labelInfo.Text = "Selezionare il professionista che utilizzerà il programma";
        labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lstProfessionisti.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lstProfessionisti.Location = new System.Drawing.Point(12, 40);
        lstProfessionisti.Name = "lstProfessionisti";
        lstProfessionisti.Size = new System.Drawing.Size(378, 160);
        lstProfessionisti.TabIndex = 0;
        lstProfessionisti.DoubleClick += new System.EventHandler(btnSeleziona_Click);
        btnSeleziona.Location = new System.Drawing.Point(12, 211);
        btnSeleziona.Name = "btnSeleziona";
        btnSeleziona.Size = new System.Drawing.Size(87, 23);
        btnSeleziona.TabIndex = 1;
        btnSeleziona.Text = "&Seleziona";
        btnSeleziona.UseVisualStyleBackColor = true;
        btnSeleziona.Click += new System.EventHandler(btnSeleziona_Click);
        btnNuovo.Location = new System.Drawing.Point(109, 211);
        btnNuovo.Name = "btnNuovo";
        btnNuovo.Size = new System.Drawing.Size(87, 23);
        btnNuovo.TabIndex = 2;
        btnNuovo.Text = "&Nuovo";
        btnNuovo.UseVisualStyleBackColor = true;
        btnNuovo.Click += new System.EventHandler(btnNuovo_Click);
        btnElimina.Location = new System.Drawing.Point(206, 211);
        btnElimina.Name = "btnElimina";
        btnElimina.Size = new System.Drawing.Size(87, 23);
        btnElimina.TabIndex = 3;
        btnElimina.Text = "&Elimina";
        btnElimina.UseVisualStyleBackColor = true;
        btnElimina.Click += new System.EventHandler(btnElimina_Click);
        btnEsci.Location = new System.Drawing.Point(303, 211);
        btnEsci.Name = "btnEsci";
        btnEsci.Size = new System.Drawing.Size(87, 23);
        btnEsci.TabIndex = 4;
        btnEsci.Text = "E&sci";
        btnEsci.UseVisualStyleBackColor = true;
        btnEsci.Click += new System.EventHandler(btnEsci_Click);
        AcceptButton = btnSeleziona;
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(402, 246);
        base.Controls.Add(btnEsci);
        base.Controls.Add(btnElimina);
        base.Controls.Add(btnNuovo);
        base.Controls.Add(btnSeleziona);
        base.Controls.Add(lstProfessionisti);
        base.Controls.Add(labelInfo);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        base.Name = "frmSelezione";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "CTUtility - Selezione professionista";
        Load += new System.EventHandler(frmSelezione_Load);
        ResumeLayout(performLayout: false);
    }
}
