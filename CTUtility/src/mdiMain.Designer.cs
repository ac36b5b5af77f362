namespace CTUtility
{
    partial class mdiMain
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mdiMain));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.esercizioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.interrogazionePSTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.uscitaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.impostazioniToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gestioneUfficiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.impostazioneParametriToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aiutoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cTUtilitySulWebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.informazioniSullaProceduraToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aggiornamentoProceduraOnlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.supportoTecnicoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.estenzioneLicenzaDusoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graficiEStatisticheToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel4,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 697);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.Size = new System.Drawing.Size(1055, 24);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel1.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(122, 19);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel2.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(122, 19);
            this.toolStripStatusLabel2.Text = "toolStripStatusLabel2";
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel3.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(122, 19);
            this.toolStripStatusLabel3.Text = "toolStripStatusLabel3";
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel4.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            this.toolStripStatusLabel4.Size = new System.Drawing.Size(122, 19);
            this.toolStripStatusLabel4.Text = "toolStripStatusLabel4";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.AutoToolTip = true;
            this.toolStripProgressBar1.Maximum = 30;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(350, 18);
            this.toolStripProgressBar1.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.AutoSize = false;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.esercizioToolStripMenuItem,
            this.impostazioniToolStripMenuItem,
            this.aiutoToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1055, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // esercizioToolStripMenuItem
            // 
            this.esercizioToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.interrogazionePSTToolStripMenuItem,
            this.toolStripSeparator1,
            this.uscitaToolStripMenuItem});
            this.esercizioToolStripMenuItem.Name = "esercizioToolStripMenuItem";
            this.esercizioToolStripMenuItem.Size = new System.Drawing.Size(64, 20);
            this.esercizioToolStripMenuItem.Text = "Esercizio";
            // 
            // interrogazionePSTToolStripMenuItem
            // 
            this.interrogazionePSTToolStripMenuItem.Name = "interrogazionePSTToolStripMenuItem";
            this.interrogazionePSTToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.interrogazionePSTToolStripMenuItem.Text = "Interrogazione PST";
            this.interrogazionePSTToolStripMenuItem.Click += new System.EventHandler(this.interrogazionePSTToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(170, 6);
            // 
            // uscitaToolStripMenuItem
            // 
            this.uscitaToolStripMenuItem.Name = "uscitaToolStripMenuItem";
            this.uscitaToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.uscitaToolStripMenuItem.Text = "Uscita";
            this.uscitaToolStripMenuItem.Click += new System.EventHandler(this.uscitaToolStripMenuItem_Click);
            // 
            // impostazioniToolStripMenuItem
            // 
            this.impostazioniToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gestioneUfficiToolStripMenuItem,
            this.impostazioneParametriToolStripMenuItem,
            this.graficiEStatisticheToolStripMenuItem});
            this.impostazioniToolStripMenuItem.Name = "impostazioniToolStripMenuItem";
            this.impostazioniToolStripMenuItem.Size = new System.Drawing.Size(87, 20);
            this.impostazioniToolStripMenuItem.Text = "Impostazioni";
            // 
            // gestioneUfficiToolStripMenuItem
            // 
            this.gestioneUfficiToolStripMenuItem.Name = "gestioneUfficiToolStripMenuItem";
            this.gestioneUfficiToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.gestioneUfficiToolStripMenuItem.Text = "Gestione uffici";
            this.gestioneUfficiToolStripMenuItem.Click += new System.EventHandler(this.gestioneUfficiToolStripMenuItem_Click);
            // 
            // impostazioneParametriToolStripMenuItem
            // 
            this.impostazioneParametriToolStripMenuItem.Name = "impostazioneParametriToolStripMenuItem";
            this.impostazioneParametriToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.impostazioneParametriToolStripMenuItem.Text = "Impostazione parametri";
            this.impostazioneParametriToolStripMenuItem.Click += new System.EventHandler(this.impostazioneParametriToolStripMenuItem_Click);
            // 
            // aiutoToolStripMenuItem
            // 
            this.aiutoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cTUtilitySulWebToolStripMenuItem,
            this.informazioniSullaProceduraToolStripMenuItem,
            this.aggiornamentoProceduraOnlineToolStripMenuItem,
            this.supportoTecnicoToolStripMenuItem,
            this.estenzioneLicenzaDusoToolStripMenuItem});
            this.aiutoToolStripMenuItem.Name = "aiutoToolStripMenuItem";
            this.aiutoToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.aiutoToolStripMenuItem.Text = "Aiuto";
            // 
            // cTUtilitySulWebToolStripMenuItem
            // 
            this.cTUtilitySulWebToolStripMenuItem.Name = "cTUtilitySulWebToolStripMenuItem";
            this.cTUtilitySulWebToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.cTUtilitySulWebToolStripMenuItem.Text = "CTUtility sul web";
            this.cTUtilitySulWebToolStripMenuItem.Click += new System.EventHandler(this.cTUtilitySulWebToolStripMenuItem_Click);
            // 
            // informazioniSullaProceduraToolStripMenuItem
            // 
            this.informazioniSullaProceduraToolStripMenuItem.Name = "informazioniSullaProceduraToolStripMenuItem";
            this.informazioniSullaProceduraToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.informazioniSullaProceduraToolStripMenuItem.Text = "Informazioni sulla procedura";
            this.informazioniSullaProceduraToolStripMenuItem.Click += new System.EventHandler(this.informazioniSullaProceduraToolStripMenuItem_Click);
            // 
            // aggiornamentoProceduraOnlineToolStripMenuItem
            // 
            this.aggiornamentoProceduraOnlineToolStripMenuItem.Name = "aggiornamentoProceduraOnlineToolStripMenuItem";
            this.aggiornamentoProceduraOnlineToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.aggiornamentoProceduraOnlineToolStripMenuItem.Text = "Aggiornamento procedura online";
            this.aggiornamentoProceduraOnlineToolStripMenuItem.Click += new System.EventHandler(this.aggiornamentoProceduraOnlineToolStripMenuItem_Click);
            // 
            // supportoTecnicoToolStripMenuItem
            // 
            this.supportoTecnicoToolStripMenuItem.Name = "supportoTecnicoToolStripMenuItem";
            this.supportoTecnicoToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.supportoTecnicoToolStripMenuItem.Text = "Supporto tecnico";
            this.supportoTecnicoToolStripMenuItem.Click += new System.EventHandler(this.supportoTecnicoToolStripMenuItem_Click);
            // 
            // estenzioneLicenzaDusoToolStripMenuItem
            // 
            this.estenzioneLicenzaDusoToolStripMenuItem.Name = "estenzioneLicenzaDusoToolStripMenuItem";
            this.estenzioneLicenzaDusoToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.estenzioneLicenzaDusoToolStripMenuItem.Text = "Estensione licenza d'uso";
            this.estenzioneLicenzaDusoToolStripMenuItem.Click += new System.EventHandler(this.estenzioneLicenzaDusoToolStripMenuItem_Click);
            // 
            // graficiEStatisticheToolStripMenuItem
            // 
            this.graficiEStatisticheToolStripMenuItem.Name = "graficiEStatisticheToolStripMenuItem";
            this.graficiEStatisticheToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.graficiEStatisticheToolStripMenuItem.Text = "Grafici e Statistiche";
            this.graficiEStatisticheToolStripMenuItem.Click += new System.EventHandler(this.graficiEStatisticheToolStripMenuItem_Click);
            // 
            // mdiMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(1055, 721);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "mdiMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CTUtility";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.mdiMain_FormClosing);
            this.Load += new System.EventHandler(this.mdiMain_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem esercizioToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem interrogazionePSTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem impostazioniToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aiutoToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem uscitaToolStripMenuItem;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripMenuItem aggiornamentoProceduraOnlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem supportoTecnicoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem impostazioneParametriToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cTUtilitySulWebToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem estenzioneLicenzaDusoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem informazioniSullaProceduraToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gestioneUfficiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem graficiEStatisticheToolStripMenuItem;
    }
}
