/*
 * Shared helpers. Scrivi_Log appends a timestamped line to a log file, and the database update
 * code calls it from its error handlers. Two converters move dates between compact and slashed
 * day-first text by fixed character positions. Controlla_Codice_Fiscale checks a code's last
 * character against a letter computed through the NumeriPari and NumeriDisp lookup tables.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace CTUtility
{
    public class clsMain
    {
        public static void Scrivi_Log(String messaggio, String classeoform, String routine)
        {
            string stringa_LOG = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss':'fff") + " ";
            
            if (!String.IsNullOrEmpty(messaggio))
            {
                // Null or empty parts are skipped; the spaces around the separators leave double
                // spaces between the parts.
                stringa_LOG = stringa_LOG + messaggio + " ";
            }

            if (!String.IsNullOrEmpty(classeoform))
            {
                stringa_LOG = stringa_LOG + " - Modulo : " + classeoform + " ";
            }

            if (!String.IsNullOrEmpty(routine))
            {
                stringa_LOG = stringa_LOG + " - Routine : " + routine + " ";
            }
            
                // Append mode creates the file if it is absent, and disposing the writer flushes
                // and releases it on each call. An exception here, such as a missing folder or a
                // locked file, propagates to the caller, including out of the catch blocks in
                // clsAggiornaDatabase.
                using (StreamWriter DMSLog = new StreamWriter(Globals.pathLog + "\\" + Application.ProductName + ".log", true))
                {
                    DMSLog.WriteLine(stringa_LOG);
                }
           
        }
       
        public static String Date_AMG_to_GMA_Add_Slashes(String Data)
        {
            // AAAAMMGG in DD/MM/AAAA
            return Data.Substring(6, 2) + "/" + Data.Substring(4, 2) + "/" + Data.Substring(0, 4);
        }

        public static String Date_GMA_to_AMG_Remove_Slashes(String Data)
        {
            // DD/MM/AAAA in AAAAMMGG
            return Data.Substring(6, 4) + Data.Substring(3, 2) + Data.Substring(0, 2);
        }

        public static bool Controlla_Codice_Fiscale(String dato)
        {
            decimal intSomma;

            intSomma = 0;
            // Odd positions 1 to 13 (seven characters) go through NumeriPari and even positions 0
            // to 14 (eight characters) through NumeriDisp. A character in neither table yields an
            // empty string, which Convert.ToInt32 rejects with FormatException, so lowercase
            // letters throw.
            for (int i = 1; i <= 13; i += 2)
            {
                intSomma = intSomma + Convert.ToInt32(NumeriPari(dato.Substring(i, 1)));
            }

            for (int i = 0; i <= 14; i += 2)
            {
                intSomma = intSomma + Convert.ToInt32(NumeriDisp(dato.Substring(i, 1)));
            }

            // The fractional part of sum/26, times 26, is the remainder. Convert.ToInt32 rounds
            // away the decimal division's trailing digits, and adding 65 maps 0-25 to 'A'-'Z'. For
            // a sum of 60: 60/26 leaves 0.3077, times 26 gives 8, which becomes 'I'.
            String strAppMod = Convert.ToString((char)(Convert.ToInt32((intSomma / 26 - Math.Truncate(intSomma / 26)) * 26) + 65));
            String strModFin = dato.Substring(dato.Length - 1, 1);

            if (strAppMod == strModFin)
            {
                return true;
            }

            return false;
        }

        public static String NumeriPari(String chr)
        {
            String[,] Pari = { { "A", "0", "0" }, { "B", "1", "1" }, { "C", "2", "2" }, { "D", "3", "3" }, { "E", "4", "4" }, { "F", "5", "5" }, { "G", "6", "6" }, { "H", "7", "7" }, { "I", "8", "8" }, { "J", "9", "9" }, { "K", "", "10" }, { "L", "", "11" }, { "M", "", "12" }, { "N", "", "13" }, { "O", "", "14" }, { "P", "", "15" }, { "Q", "", "16" }, { "R", "", "17" }, { "S", "", "18" }, { "T", "", "19" }, { "U", "", "20" }, { "V", "", "21" }, { "W", "", "22" }, { "X", "", "23" }, { "Y", "", "24" }, { "Z", "", "25" } };

            for (int i = 0; i < 26; i++)
            {
                // The character is matched against the first two columns and the third column is
                // returned. The empty second-column entries match only an empty string, which the
                // caller never passes.
                if (chr == Pari[i, 0] || chr == Pari[i, 1])
                {
                    return Pari[i, 2];
                }
            }


            return "";
        }

        public static String NumeriDisp(String chr)
        {
            String[,] Dispari = { { "A", "0", "1" }, { "B", "1", "0" }, { "C", "2", "5" }, { "D", "3", "7" }, { "E", "4", "9" }, { "F", "5", "13" }, { "G", "6", "15" }, { "H", "7", "17" }, { "I", "8", "19" }, { "J", "9", "21" }, { "K", "", "2" }, { "L", "", "4" }, { "M", "", "18" }, { "N", "", "20" }, { "O", "", "11" }, { "P", "", "3" }, { "Q", "", "6" }, { "R", "", "8" }, { "S", "", "12" }, { "T", "", "14" }, { "U", "", "16" }, { "V", "", "10" }, { "W", "", "22" }, { "X", "", "25" }, { "Y", "", "24" }, { "Z", "", "23" } };

            for (int i = 0; i < 26; i++)
            {
                // Same lookup as NumeriPari, over this table's columns.
                if (chr == Dispari[i, 0] || chr == Dispari[i, 1])
                {
                    return Dispari[i, 2];
                }
            }

            return "";
        }
    }
}
