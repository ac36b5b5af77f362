/*
 * Checks that the statistics chart counts cases per register and per year from archivio rows. Rows
 * at nodo level 0 are the cases; the level 1 row belongs to a case that is already counted.
 */
using System.Linq;
using Xunit;

namespace CTUtility.Tests
{
    public class GraficiTest
    {
        [Fact]
        public void GraficiContanoIFascicoliPerRegistroEAnno()
        {
            Aiuti.AvviaProfilo();
            string inserisci = "INSERT INTO archivio (arc_codice_fiscale, arc_ufficio, arc_registro, arc_ruolo, arc_rg_anno, arc_rg_numero, arc_nodo_livello) VALUES ('RSSMRA85T10A562S', '0100010100', ?, 'CTU', ?, ?, ?)";
            Aiuti.Sql(inserisci, "CONS-SICC-BE", "2022", "00000001", "0");
            Aiuti.Sql(inserisci, "CONS-SICC-BE", "2023", "00000002", "0");
            Aiuti.Sql(inserisci, "CONS-SICC-BE", "2023", "00000003", "0");
            // This level 1 row shares case 00000003, so "Contenzioso Civile" for 2023 must stay at
            // 2 (cases 2 and 3), not 3.
            Aiuti.Sql(inserisci, "CONS-SICC-BE", "2023", "00000003", "1");
            Aiuti.Sql(inserisci, "CONS-SIL-BE", "2023", "00000004", "0");
            // The Giudice di Pace series is asserted to have no points even though this row
            // exists.
            Aiuti.Sql(inserisci, "CONS-SIVG-BE", "2023", "00000005", "0");

            using (frmGraficiStatistiche frm = new frmGraficiStatistiche())
            {
                frm.Show();

                SeriesCollection serie = Aiuti.Campo<Chart>(frm, "chartStatistiche").Series;
                // The three series come in this order, and a series is present even when it has no
                // points.
                Assert.Equal(new[] { "Contenzioso Civile", "Lavoro", "Giudice di Pace" }, serie.Select(s => s.Name));
                // Each point has the year as its label and the case count as its first Y value:
                // 2022 has case 1, and 2023 has cases 2 and 3.
                Assert.Equal(new[] { "2022:1", "2023:2" }, serie["Contenzioso Civile"].Points.Select(p => p.AxisLabel + ":" + p.YValues[0]));
                Assert.Equal(new[] { "2023:1" }, serie["Lavoro"].Points.Select(p => p.AxisLabel + ":" + p.YValues[0]));
                Assert.Empty(serie["Giudice di Pace"].Points);
            }
        }
    }
}
