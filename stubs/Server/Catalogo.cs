// Stand-in for the Ministry of Justice's service catalogue (servizi/CatalogoServizi), which
// frmUffici asks for the list of judicial offices: getListaUfficiGiudiziari is answered with one
// "return" element an office, from the data file uffici.txt (one office a line, fields separated
// by '|': codiceUfficio, descrizione, distretto, comune, indirizzoPec, codiceGL); any other
// request gets a SOAP Fault.
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Server
{
    internal static class Catalogo
    {
        private static readonly XNamespace Ns = "http://www.giustizia.it/serviziTelematici/serviziGenerici";
        private static readonly string[] Campi = { "codiceUfficio", "descrizione", "distretto", "comune", "indirizzoPec", "codiceGL" };

        public static void Rispondi(System.Net.HttpListenerContext contesto, string richiesta, string cartellaDati)
        {
            if (!XDocument.Parse(richiesta).Descendants().Any(x => x.Name.LocalName == "getListaUfficiGiudiziari"))
            {
                Programma.Scrivi(contesto, 500, Programma.Soap(Programma.Fault("Operazione non riconosciuta.")), "text/xml; charset=utf-8");
                return;
            }
            XElement risposta = new XElement(Ns + "getListaUfficiGiudiziariResponse",
                File.ReadAllLines(Path.Combine(cartellaDati, "uffici.txt"), Encoding.UTF8)
                    .Where(riga => riga.Trim().Length > 0)
                    .Select(riga => new XElement("return", riga.Split('|').Select((valore, i) => new XElement(Campi[i], valore)))));
            Programma.Scrivi(contesto, 200, Programma.Soap(risposta), "text/xml; charset=utf-8");
        }
    }
}
