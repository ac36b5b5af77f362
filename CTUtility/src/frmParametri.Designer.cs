namespace CTUtility
{
    partial class frmParametri
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmParametri));
            this.btn_uscita = new System.Windows.Forms.Button();
            this.ssGroupBox3 = new GalsaRix.Controls.SSGroupBox();
            this.cmb_ruolo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmb_registro = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmb_ufficio = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ssGroupBox1 = new GalsaRix.Controls.SSGroupBox();
            this.chk_allegati = new System.Windows.Forms.CheckBox();
            this.chk_documenti = new System.Windows.Forms.CheckBox();
            this.chk_fascicoli = new System.Windows.Forms.CheckBox();
            this.ssGroupBox2 = new GalsaRix.Controls.SSGroupBox();
            this.opt_albero_2 = new System.Windows.Forms.RadioButton();
            this.opt_albero_1 = new System.Windows.Forms.RadioButton();
            this.opt_albero_0 = new System.Windows.Forms.RadioButton();
            this.ssGroupBox4 = new GalsaRix.Controls.SSGroupBox();
            this.chk_ruoli_colori = new System.Windows.Forms.CheckBox();
            this.ssGroupBox5 = new GalsaRix.Controls.SSGroupBox();
            this.txt_codice_pin = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ssGroupBox6 = new GalsaRix.Controls.SSGroupBox();
            this.btpParGrdNn = new System.Windows.Forms.Button();
            this.btpParGrdTt = new System.Windows.Forms.Button();
            this.btpParGrdDn = new System.Windows.Forms.Button();
            this.btpParGrdUp = new System.Windows.Forms.Button();
            this.clbGrd = new System.Windows.Forms.CheckedListBox();
            this.ssGroupBox7 = new GalsaRix.Controls.SSGroupBox();
            this.btpParInfNn = new System.Windows.Forms.Button();
            this.btpParInfTt = new System.Windows.Forms.Button();
            this.btpParInfDn = new System.Windows.Forms.Button();
            this.btpParInfUp = new System.Windows.Forms.Button();
            this.clbInf = new System.Windows.Forms.CheckedListBox();
            this.ssGroupBox8 = new GalsaRix.Controls.SSGroupBox();
            this.btpParPrtNn = new System.Windows.Forms.Button();
            this.btpParPrtTt = new System.Windows.Forms.Button();
            this.btpParPrtDn = new System.Windows.Forms.Button();
            this.btpParPrtUp = new System.Windows.Forms.Button();
            this.clbPrt = new System.Windows.Forms.CheckedListBox();
            this.lbl_folder_backup = new System.Windows.Forms.Label();
            this.txt_folder_backup = new System.Windows.Forms.TextBox();
            this.btn_folder_backup = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.label4 = new System.Windows.Forms.Label();
            this.opt_backup_1 = new System.Windows.Forms.RadioButton();
            this.opt_backup_2 = new System.Windows.Forms.RadioButton();
            this.opt_backup_3 = new System.Windows.Forms.RadioButton();
            this.ssGroupBox3.SuspendLayout();
            this.ssGroupBox1.SuspendLayout();
            this.ssGroupBox2.SuspendLayout();
            this.ssGroupBox4.SuspendLayout();
            this.ssGroupBox5.SuspendLayout();
            this.ssGroupBox6.SuspendLayout();
            this.ssGroupBox7.SuspendLayout();
            this.ssGroupBox8.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_uscita
            // 
            this.btn_uscita.Location = new System.Drawing.Point(787, 486);
            this.btn_uscita.Name = "btn_uscita";
            this.btn_uscita.Size = new System.Drawing.Size(75, 23);
            this.btn_uscita.TabIndex = 30;
            this.btn_uscita.Text = "&Uscita";
            this.btn_uscita.UseVisualStyleBackColor = true;
            this.btn_uscita.Click += new System.EventHandler(this.btn_uscita_Click);
            // 
            // ssGroupBox3
            // 
            this.ssGroupBox3.BorderColor = System.Drawing.Color.DimGray;
            this.ssGroupBox3.BorderWidth = 1;
            this.ssGroupBox3.Controls.Add(this.cmb_ruolo);
            this.ssGroupBox3.Controls.Add(this.label3);
            this.ssGroupBox3.Controls.Add(this.cmb_registro);
            this.ssGroupBox3.Controls.Add(this.label2);
            this.ssGroupBox3.Controls.Add(this.cmb_ufficio);
            this.ssGroupBox3.Controls.Add(this.label1);
            this.ssGroupBox3.Location = new System.Drawing.Point(12, 12);
            this.ssGroupBox3.Name = "ssGroupBox3";
            this.ssGroupBox3.Size = new System.Drawing.Size(258, 112);
            this.ssGroupBox3.TabIndex = 31;
            this.ssGroupBox3.TabStop = false;
            this.ssGroupBox3.Text = "Scelte predefinite ...";
            // 
            // cmb_ruolo
            // 
            this.cmb_ruolo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_ruolo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmb_ruolo.FormattingEnabled = true;
            this.cmb_ruolo.Location = new System.Drawing.Point(74, 73);
            this.cmb_ruolo.Name = "cmb_ruolo";
            this.cmb_ruolo.Size = new System.Drawing.Size(166, 21);
            this.cmb_ruolo.TabIndex = 26;
            // 
            // label3
            // 
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(16, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 21);
            this.label3.TabIndex = 25;
            this.label3.Text = "Ruolo";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmb_registro
            // 
            this.cmb_registro.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_registro.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmb_registro.FormattingEnabled = true;
            this.cmb_registro.Location = new System.Drawing.Point(74, 46);
            this.cmb_registro.Name = "cmb_registro";
            this.cmb_registro.Size = new System.Drawing.Size(166, 21);
            this.cmb_registro.TabIndex = 24;
            // 
            // label2
            // 
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(16, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 21);
            this.label2.TabIndex = 23;
            this.label2.Text = "Registro";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmb_ufficio
            // 
            this.cmb_ufficio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_ufficio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmb_ufficio.FormattingEnabled = true;
            this.cmb_ufficio.Location = new System.Drawing.Point(74, 19);
            this.cmb_ufficio.Name = "cmb_ufficio";
            this.cmb_ufficio.Size = new System.Drawing.Size(166, 21);
            this.cmb_ufficio.TabIndex = 22;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(16, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 21);
            this.label1.TabIndex = 21;
            this.label1.Text = "Ufficio";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ssGroupBox1
            // 
            this.ssGroupBox1.BorderColor = System.Drawing.Color.DimGray;
            this.ssGroupBox1.BorderWidth = 1;
            this.ssGroupBox1.Controls.Add(this.chk_allegati);
            this.ssGroupBox1.Controls.Add(this.chk_documenti);
            this.ssGroupBox1.Controls.Add(this.chk_fascicoli);
            this.ssGroupBox1.Location = new System.Drawing.Point(318, 12);
            this.ssGroupBox1.Name = "ssGroupBox1";
            this.ssGroupBox1.Size = new System.Drawing.Size(240, 112);
            this.ssGroupBox1.TabIndex = 32;
            this.ssGroupBox1.TabStop = false;
            this.ssGroupBox1.Text = "Richiesta conferma per scaricare ...";
            // 
            // chk_allegati
            // 
            this.chk_allegati.AutoSize = true;
            this.chk_allegati.Location = new System.Drawing.Point(22, 72);
            this.chk_allegati.Name = "chk_allegati";
            this.chk_allegati.Size = new System.Drawing.Size(149, 17);
            this.chk_allegati.TabIndex = 5;
            this.chk_allegati.Text = "Tutti i documenti fascicolo";
            this.chk_allegati.UseVisualStyleBackColor = true;
            // 
            // chk_documenti
            // 
            this.chk_documenti.AutoSize = true;
            this.chk_documenti.Location = new System.Drawing.Point(22, 49);
            this.chk_documenti.Name = "chk_documenti";
            this.chk_documenti.Size = new System.Drawing.Size(156, 17);
            this.chk_documenti.TabIndex = 4;
            this.chk_documenti.Text = "Elenco documenti fascicolo";
            this.chk_documenti.UseVisualStyleBackColor = true;
            // 
            // chk_fascicoli
            // 
            this.chk_fascicoli.AutoSize = true;
            this.chk_fascicoli.Location = new System.Drawing.Point(22, 26);
            this.chk_fascicoli.Name = "chk_fascicoli";
            this.chk_fascicoli.Size = new System.Drawing.Size(100, 17);
            this.chk_fascicoli.TabIndex = 3;
            this.chk_fascicoli.Text = "Elenco fascicoli";
            this.chk_fascicoli.UseVisualStyleBackColor = true;
            // 
            // ssGroupBox2
            // 
            this.ssGroupBox2.BorderColor = System.Drawing.Color.DimGray;
            this.ssGroupBox2.BorderWidth = 1;
            this.ssGroupBox2.Controls.Add(this.opt_albero_2);
            this.ssGroupBox2.Controls.Add(this.opt_albero_1);
            this.ssGroupBox2.Controls.Add(this.opt_albero_0);
            this.ssGroupBox2.Location = new System.Drawing.Point(607, 12);
            this.ssGroupBox2.Name = "ssGroupBox2";
            this.ssGroupBox2.Size = new System.Drawing.Size(240, 112);
            this.ssGroupBox2.TabIndex = 33;
            this.ssGroupBox2.TabStop = false;
            this.ssGroupBox2.Text = "Visualizzazione albero documenti ...";
            // 
            // opt_albero_2
            // 
            this.opt_albero_2.AutoSize = true;
            this.opt_albero_2.Location = new System.Drawing.Point(30, 74);
            this.opt_albero_2.Name = "opt_albero_2";
            this.opt_albero_2.Size = new System.Drawing.Size(163, 17);
            this.opt_albero_2.TabIndex = 5;
            this.opt_albero_2.TabStop = true;
            this.opt_albero_2.Text = "Espanso documenti e allegati";
            this.opt_albero_2.UseVisualStyleBackColor = true;
            // 
            // opt_albero_1
            // 
            this.opt_albero_1.AutoSize = true;
            this.opt_albero_1.Location = new System.Drawing.Point(30, 51);
            this.opt_albero_1.Name = "opt_albero_1";
            this.opt_albero_1.Size = new System.Drawing.Size(140, 17);
            this.opt_albero_1.TabIndex = 4;
            this.opt_albero_1.TabStop = true;
            this.opt_albero_1.Text = "Espanso solo documenti";
            this.opt_albero_1.UseVisualStyleBackColor = true;
            // 
            // opt_albero_0
            // 
            this.opt_albero_0.AutoSize = true;
            this.opt_albero_0.Location = new System.Drawing.Point(30, 28);
            this.opt_albero_0.Name = "opt_albero_0";
            this.opt_albero_0.Size = new System.Drawing.Size(77, 17);
            this.opt_albero_0.TabIndex = 3;
            this.opt_albero_0.TabStop = true;
            this.opt_albero_0.Text = "Compresso";
            this.opt_albero_0.UseVisualStyleBackColor = true;
            // 
            // ssGroupBox4
            // 
            this.ssGroupBox4.BorderColor = System.Drawing.Color.DimGray;
            this.ssGroupBox4.BorderWidth = 1;
            this.ssGroupBox4.Controls.Add(this.chk_ruoli_colori);
            this.ssGroupBox4.Location = new System.Drawing.Point(12, 139);
            this.ssGroupBox4.Name = "ssGroupBox4";
            this.ssGroupBox4.Size = new System.Drawing.Size(258, 61);
            this.ssGroupBox4.TabIndex = 34;
            this.ssGroupBox4.TabStop = false;
            this.ssGroupBox4.Text = "Opzioni Ruoli";
            // 
            // chk_ruoli_colori
            // 
            this.chk_ruoli_colori.AutoSize = true;
            this.chk_ruoli_colori.Location = new System.Drawing.Point(29, 24);
            this.chk_ruoli_colori.Name = "chk_ruoli_colori";
            this.chk_ruoli_colori.Size = new System.Drawing.Size(188, 17);
            this.chk_ruoli_colori.TabIndex = 2;
            this.chk_ruoli_colori.Text = "Elenco ruoli  numero/anno a colori";
            this.chk_ruoli_colori.UseVisualStyleBackColor = true;
            // 
            // ssGroupBox5
            // 
            this.ssGroupBox5.BorderColor = System.Drawing.Color.DimGray;
            this.ssGroupBox5.BorderWidth = 1;
            this.ssGroupBox5.Controls.Add(this.opt_backup_3);
            this.ssGroupBox5.Controls.Add(this.opt_backup_2);
            this.ssGroupBox5.Controls.Add(this.opt_backup_1);
            this.ssGroupBox5.Controls.Add(this.label4);
            this.ssGroupBox5.Controls.Add(this.txt_codice_pin);
            this.ssGroupBox5.Controls.Add(this.label6);
            this.ssGroupBox5.Location = new System.Drawing.Point(318, 139);
            this.ssGroupBox5.Name = "ssGroupBox5";
            this.ssGroupBox5.Size = new System.Drawing.Size(529, 61);
            this.ssGroupBox5.TabIndex = 35;
            this.ssGroupBox5.TabStop = false;
            this.ssGroupBox5.Text = "Sicurezza";
            // 
            // txt_codice_pin
            // 
            this.txt_codice_pin.Location = new System.Drawing.Point(114, 25);
            this.txt_codice_pin.Name = "txt_codice_pin";
            this.txt_codice_pin.PasswordChar = '*';
            this.txt_codice_pin.Size = new System.Drawing.Size(108, 20);
            this.txt_codice_pin.TabIndex = 20;
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(18, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(90, 21);
            this.label6.TabIndex = 19;
            this.label6.Text = "Codice PIN";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ssGroupBox6
            // 
            this.ssGroupBox6.BorderColor = System.Drawing.Color.DimGray;
            this.ssGroupBox6.BorderWidth = 1;
            this.ssGroupBox6.Controls.Add(this.btpParGrdNn);
            this.ssGroupBox6.Controls.Add(this.btpParGrdTt);
            this.ssGroupBox6.Controls.Add(this.btpParGrdDn);
            this.ssGroupBox6.Controls.Add(this.btpParGrdUp);
            this.ssGroupBox6.Controls.Add(this.clbGrd);
            this.ssGroupBox6.Location = new System.Drawing.Point(14, 206);
            this.ssGroupBox6.Name = "ssGroupBox6";
            this.ssGroupBox6.Size = new System.Drawing.Size(250, 261);
            this.ssGroupBox6.TabIndex = 36;
            this.ssGroupBox6.TabStop = false;
            this.ssGroupBox6.Text = "Griglia documenti";
            // 
            // btpParGrdNn
            // 
            this.btpParGrdNn.Location = new System.Drawing.Point(142, 224);
            this.btpParGrdNn.Name = "btpParGrdNn";
            this.btpParGrdNn.Size = new System.Drawing.Size(64, 25);
            this.btpParGrdNn.TabIndex = 4;
            this.btpParGrdNn.Text = "Nessuno";
            this.btpParGrdNn.UseVisualStyleBackColor = true;
            // 
            // btpParGrdTt
            // 
            this.btpParGrdTt.Location = new System.Drawing.Point(6, 224);
            this.btpParGrdTt.Name = "btpParGrdTt";
            this.btpParGrdTt.Size = new System.Drawing.Size(64, 25);
            this.btpParGrdTt.TabIndex = 3;
            this.btpParGrdTt.Text = "Tutti";
            this.btpParGrdTt.UseVisualStyleBackColor = true;
            // 
            // btpParGrdDn
            // 
            this.btpParGrdDn.Location = new System.Drawing.Point(220, 120);
            this.btpParGrdDn.Name = "btpParGrdDn";
            this.btpParGrdDn.Size = new System.Drawing.Size(24, 24);
            this.btpParGrdDn.TabIndex = 2;
            this.btpParGrdDn.Text = "▼";
            this.btpParGrdDn.UseVisualStyleBackColor = true;
            // 
            // btpParGrdUp
            // 
            this.btpParGrdUp.Location = new System.Drawing.Point(220, 90);
            this.btpParGrdUp.Name = "btpParGrdUp";
            this.btpParGrdUp.Size = new System.Drawing.Size(24, 24);
            this.btpParGrdUp.TabIndex = 1;
            this.btpParGrdUp.Text = "▲";
            this.btpParGrdUp.UseVisualStyleBackColor = true;
            // 
            // clbGrd
            // 
            this.clbGrd.FormattingEnabled = true;
            this.clbGrd.Location = new System.Drawing.Point(6, 19);
            this.clbGrd.Name = "clbGrd";
            this.clbGrd.Size = new System.Drawing.Size(200, 199);
            this.clbGrd.TabIndex = 0;
            // 
            // ssGroupBox7
            // 
            this.ssGroupBox7.BorderColor = System.Drawing.Color.DimGray;
            this.ssGroupBox7.BorderWidth = 1;
            this.ssGroupBox7.Controls.Add(this.btpParInfNn);
            this.ssGroupBox7.Controls.Add(this.btpParInfTt);
            this.ssGroupBox7.Controls.Add(this.btpParInfDn);
            this.ssGroupBox7.Controls.Add(this.btpParInfUp);
            this.ssGroupBox7.Controls.Add(this.clbInf);
            this.ssGroupBox7.Location = new System.Drawing.Point(289, 206);
            this.ssGroupBox7.Name = "ssGroupBox7";
            this.ssGroupBox7.Size = new System.Drawing.Size(250, 261);
            this.ssGroupBox7.TabIndex = 37;
            this.ssGroupBox7.TabStop = false;
            this.ssGroupBox7.Text = "Dati generali fascicolo";
            // 
            // btpParInfNn
            // 
            this.btpParInfNn.Location = new System.Drawing.Point(143, 224);
            this.btpParInfNn.Name = "btpParInfNn";
            this.btpParInfNn.Size = new System.Drawing.Size(64, 25);
            this.btpParInfNn.TabIndex = 8;
            this.btpParInfNn.Text = "Nessuno";
            this.btpParInfNn.UseVisualStyleBackColor = true;
            // 
            // btpParInfTt
            // 
            this.btpParInfTt.Location = new System.Drawing.Point(6, 224);
            this.btpParInfTt.Name = "btpParInfTt";
            this.btpParInfTt.Size = new System.Drawing.Size(64, 25);
            this.btpParInfTt.TabIndex = 7;
            this.btpParInfTt.Text = "Tutti";
            this.btpParInfTt.UseVisualStyleBackColor = true;
            // 
            // btpParInfDn
            // 
            this.btpParInfDn.Location = new System.Drawing.Point(220, 120);
            this.btpParInfDn.Name = "btpParInfDn";
            this.btpParInfDn.Size = new System.Drawing.Size(24, 24);
            this.btpParInfDn.TabIndex = 6;
            this.btpParInfDn.Text = "▼";
            this.btpParInfDn.UseVisualStyleBackColor = true;
            // 
            // btpParInfUp
            // 
            this.btpParInfUp.Location = new System.Drawing.Point(220, 90);
            this.btpParInfUp.Name = "btpParInfUp";
            this.btpParInfUp.Size = new System.Drawing.Size(24, 24);
            this.btpParInfUp.TabIndex = 5;
            this.btpParInfUp.Text = "▲";
            this.btpParInfUp.UseVisualStyleBackColor = true;
            // 
            // clbInf
            // 
            this.clbInf.FormattingEnabled = true;
            this.clbInf.Location = new System.Drawing.Point(6, 19);
            this.clbInf.Name = "clbInf";
            this.clbInf.Size = new System.Drawing.Size(200, 199);
            this.clbInf.TabIndex = 1;
            // 
            // ssGroupBox8
            // 
            this.ssGroupBox8.BorderColor = System.Drawing.Color.DimGray;
            this.ssGroupBox8.BorderWidth = 1;
            this.ssGroupBox8.Controls.Add(this.btpParPrtNn);
            this.ssGroupBox8.Controls.Add(this.btpParPrtTt);
            this.ssGroupBox8.Controls.Add(this.btpParPrtDn);
            this.ssGroupBox8.Controls.Add(this.btpParPrtUp);
            this.ssGroupBox8.Controls.Add(this.clbPrt);
            this.ssGroupBox8.Location = new System.Drawing.Point(556, 206);
            this.ssGroupBox8.Name = "ssGroupBox8";
            this.ssGroupBox8.Size = new System.Drawing.Size(250, 261);
            this.ssGroupBox8.TabIndex = 38;
            this.ssGroupBox8.TabStop = false;
            this.ssGroupBox8.Text = "Parti in causa";
            // 
            // btpParPrtNn
            // 
            this.btpParPrtNn.Location = new System.Drawing.Point(142, 224);
            this.btpParPrtNn.Name = "btpParPrtNn";
            this.btpParPrtNn.Size = new System.Drawing.Size(64, 25);
            this.btpParPrtNn.TabIndex = 8;
            this.btpParPrtNn.Text = "Nessuno";
            this.btpParPrtNn.UseVisualStyleBackColor = true;
            // 
            // btpParPrtTt
            // 
            this.btpParPrtTt.Location = new System.Drawing.Point(6, 224);
            this.btpParPrtTt.Name = "btpParPrtTt";
            this.btpParPrtTt.Size = new System.Drawing.Size(64, 25);
            this.btpParPrtTt.TabIndex = 7;
            this.btpParPrtTt.Text = "Tutti";
            this.btpParPrtTt.UseVisualStyleBackColor = true;
            // 
            // btpParPrtDn
            // 
            this.btpParPrtDn.Location = new System.Drawing.Point(220, 120);
            this.btpParPrtDn.Name = "btpParPrtDn";
            this.btpParPrtDn.Size = new System.Drawing.Size(24, 24);
            this.btpParPrtDn.TabIndex = 6;
            this.btpParPrtDn.Text = "▼";
            this.btpParPrtDn.UseVisualStyleBackColor = true;
            // 
            // btpParPrtUp
            // 
            this.btpParPrtUp.Location = new System.Drawing.Point(220, 90);
            this.btpParPrtUp.Name = "btpParPrtUp";
            this.btpParPrtUp.Size = new System.Drawing.Size(24, 24);
            this.btpParPrtUp.TabIndex = 5;
            this.btpParPrtUp.Text = "▲";
            this.btpParPrtUp.UseVisualStyleBackColor = true;
            // 
            // clbPrt
            // 
            this.clbPrt.FormattingEnabled = true;
            this.clbPrt.Location = new System.Drawing.Point(6, 19);
            this.clbPrt.Name = "clbPrt";
            this.clbPrt.Size = new System.Drawing.Size(200, 199);
            this.clbPrt.TabIndex = 1;
            // 
            // lbl_folder_backup
            // 
            this.lbl_folder_backup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_folder_backup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_folder_backup.Location = new System.Drawing.Point(14, 486);
            this.lbl_folder_backup.Name = "lbl_folder_backup";
            this.lbl_folder_backup.Size = new System.Drawing.Size(90, 21);
            this.lbl_folder_backup.TabIndex = 39;
            this.lbl_folder_backup.Text = "Cartella Backup";
            this.lbl_folder_backup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txt_folder_backup
            // 
            this.txt_folder_backup.Location = new System.Drawing.Point(110, 486);
            this.txt_folder_backup.Name = "txt_folder_backup";
            this.txt_folder_backup.Size = new System.Drawing.Size(516, 20);
            this.txt_folder_backup.TabIndex = 40;
            // 
            // btn_folder_backup
            // 
            this.btn_folder_backup.Location = new System.Drawing.Point(632, 486);
            this.btn_folder_backup.Name = "btn_folder_backup";
            this.btn_folder_backup.Size = new System.Drawing.Size(32, 23);
            this.btn_folder_backup.TabIndex = 41;
            this.btn_folder_backup.Text = ". . .";
            this.btn_folder_backup.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(316, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(198, 13);
            this.label4.TabIndex = 21;
            this.label4.Text = "Salvataggio dati all'uscita dal programma";
            // 
            // opt_backup_1
            // 
            this.opt_backup_1.AutoSize = true;
            this.opt_backup_1.Checked = true;
            this.opt_backup_1.Location = new System.Drawing.Point(319, 38);
            this.opt_backup_1.Name = "opt_backup_1";
            this.opt_backup_1.Size = new System.Drawing.Size(54, 17);
            this.opt_backup_1.TabIndex = 22;
            this.opt_backup_1.TabStop = true;
            this.opt_backup_1.Text = "Chiedi";
            this.opt_backup_1.UseVisualStyleBackColor = true;
            // 
            // opt_backup_2
            // 
            this.opt_backup_2.AutoSize = true;
            this.opt_backup_2.Location = new System.Drawing.Point(379, 38);
            this.opt_backup_2.Name = "opt_backup_2";
            this.opt_backup_2.Size = new System.Drawing.Size(42, 17);
            this.opt_backup_2.TabIndex = 23;
            this.opt_backup_2.Text = "Mai";
            this.opt_backup_2.UseVisualStyleBackColor = true;
            // 
            // opt_backup_3
            // 
            this.opt_backup_3.AutoSize = true;
            this.opt_backup_3.Location = new System.Drawing.Point(427, 38);
            this.opt_backup_3.Name = "opt_backup_3";
            this.opt_backup_3.Size = new System.Drawing.Size(61, 17);
            this.opt_backup_3.TabIndex = 24;
            this.opt_backup_3.Text = "Sempre";
            this.opt_backup_3.UseVisualStyleBackColor = true;
            // 
            // frmParametri
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(874, 521);
            this.Controls.Add(this.btn_folder_backup);
            this.Controls.Add(this.txt_folder_backup);
            this.Controls.Add(this.lbl_folder_backup);
            this.Controls.Add(this.ssGroupBox8);
            this.Controls.Add(this.ssGroupBox7);
            this.Controls.Add(this.ssGroupBox6);
            this.Controls.Add(this.ssGroupBox5);
            this.Controls.Add(this.ssGroupBox4);
            this.Controls.Add(this.ssGroupBox2);
            this.Controls.Add(this.ssGroupBox1);
            this.Controls.Add(this.ssGroupBox3);
            this.Controls.Add(this.btn_uscita);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmParametri";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Impostazione parametri - CTUtility";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmParametri_FormClosing);
            this.Load += new System.EventHandler(this.frmParametri_Load);
            this.ssGroupBox3.ResumeLayout(false);
            this.ssGroupBox1.ResumeLayout(false);
            this.ssGroupBox1.PerformLayout();
            this.ssGroupBox2.ResumeLayout(false);
            this.ssGroupBox2.PerformLayout();
            this.ssGroupBox4.ResumeLayout(false);
            this.ssGroupBox4.PerformLayout();
            this.ssGroupBox5.ResumeLayout(false);
            this.ssGroupBox5.PerformLayout();
            this.ssGroupBox6.ResumeLayout(false);
            this.ssGroupBox7.ResumeLayout(false);
            this.ssGroupBox8.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btn_uscita;
        private GalsaRix.Controls.SSGroupBox ssGroupBox3;
        private System.Windows.Forms.ComboBox cmb_ruolo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmb_registro;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmb_ufficio;
        private System.Windows.Forms.Label label1;
        private GalsaRix.Controls.SSGroupBox ssGroupBox1;
        private System.Windows.Forms.CheckBox chk_allegati;
        private System.Windows.Forms.CheckBox chk_documenti;
        private System.Windows.Forms.CheckBox chk_fascicoli;
        private GalsaRix.Controls.SSGroupBox ssGroupBox2;
        private System.Windows.Forms.RadioButton opt_albero_2;
        private System.Windows.Forms.RadioButton opt_albero_1;
        private System.Windows.Forms.RadioButton opt_albero_0;
        private GalsaRix.Controls.SSGroupBox ssGroupBox4;
        private System.Windows.Forms.CheckBox chk_ruoli_colori;
        private GalsaRix.Controls.SSGroupBox ssGroupBox5;
        private System.Windows.Forms.TextBox txt_codice_pin;
        private System.Windows.Forms.Label label6;
        private GalsaRix.Controls.SSGroupBox ssGroupBox6;
        private GalsaRix.Controls.SSGroupBox ssGroupBox7;
        private GalsaRix.Controls.SSGroupBox ssGroupBox8;
        private System.Windows.Forms.CheckedListBox clbGrd;
        private System.Windows.Forms.CheckedListBox clbInf;
        private System.Windows.Forms.CheckedListBox clbPrt;
        private System.Windows.Forms.Button btpParGrdUp;
        private System.Windows.Forms.Button btpParGrdDn;
        private System.Windows.Forms.Button btpParGrdNn;
        private System.Windows.Forms.Button btpParGrdTt;
        private System.Windows.Forms.Button btpParInfNn;
        private System.Windows.Forms.Button btpParInfTt;
        private System.Windows.Forms.Button btpParInfDn;
        private System.Windows.Forms.Button btpParInfUp;
        private System.Windows.Forms.Button btpParPrtNn;
        private System.Windows.Forms.Button btpParPrtTt;
        private System.Windows.Forms.Button btpParPrtDn;
        private System.Windows.Forms.Button btpParPrtUp;
        private System.Windows.Forms.Label lbl_folder_backup;
        private System.Windows.Forms.TextBox txt_folder_backup;
        private System.Windows.Forms.Button btn_folder_backup;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton opt_backup_3;
        private System.Windows.Forms.RadioButton opt_backup_2;
        private System.Windows.Forms.RadioButton opt_backup_1;
    }
}
