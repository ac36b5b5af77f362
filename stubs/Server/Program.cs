// Stand-ins, on 127.0.0.1, for the servers that CTUtility calls and that can't be reached from
// here: the maker's licence server (Licenze.cs) and update server (Aggiornamenti.cs), and the
// Ministry of Justice's office catalogue (Catalogo.cs) and case services (Servizi.cs). Their
// answers come from the data folder.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Server
{
    public static class Programma
    {
        /// <summary>Server.exe [port] [data folder]: serves until the process is ended.</summary>
        public static void Main(string[] args)
        {
            string porta = args.Length > 0 ? args[0] : "8765";
            string dati = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dati");
            Avvia("http://127.0.0.1:" + porta + "/", dati);
            Console.WriteLine("Server in ascolto su http://127.0.0.1:" + porta + "/ con i dati di " + dati);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts listening at indirizzo and answers each request on a thread of its own.</summary>
        public static HttpListener Avvia(string indirizzo, string cartellaDati)
        {
            HttpListener ascolto = new HttpListener();
            ascolto.Prefixes.Add(indirizzo);
            ascolto.Start();
            Thread thread = new Thread(() =>
            {
                while (ascolto.IsListening)
                {
                    HttpListenerContext contesto;
                    try
                    {
                        contesto = ascolto.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(stato => Servi(contesto, cartellaDati));
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return ascolto;
        }

        private static void Servi(HttpListenerContext contesto, string cartellaDati)
        {
            string percorso = contesto.Request.Url.AbsolutePath.ToLowerInvariant();
            string richiesta;
            using (StreamReader lettore = new StreamReader(contesto.Request.InputStream, Encoding.UTF8))
            {
                richiesta = lettore.ReadToEnd();
            }
            try
            {
                if (percorso.EndsWith("/ssreleaser.aspx"))
                {
                    Licenze.Rispondi(contesto);
                }
                else if (percorso.EndsWith("/ssaggiornamento.aspx"))
                {
                    Aggiornamenti.Rispondi(contesto, cartellaDati);
                }
                else if (percorso.EndsWith("/servizi/catalogoservizi"))
                {
                    Catalogo.Rispondi(contesto, richiesta, cartellaDati);
                }
                else if (percorso.Contains("/pda/pycons/"))
                {
                    Servizi.Rispondi(contesto, richiesta, cartellaDati);
                }
                else
                {
                    Scrivi(contesto, 404, "Pagina inesistente: " + percorso, "text/plain");
                }
            }
            catch (Exception ex)
            {
                Scrivi(contesto, 500, ex.ToString(), "text/plain");
            }
        }

        internal static void Scrivi(HttpListenerContext contesto, int stato, string testo, string tipo)
        {
            byte[] corpo = Encoding.UTF8.GetBytes(testo);
            contesto.Response.StatusCode = stato;
            contesto.Response.ContentType = tipo;
            contesto.Response.ContentLength64 = corpo.Length;
            contesto.Response.OutputStream.Write(corpo, 0, corpo.Length);
            contesto.Response.Close();
        }

        /// <summary>A SOAP 1.1 envelope around the body, or a Fault with the reason.</summary>
        internal static string Soap(object corpo)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + new System.Xml.Linq.XElement(Ns + "Envelope", new System.Xml.Linq.XElement(Ns + "Body", corpo)).ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
        }

        internal static System.Xml.Linq.XElement Fault(string motivo)
        {
            return new System.Xml.Linq.XElement(Ns + "Fault", new System.Xml.Linq.XElement("faultcode", "soap:Client"), new System.Xml.Linq.XElement("faultstring", motivo));
        }

        internal static readonly System.Xml.Linq.XNamespace Ns = "http://schemas.xmlsoap.org/soap/envelope/";
    }
}
