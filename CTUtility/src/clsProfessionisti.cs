/*
 * Keeps a list of professionals, each with CodiceFiscale, NumeroLicenza and CodiceAttivazione, in
 * one XML file under the user's local application data folder. clsElencoProfessionisti is the root
 * object that XmlSerializer reads and writes, and the static class wraps it so callers only handle
 * a List of clsProfessionista. Each lookup or change calls Carica to read the whole file again.
 * Each change then calls Salva to rewrite the file completely, so nothing is held in memory
 * between calls. Cerca, Modifica and Elimina all match CodiceFiscale ignoring letter case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CTUtility
{
    public class clsProfessionista
    {
        public string CodiceFiscale { get; set; }
        public string NumeroLicenza { get; set; }
        public string CodiceAttivazione { get; set; }

        /// <summary>
        /// Starts all three fields as empty strings, so a new entry never holds null. An element
        /// missing from the XML also leaves its field empty, because the serializer builds each
        /// object through this constructor.
        /// </summary>
        public clsProfessionista()
        {
            CodiceFiscale = "";
            NumeroLicenza = "";
            CodiceAttivazione = "";
        }
    }
    /// <summary>
    /// Root type of the XML file; the serializer writes its Professionisti list as the document's
    /// content.
    /// </summary>
    public class clsElencoProfessionisti
    {
        public List<clsProfessionista> Professionisti { get; set; }

        /// <summary>
        /// Creates an empty list so Carica can return it unchanged when no file exists yet.
        /// </summary>
        public clsElencoProfessionisti()
        {
            Professionisti = new List<clsProfessionista>();
        }
    }
    public static class clsProfessionisti
    {
        /// <summary>
        /// Builds the path on every access and creates the folder if needed, so Carica and Salva
        /// never meet a missing directory. CreateDirectory does nothing when the folder already
        /// exists.
        /// </summary>
        private static string PercorsoFile
        {
            get
            {
                string cartella = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "GalsaRix",
                "CTUtility"
                );

                Directory.CreateDirectory(cartella);

                return System.IO.Path.Combine(cartella, "Professionisti.xml");
            }
        }

        /// <summary>
        /// Reads the whole file and returns its list; a missing file gives an empty list rather
        /// than an error. Any read or parse failure is rethrown as a new Exception that carries the
        /// file path and keeps the original as inner exception.
        /// </summary>
        public static List<clsProfessionista> Carica()
        {
            clsElencoProfessionisti elenco = new clsElencoProfessionisti();

            if (!System.IO.File.Exists(PercorsoFile))
            {
                return elenco.Professionisti;
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(clsElencoProfessionisti));

                using (FileStream fs = new FileStream(PercorsoFile, FileMode.Open, FileAccess.Read))
                {
                    elenco = (clsElencoProfessionisti)serializer.Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(
                    "Errore durante la lettura del file dei professionisti." + Environment.NewLine +
                    PercorsoFile,
                    ex);
            }

            return elenco.Professionisti;
        }

        /// <summary>
        /// Replaces the file with the given list. FileMode.Create truncates an existing file, so
        /// any entry not in the list is lost.
        /// </summary>
        public static void Salva(List<clsProfessionista> professionisti)
        {
            clsElencoProfessionisti elenco = new clsElencoProfessionisti();
            elenco.Professionisti = professionisti;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(clsElencoProfessionisti));

                using (FileStream fs = new FileStream(PercorsoFile, FileMode.Create, FileAccess.Write))
                {
                    serializer.Serialize(fs, elenco);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(
                    "Errore durante la scrittura del file dei professionisti." + Environment.NewLine +
                    PercorsoFile,
                    ex);
            }
        }

        /// <summary>
        /// Returns the first entry whose CodiceFiscale matches ignoring case, or null when none
        /// does. For example, "abc" finds an entry stored as "ABC".
        /// </summary>
        public static clsProfessionista Cerca(string codiceFiscale)
        {
            List<clsProfessionista> professionisti = Carica();

            for (int i = 0; i < professionisti.Count; i++)
            {
                if (string.Compare(
                        professionisti[i].CodiceFiscale,
                        codiceFiscale,
                        true) == 0)
                {
                    return professionisti[i];
                }
            }

            return null;
        }

        public static bool Esiste(string codiceFiscale)
        {
            return Cerca(codiceFiscale) != null;
        }

        /// <summary>
        /// Throws an Exception for a CodiceFiscale already present, before anything is written.
        /// Otherwise it appends the new entry and saves the full list.
        /// </summary>
        public static void Aggiungi(string codiceFiscale, string numeroLicenza, string codiceAttivazione)
        {
            List<clsProfessionista> professionisti = Carica();

            if (Esiste(codiceFiscale))
            {
                throw new Exception("Il professionista con Codice Fiscale " + codiceFiscale + " è già presente.");
            }

            clsProfessionista professionista = new clsProfessionista();
            professionista.CodiceFiscale = codiceFiscale;
            professionista.NumeroLicenza = numeroLicenza;
            professionista.CodiceAttivazione = codiceAttivazione;

            professionisti.Add(professionista);
            Salva(professionisti);
        }

        /// <summary>
        /// Changes only the first match. If there is none, it throws and the file is left as it
        /// was.
        /// </summary>
        public static void Modifica(string codiceFiscale, string numeroLicenza, string codiceAttivazione)
        {
            List<clsProfessionista> professionisti = Carica();

            bool trovato = false;

            for (int i = 0; i < professionisti.Count; i++)
            {
                if (string.Compare(
                        professionisti[i].CodiceFiscale,
                        codiceFiscale,
                        true) == 0)
                {
                    professionisti[i].NumeroLicenza = numeroLicenza;
                    professionisti[i].CodiceAttivazione = codiceAttivazione;

                    trovato = true;
                    break;
                }
            }

            if (!trovato)
            {
                throw new Exception("Professionista non trovato: " + codiceFiscale);
            }

            Salva(professionisti);
        }

        public static void Elimina(string codiceFiscale)
        {
            List<clsProfessionista> professionisti = Carica();

            // Walks backwards so RemoveAt does not shift the next candidate past the index. Every
            // matching entry is removed, not only the first.
            for (int i = professionisti.Count - 1; i >= 0; i--)
            {
                if (string.Compare(
                        professionisti[i].CodiceFiscale,
                        codiceFiscale,
                        true) == 0)
                {
                    professionisti.RemoveAt(i);
                }
            }

            // Saves even when nothing was removed.
            Salva(professionisti);
        }
    }
}
