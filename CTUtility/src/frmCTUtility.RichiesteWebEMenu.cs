/*
 * Connects the case-file screen to a remote SOAP service, to the OleDb archivio table and to the
 * local copies of downloaded documents. WebRequestAndResponse posts an envelope through
 * CreateWebRequest. CreateWebRequest attaches the client certificate that
 * CercaCertificatoPerCodiceFiscale finds and caches in certificatoCNS. Any final failure sets the
 * shared esciloop flag, which the whole-file download handler reads before it downloads anything.
 * Database_Aggiorna_ElencoDocumentiFascicolo writes one row per document node, keyed by the
 * Globals case fields plus level, parent and key. It tries an UPDATE first and falls back to an
 * INSERT. The open handlers copy the stored file to a temp folder, and RimuoviBusta peels nested
 * signed envelopes off a copy. FormClosing refuses a window close unless the exit button set
 * UserClosing first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml.Linq;

namespace CTUtility
{
    public partial class frmCTUtility : Form
    {
        //
        //=========================================
        //                  Funzioni
        //=========================================
        //
        public void Database_Aggiorna_ElencoDocumentiFascicolo(string liv, string dad, string key, string file, XElement nodoDocumento = null)
        {
            // Every metadata value starts as "" so that, without an XML node, the INSERT branch
            // still writes empty strings. The UPDATE branch leaves those columns untouched,
            // because their SET clauses are added only when nodoDocumento is non-null.
            string prgTipo = "";
            string prgStato = "";
            string prgAutore = "";
            string prgSubProc = "";
            string prgDataDep = "";
            string prgDepCOD = "";
            string prgDepCOG = "";
            string prgDepNOM = "";
            string prgTipoAttoCOD = "";
            string prgTipoAttoDES = "";

            // Eight-digit year-month-day string. It is written only by the INSERT, so an existing
            // row keeps the acquisition date of its first insert.
            string dataAcquisizione = System.DateTime.Now.ToString("yyyyMMdd");

            // Rilettura dati fascicolo
            if (nodoDocumento != null)
            {
                // Children are matched by LocalName, so the XML namespace is ignored, and only the
                // first child with each name is read.
                var xDatiSGR = nodoDocumento.Elements().FirstOrDefault(x => x.Name.LocalName == "datiSGR");
                var xTipoOgg = nodoDocumento.Elements().FirstOrDefault(x => x.Name.LocalName == "tipoOggetto");
                var xAutore = nodoDocumento.Elements().FirstOrDefault(x => x.Name.LocalName == "autoreVersione");
                // The top-level dataDeposito is only a fallback: a datiSGR/dataDeposito child
                // replaces it at the assignment below.
                var xDataDep = nodoDocumento.Elements().FirstOrDefault(x => x.Name.LocalName == "dataDeposito");

                // Autore del documento
                if (xAutore != null)
                {
                    prgAutore = xAutore.Value;
                }
                // Tipo del documento (da descrizione tipo oggetto)
                if (xTipoOgg != null)
                {
                    // The tipoOggetto description gives the first value of arc_tipo, which the
                    // tipoAtto description can later override.
                    var xDes = xTipoOgg.Elements().FirstOrDefault(x => x.Name.LocalName == "descrizione");

                    if (xDes != null)
                    {
                        prgTipo = xDes.Value;
                    }
                }
                // Ricalcola i dati del fascicolo da XML
                if (xDatiSGR != null)
                {
                    var xStato = xDatiSGR.Elements().FirstOrDefault(x => x.Name.LocalName == "statoFascicolo");
                    var xSubProc = xDatiSGR.Elements().FirstOrDefault(x => x.Name.LocalName == "subProcedimento");
                    var xDepCO = xDatiSGR.Elements().FirstOrDefault(x => x.Name.LocalName == "depositante");
                    var xTipoAtto = xDatiSGR.Elements().FirstOrDefault(x => x.Name.LocalName == "tipoAtto");
                    var xDataDep1 = xDatiSGR.Elements().FirstOrDefault(x => x.Name.LocalName == "dataDeposito");

                    // Subprocedimento del documento
                    if (xSubProc != null)
                    {
                        prgSubProc = xSubProc.Value;
                    }
                    // Data di deposito
                    if (xDataDep1 != null)
                    {
                        // The copy inside datiSGR wins over the top-level one when both exist.
                        xDataDep = xDataDep1;
                    }
                    // Stato del fascicolo
                    if (xStato != null)
                    {
                        var xDes = xStato.Elements().FirstOrDefault(x => x.Name.LocalName == "descrizione");

                        if (xDes != null)
                        {
                            prgStato = xDes.Value;
                        }
                    }
                    // Persona che ha depositato il fascicolo
                    if (xDepCO != null)
                    {
                        var xCOD = xDepCO.Elements().FirstOrDefault(x => x.Name.LocalName == "codiceFiscale");
                        var xCOG = xDepCO.Elements().FirstOrDefault(x => x.Name.LocalName == "cognome");
                        var xNOM = xDepCO.Elements().FirstOrDefault(x => x.Name.LocalName == "nome");

                        if (xCOD != null)
                        {
                            prgDepCOD = xCOD.Value;
                        }
                        if (xCOG != null)
                        {
                            prgDepCOG = xCOG.Value;
                        }
                        if (xNOM != null)
                        {
                            prgDepNOM = xNOM.Value;
                        }
                    }
                    // Tipo dell'atto
                    if (xTipoAtto != null)
                    {
                        var xCOD = xTipoAtto.Elements().FirstOrDefault(x => x.Name.LocalName == "codice");
                        var xDES = xTipoAtto.Elements().FirstOrDefault(x => x.Name.LocalName == "descrizione");

                        if (xCOD != null)
                        {
                            prgTipoAttoCOD = xCOD.Value;
                        }
                        if (xDES != null)
                        {
                            prgTipoAttoDES = xDES.Value;
                        }

                        // Precedence example: a tipoOggetto description "X" and a tipoAtto
                        // description "Y" store "Y" in arc_tipo. An empty tipoAtto description
                        // keeps "X".
                        if (!string.IsNullOrEmpty(prgTipoAttoDES))
                        {
                            prgTipo = prgTipoAttoDES;
                        }
                    }
                }

                // Data di deposito
                if (xDataDep != null)
                {
                    // Values shorter than ten characters leave prgDataDep empty. A value shaped
                    // like "YYYY-MM-DDThh:mm" keeps its first ten characters and drops the dashes,
                    // giving "YYYYMMDD".
                    if (xDataDep.Value.Length >= 10)
                    {
                        prgDataDep = xDataDep.Value.Substring(0, 10).Replace("-", "");
                    }
                }

                // Data di acquisizione
                dataAcquisizione = System.DateTime.Now.ToString("yyyyMMdd");
            }

            // All values are concatenated into single-quoted SQL literals, so each quote is
            // doubled; for example d'atto becomes d''atto.
            prgTipo = prgTipo.Replace("'", "''");
            prgStato = prgStato.Replace("'", "''");
            prgAutore = prgAutore.Replace("'", "''");
            prgSubProc = prgSubProc.Replace("'", "''");
            prgDataDep = prgDataDep.Replace("'", "''");
            prgDepCOD = prgDepCOD.Replace("'", "''");
            prgDepCOG = prgDepCOG.Replace("'", "''");
            prgDepNOM = prgDepNOM.Replace("'", "''");
            prgTipoAttoCOD = prgTipoAttoCOD.Replace("'", "''");
            prgTipoAttoDES = prgTipoAttoDES.Replace("'", "''");

            // Prefixing with "" turns a null global or argument into an empty string before
            // Replace is called. The file argument gets no such prefix and must be non-null.
            string sqlCodiceFiscale = ("" + Globals.CodiceFiscale).Replace("'", "''");
            string sqlUfficio = ("" + Globals.Ufficio).Replace("'", "''");
            string sqlRegistro = ("" + Globals.Registro).Replace("'", "''");
            string sqlRuolo = ("" + Globals.Ruolo).Replace("'", "''");
            string sqlAnno = ("" + Globals.Anno).Replace("'", "''");
            string sqlNumero = ("" + Globals.Numero).Replace("'", "''");
            liv = ("" + liv).Replace("'", "''");
            dad = ("" + dad).Replace("'", "''");
            key = ("" + key).Replace("'", "''");

            // The connection is opened outside the try, so an open failure reaches the caller.
            // Errors raised by either command are only logged.
            OleDbConnection cnSQL = new OleDbConnection(Globals.strCON);
            OleDbCommand cmdSQL = new OleDbCommand();

            string SQL = "";

            // Update dati documento
            SQL = "UPDATE archivio SET ";
            // The key columns are set to the same values the WHERE clause matches, so in effect
            // only the file name and, when XML is given, the metadata change.
            SQL += "arc_codice_fiscale = '" + sqlCodiceFiscale + "',";
            SQL += "arc_ufficio = '" + sqlUfficio + "',";
            SQL += "arc_registro = '" + sqlRegistro + "',";
            SQL += "arc_ruolo = '" + sqlRuolo + "',";
            SQL += "arc_rg_anno = '" + sqlAnno + "',";
            SQL += "arc_rg_numero = '" + sqlNumero + "',";
            SQL += "arc_nodo_livello = '" + liv + "',";
            SQL += "arc_nodo_padre = '" + dad + "',";
            SQL += "arc_nodo_chiave = '" + key + "',";
            if (nodoDocumento != null)
            {
                SQL += "arc_tipo = '" + prgTipo + "',";
            }
            if (nodoDocumento != null)
            {
                SQL += "arc_stato = '" + prgStato + "',";
            }
            if (nodoDocumento != null)
            {
                SQL += "arc_autore = '" + prgAutore + "',";
            }
            if (nodoDocumento != null)
            {
                SQL += "arc_subprocedimento = '" + prgSubProc + "',";
            }
            if (nodoDocumento != null)
            {
                SQL += "arc_data_deposito = '" + prgDataDep + "',";
            }
            if (nodoDocumento != null)
            {
                SQL += "arc_depositante_codice_fiscale = '" + prgDepCOD + "',";
            }
            if (nodoDocumento != null)
            {
                SQL += "arc_depositante_cognome = '" + prgDepCOG + "',";
            }
            if (nodoDocumento != null)
            {
                SQL += "arc_depositante_nome = '" + prgDepNOM + "',";
            }
            if (nodoDocumento != null)
            {
                SQL += "arc_tipo_atto_codice = '" + prgTipoAttoCOD + "',";
            }
            if (nodoDocumento != null)
            {
                SQL += "arc_tipo_atto_descrizione = '" + prgTipoAttoDES + "',";
            }
            // This clause has no trailing comma, so it must remain the last SET item.
            SQL += "arc_nodo_nome_file = '" + file.Replace("'", "''") + "' ";
            SQL += "WHERE arc_codice_fiscale = '" + sqlCodiceFiscale + "' ";
            SQL += "AND arc_ufficio = '" + sqlUfficio + "' ";
            SQL += "AND arc_registro = '" + sqlRegistro + "' ";
            SQL += "AND arc_ruolo = '" + sqlRuolo + "' ";
            SQL += "AND arc_rg_anno = '" + sqlAnno + "' ";
            SQL += "AND arc_rg_numero = '" + sqlNumero + "' ";
            SQL += "AND arc_nodo_livello = '" + liv + "' ";
            SQL += "AND arc_nodo_padre = '" + dad + "' ";
            SQL += "AND arc_nodo_chiave = '" + key + "' ";

            SQL = SQL.TrimEnd();
            cmdSQL.CommandType = CommandType.Text;
            cmdSQL.CommandText = SQL;
            cmdSQL.Connection = cnSQL;


            cnSQL.Open();

            try
            {
                // The return value is the number of affected rows. Zero means no row exists for
                // this case and node key, so the row is inserted. If several rows match, all of
                // them are updated.
                int nRiga = cmdSQL.ExecuteNonQuery();

                if (nRiga == 0)
                {
                    // Prova ad aggiungere i dati
                    SQL = "INSERT INTO archivio (";
                    SQL += "arc_codice_fiscale,";
                    SQL += "arc_ufficio,";
                    SQL += "arc_registro,";
                    SQL += "arc_ruolo,";
                    SQL += "arc_rg_anno,";
                    SQL += "arc_rg_numero,";
                    SQL += "arc_nodo_livello,";
                    SQL += "arc_nodo_padre,";
                    SQL += "arc_nodo_chiave,";
                    SQL += "arc_tipo,";
                    SQL += "arc_stato,";
                    SQL += "arc_autore,";
                    SQL += "arc_subprocedimento,";
                    SQL += "arc_data_deposito,";
                    SQL += "arc_depositante_codice_fiscale,";
                    SQL += "arc_depositante_cognome,";
                    SQL += "arc_depositante_nome,";
                    SQL += "arc_tipo_atto_codice,";
                    SQL += "arc_tipo_atto_descrizione,";
                    SQL += "arc_data_acquisizione,";
                    SQL += "arc_nodo_nome_file";
                    SQL += ") VALUES (";
                    SQL += "'" + sqlCodiceFiscale + "',";
                    SQL += "'" + sqlUfficio + "',";
                    SQL += "'" + sqlRegistro + "',";
                    SQL += "'" + sqlRuolo + "',";
                    SQL += "'" + sqlAnno + "',";
                    SQL += "'" + sqlNumero + "',";
                    SQL += "'" + liv + "',";
                    SQL += "'" + dad + "',";
                    SQL += "'" + key + "',";
                    SQL += "'" + prgTipo + "',";
                    SQL += "'" + prgStato + "',";
                    SQL += "'" + prgAutore + "',";
                    SQL += "'" + prgSubProc + "',";
                    SQL += "'" + prgDataDep + "',";
                    SQL += "'" + prgDepCOD + "',";
                    SQL += "'" + prgDepCOG + "',";
                    SQL += "'" + prgDepNOM + "',";
                    SQL += "'" + prgTipoAttoCOD + "',";
                    SQL += "'" + prgTipoAttoDES + "',";
                    SQL += "'" + dataAcquisizione + "',";
                    SQL += "'" + file.Replace("'", "''") + "'";
                    SQL += ")";

                    // The same command object and open connection are reused for the second
                    // statement.
                    cmdSQL.CommandType = CommandType.Text;
                    cmdSQL.CommandText = SQL;
                    cmdSQL.Connection = cnSQL;

                    cmdSQL.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with HResult, message and source. The caller gets no
                // signal and the connection is still closed below.
                clsMain.Scrivi_Log(ex.HResult.ToString() + " " + ex.Message + " " + ex.Source, "frmCTUtility", "Database_Aggiorna_ElencoDocumentiFascicolo");
            }

            cnSQL.Close();
        }


        /// <summary>
        /// Posts the SOAP envelope in soapRequest and returns the response text. Returns "" and
        /// sets esciloop after cancellation, an Unauthorized reply or MAX_TENTATIVI failed
        /// attempts; callers check esciloop to stop further work.
        /// </summary>
        public string WebRequestAndResponse(string soapRequest, string pathResponse)
        {
            // Worst case when every attempt times out: 3 × 60 s of waiting plus 2 × 5 s
            // countdowns, about 190 seconds before the error dialog.
            const int MAX_TENTATIVI = 3;
            const int ATTESA_SECONDI = 5;
            const int ATTESA_SOAP_SECONDI = 60;

            // This initial text only serves as the first label caption; a successful call
            // overwrites it with the response body.
            string strReturn = "WebRequestAndResponse";
            lblOperazioni.Text = strReturn;

            for (int tentativo = 1; tentativo <= MAX_TENTATIVI; tentativo++)
            {
                try
                {
                    lblOperazioni.Text = "WebRequest - Tentativo " + tentativo + " di " + MAX_TENTATIVI;
                    lblOperazioni.Refresh();
                    Application.DoEvents();

                    // These ServicePointManager settings are process-wide and force TLS 1.2 for
                    // all later connections. CreateWebRequest then turns Expect100Continue off on
                    // this request's own ServicePoint.
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    // Abort della request
                    Stopwatch requestTimer = Stopwatch.StartNew();

                    // The stopwatch starts before the request is created and the body is sent, so
                    // the polling loop only gets whatever remains of the 60-second budget.
                    const int SoapTimeout = ATTESA_SOAP_SECONDI * 1000;

                    HttpWebRequest httpReq = CreateWebRequest(Globals.URL);
                    httpReq.Timeout = SoapTimeout;
                    httpReq.ReadWriteTimeout = SoapTimeout;

                    // The envelope is encoded as UTF-8, as the Content-Type declares.
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(soapRequest);

                    using (Stream stream = httpReq.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }

                    // The response is awaited asynchronously so the UI thread can poll once a
                    // second, update the label and pump messages with DoEvents instead of
                    // freezing.
                    IAsyncResult asyncResult = httpReq.BeginGetResponse(null, null);

                    bool completed = false;

                    using (System.Threading.WaitHandle wh = asyncResult.AsyncWaitHandle)
                    {
                        while (requestTimer.ElapsedMilliseconds < SoapTimeout)
                        {
                            // WaitOne returns true as soon as the response arrives, or false after
                            // one second. For a reply after about 12.4 s, the thirteenth wait
                            // returns true and the loop breaks.
                            completed = wh.WaitOne(1000);

                            int elapsedSec = (int)requestTimer.Elapsed.TotalSeconds;

                            lblOperazioni.Text =
                                "WebRequest - Tentativo " + tentativo + " di " + MAX_TENTATIVI +
                                " - Attesa SOAP " + elapsedSec.ToString("00") +
                                " di " + ATTESA_SOAP_SECONDI + " secondi";
                            lblOperazioni.Refresh();
                            Application.DoEvents();

                            if (completed)
                                break;
                        }

                        // When the budget runs out, the request is aborted and a Timeout
                        // WebException is thrown. The catch below retries it like any network
                        // failure.
                        if (!completed)
                        {
                            httpReq.Abort();
                            throw new WebException("Timeout SOAP dopo " + ATTESA_SOAP_SECONDI + " secondi.", WebExceptionStatus.Timeout);
                        }

                        // For HTTP error statuses EndGetResponse throws a WebException that
                        // carries the response, which is what the Unauthorized check inspects.
                        using (WebResponse response = httpReq.EndGetResponse(asyncResult))
                        using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                        {
                            strReturn = sr.ReadToEnd();
                        }
                    }

                    // In debug mode the raw response overwrites the file at pathResponse. An
                    // exception here falls into the generic catch and repeats the whole request.
                    if (Globals.DebugMode)
                    {
                        using (StreamWriter writer = new StreamWriter(pathResponse, false))
                        {
                            writer.WriteLine(strReturn);
                        }
                    }

                    return strReturn;
                }
                catch (OperationCanceledException)
                {
                    // CreateWebRequest's certificate lookup throws this after a wrong stored PIN.
                    // The call stops at once, with no retry and no extra dialog.
                    esciloop = true;
                    return "";
                }
                catch (WebException wex)
                {
                    lblOperazioni.Text = "WebRequest - Tentativo " + tentativo + "/" + MAX_TENTATIVI + " - " + wex.Message;
                    lblOperazioni.Refresh();
                    Application.DoEvents();

                    // Response is null for connection-level errors and for the local timeout
                    // thrown above, so only real HTTP replies reach the Unauthorized test.
                    HttpWebResponse httpResponse = wex.Response as HttpWebResponse;

                    // A 401 ends the call immediately without retrying and asks the user to check
                    // that the key device is inserted.
                    if (httpResponse != null &&
                        httpResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        MessageBox.Show("Verificare di aver inserito la chiavetta",
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        esciloop = true;
                        wex.Response.Close();
                        return "";
                    }

                    // The error response is closed before the next attempt so its connection is
                    // released.
                    if (wex.Response != null)
                        wex.Response.Close();

                    // Attempts 1 and 2 count down and continue. Attempt 3 falls through to the
                    // error dialog and the empty return.
                    if (tentativo < MAX_TENTATIVI)
                    {
                        // Attesa visibile prima del nuovo tentativo
                        for (int attesa = ATTESA_SECONDI; attesa > 0; attesa--)
                        {
                            lblOperazioni.Text = "WebRequest - Nuovo tentativo tra " + attesa + " secondi";
                            lblOperazioni.Refresh();
                            Application.DoEvents();
                            // Each one-second Sleep blocks the UI thread; the DoEvents call before
                            // it repaints the countdown text.
                            System.Threading.Thread.Sleep(1000);
                        }

                        continue;
                    }

                    // This text is built only for the message box; the method still returns "".
                    strReturn =
                        "Per problemi sul server remoto è impossibile" + Environment.NewLine +
                        "continuare l'elaborazione." + Environment.NewLine +
                        "Si prega di riprovare in un altro momento." + Environment.NewLine + Environment.NewLine;

                    if (wex.InnerException != null)
                        strReturn += "Eccezione interna : " + wex.InnerException.Message + Environment.NewLine;

                    strReturn += wex.HResult + " " + wex.Message;

                    MessageBox.Show(strReturn,
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    esciloop = true;
                    return "";
                }
                catch (Exception ex)
                {
                    // Any other exception, such as an I/O error or a non-PIN certificate failure,
                    // is retried the same way, but without the Unauthorized check.
                    lblOperazioni.Text = "WebRequest - Tentativo " + tentativo + "/" + MAX_TENTATIVI + " - " + ex.Message;
                    lblOperazioni.Refresh();
                    Application.DoEvents();

                    if (tentativo < MAX_TENTATIVI)
                    {
                        for (int attesa = ATTESA_SECONDI; attesa > 0; attesa--)
                        {
                            lblOperazioni.Text = "WebRequest - Nuovo tentativo tra " + attesa + " secondi";
                            lblOperazioni.Refresh();
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(1000);
                        }

                        continue;
                    }

                    MessageBox.Show(ex.HResult + " " + ex.Message,
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    esciloop = true;
                    return "";
                }
            }

            esciloop = true;
            return "";
        }

        private HttpWebRequest CreateWebRequest(string url)
        {
            // Every "####" in the configured URL becomes Globals.Sigla and every "@@@@" becomes
            // Globals.urlFolder.
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url
                .Replace("####", Globals.Sigla)
                .Replace("@@@@", Globals.urlFolder));

            // HTTP/1.0, no proxy and no keep-alive make each attempt open a fresh connection. The
            // custom header carries Globals.CodiceFiscale.
            webRequest.ProtocolVersion = HttpVersion.Version10;
            webRequest.Proxy = null;
            webRequest.Headers.Add("X-WASP-User", Globals.CodiceFiscale);
            webRequest.KeepAlive = false;
            webRequest.ContentType = "text/xml;charset=\"utf-8\"";
            webRequest.Accept = "text/xml";
            webRequest.Method = "POST";
            webRequest.ServicePoint.Expect100Continue = false;
            // Gzip and deflate replies are decompressed transparently, so the caller's ReadToEnd
            // gets plain text.
            webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            // After the first successful lookup the certificate is cached in the field. A null
            // result leaves the field null, so the next request searches again and shows the
            // not-installed warning again. A wrong-PIN OperationCanceledException propagates out
            // of this method before the field is assigned.
            if (certificatoCNS == null)
                certificatoCNS = CercaCertificatoPerCodiceFiscale(Globals.CodiceFiscale);

            // Without a certificate the request is still sent, only without client authentication.
            if (certificatoCNS != null)
            {
                webRequest.AuthenticationLevel = AuthenticationLevel.MutualAuthRequired;
                webRequest.ClientCertificates.Add(certificatoCNS);
            }

            return webRequest;
        }

        /// <summary>
        /// Returns the first certificate in the current user's personal store whose Subject
        /// contains CN=" immediately followed by CodFis. On the way it may warn about expiry and
        /// apply the stored PIN once. It returns null after warning that nothing matched.
        /// </summary>
        private X509Certificate2 CercaCertificatoPerCodiceFiscale(string CodFis)
        {
            // Ricerca del certificato
            X509Certificate2 cert = null;
            X509Certificate2Collection collection;

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);

            collection = store.Certificates;

            foreach (X509Certificate2 certificate in collection)
            {
                // This is a substring test on the quoted CN form only; a Subject whose CN value is
                // not quoted does not match.
                if (certificate.Subject.IndexOf("CN=\"" + CodFis) >= 0)
                {
                    cert = certificate;

                    string risposta = string.Empty;
                    string dataScadenza = string.Empty;

                    // Controllo per avviso scadenza certificato
                    dataScadenza = cert.GetExpirationDateString().Substring(0, 10);

                    System.DateTime dataCert;
                    System.DateTime dataOggi;

                    string strDataOggi = System.DateTime.Now.ToString("dd/MM/yyyy");

                    try
                    {
                        dataCert = System.DateTime.ParseExact(dataScadenza, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        dataCert = System.DateTime.ParseExact(strDataOggi, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                        risposta = "Data certificato [" + dataScadenza + "] - Formato atteso GG/MM/AAAA \r\n";
                        risposta += ex.HResult + " " + ex.Message + "\r\n";
                    }

                    // Data di oggi
                    dataOggi = System.DateTime.ParseExact(strDataOggi, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                    // Data di avviso scadenza
                    if (!(dataCert == dataOggi))
                    {
                        double giorniTra = dataCert.Subtract(dataOggi).TotalDays;

                        // DataScadenzaCertificato acts as a once-only flag: after the first
                        // warning it holds the date and later lookups skip the dialog. An expiry
                        // 10 days away (10 ≤ 15) or already past (negative) warns; 30 days away
                        // does not.
                        if (string.IsNullOrEmpty(Globals.DataScadenzaCertificato) && giorniTra <= 15)
                        {
                            MessageBox.Show("Il certificato di sicurezza scade il giorno : " + dataScadenza + Environment.NewLine + "Annotarsi di provvedere al rinnovo.",
                                Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);

                            Globals.DataScadenzaCertificato = dataScadenza;
                        }
                        // Both paths break, so only the first matching certificate is ever
                        // examined.
                        break;
                    }
                    clsMain.Scrivi_Log(risposta, "frmCTUtility", "CercaCertificatoPerCodiceFiscale");
                    break;
                }
            }
            store.Close();

            if (cert != null)
            {
                // settaPIN keeps the stored PIN from being applied again on later lookups during
                // the same run. An empty CodicePIN skips this block entirely.
                if (!settaPIN && !string.IsNullOrEmpty(CodicePIN))
                {
                    try
                    {
                        // PIN CNS presente nei parametri.
                        // Lo applico e lo valido istantaneamente: se il PIN e' errato il driver/SO
                        // solleva Win32Exception e lo intercetto qui, prima di inviare la posta al PdD.
                        cert.SetPinForPrivateKey(CodicePIN);
                        settaPIN = true;
                    }
                    catch (Win32Exception pinPromptException)
                    {
                        // Only a Win32Exception whose message contains "PIN errato" is handled
                        // here, so this depends on the message text. Any other one is rethrown and
                        // reaches WebRequestAndResponse's generic catch, which retries.
                        bool isWrongPinPrompt =
                            pinPromptException.Message.IndexOf("PIN errato", StringComparison.OrdinalIgnoreCase) >= 0;

                        if (!isWrongPinPrompt)
                            throw;

                        clsMain.Scrivi_Log("PIN CNS errato: cancellazione del PIN memorizzato.",
                            "frmCTUtility", "CercaCertificatoPerCodiceFiscale");

                        // The PIN is cleared both in memory and in the parametri row with par_id
                        // 1, so neither this run nor later ones reuse it. If the database update
                        // fails, cancellation is thrown without the dialogs.
                        CodicePIN = "";
                        settaPIN = false;

                        try
                        {
                            using (OleDbConnection cnSQL = new OleDbConnection(Globals.strCON))
                            {
                                cnSQL.Open();
                                using (OleDbCommand cmdSQL = new OleDbCommand("UPDATE parametri SET par_codice_pin = '' WHERE par_id = 1", cnSQL))
                                {
                                    cmdSQL.ExecuteNonQuery();
                                }
                            }
                        }
                        catch (Exception sqlEx)
                        {
                            clsMain.Scrivi_Log("Impossibile cancellare il PIN memorizzato: " + sqlEx.Message,
                                "frmCTUtility", "CercaCertificatoPerCodiceFiscale");
                            throw new OperationCanceledException("PIN CNS errato; cancellazione del PIN non riuscita.", sqlEx);
                        }

                        // Because the exception below escapes before certificatoCNS is assigned,
                        // the next request repeats the lookup. With CodicePIN now empty, that
                        // lookup skips the PIN step.
                        MessageBox.Show("ATTENZIONE !!! Il PIN della chiavetta CNS memorizzato nei parametri non è corretto!!!",
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        MessageBox.Show("Il PIN attuale verrà eliminato dai parametri automaticamente per evitare il blocco della chiavetta CNS !!!",
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        MessageBox.Show("Se si vuole continuare ad accedere senza digitare il PIN, inserire il nuovo PIN della nuova chiavetta CNS nei parametri.",
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        // Interrompe in modo controllato: nessuna richiesta SOAP verso il PdD.
                        throw new OperationCanceledException("Accesso CNS interrotto per PIN errato.", pinPromptException);
                    }
                }

                return cert;
            }
            else
            {
                // Returning null lets the request proceed without a certificate.
                MessageBox.Show("Il certificato di sicurezza " + CodFis + " non è installato in questo sistema.",
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
                return null;
            }
        }

        private void btn_uscita_Click(object sender, EventArgs e)
        {
            // Re-enables the settings menu item on the active form's main menu. UserClosing is set
            // before Close because a programmatic Close also arrives in FormClosing as
            // CloseReason.UserClosing.
            ActiveForm.MainMenuStrip.Items["impostazioniToolStripMenuItem"].Enabled = true;
            UserClosing = true;
            Close();
        }

        private string PreparaFilePerApertura()
        {
            // Path2Open is concatenated directly with File2Open, so it must end with a path
            // separator.
            string pathName = Path2Open + File2Open;
            // A subfolder per File2DownKey keeps documents with the same original name apart.
            string tempOpenPath = Globals.pathTemp + "\\Open\\" + File2DownKey;

            if (!Directory.Exists(tempOpenPath))
            {
                Directory.CreateDirectory(tempOpenPath);
            }

            string tempOpenname = tempOpenPath + "\\" + File2NomeOriginale;
            // The copy overwrites any earlier one. Opening the copy means an external program
            // never holds the archived file itself.
            File.Copy(pathName, tempOpenname, true);

            return tempOpenname;
        }

        private void apriFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Process.Start opens the copied path with the program associated with its extension.
            Process.Start(PreparaFilePerApertura());
        }
        
        private void apriFileP7MToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Identical to the plain open handler: the signed file is opened as it is, envelope
            // included.
            Process.Start(PreparaFilePerApertura());
        }

        private void apriFileContenutoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Apri cartello attesa
            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;

            string infopath = PreparaFilePerApertura();
            
            // Rimuove la busta prima di aprire
            if (Path.GetExtension(infopath).ToLower().Equals(".p7m"))
            {
                infopath = RimuoviBusta(infopath);
            }

            // Chiudi cartello attesa
            Application.UseWaitCursor = false;
            Cursor.Current = Cursors.Default;

            Process.Start(infopath);
        }

        private void scaricaFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Apri cartello attesa
            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;

            // Verifica presenza cartella
            if (!Directory.Exists(Path2Open))
                Directory.CreateDirectory(Path2Open);

            // The same key is passed as both the first and second argument.
            Download_File(File2DownKey, File2DownKey, File2DownFth, true);

            // Either recolours the roles grid using a "Numero/Anno" string built from the current
            // case, or reloads the document list.
            if (chk_ruoli_colori)
            {
                string numero_anno = Globals.Numero + "/" + Globals.Anno;
                ColoraGrigliaRuoli(numero_anno);
            }
            else
            {
                Database_Carica_ElencoDocumentiFascicolo(false);
            }

            // Chiudi cartello attesa
            Application.UseWaitCursor = false;
            Cursor.Current = Cursors.Default;
            // Clears the progress text that the download or request steps left in the label.
            lblOperazioni.Text = "";
        }

        /// <summary>
        /// Each pass decodes one CMS envelope and writes its content under the input's name minus
        /// its last four characters. If that name still ends in .p7m, the loop goes again. Example:
        /// x.pdf.p7m.p7m gives pathTemp\x.pdf.p7m, then pathTemp\x.pdf, which is returned. Decode
        /// only parses the envelope; no signature is checked here.
        /// </summary>
        public string RimuoviBusta(string infopath)
        {
            var infopathbuff = infopath;
            byte[] p7mbyte;
            string filep7m;

            while (true)
            {
                p7mbyte = System.IO.File.ReadAllBytes(infopathbuff);

                System.Security.Cryptography.Pkcs.SignedCms signedBytes = new System.Security.Cryptography.Pkcs.SignedCms();
                signedBytes.Decode(p7mbyte); // extract the information

                // Dropping the last four characters assumes the path ends in a four-character
                // extension such as ".p7m".
                filep7m = infopathbuff.Substring(0, infopathbuff.Length - 4);
                
                // Only the file name after the last slash or backslash is kept and placed in
                // pathTemp, overwriting any existing file of that name.
                filep7m = Globals.pathTemp + "\\" + filep7m.Substring(filep7m.LastIndexOfAny(new char[] { '\\', '/' }) + 1);

                File.WriteAllBytes(filep7m, signedBytes.ContentInfo.Content);

                // If the inner content is named .p7m but is not CMS data, the next Decode throws.
                if (filep7m.Substring(filep7m.Length - 4).ToLower().Equals(".p7m"))
                {
                    infopathbuff = filep7m;
                }
                else
                {
                    break;
                }
            }

            return filep7m;
        }

        private void frmCTUtility_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is inspected; every other reason lets the form close.
            switch (e.CloseReason)
            {
                case CloseReason.UserClosing:// User Closing form
                    // The window's close button and the exit button both arrive here; only the
                    // exit button sets the flag beforehand.
                    if (!UserClosing)
                    {
                        MessageBox.Show("Uscire dal programma utilizzando l'opzione del menù o il pulsante Uscita.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        e.Cancel = true;
                    }
                    break;
                case CloseReason.None:
                    break;
                case CloseReason.WindowsShutDown:
                    break;
                case CloseReason.MdiFormClosing:
                    break;
                case CloseReason.TaskManagerClosing:
                    break;
                case CloseReason.FormOwnerClosing:
                    break;
                case CloseReason.ApplicationExitCall:
                    break;
                default:
                    break;
            }
            // Resetting the flag after every event means the next window close is blocked again
            // unless the exit button runs first.
            UserClosing = false;
        }

        private void scaricaInteroFascicoloToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Apri cartello attesa
            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;
            
            // The local database rows and folder are removed before the list is fetched again. If
            // the fetch fails, the case stays empty locally.
            Database_Rimuovi_Fascicolo(FascicoloDaTrattare, true);
            Folder_Rimuovi_Fascicolo(FascicoloDaTrattare, true);

            Recupera_ElencoDocumentiFascicolo_DaPST();

            // Files are downloaded only when the fetch did not set esciloop and the metadata check
            // returns false. The list reload below runs in every case.
            if (!esciloop)
            {
                if (!Metadati_Documenti_Da_Completare())
                {
                    Solo_Download_File();
                }
            }
            Database_Carica_ElencoDocumentiFascicolo(false);
            
            if (chk_ruoli_colori)
            {
                // With coloured roles on, the full case list is also reloaded so its colours
                // reflect the new contents.
                Database_Carica_ListaCompletaFascicoli();
            }

            // Chiudi cartello attesa
            Application.UseWaitCursor = false;
            Cursor.Current = Cursors.Default;
            lblOperazioni.Text = "";
        }

        private void conFileP7MToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string messaggio = "";

            // An empty format argument exports the files with their signed envelopes, while the
            // PDF handler below passes "PDF".
            EsportaInteroFascicolo("");

            if (erroreEsportazione)
            {
                messaggio = "Espostazione fascicolo integrale terminata con anomalie.\r\n";
                messaggio += "Eliminare la cartella generata e ripetere l'esportazione.";
                // erroreEsportazione is reset here so the next export's result is not affected by
                // this one.
                erroreEsportazione = false;
            }
            else
            {
                messaggio = "Espostazione fascicolo integrale terminata correttamente";
            }
            MessageBox.Show(messaggio, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void conFilePDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string messaggio = "";

            // Same flow as the signed-file export, with "PDF" as the format.
            EsportaInteroFascicolo("PDF");

            if (erroreEsportazione)
            {
                messaggio = "Espostazione fascicolo in formato PDF terminata con anomalie.\r\n";
                messaggio += "Eliminare la cartella generata e ripetere l'esportazione.";
                // The flag is reset for the same reason as in the signed-file export; the message
                // uses the Information icon in both outcomes.
                erroreEsportazione = false;
            }
            else
            {
                messaggio = "Espostazione fascicolo in formato PDF terminata correttamente";
            }
            MessageBox.Show(messaggio, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
