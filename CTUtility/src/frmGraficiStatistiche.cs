/*
 * Counts top-level archive entries per year for three registers and draws them as three stacked
 * column charts inside one chart control. On Load, CaricaStatistiche runs a single grouped OLE DB
 * query into a DataTable and removes the designer's placeholder area, series and legend. It then
 * calls AggiungiGrafico once per register, and each call filters the same table for its own rows.
 * Any exception during loading is shown in a message box, so the form still opens with whatever
 * was drawn.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace CTUtility
{
    public class frmGraficiStatistiche : Form
    {
        private IContainer components;

        private Chart chartStatistiche;

        private Button btn_uscita;

        public frmGraficiStatistiche()
        {
            InitializeComponent();
            Load += frmGraficiStatistiche_Load;
            btn_uscita.Click += btn_uscita_Click;
        }

        private void frmGraficiStatistiche_Load(object sender, EventArgs e)
        {
            try
            {
                CaricaStatistiche();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore caricamento statistiche: " + ex.Message, "CTUtility", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The query returns one row per register and year with its count. Rows are ordered by
        /// year, so each series receives its points in ascending year order.
        /// </summary>
        private void CaricaStatistiche()
        {
            string query = "SELECT arc_registro, arc_rg_anno, COUNT(*) AS Totale " + 
                           "FROM archivio " + 
                           "WHERE arc_nodo_livello = '0' AND arc_registro IN ('CONS-SICC-BE', 'CONS-SIL-BE', 'CONS-SIGP-BE') " +
                           "GROUP BY arc_registro, arc_rg_anno " +
                           "ORDER BY arc_rg_anno, arc_registro";

            DataTable tbl_stat = new DataTable();

            using (OleDbConnection cnn = new OleDbConnection(Globals.strCON))
            {
                using (OleDbDataAdapter adp = new OleDbDataAdapter(query, cnn))
                {
                    adp.Fill(tbl_stat);
                }
            }

            // Clearing first means only the three areas built below are drawn. With the legends
            // gone, series names appear only in the axis titles.
            chartStatistiche.Series.Clear();
            chartStatistiche.ChartAreas.Clear();
            chartStatistiche.Legends.Clear();

            // Contenzioso Civile
            AggiungiGrafico("CC", "Contenzioso Civile", "CONS-SICC-BE", tbl_stat, 0);
            // Lavoro
            AggiungiGrafico("LAV", "Lavoro", "CONS-SIL-BE", tbl_stat, 1);
            // Giudice di Pace
            AggiungiGrafico("GDP", "Giudice di Pace", "CONS-SIGP-BE", tbl_stat, 2);
        }

        /// <summary>
        /// Builds one area and one column series for a register. Positions are percentages of the
        /// chart, and posizione stacks the areas vertically: 0 gives Y=2, 1 gives Y=35, 2 gives
        /// Y=68. Each area is 31 high, which leaves a 2-point gap between them.
        /// </summary>
        private void AggiungiGrafico(string nome, string titolo, string registro, DataTable statistiche, int posizione)
        {
            ChartArea aree = new ChartArea(nome);
            aree.Position.Auto = false;
            aree.Position.X = 5f;
            aree.Position.Y = 2 + posizione * 33;
            aree.Position.Width = 92f;
            aree.Position.Height = 31f;
            aree.AxisX.Interval = 1.0;
            aree.AxisX.MajorGrid.Enabled = false;
            aree.AxisY.Minimum = 0.0;
            // An interval of 0 leaves the step between Y-axis labels to the chart.
            aree.AxisY.Interval = 0.0;
            aree.AxisY.Title = "Fascicoli " + titolo;
            aree.AxisY.MajorGrid.LineColor = Color.Gainsboro;
            aree.AxisX.Title = "Anno";
            chartStatistiche.ChartAreas.Add(aree);

            var serie = new Series(nome);
            serie.ChartArea = nome;
            serie.ChartType = SeriesChartType.Column;
            serie.IsValueShownAsLabel = true;
            // Only the series name becomes the full title, while the area binding above still uses
            // the short nome. The three titles differ, so the series names stay unique within the
            // chart.
            serie.Name = titolo;
            chartStatistiche.Series.Add(serie);

            // Rows for other registers are skipped, so a register with no rows yields an empty
            // area showing axes only.
            foreach (DataRow dr in statistiche.Rows)
            {
                if (dr["arc_registro"].ToString() != registro)
                {
                    continue;
                }
                string anno = dr["arc_rg_anno"].ToString();
                int totale = Convert.ToInt32(dr["Totale"]);
                // The year is passed as text, so points are placed in sequence and labelled with
                // the year rather than spaced on a numeric scale.
                serie.Points.AddXY(anno, totale);
            }

            aree.AxisX.LabelStyle.Angle = -45;
        }

        private void btn_uscita_Click(object sender, EventArgs e)
        {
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
            ChartArea chartArea1 = new ChartArea();
            Legend legend1 = new Legend();
            Series series1 = new Series();
            chartStatistiche = new Chart();
            btn_uscita = new Button();
            chartStatistiche.BeginInit();
            SuspendLayout();
            chartStatistiche.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chartArea1.Name = "ChartArea1";
            chartStatistiche.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            chartStatistiche.Legends.Add(legend1);
            chartStatistiche.Location = new Point(0, 0);
            chartStatistiche.Name = "chartStatistiche";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            chartStatistiche.Series.Add(series1);
            chartStatistiche.Size = new Size(1036, 532);
            chartStatistiche.TabIndex = 0;
            chartStatistiche.Text = "chart1";
            btn_uscita.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_uscita.Location = new Point(855, 543);
            btn_uscita.Name = "btn_uscita";
            btn_uscita.Size = new Size(169, 21);
            btn_uscita.TabIndex = 30;
            btn_uscita.Text = "&Uscita";
            btn_uscita.UseVisualStyleBackColor = true;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1036, 576);
            Controls.Add(btn_uscita);
            Controls.Add(chartStatistiche);
            Name = "frmGraficiStatistiche";
            Text = "Grafici & Statistiche";
            chartStatistiche.EndInit();
            ResumeLayout(performLayout: false);
        }
    }
}
