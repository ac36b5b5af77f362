// Stand-in for the MS Chart control (System.Windows.Forms.DataVisualization.Charting), whose Mono
// build throws NotImplementedException: the members frmGraficiStatistiche calls, in the global
// namespace so that they take the place of the names the `using` imports. It is a plain renderer:
// each chart area is painted at its Position (percentages of the control) with its axis titles,
// and each column series in it as one column a point, with its value above and its label below.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

public enum SeriesChartType
{
    Column = 10
}

public sealed class ElementPosition
{
    public bool Auto { get; set; } = true;

    public float X { get; set; }

    public float Y { get; set; }

    public float Width { get; set; } = 100;

    public float Height { get; set; } = 100;
}

public sealed class Grid
{
    public bool Enabled { get; set; } = true;

    public Color LineColor { get; set; } = Color.Black;
}

public sealed class LabelStyle
{
    public int Angle { get; set; }
}

public sealed class Axis
{
    public string Title { get; set; } = "";

    public double Interval { get; set; }

    public double Minimum { get; set; } = double.NaN;

    public Grid MajorGrid { get; } = new Grid();

    public LabelStyle LabelStyle { get; } = new LabelStyle();
}

public sealed class ChartArea
{
    public ChartArea()
    {
    }

    public ChartArea(string name)
    {
        Name = name;
    }

    public string Name { get; set; } = "";

    public ElementPosition Position { get; } = new ElementPosition();

    public Axis AxisX { get; } = new Axis();

    public Axis AxisY { get; } = new Axis();
}

public sealed class Legend
{
    public string Name { get; set; } = "";
}

public sealed class DataPoint
{
    public string AxisLabel { get; set; } = "";

    public double XValue { get; set; }

    public double[] YValues { get; set; }
}

public sealed class DataPointCollection : List<DataPoint>
{
    /// <summary>A text x value becomes the point's axis label, as in the real control.</summary>
    public int AddXY(object xValue, params object[] yValue)
    {
        Add(new DataPoint
        {
            AxisLabel = xValue is string ? (string)xValue : "",
            XValue = xValue is string ? Count + 1 : Convert.ToDouble(xValue),
            YValues = yValue.Select(Convert.ToDouble).ToArray()
        });
        return Count - 1;
    }
}

public sealed class Series
{
    public Series()
    {
    }

    public Series(string name)
    {
        Name = name;
    }

    public string Name { get; set; } = "";

    public string ChartArea { get; set; } = "";

    public string Legend { get; set; } = "";

    public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;

    public bool IsValueShownAsLabel { get; set; }

    public DataPointCollection Points { get; } = new DataPointCollection();
}

public sealed class SeriesCollection : List<Series>
{
    public Series this[string name] => this.First(serie => serie.Name == name);
}

public sealed class Chart : Control
{
    public Chart()
    {
        BackColor = Color.White;
        DoubleBuffered = true;
    }

    public List<ChartArea> ChartAreas { get; } = new List<ChartArea>();

    public List<Legend> Legends { get; } = new List<Legend>();

    public SeriesCollection Series { get; } = new SeriesCollection();

    public void BeginInit()
    {
    }

    public void EndInit()
    {
        Invalidate();
    }

    /// <summary>
    /// Only column bars are drawn. Legends, ChartType, MajorGrid, Interval, Minimum,
    /// LabelStyle.Angle and Position.Auto are stored but ignored, and areas are always placed at
    /// Position, whereas MS Chart applies all of these.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        foreach (ChartArea area in ChartAreas)
        {
            RectangleF zona = new RectangleF(Width * area.Position.X / 100, Height * area.Position.Y / 100, Width * area.Position.Width / 100, Height * area.Position.Height / 100);
            e.Graphics.DrawString(area.AxisY.Title, Font, Brushes.Black, zona.X, zona.Y);
            e.Graphics.DrawString(area.AxisX.Title, Font, Brushes.Black, zona.Right - 60, zona.Bottom - Font.Height);
            // The plot leaves a line of text above (title and values) and below (labels).
            RectangleF grafico = RectangleF.FromLTRB(zona.X + 40, zona.Y + 2 * Font.Height, zona.Right - 70, zona.Bottom - 2 * Font.Height);
            e.Graphics.DrawLine(Pens.Black, grafico.Left, grafico.Top, grafico.Left, grafico.Bottom);
            e.Graphics.DrawLine(Pens.Black, grafico.Left, grafico.Bottom, grafico.Right, grafico.Bottom);
            List<Series> serie = Series.Where(elemento => elemento.ChartArea == area.Name).ToList();
            int totale = serie.Sum(elemento => elemento.Points.Count);
            if (totale == 0)
            {
                continue;
            }
            // Bars scale from zero to the largest first Y value, with a floor of 1. For example,
            // values 2 and 4 give bars at half and full plot height.
            double massimo = Math.Max(1, serie.SelectMany(elemento => elemento.Points).Max(punto => punto.YValues[0]));
            // All series in an area share the slots side by side. With 2 series of 3 points, there
            // are 6 slots, each one sixth of the plot width.
            float passo = grafico.Width / totale;
            int i = 0;
            foreach (Series elemento in serie)
            {
                foreach (DataPoint punto in elemento.Points)
                {
                    float altezza = (float)(grafico.Height * punto.YValues[0] / massimo);
                    RectangleF colonna = new RectangleF(grafico.Left + i * passo + passo / 4, grafico.Bottom - altezza, passo / 2, altezza);
                    e.Graphics.FillRectangle(Brushes.SteelBlue, colonna);
                    if (elemento.IsValueShownAsLabel)
                    {
                        e.Graphics.DrawString(punto.YValues[0].ToString(), Font, Brushes.Black, colonna.X, colonna.Y - Font.Height);
                    }
                    e.Graphics.DrawString(punto.AxisLabel, Font, Brushes.Black, colonna.X, grafico.Bottom + 2);
                    i++;
                }
            }
        }
    }
}
