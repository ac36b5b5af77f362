using System;
using System.Windows.Forms;

namespace CTUtility
{
    public partial class frmCTUtility : Form
    {
        /// <summary>
        /// Wires grids, menus and the 5x2 bottom layout; SuspendLayout defers layout until
        /// PerformLayout.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCTUtility));
            dgvDocumenti = new System.Windows.Forms.DataGridView();
            btn_ricerca = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            cmb_ufficio = new System.Windows.Forms.ComboBox();
            cmb_registro = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            cmb_ruolo = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            dvgFascicoli = new System.Windows.Forms.DataGridView();
            Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            apriFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            apriFileP7MToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            apriFileContenutoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(components);
            scaricaFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            imageList1 = new System.Windows.Forms.ImageList(components);
            contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(components);
            scaricaInteroFascicoloToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            esportaInteroFascicoloToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            conFileP7MToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            conFilePDFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            eliminaInteroFascicoloToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            cmb_anno = new System.Windows.Forms.ComboBox();
            Label4 = new System.Windows.Forms.Label();
            btn_scarica = new System.Windows.Forms.Button();
            pnlBottom = new System.Windows.Forms.Panel();
            tableLayoutPanelBottom = new System.Windows.Forms.TableLayoutPanel();
            btn_report = new System.Windows.Forms.Button();
            ssgrpBoxLegendaColori = new GalsaRix.Controls.SSGroupBox();
            pictureBox6 = new System.Windows.Forms.PictureBox();
            pictureBox5 = new System.Windows.Forms.PictureBox();
            pictureBox4 = new System.Windows.Forms.PictureBox();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            lbl_activity_3 = new System.Windows.Forms.Label();
            lbl_activity_2 = new System.Windows.Forms.Label();
            lbl_activity_1 = new System.Windows.Forms.Label();
            lbl_activity_0 = new System.Windows.Forms.Label();
            ssgrpBoxOperazioni = new GalsaRix.Controls.SSGroupBox();
            lblOperazioni = new System.Windows.Forms.Label();
            btn_uscita = new System.Windows.Forms.Button();
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            ssgrpBoxInfoFascicolo = new GalsaRix.Controls.SSGroupBox();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabTestata = new System.Windows.Forms.TabPage();
            dvgTestata = new System.Windows.Forms.DataGridView();
            tabParti = new System.Windows.Forms.TabPage();
            dvgParti = new System.Windows.Forms.DataGridView();
            contextMenuStrip4 = new System.Windows.Forms.ContextMenuStrip(components);
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            scaricaDocumentiEAllegatiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)dgvDocumenti).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dvgFascicoli).BeginInit();
            contextMenuStrip1.SuspendLayout();
            contextMenuStrip2.SuspendLayout();
            contextMenuStrip3.SuspendLayout();
            pnlBottom.SuspendLayout();
            tableLayoutPanelBottom.SuspendLayout();
            ssgrpBoxLegendaColori.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            ssgrpBoxOperazioni.SuspendLayout();
            ssgrpBoxInfoFascicolo.SuspendLayout();
            tabControl1.SuspendLayout();
            tabTestata.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dvgTestata).BeginInit();
            tabParti.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dvgParti).BeginInit();
            contextMenuStrip4.SuspendLayout();
            SuspendLayout();
            // 
            // dgvDocumenti
            // 
            dgvDocumenti.AllowUserToAddRows = false;
            dgvDocumenti.AllowUserToDeleteRows = false;
            dgvDocumenti.AllowUserToResizeRows = false;
            dgvDocumenti.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgvDocumenti.BackgroundColor = System.Drawing.Color.White;
            dgvDocumenti.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dgvDocumenti.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvDocumenti.Location = new System.Drawing.Point(254, 153);
            dgvDocumenti.MultiSelect = false;
            dgvDocumenti.Name = "dgvDocumenti";
            dgvDocumenti.ReadOnly = true;
            dgvDocumenti.RowHeadersVisible = false;
            dgvDocumenti.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgvDocumenti.Size = new System.Drawing.Size(594, 286);
            dgvDocumenti.TabIndex = 16;
            dgvDocumenti.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(dgvDocumenti_CellClick);
            dgvDocumenti.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(dgvDocumenti_CellMouseClick);
            // 
            // btn_ricerca
            // 
            btn_ricerca.Location = new System.Drawing.Point(12, 123);
            btn_ricerca.Name = "btn_ricerca";
            btn_ricerca.Size = new System.Drawing.Size(224, 23);
            btn_ricerca.TabIndex = 8;
            btn_ricerca.Text = "&Ricerca";
            btn_ricerca.UseVisualStyleBackColor = true;
            btn_ricerca.Click += new System.EventHandler(btn_ricerca_Click);
            // 
            // label1
            // 
            label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            label1.Location = new System.Drawing.Point(12, 13);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(52, 21);
            label1.TabIndex = 0;
            label1.Text = "Ufficio";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmb_ufficio
            // 
            cmb_ufficio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmb_ufficio.FormattingEnabled = true;
            cmb_ufficio.Location = new System.Drawing.Point(70, 14);
            cmb_ufficio.Name = "cmb_ufficio";
            cmb_ufficio.Size = new System.Drawing.Size(166, 21);
            cmb_ufficio.TabIndex = 1;
            cmb_ufficio.SelectedIndexChanged += new System.EventHandler(cmb_ufficio_SelectedIndexChanged);
            // 
            // cmb_registro
            // 
            cmb_registro.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmb_registro.FormattingEnabled = true;
            cmb_registro.Location = new System.Drawing.Point(70, 41);
            cmb_registro.Name = "cmb_registro";
            cmb_registro.Size = new System.Drawing.Size(166, 21);
            cmb_registro.TabIndex = 3;
            cmb_registro.SelectedIndexChanged += new System.EventHandler(cmb_registro_SelectedIndexChanged);
            // 
            // label2
            // 
            label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            label2.Location = new System.Drawing.Point(12, 40);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(52, 21);
            label2.TabIndex = 2;
            label2.Text = "Registro";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmb_ruolo
            // 
            cmb_ruolo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmb_ruolo.FormattingEnabled = true;
            cmb_ruolo.Location = new System.Drawing.Point(70, 68);
            cmb_ruolo.Name = "cmb_ruolo";
            cmb_ruolo.Size = new System.Drawing.Size(166, 21);
            cmb_ruolo.TabIndex = 5;
            // 
            // label3
            // 
            label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            label3.Location = new System.Drawing.Point(12, 67);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(52, 21);
            label3.TabIndex = 4;
            label3.Text = "Ruolo";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dvgFascicoli
            // 
            dvgFascicoli.AllowUserToAddRows = false;
            dvgFascicoli.AllowUserToDeleteRows = false;
            dvgFascicoli.AllowUserToResizeColumns = false;
            dvgFascicoli.AllowUserToResizeRows = false;
            dvgFascicoli.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            dvgFascicoli.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dvgFascicoli.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { Column1, Column2 });
            dvgFascicoli.ContextMenuStrip = contextMenuStrip4;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dvgFascicoli.DefaultCellStyle = dataGridViewCellStyle1;
            dvgFascicoli.Location = new System.Drawing.Point(12, 152);
            dvgFascicoli.MultiSelect = false;
            dvgFascicoli.Name = "dvgFascicoli";
            dvgFascicoli.RowHeadersVisible = false;
            dvgFascicoli.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            dvgFascicoli.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            dvgFascicoli.Size = new System.Drawing.Size(222, 258);
            dvgFascicoli.TabIndex = 9;
            dvgFascicoli.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(dvgFascicoli_CellClick);
            dvgFascicoli.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(dvgFascicoli_CellPainting);
            // 
            // Column1
            // 
            Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            Column1.HeaderText = "";
            Column1.Name = "Column1";
            Column1.Width = 5;
            // 
            // Column2
            // 
            Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            Column2.HeaderText = "Fascicolo";
            Column2.Name = "Column2";
            Column2.ReadOnly = true;
            Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            Column2.Width = 58;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { apriFileToolStripMenuItem, apriFileP7MToolStripMenuItem, apriFileContenutoToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(174, 70);
            // 
            // apriFileToolStripMenuItem
            // 
            apriFileToolStripMenuItem.Name = "apriFileToolStripMenuItem";
            apriFileToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            apriFileToolStripMenuItem.Text = "Apri file";
            apriFileToolStripMenuItem.Click += new System.EventHandler(apriFileToolStripMenuItem_Click);
            // 
            // apriFileP7MToolStripMenuItem
            // 
            apriFileP7MToolStripMenuItem.Name = "apriFileP7MToolStripMenuItem";
            apriFileP7MToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            apriFileP7MToolStripMenuItem.Text = "Apri file P7M";
            apriFileP7MToolStripMenuItem.Click += new System.EventHandler(apriFileP7MToolStripMenuItem_Click);
            // 
            // apriFileContenutoToolStripMenuItem
            // 
            apriFileContenutoToolStripMenuItem.Name = "apriFileContenutoToolStripMenuItem";
            apriFileContenutoToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            apriFileContenutoToolStripMenuItem.Text = "Apri file contenuto";
            apriFileContenutoToolStripMenuItem.Click += new System.EventHandler(apriFileContenutoToolStripMenuItem_Click);
            // 
            // contextMenuStrip2
            // 
            contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { scaricaFileToolStripMenuItem });
            contextMenuStrip2.Name = "contextMenuStrip2";
            contextMenuStrip2.Size = new System.Drawing.Size(131, 26);
            // 
            // scaricaFileToolStripMenuItem
            // 
            scaricaFileToolStripMenuItem.Name = "scaricaFileToolStripMenuItem";
            scaricaFileToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            scaricaFileToolStripMenuItem.Text = "Scarica file";
            scaricaFileToolStripMenuItem.Click += new System.EventHandler(scaricaFileToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream"));
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            imageList1.Images.SetKeyName(0, ".dwn");
            // 
            // contextMenuStrip3
            // 
            contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { scaricaInteroFascicoloToolStripMenuItem, esportaInteroFascicoloToolStripMenuItem, eliminaInteroFascicoloToolStripMenuItem });
            contextMenuStrip3.Name = "contextMenuStrip3";
            contextMenuStrip3.Size = new System.Drawing.Size(198, 70);
            // 
            // scaricaInteroFascicoloToolStripMenuItem
            // 
            scaricaInteroFascicoloToolStripMenuItem.Name = "scaricaInteroFascicoloToolStripMenuItem";
            scaricaInteroFascicoloToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            scaricaInteroFascicoloToolStripMenuItem.Text = "Scarica intero fascicolo";
            scaricaInteroFascicoloToolStripMenuItem.Click += new System.EventHandler(scaricaInteroFascicoloToolStripMenuItem_Click);
            // 
            // esportaInteroFascicoloToolStripMenuItem
            // 
            esportaInteroFascicoloToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { conFileP7MToolStripMenuItem, conFilePDFToolStripMenuItem });
            esportaInteroFascicoloToolStripMenuItem.Name = "esportaInteroFascicoloToolStripMenuItem";
            esportaInteroFascicoloToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            esportaInteroFascicoloToolStripMenuItem.Text = "Esporta intero fascicolo";
            // 
            // conFileP7MToolStripMenuItem
            // 
            conFileP7MToolStripMenuItem.Name = "conFileP7MToolStripMenuItem";
            conFileP7MToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            conFileP7MToolStripMenuItem.Text = "Con File P7M";
            conFileP7MToolStripMenuItem.Click += new System.EventHandler(conFileP7MToolStripMenuItem_Click);
            // 
            // conFilePDFToolStripMenuItem
            // 
            conFilePDFToolStripMenuItem.Name = "conFilePDFToolStripMenuItem";
            conFilePDFToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            conFilePDFToolStripMenuItem.Text = "Con File PDF";
            conFilePDFToolStripMenuItem.Click += new System.EventHandler(conFilePDFToolStripMenuItem_Click);
            // 
            // eliminaInteroFascicoloToolStripMenuItem
            // 
            eliminaInteroFascicoloToolStripMenuItem.Name = "eliminaInteroFascicoloToolStripMenuItem";
            eliminaInteroFascicoloToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            eliminaInteroFascicoloToolStripMenuItem.Text = "Elimina intero fascicolo";
            eliminaInteroFascicoloToolStripMenuItem.Click += new System.EventHandler(eliminaInteroFascicoloToolStripMenuItem_Click);
            // 
            // cmb_anno
            // 
            cmb_anno.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmb_anno.FormattingEnabled = true;
            cmb_anno.ItemHeight = 13;
            cmb_anno.Location = new System.Drawing.Point(70, 95);
            cmb_anno.Name = "cmb_anno";
            cmb_anno.Size = new System.Drawing.Size(166, 21);
            cmb_anno.TabIndex = 7;
            // 
            // Label4
            // 
            Label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Label4.Location = new System.Drawing.Point(12, 94);
            Label4.Name = "Label4";
            Label4.Size = new System.Drawing.Size(52, 21);
            Label4.TabIndex = 6;
            Label4.Text = "Anno";
            Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_scarica
            // 
            btn_scarica.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btn_scarica.Location = new System.Drawing.Point(12, 416);
            btn_scarica.Name = "btn_scarica";
            btn_scarica.Size = new System.Drawing.Size(224, 23);
            btn_scarica.TabIndex = 18;
            btn_scarica.Text = "&Scarica selezionati";
            btn_scarica.UseVisualStyleBackColor = true;
            btn_scarica.Click += new System.EventHandler(btn_scarica_Click);
            // 
            // pnlBottom
            // 
            pnlBottom.Controls.Add(tableLayoutPanelBottom);
            pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlBottom.Location = new System.Drawing.Point(0, 445);
            pnlBottom.Name = "pnlBottom";
            pnlBottom.Size = new System.Drawing.Size(863, 96);
            pnlBottom.TabIndex = 20;
            // 
            // tableLayoutPanelBottom
            // 
            tableLayoutPanelBottom.ColumnCount = 5;
            tableLayoutPanelBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            tableLayoutPanelBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            tableLayoutPanelBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            tableLayoutPanelBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            tableLayoutPanelBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            tableLayoutPanelBottom.Controls.Add(btn_report, 4, 0);
            tableLayoutPanelBottom.Controls.Add(ssgrpBoxLegendaColori, 0, 1);
            tableLayoutPanelBottom.Controls.Add(lbl_activity_3, 3, 0);
            tableLayoutPanelBottom.Controls.Add(lbl_activity_2, 2, 0);
            tableLayoutPanelBottom.Controls.Add(lbl_activity_1, 1, 0);
            tableLayoutPanelBottom.Controls.Add(lbl_activity_0, 0, 0);
            tableLayoutPanelBottom.Controls.Add(ssgrpBoxOperazioni, 1, 1);
            tableLayoutPanelBottom.Controls.Add(btn_uscita, 4, 1);
            tableLayoutPanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            tableLayoutPanelBottom.Location = new System.Drawing.Point(0, 5);
            tableLayoutPanelBottom.Name = "tableLayoutPanelBottom";
            tableLayoutPanelBottom.RowCount = 2;
            tableLayoutPanelBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanelBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanelBottom.Size = new System.Drawing.Size(863, 91);
            tableLayoutPanelBottom.TabIndex = 23;
            // 
            // btn_report
            // 
            btn_report.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btn_report.Location = new System.Drawing.Point(691, 12);
            btn_report.Name = "btn_report";
            btn_report.Size = new System.Drawing.Size(169, 21);
            btn_report.TabIndex = 29;
            btn_report.Text = "Report &Fascicolo";
            btn_report.UseVisualStyleBackColor = true;
            btn_report.Click += new System.EventHandler(btn_report_Click);
            // 
            // ssgrpBoxLegendaColori
            // 
            ssgrpBoxLegendaColori.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ssgrpBoxLegendaColori.BorderColor = System.Drawing.Color.DimGray;
            ssgrpBoxLegendaColori.BorderWidth = 1;
            ssgrpBoxLegendaColori.Controls.Add(pictureBox6);
            ssgrpBoxLegendaColori.Controls.Add(pictureBox5);
            ssgrpBoxLegendaColori.Controls.Add(pictureBox4);
            ssgrpBoxLegendaColori.Controls.Add(pictureBox3);
            ssgrpBoxLegendaColori.Controls.Add(pictureBox2);
            ssgrpBoxLegendaColori.Controls.Add(pictureBox1);
            ssgrpBoxLegendaColori.Location = new System.Drawing.Point(3, 49);
            ssgrpBoxLegendaColori.Name = "ssgrpBoxLegendaColori";
            ssgrpBoxLegendaColori.Size = new System.Drawing.Size(166, 37);
            ssgrpBoxLegendaColori.TabIndex = 26;
            ssgrpBoxLegendaColori.TabStop = false;
            ssgrpBoxLegendaColori.Text = "Legenda colori";
            // 
            // pictureBox6
            // 
            pictureBox6.BackColor = System.Drawing.SystemColors.Control;
            pictureBox6.Location = new System.Drawing.Point(125, 14);
            pictureBox6.Name = "pictureBox6";
            pictureBox6.Size = new System.Drawing.Size(17, 17);
            pictureBox6.TabIndex = 11;
            pictureBox6.TabStop = false;
            // 
            // pictureBox5
            // 
            pictureBox5.BackColor = System.Drawing.SystemColors.Control;
            pictureBox5.Location = new System.Drawing.Point(102, 14);
            pictureBox5.Name = "pictureBox5";
            pictureBox5.Size = new System.Drawing.Size(17, 17);
            pictureBox5.TabIndex = 10;
            pictureBox5.TabStop = false;
            // 
            // pictureBox4
            // 
            pictureBox4.BackColor = System.Drawing.SystemColors.Control;
            pictureBox4.Location = new System.Drawing.Point(79, 14);
            pictureBox4.Name = "pictureBox4";
            pictureBox4.Size = new System.Drawing.Size(17, 17);
            pictureBox4.TabIndex = 9;
            pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            pictureBox3.BackColor = System.Drawing.SystemColors.Control;
            pictureBox3.Location = new System.Drawing.Point(56, 14);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new System.Drawing.Size(17, 17);
            pictureBox3.TabIndex = 8;
            pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            pictureBox2.BackColor = System.Drawing.SystemColors.Control;
            pictureBox2.Location = new System.Drawing.Point(33, 14);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(17, 17);
            pictureBox2.TabIndex = 7;
            pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = System.Drawing.SystemColors.Control;
            pictureBox1.Location = new System.Drawing.Point(10, 14);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(17, 17);
            pictureBox1.TabIndex = 6;
            pictureBox1.TabStop = false;
            // 
            // lbl_activity_3
            // 
            lbl_activity_3.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lbl_activity_3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lbl_activity_3.Location = new System.Drawing.Point(519, 11);
            lbl_activity_3.Name = "lbl_activity_3";
            lbl_activity_3.Size = new System.Drawing.Size(166, 22);
            lbl_activity_3.TabIndex = 23;
            lbl_activity_3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl_activity_2
            // 
            lbl_activity_2.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lbl_activity_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lbl_activity_2.Location = new System.Drawing.Point(347, 11);
            lbl_activity_2.Name = "lbl_activity_2";
            lbl_activity_2.Size = new System.Drawing.Size(166, 22);
            lbl_activity_2.TabIndex = 22;
            lbl_activity_2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl_activity_1
            // 
            lbl_activity_1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lbl_activity_1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lbl_activity_1.Location = new System.Drawing.Point(175, 11);
            lbl_activity_1.Name = "lbl_activity_1";
            lbl_activity_1.Size = new System.Drawing.Size(166, 22);
            lbl_activity_1.TabIndex = 21;
            lbl_activity_1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl_activity_0
            // 
            lbl_activity_0.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lbl_activity_0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lbl_activity_0.Location = new System.Drawing.Point(3, 11);
            lbl_activity_0.Name = "lbl_activity_0";
            lbl_activity_0.Size = new System.Drawing.Size(166, 22);
            lbl_activity_0.TabIndex = 19;
            lbl_activity_0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ssgrpBoxOperazioni
            // 
            ssgrpBoxOperazioni.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ssgrpBoxOperazioni.BorderColor = System.Drawing.Color.DimGray;
            ssgrpBoxOperazioni.BorderWidth = 1;
            tableLayoutPanelBottom.SetColumnSpan(ssgrpBoxOperazioni, 3);
            ssgrpBoxOperazioni.Controls.Add(lblOperazioni);
            ssgrpBoxOperazioni.Location = new System.Drawing.Point(175, 49);
            ssgrpBoxOperazioni.Name = "ssgrpBoxOperazioni";
            ssgrpBoxOperazioni.Size = new System.Drawing.Size(510, 37);
            ssgrpBoxOperazioni.TabIndex = 27;
            ssgrpBoxOperazioni.TabStop = false;
            ssgrpBoxOperazioni.Text = "Elenco operazioni";
            // 
            // lblOperazioni
            // 
            lblOperazioni.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblOperazioni.Location = new System.Drawing.Point(6, 16);
            lblOperazioni.Name = "lblOperazioni";
            lblOperazioni.Size = new System.Drawing.Size(498, 15);
            lblOperazioni.TabIndex = 1;
            // 
            // btn_uscita
            // 
            btn_uscita.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btn_uscita.Location = new System.Drawing.Point(691, 57);
            btn_uscita.Name = "btn_uscita";
            btn_uscita.Size = new System.Drawing.Size(169, 21);
            btn_uscita.TabIndex = 28;
            btn_uscita.Text = "&Uscita";
            btn_uscita.UseVisualStyleBackColor = true;
            btn_uscita.Click += new System.EventHandler(btn_uscita_Click);
            // 
            // statusStrip1
            // 
            statusStrip1.Location = new System.Drawing.Point(0, 541);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(863, 22);
            statusStrip1.TabIndex = 22;
            statusStrip1.Text = "statusStrip1";
            // 
            // ssgrpBoxInfoFascicolo
            // 
            ssgrpBoxInfoFascicolo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ssgrpBoxInfoFascicolo.BorderColor = System.Drawing.Color.DimGray;
            ssgrpBoxInfoFascicolo.BorderWidth = 1;
            ssgrpBoxInfoFascicolo.Controls.Add(tabControl1);
            ssgrpBoxInfoFascicolo.Location = new System.Drawing.Point(254, 5);
            ssgrpBoxInfoFascicolo.Name = "ssgrpBoxInfoFascicolo";
            ssgrpBoxInfoFascicolo.Size = new System.Drawing.Size(594, 141);
            ssgrpBoxInfoFascicolo.TabIndex = 21;
            ssgrpBoxInfoFascicolo.TabStop = false;
            ssgrpBoxInfoFascicolo.Text = "Informazioni Fascicolo";
            // 
            // tabControl1
            // 
            tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabControl1.Controls.Add(tabTestata);
            tabControl1.Controls.Add(tabParti);
            tabControl1.Location = new System.Drawing.Point(6, 19);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(582, 116);
            tabControl1.TabIndex = 0;
            // 
            // tabTestata
            // 
            tabTestata.Controls.Add(dvgTestata);
            tabTestata.Location = new System.Drawing.Point(4, 22);
            tabTestata.Name = "tabTestata";
            tabTestata.Padding = new System.Windows.Forms.Padding(3);
            tabTestata.Size = new System.Drawing.Size(574, 90);
            tabTestata.TabIndex = 0;
            tabTestata.Text = "Testata";
            tabTestata.UseVisualStyleBackColor = true;
            // 
            // dvgTestata
            // 
            dvgTestata.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dvgTestata.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dvgTestata.Location = new System.Drawing.Point(0, 0);
            dvgTestata.Name = "dvgTestata";
            dvgTestata.Size = new System.Drawing.Size(574, 90);
            dvgTestata.TabIndex = 0;
            // 
            // tabParti
            // 
            tabParti.Controls.Add(dvgParti);
            tabParti.Location = new System.Drawing.Point(4, 22);
            tabParti.Name = "tabParti";
            tabParti.Padding = new System.Windows.Forms.Padding(3);
            tabParti.Size = new System.Drawing.Size(574, 90);
            tabParti.TabIndex = 1;
            tabParti.Text = "Parti";
            tabParti.UseVisualStyleBackColor = true;
            // 
            // dvgParti
            // 
            dvgParti.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dvgParti.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dvgParti.Location = new System.Drawing.Point(0, 0);
            dvgParti.Name = "dvgParti";
            dvgParti.Size = new System.Drawing.Size(574, 90);
            dvgParti.TabIndex = 0;
            // 
            // contextMenuStrip4
            // 
            contextMenuStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItem1, scaricaDocumentiEAllegatiToolStripMenuItem });
            contextMenuStrip4.Name = "contextMenuStrip4";
            contextMenuStrip4.Size = new System.Drawing.Size(223, 48);
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new System.Drawing.Size(222, 22);
            toolStripMenuItem1.Text = "Aggiorna elenco documenti";
            toolStripMenuItem1.Click += new System.EventHandler(aggiornaElencoDocumentiToolStripMenuItem);
            // 
            // scaricaDocumentiEAllegatiToolStripMenuItem
            // 
            scaricaDocumentiEAllegatiToolStripMenuItem.Name = "scaricaDocumentiEAllegatiToolStripMenuItem";
            scaricaDocumentiEAllegatiToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            scaricaDocumentiEAllegatiToolStripMenuItem.Text = "Scarica documenti e allegati";
            scaricaDocumentiEAllegatiToolStripMenuItem.Click += new System.EventHandler(scaricaDocumentiAllegatiToolStripMenuItem);
            // 
            // frmCTUtility
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(863, 563);
            Controls.Add(ssgrpBoxInfoFascicolo);
            Controls.Add(pnlBottom);
            Controls.Add(statusStrip1);
            Controls.Add(btn_scarica);
            Controls.Add(cmb_anno);
            Controls.Add(Label4);
            Controls.Add(dvgFascicoli);
            Controls.Add(cmb_ruolo);
            Controls.Add(label3);
            Controls.Add(cmb_registro);
            Controls.Add(label2);
            Controls.Add(cmb_ufficio);
            Controls.Add(label1);
            Controls.Add(btn_ricerca);
            Controls.Add(dgvDocumenti);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MinimumSize = new System.Drawing.Size(879, 560);
            Name = "frmCTUtility";
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Interrogazione PST - CTUtility";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(frmCTUtility_FormClosing);
            Load += new System.EventHandler(frmCTUtility_Load);
            ((System.ComponentModel.ISupportInitialize)dgvDocumenti).EndInit();
            ((System.ComponentModel.ISupportInitialize)dvgFascicoli).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            contextMenuStrip2.ResumeLayout(false);
            contextMenuStrip3.ResumeLayout(false);
            pnlBottom.ResumeLayout(false);
            tableLayoutPanelBottom.ResumeLayout(false);
            ssgrpBoxLegendaColori.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox6).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ssgrpBoxOperazioni.ResumeLayout(false);
            ssgrpBoxInfoFascicolo.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabTestata.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dvgTestata).EndInit();
            tabParti.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dvgParti).EndInit();
            contextMenuStrip4.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
