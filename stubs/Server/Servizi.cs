// Stand-in for the Ministry of Justice's case services (pda/pycons/<court code>/<register folder>),
// which frmCTUtility posts its SOAP envelopes to. It answers the four operations the program calls,
// computed from the request and from the data folder "fascicoli": fascicoli.txt (cases and their
// users), parti.txt (parties), documenti.txt (documents and their attachments) and file/ (their
// contents). A request it doesn't know, or an address that doesn't fit the office, gets a Fault.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Server
{
    internal static class Servizi
    {
        public static void Rispondi(HttpListenerContext contesto, string richiesta, string cartellaDati)
        {
            string cartella = Path.Combine(cartellaDati, "fascicoli");
            XDocument soap = XDocument.Parse(richiesta);
            XElement dominio = soap.Descendants().First(x => x.Name.LocalName == "invocationDomain");
            string ufficio = (string)dominio.Attribute("group");
            string ruolo = (string)dominio.Attribute("role");
            string utente = contesto.Request.Headers["X-WASP-User"];
            string[] indirizzo = contesto.Request.Url.AbsolutePath.Split('/');
            // The address carries the office's court code and the register's folder.
            string sigla = File.ReadLines(Path.Combine(cartellaDati, "uffici.txt")).Select(r => r.Split('|')).Where(c => c[0] == ufficio).Select(c => c[5]).FirstOrDefault();
            if (sigla == null || indirizzo[indirizzo.Length - 2] != sigla)
            {
                Errore(contesto, "Ufficio " + ufficio + " non servito all'indirizzo " + contesto.Request.Url.AbsolutePath);
                return;
            }
            XElement operazione = soap.Descendants().First(x => x.Name.LocalName == "Body").Elements().First();
            string nome = operazione.Name.LocalName == "execute" ? Valore(operazione, "name") : operazione.Name.LocalName;
            string registro = operazione.Name.NamespaceName.Replace("urn:", "");
            switch (nome)
            {
                case "RicercaInformazioniFascicoloPerTipo":
                    Scrivi(contesto, ListaFascicoli(cartella, ufficio, registro, ruolo, utente, Valore(operazione, "anno"), indirizzo[indirizzo.Length - 1]));
                    break;
                case "DocumentiFascicolo":
                    Scrivi(contesto, DocumentiFascicolo(cartella, ufficio, registro, Valore(operazione, "anno"), Valore(operazione, "numero")));
                    break;
                case "estraiMasterDetailAtto":
                    Scrivi(contesto, MasterDettaglio(cartella, ufficio, ruolo, Valore(operazione, "idUtenteCorrente"), Valore(operazione, "idDoc")));
                    break;
                case "downloadDocumento":
                    Scarica(contesto, cartella, ufficio, Valore(operazione, "idDoc"));
                    break;
                default:
                    Errore(contesto, "Operazione non riconosciuta: " + nome);
                    break;
            }
        }

        /// <summary>The cases of the office and register where the user has the role, with their parties.</summary>
        private static XElement ListaFascicoli(string cartella, string ufficio, string registro, string ruolo, string utente, string anno, string folder)
        {
            if (folder != (registro == "CONS-SIGP-BE" ? "JPW_SIGP" : "JPW_SICID"))
            {
                return Programma.Fault("Registro " + registro + " non servito da " + folder);
            }
            List<Dictionary<string, string>> fascicoli = Tabella(cartella, "fascicoli.txt").Where(f => f["ufficio"] == ufficio && f["registro"] == registro
                && f["utenti"].Split(',').Contains(utente + ":" + ruolo) && (anno == "" || f["anno"] == anno)).ToList();
            List<Dictionary<string, string>> parti = Tabella(cartella, "parti.txt");
            return new XElement(Urn(registro) + "executeResponse", new XElement("return", new XAttribute("totale", fascicoli.Count),
                fascicoli.Select(f =>
                {
                    List<Dictionary<string, string>> partiFascicolo = parti.Where(p => Stesso(p, f)).ToList();
                    return new XElement("row", new XAttribute("class", "InfoFascicoloExt"),
                        Proprieta("ANNORUOLO", f["anno"]),
                        Proprieta("NUMERORUOLO", f["numero"]),
                        Proprieta("NUMEROATTORI", partiFascicolo.Count(p => p["TIPO"] == "ATTORE").ToString()),
                        Proprieta("NUMEROCONVENUTI", partiFascicolo.Count(p => p["TIPO"] == "CONVENUTO").ToString()),
                        Proprieta("SEZIONE", f["sezioneDescrizione"]),
                        Proprieta("GIUDICE", (f["giudiceCognome"] + " " + f["giudiceNome"]).Trim()),
                        new XElement("subRows", new XAttribute("class", "InfoParte"),
                            partiFascicolo.Select(p => new XElement("row", new XAttribute("class", "InfoParte"),
                                new[] { "TIPO", "COGNOME", "NOME", "DATANASCITA", "CODICEFISCALEPARTE", "AVVOCATO", "CODICEFISCALEAVVOCATO" }.Select(campo => Proprieta(campo, p[campo]))))));
                })));
        }

        /// <summary>The main documents of one case, by id.</summary>
        private static XElement DocumentiFascicolo(string cartella, string ufficio, string registro, string anno, string numero)
        {
            List<Dictionary<string, string>> documenti = Tabella(cartella, "documenti.txt").Where(d => d["ufficio"] == ufficio && d["registro"] == registro
                && d["anno"] == anno && d["numero"] == numero.TrimStart('0') && d["padre"] == "").ToList();
            return new XElement(Urn(registro) + "executeResponse", new XElement("return", new XAttribute("totale", documenti.Count),
                documenti.Select(d => new XElement("row", new XAttribute("class", "InfoDocumento"), Proprieta("IDDOCUMENTO", d["idDoc"]), Proprieta("NOMEFILE", d["nomeFileOriginale"])))));
        }

        /// <summary>
        /// A main document with its case's data (datiSGR) and its secondary documents, for a user
        /// (idUtenteCorrente) who has the role in the document's case.
        /// </summary>
        private static XElement MasterDettaglio(string cartella, string ufficio, string ruolo, string utente, string idDoc)
        {
            List<Dictionary<string, string>> documenti = Tabella(cartella, "documenti.txt");
            Dictionary<string, string> master = documenti.FirstOrDefault(d => d["idDoc"] == idDoc && d["ufficio"] == ufficio && d["padre"] == "");
            if (master == null)
            {
                return Programma.Fault("Documento " + idDoc + " inesistente");
            }
            Dictionary<string, string> f = Tabella(cartella, "fascicoli.txt").First(x => Stesso(master, x));
            if (!f["utenti"].Split(',').Contains(utente + ":" + ruolo))
            {
                return Programma.Fault("Utente " + utente + " non autorizzato al documento " + idDoc);
            }
            List<Dictionary<string, string>> parti = Tabella(cartella, "parti.txt").Where(p => Stesso(p, f)).ToList();
            List<Dictionary<string, string>> secondari = documenti.Where(d => d["padre"] == idDoc).ToList();
            XElement datiSGR = new XElement("datiSGR",
                new XElement("annoRuoloGenerale", f["anno"]),
                new XElement("numeroRuoloGenerale", f["numero"]),
                new XElement("dataIscrizioneRuolo", f["dataIscrizioneRuolo"]),
                new XElement("gradoGiudizio", f["gradoGiudizio"]),
                Coppia("materia", "codice", f["materiaCodice"], "descrizione", f["materiaDescrizione"]),
                new XElement("numeroAttoriFascicolo", parti.Count(p => p["TIPO"] == "ATTORE")),
                new XElement("numeroConvenutiFascicolo", parti.Count(p => p["TIPO"] == "CONVENUTO")),
                Coppia("oggetto", "codice", f["oggettoCodice"], "descrizione", f["oggettoDescrizione"]),
                Coppia("sezione", "codice", f["sezioneCodice"], "descrizione", f["sezioneDescrizione"]),
                Coppia("statoFascicolo", "codice", f["statoCodice"], "descrizione", f["statoDescrizione"]),
                new XElement("valoreCausa", f["valoreCausa"]),
                new XElement("giudice", new XElement("codiceFiscale", f["giudiceCodiceFiscale"]), new XElement("cognome", f["giudiceCognome"]), new XElement("nome", f["giudiceNome"])),
                new XElement("giudiceEstensore", new XElement("codiceFiscale", f["estensoreCodiceFiscale"]), new XElement("cognome", f["estensoreCognome"]), new XElement("nome", f["estensoreNome"])),
                new XElement("subProcedimento", master["subProcedimento"]),
                new XElement("dataDeposito", master["dataDeposito"]),
                new XElement("depositante", new XElement("codiceFiscale", master["depositanteCodiceFiscale"]), new XElement("cognome", master["depositanteCognome"]), new XElement("nome", master["depositanteNome"])),
                Coppia("tipoAtto", "codice", master["tipoAttoCodice"], "descrizione", master["tipoAttoDescrizione"]));
            return new XElement(XNamespace.Get("urn:BEAFascicoloInformatico-distr") + "estraiMasterDetailAttoResponse", new XElement("return",
                new XElement("numeroDocumentiSecondari", secondari.Count),
                Documento(master, datiSGR),
                secondari.Select(d => Documento(d, null))));
        }

        private static XElement Documento(Dictionary<string, string> d, XElement datiSGR)
        {
            return new XElement("documento",
                new XElement("idCat", d["idDoc"]),
                new XElement("nomeFileOriginale", d["nomeFileOriginale"]),
                new XElement("tipoOggetto", new XElement("descrizione", d["tipo"])),
                new XElement("autoreVersione", d["autore"]),
                new XElement("dataDeposito", d["dataDeposito"]),
                datiSGR);
        }

        /// <summary>
        /// The document's content as a multipart answer: the SOAP part names the content by its cid,
        /// and the content part carries it, base64 or, for text, plain.
        /// </summary>
        private static void Scarica(HttpListenerContext contesto, string cartella, string ufficio, string idDoc)
        {
            Dictionary<string, string> documento = Tabella(cartella, "documenti.txt").FirstOrDefault(d => d["idDoc"] == idDoc && d["ufficio"] == ufficio);
            if (documento == null)
            {
                Errore(contesto, "Documento " + idDoc + " inesistente");
                return;
            }
            string cid = idDoc + "-contenuto@pst.giustizia.example";
            string confine = "MIMEBoundary_" + idDoc;
            byte[] contenuto = File.ReadAllBytes(Path.Combine(cartella, "file", documento["file"]));
            bool testo = documento["file"].EndsWith(".txt");
            XElement risposta = new XElement(XNamespace.Get("urn:BEAFascicoloInformatico-distr") + "downloadDocumentoResponse", new XElement("return",
                new XElement("nomeFile", documento["nomeFileOriginale"]),
                new XElement("content", "#")));
            string corpo = "--" + confine + "\r\n"
                + "Content-Type: application/xop+xml; charset=UTF-8; type=\"text/xml\"\r\n"
                + "Content-Transfer-Encoding: binary\r\n"
                + "Content-ID: <root.message@pst.giustizia.example>\r\n\r\n"
                + Programma.Soap(risposta).Replace(">#<", "><xop:Include xmlns:xop=\"http://www.w3.org/2004/08/xop/include\" href=\"cid:" + cid + "\"/><") + "\r\n"
                + "--" + confine + "\r\n"
                + "Content-Type: " + (testo ? "text/plain; charset=UTF-8" : "application/octet-stream") + "\r\n"
                + "Content-Transfer-Encoding: " + (testo ? "8bit" : "base64") + "\r\n"
                + "Content-ID: <" + cid + ">\r\n\r\n"
                + (testo ? Encoding.UTF8.GetString(contenuto) : Convert.ToBase64String(contenuto, Base64FormattingOptions.InsertLineBreaks)) + "\r\n"
                + "--" + confine + "--\r\n";
            Programma.Scrivi(contesto, 200, corpo, "multipart/related; type=\"application/xop+xml\"; boundary=\"" + confine + "\"");
        }

        /// <summary>A data file with a header line naming its '|'-separated fields.</summary>
        private static List<Dictionary<string, string>> Tabella(string cartella, string file)
        {
            string[] righe = File.ReadAllLines(Path.Combine(cartella, file), Encoding.UTF8).Where(r => r.Trim().Length > 0).ToArray();
            string[] campi = righe[0].Split('|');
            return righe.Skip(1).Select(r => r.Split('|')).Select(v => campi.Select((c, i) => new { c, v = i < v.Length ? v[i] : "" }).ToDictionary(x => x.c, x => x.v)).ToList();
        }

        private static bool Stesso(Dictionary<string, string> a, Dictionary<string, string> b)
        {
            return a["ufficio"] == b["ufficio"] && a["registro"] == b["registro"] && a["anno"] == b["anno"] && a["numero"] == b["numero"];
        }

        private static string Valore(XElement operazione, string nome)
        {
            XElement valore = operazione.Descendants().FirstOrDefault(x => (x.Name.LocalName == "value" && (string)x.Attribute("name") == nome) || (x.Name.LocalName == nome && !x.HasElements));
            return valore == null ? "" : valore.Value.Trim();
        }

        private static XElement Proprieta(string nome, string valore)
        {
            return new XElement("property", new XAttribute("name", nome), valore);
        }

        private static XElement Coppia(string nome, string primo, string valore1, string secondo, string valore2)
        {
            return new XElement(nome, new XElement(primo, valore1), new XElement(secondo, valore2));
        }

        private static XNamespace Urn(string registro)
        {
            return "urn:" + registro;
        }

        private static void Scrivi(HttpListenerContext contesto, XElement corpo)
        {
            Programma.Scrivi(contesto, corpo.Name.LocalName == "Fault" ? 500 : 200, Programma.Soap(corpo), "text/xml; charset=utf-8");
        }

        private static void Errore(HttpListenerContext contesto, string motivo)
        {
            Scrivi(contesto, Programma.Fault(motivo));
        }
    }
}
