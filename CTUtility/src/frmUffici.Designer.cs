namespace CTUtility
{
    partial class frmUffici
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUffici));
            this.btn_aggiorna = new System.Windows.Forms.Button();
            this.lbl_ultimo_aggiornamento = new System.Windows.Forms.Label();
            this.lbl_data_aggiornamento = new System.Windows.Forms.Label();
            this.lbl_distretto = new System.Windows.Forms.Label();
            this.cmb_distretto = new System.Windows.Forms.ComboBox();
            this.cmb_localita = new System.Windows.Forms.ComboBox();
            this.lbl_localita = new System.Windows.Forms.Label();
            this.cmb_ufficio = new System.Windows.Forms.ComboBox();
            this.lbl_ufficio = new System.Windows.Forms.Label();
            this.btn_ricerca = new System.Windows.Forms.Button();
            this.btn_pulisci = new System.Windows.Forms.Button();
            this.dg_selezionati = new System.Windows.Forms.DataGridView();
            this.dg_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dg_preferito = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dg_descrizione = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dg_distretto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dg_localita = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dg_pec = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copiaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_uscita = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dg_selezionati)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_aggiorna
            // 
            this.btn_aggiorna.Location = new System.Drawing.Point(12, 486);
            this.btn_aggiorna.Name = "btn_aggiorna";
            this.btn_aggiorna.Size = new System.Drawing.Size(110, 23);
            this.btn_aggiorna.TabIndex = 0;
            this.btn_aggiorna.Text = "Aggiorna Uffici";
            this.btn_aggiorna.UseVisualStyleBackColor = true;
            this.btn_aggiorna.Visible = true;
            this.btn_aggiorna.Click += new System.EventHandler(this.btn_aggiorna_Click);
            // 
            // lbl_ultimo_aggiornamento
            // 
            this.lbl_ultimo_aggiornamento.AutoSize = true;
            this.lbl_ultimo_aggiornamento.Location = new System.Drawing.Point(138, 491);
            this.lbl_ultimo_aggiornamento.Name = "lbl_ultimo_aggiornamento";
            this.lbl_ultimo_aggiornamento.Size = new System.Drawing.Size(135, 13);
            this.lbl_ultimo_aggiornamento.TabIndex = 11;
            this.lbl_ultimo_aggiornamento.Text = "Data ultimo aggiornamento";
            // 
            // lbl_data_aggiornamento
            // 
            this.lbl_data_aggiornamento.AutoSize = true;
            this.lbl_data_aggiornamento.Location = new System.Drawing.Point(285, 491);
            this.lbl_data_aggiornamento.Name = "lbl_data_aggiornamento";
            this.lbl_data_aggiornamento.Size = new System.Drawing.Size(0, 13);
            this.lbl_data_aggiornamento.TabIndex = 12;
            // 
            // lbl_distretto
            // 
            this.lbl_distretto.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_distretto.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_distretto.Location = new System.Drawing.Point(12, 9);
            this.lbl_distretto.Name = "lbl_distretto";
            this.lbl_distretto.Size = new System.Drawing.Size(95, 24);
            this.lbl_distretto.TabIndex = 1;
            this.lbl_distretto.Text = "Distretto";
            this.lbl_distretto.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmb_distretto
            // 
            this.cmb_distretto.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmb_distretto.FormattingEnabled = true;
            this.cmb_distretto.Location = new System.Drawing.Point(113, 9);
            this.cmb_distretto.Name = "cmb_distretto";
            this.cmb_distretto.Size = new System.Drawing.Size(222, 24);
            this.cmb_distretto.TabIndex = 2;
            this.cmb_distretto.SelectedValueChanged += new System.EventHandler(this.cmb_distretto_SelectedValueChanged);
            // 
            // cmb_localita
            // 
            this.cmb_localita.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmb_localita.FormattingEnabled = true;
            this.cmb_localita.Location = new System.Drawing.Point(454, 9);
            this.cmb_localita.Name = "cmb_localita";
            this.cmb_localita.Size = new System.Drawing.Size(301, 24);
            this.cmb_localita.TabIndex = 4;
            this.cmb_localita.SelectedIndexChanged += new System.EventHandler(this.cmb_localita_SelectedIndexChanged);
            // 
            // lbl_localita
            // 
            this.lbl_localita.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_localita.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_localita.Location = new System.Drawing.Point(353, 9);
            this.lbl_localita.Name = "lbl_localita";
            this.lbl_localita.Size = new System.Drawing.Size(95, 24);
            this.lbl_localita.TabIndex = 3;
            this.lbl_localita.Text = "Città/Comune";
            this.lbl_localita.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmb_ufficio
            // 
            this.cmb_ufficio.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmb_ufficio.FormattingEnabled = true;
            this.cmb_ufficio.Location = new System.Drawing.Point(113, 39);
            this.cmb_ufficio.Name = "cmb_ufficio";
            this.cmb_ufficio.Size = new System.Drawing.Size(642, 24);
            this.cmb_ufficio.TabIndex = 6;
            // 
            // lbl_ufficio
            // 
            this.lbl_ufficio.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_ufficio.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ufficio.Location = new System.Drawing.Point(12, 39);
            this.lbl_ufficio.Name = "lbl_ufficio";
            this.lbl_ufficio.Size = new System.Drawing.Size(95, 24);
            this.lbl_ufficio.TabIndex = 5;
            this.lbl_ufficio.Text = "Tipo Ufficio";
            this.lbl_ufficio.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_ricerca
            // 
            this.btn_ricerca.Location = new System.Drawing.Point(787, 9);
            this.btn_ricerca.Name = "btn_ricerca";
            this.btn_ricerca.Size = new System.Drawing.Size(75, 23);
            this.btn_ricerca.TabIndex = 7;
            this.btn_ricerca.Text = "&Ricerca";
            this.btn_ricerca.UseVisualStyleBackColor = true;
            this.btn_ricerca.Click += new System.EventHandler(this.btn_ricerca_Click);
            // 
            // btn_pulisci
            // 
            this.btn_pulisci.Location = new System.Drawing.Point(787, 40);
            this.btn_pulisci.Name = "btn_pulisci";
            this.btn_pulisci.Size = new System.Drawing.Size(75, 23);
            this.btn_pulisci.TabIndex = 8;
            this.btn_pulisci.Text = "&Pulisci";
            this.btn_pulisci.UseVisualStyleBackColor = true;
            this.btn_pulisci.Click += new System.EventHandler(this.btn_pulisci_Click);
            // 
            // dg_selezionati
            // 
            this.dg_selezionati.AllowUserToAddRows = false;
            this.dg_selezionati.AllowUserToDeleteRows = false;
            this.dg_selezionati.AllowUserToResizeRows = false;
            this.dg_selezionati.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dg_selezionati.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dg_selezionati.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dg_selezionati.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dg_id,
            this.dg_preferito,
            this.dg_descrizione,
            this.dg_distretto,
            this.dg_localita,
            this.dg_pec});
            this.dg_selezionati.Location = new System.Drawing.Point(12, 80);
            this.dg_selezionati.Name = "dg_selezionati";
            this.dg_selezionati.RowHeadersVisible = false;
            this.dg_selezionati.Size = new System.Drawing.Size(850, 396);
            this.dg_selezionati.TabIndex = 9;
            this.dg_selezionati.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dg_selezionati_OnCellDoubleClick);
            this.dg_selezionati.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dg_selezionati_CellMouseClick);
            this.dg_selezionati.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dg_selezionati_OnCellMouseUp);
            this.dg_selezionati.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dg_selezionati_OnCellValueChanged);
            this.dg_selezionati.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dg_selezionati_MouseDown);
            // 
            // dg_id
            // 
            this.dg_id.HeaderText = "Invisibile";
            this.dg_id.Name = "dg_id";
            this.dg_id.Visible = false;
            this.dg_id.Width = 53;
            // 
            // dg_preferito
            // 
            this.dg_preferito.HeaderText = "Preferito";
            this.dg_preferito.Name = "dg_preferito";
            this.dg_preferito.Width = 52;
            // 
            // dg_descrizione
            // 
            this.dg_descrizione.HeaderText = "Descrizione";
            this.dg_descrizione.Name = "dg_descrizione";
            this.dg_descrizione.ReadOnly = true;
            this.dg_descrizione.Width = 87;
            // 
            // dg_distretto
            // 
            this.dg_distretto.HeaderText = "Distretto";
            this.dg_distretto.Name = "dg_distretto";
            this.dg_distretto.ReadOnly = true;
            this.dg_distretto.Width = 71;
            // 
            // dg_localita
            // 
            this.dg_localita.HeaderText = "Città/Comune";
            this.dg_localita.Name = "dg_localita";
            this.dg_localita.ReadOnly = true;
            this.dg_localita.Width = 97;
            // 
            // dg_pec
            // 
            this.dg_pec.HeaderText = "PEC";
            this.dg_pec.Name = "dg_pec";
            this.dg_pec.ReadOnly = true;
            this.dg_pec.Width = 53;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copiaToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(106, 26);
            // 
            // copiaToolStripMenuItem
            // 
            this.copiaToolStripMenuItem.Name = "copiaToolStripMenuItem";
            this.copiaToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.copiaToolStripMenuItem.Text = "Copia";
            this.copiaToolStripMenuItem.Click += new System.EventHandler(this.copiaToolStripMenuItem_Click);
            // 
            // btn_uscita
            // 
            this.btn_uscita.Location = new System.Drawing.Point(787, 486);
            this.btn_uscita.Name = "btn_uscita";
            this.btn_uscita.Size = new System.Drawing.Size(75, 23);
            this.btn_uscita.TabIndex = 10;
            this.btn_uscita.Text = "&Uscita";
            this.btn_uscita.UseVisualStyleBackColor = true;
            this.btn_uscita.Click += new System.EventHandler(this.btn_uscita_Click);
            // 
            // frmUffici
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(874, 521);
            this.Controls.Add(this.btn_uscita);
            this.Controls.Add(this.dg_selezionati);
            this.Controls.Add(this.btn_pulisci);
            this.Controls.Add(this.btn_ricerca);
            this.Controls.Add(this.cmb_ufficio);
            this.Controls.Add(this.lbl_ufficio);
            this.Controls.Add(this.cmb_localita);
            this.Controls.Add(this.lbl_localita);
            this.Controls.Add(this.cmb_distretto);
            this.Controls.Add(this.lbl_distretto);
            this.Controls.Add(this.lbl_data_aggiornamento);
            this.Controls.Add(this.lbl_ultimo_aggiornamento);
            this.Controls.Add(this.btn_aggiorna);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmUffici";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Gestione uffici - CTUtility";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmUffici_FormClosing);
            this.Load += new System.EventHandler(this.frmUffici_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dg_selezionati)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btn_aggiorna;
        private System.Windows.Forms.Label lbl_ultimo_aggiornamento;
        private System.Windows.Forms.Label lbl_data_aggiornamento;
        private System.Windows.Forms.Label lbl_distretto;
        private System.Windows.Forms.ComboBox cmb_distretto;
        private System.Windows.Forms.ComboBox cmb_localita;
        private System.Windows.Forms.Label lbl_localita;
        private System.Windows.Forms.ComboBox cmb_ufficio;
        private System.Windows.Forms.Label lbl_ufficio;
        private System.Windows.Forms.Button btn_ricerca;
        private System.Windows.Forms.Button btn_pulisci;
        private System.Windows.Forms.DataGridView dg_selezionati;
        private System.Windows.Forms.Button btn_uscita;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copiaToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_id;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dg_preferito;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_descrizione;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_distretto;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_localita;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_pec;
    }
}
