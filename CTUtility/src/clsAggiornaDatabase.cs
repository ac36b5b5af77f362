/*
 * Brings an OLE DB database schema up to the running build: Aggiorna_Database compares the build's
 * version, digits only, with the value stored in the versione table and runs every upgrade step
 * whose threshold the stored value is below. Each step goes through Tabella_Inserisci,
 * Campo_Inserisci or Esegui_SQL, and each of these opens its own connection from Globals.strCON.
 * Preleva_Versione_Database and Esegui_SQL report failures by setting Globals.DatabaseDriverMissed
 * and writing to clsMain.Scrivi_Log instead of throwing. Tipo_Campo_Num_2_Str turns a TipoCampo
 * value into the type text used in ALTER TABLE.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace CTUtility
{
    class clsAggiornaDatabase
    {
        /// <summary>
        /// Callers pass these values to Campo_Inserisci as Int32, and Tipo_Campo_Num_2_Str casts
        /// them back to pick the SQL type text.
        /// </summary>
        public enum TipoCampo
        {
            adEmpty = 0,
            adSmallInt = 2,
            adInteger = 3,
            adSingle = 4,
            adDouble = 5,
            adCurrency = 6,
            adDate = 7, //  -  If the provider does not support the DBDate type, this is mapped to adDBTimeStamp.
            adBSTR = 8,
            adIDispatch = 9, //  -  OLE Automation object data.
            adError = 10,
            adBoolean = 11, //  -  A Boolean value: true = (-1) and false = 0.
            adVariant = 12, //  -  A VARIANT type.
            adIUnknown = 13, //  -  OLE Automation object data.
            adDecimal = 14,
            adTinyInt = 16,
            adUnsignedTinyInt = 17,
            adUnsignedSmallInt = 18,
            adUnsignedInt = 19,
            adBigInt = 20, // -  An 8-byte signed integer.
            adUnsignedBigInt = 21, // -  An 8-byte unsigned integer.
            adGUID = 72, //  -  A globally unique identifier.
            adBinary = 128, //  -  An array of bytes.
            adChar = 129,
            adWChar = 130, //  -  A Unicode character string.
            adNumeric = 131,
            adUserDefined = 132, //  -  The data type is a structure with a user-defined format.
            adDBDate = 133, //  -  A number equal to adDate returned in one of the OLE DB's DBDate structure.
            adDBTime = 134,
            adDBTimeStamp = 135, //  -  A number equal to adDate exposed to the user in calendar format.
            adVarChar = 200, //  -  A string value.
            adLongVarChar = 201, //  -  A long string value.
            adVarWChar = 202, //  -  A null-terminated Unicode character string.
            adLongVarWChar = 203, //  -  A long null-terminated string value.
            adVarBinary = 204, //  -  A binary value.
            adLongVarBinary = 205
        }

        public static void Aggiorna_Database()
        {
            int vrs_dll;
            int vrs_tabella;

            // Removing the dots turns the version into one integer made of its digits. That is the
            // same form Preleva_Versione_Database returns and the thresholds below use.
            vrs_dll = Convert.ToInt32(Application.ProductVersion.Replace(".", ""));
            vrs_tabella = Preleva_Versione_Database();

            /* AGGIORNA DB */
            {
                // Nothing runs unless the stored value is lower, so starting the same build again
                // changes nothing.
                if (vrs_tabella < vrs_dll)
                {
                    // The versione table is created and seeded with its single row when it could
                    // not be read, which Preleva_Versione_Database gives as 1000.
                    if (vrs_tabella == 1000)
                    {
                        Tabella_Inserisci("versione");
                        Campo_Inserisci("versione", "vrs_versione", Convert.ToInt32(TipoCampo.adVarChar), 20, 0);
                        Esegui_SQL("INSERT INTO versione (" + "vrs_versione" + ") VALUES (" + "'" + Application.ProductVersion + "'" + ")");
                    }

                    // Steps are cumulative: a database read as 1000 also passes this test, so a
                    // newly created versione table is followed by this step. A new step goes after
                    // this one, with a higher threshold, and before the final UPDATE.
                    if (vrs_tabella < 1008)
                    {
                        // With these arguments Campo_Inserisci runs ALTER TABLE [parametri] ADD
                        // [par_codice_pin] NVarChar(50) NULL; Counter 0 means no IDENTITY.
                        Campo_Inserisci("parametri", "par_codice_pin", Convert.ToInt32(TipoCampo.adVarWChar), 50, 0);
                        Esegui_SQL("UPDATE parametri SET " +
                                  "par_codice_pin = '' " +
                                  "WHERE par_id = 1 ");
                    }

                    // This runs after the steps whatever their outcome, because Esegui_SQL logs
                    // and swallows its errors. A step that failed is therefore not tried again on
                    // the next start.
                    Esegui_SQL("UPDATE versione SET " + "vrs_versione = '" + Application.ProductVersion + "'");
                }
            }
        }

        private static void Tabella_Inserisci(String NomeTabella)
        {
            // Only ExecuteNonQuery is inside the try. A failure in Open propagates to
            // Aggiorna_Database, only OleDbException is caught, and DatabaseDriverMissed is not
            // set here.
            OleDbConnection conn = new OleDbConnection(Globals.strCON);
            OleDbCommand cmd = new OleDbCommand();

            string query = "";
            query = "CREATE TABLE [" + NomeTabella + "]";

            cmd.CommandType = CommandType.Text;
            cmd.CommandText = query;
            cmd.Connection = conn;

            conn.Open();

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (OleDbException expOleDb)
            {
                String strErrore = "";

                // Enumerate errors to determine the source of the problem.
                for (int i = 0; i < expOleDb.Errors.Count; i++)
                {
                    // Each OleDbError adds its own block of lines, so one log entry holds every
                    // error the provider reported.
                    strErrore = strErrore + "Index #" + i.ToString() + "\n" + "Message: " + expOleDb.Errors[i].Message
                        + "\n" + "NativeError: " + expOleDb.Errors[i].NativeError.ToString() + "\n" + "Source: " + expOleDb.Errors[i].Source
                        + "\n" + "SQLState: " + expOleDb.Errors[i].SQLState + "\n";
                }

                clsMain.Scrivi_Log(strErrore, "clsAggiornaDatabase", "Tabella_Inserisci");
            }

            conn.Close();
           
        }

        private static void Tabella_Elimina(String NomeTabella)
        {

        }

        /// <summary>
        /// Counter 1 adds IDENTITY(1,1) to make an auto-numbered column; any other value gives a
        /// plain nullable column. Table and column names are wrapped in brackets and concatenated
        /// into the SQL text.
        /// </summary>
        private static void Campo_Inserisci(String NomeTabella, String NomeCampo, Int32 TipoCampo, Int32 LenCampo, int Counter)
        {
            OleDbConnection conn = new OleDbConnection(Globals.strCON);
            OleDbCommand cmd = new OleDbCommand();

            string query = "";
            if (Counter == 1)
            {
                query = "ALTER TABLE [" + NomeTabella + "] ADD [" + NomeCampo + "] " + Tipo_Campo_Num_2_Str(TipoCampo, LenCampo) + " IDENTITY(1,1) NULL";
            }
            else
            {
                query = "ALTER TABLE [" + NomeTabella + "] ADD [" + NomeCampo + "] " + Tipo_Campo_Num_2_Str(TipoCampo, LenCampo) + " NULL";
            }
            // Running the statement through Esegui_SQL means a failed ALTER is logged, not thrown.
            Esegui_SQL(query);

        }

        private static void Campo_Elimina(String NomeTabella, String NomeCampo)
        {

        }

        private static void Campo_Modifica(String NomeTabella, String NomeCampo, Int32 TipoCampo)
        {

        }

        private static void Campo_Rinomina(String NomeTabella, String NomeCampoVecchio, String NomeCampoNuovo)
        {

        }

        /// <summary>
        /// Opens a fresh connection for each statement. Any exception sets
        /// Globals.DatabaseDriverMissed and logs HResult, the message and the full statement, and
        /// the caller carries on.
        /// </summary>
        private static void Esegui_SQL(String query_sql)
        {
            try
            {
                using OleDbConnection conn = new OleDbConnection(Globals.strCON);
                OleDbCommand cmd = new OleDbCommand();

                string query = query_sql;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = query;
                cmd.Connection = conn;

                conn.Open();
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception expErr)
            {
                Globals.DatabaseDriverMissed = true;
                clsMain.Scrivi_Log(expErr.HResult + " " + expErr.Message, "clsAggiornaDatabase", "Esegui_SQL(" + query_sql + ")");
            }
        }

        /// <summary>
        /// Reads vrs_versione from the first row, drops the dots and parses the rest as an integer.
        /// Any failure on the way, such as a missing table, no rows, an empty or non-numeric value
        /// or no provider, is logged, sets DatabaseDriverMissed and gives 1000.
        /// </summary>
        private static Int32 Preleva_Versione_Database()
        {
            Int32 vrs = 0;

            try
            {
                String SQLSTRING = "SELECT * FROM versione";
                using OleDbConnection OleDbConn = new OleDbConnection(Globals.strCON);
                OleDbDataAdapter OleDbCmd = new OleDbDataAdapter(SQLSTRING, OleDbConn);
                OleDbConn.Open();

                String strVrs = null;
                DataSet DS = new DataSet();
                OleDbCmd.Fill(DS, "versione");
                // Rows[0] throws on an empty table, so a versione table with no row is treated
                // like a missing one and yields 1000.
                strVrs = DS.Tables[0].Rows[0]["vrs_versione"].ToString().Replace(".", "");
                vrs = Convert.ToInt32(strVrs);

                OleDbConn.Close();
            }
            catch (Exception expErr)
            {
                Globals.DatabaseDriverMissed = true;
                clsMain.Scrivi_Log(expErr.HResult + " " + expErr.Message, "clsAggiornaDatabase", "Preleva_Versione_Database");
                vrs = 1000;
            }

            return vrs;
        }

        /// <summary>
        /// Only Char, VarChar and NVarChar use length; for example, (adVarWChar, 50) gives
        /// NVarChar(50). A value outside the enum matches no case and returns an empty string,
        /// which leaves the ALTER statement without a type.
        /// </summary>
        private static string Tipo_Campo_Num_2_Str(int NUM, int length)
        {
            string str = "";

            switch ((TipoCampo)NUM)
            {
                case TipoCampo.adBigInt:
                    str = "BigInt";
                    break;

                case TipoCampo.adBinary:
                    str = "Binary";
                    break;

                case TipoCampo.adBoolean:
                    str = "Boolean";
                    // The second assignment wins, so adBoolean yields Bit.
                    str = "Bit";
                    break;

                case TipoCampo.adBSTR:
                    str = "BSTR";
                    break;

                case TipoCampo.adChar:
                    str = "Char(" + length.ToString() + ")";
                    break;

                case TipoCampo.adCurrency:
                    str = "Currency";
                    break;

                case TipoCampo.adDate:
                    str = "Date";
                    break;

                case TipoCampo.adDBDate:
                    str = "DBDate";
                    break;

                case TipoCampo.adDBTime:
                    str = "DBTime";
                    break;

                case TipoCampo.adDBTimeStamp:
                    str = "DBTimeStamp";
                    break;

                case TipoCampo.adDecimal:
                    str = "Decimal";
                    break;

                case TipoCampo.adDouble:
                    str = "Double";
                    break;

                case TipoCampo.adEmpty:
                    str = "Empty";
                    break;

                case TipoCampo.adError:
                    str = "Error";
                    break;

                case TipoCampo.adGUID:
                    str = "GUID";
                    break;

                case TipoCampo.adIDispatch:
                    str = "IDispatch";
                    break;

                case TipoCampo.adInteger:
                    str = "Integer";
                    break;

                case TipoCampo.adIUnknown:
                    str = "IUnknown";
                    break;

                case TipoCampo.adLongVarBinary:
                    str = "LongVarBinary";
                    break;

                case TipoCampo.adLongVarChar:
                    str = "LongVarChar";
                    break;

                case TipoCampo.adLongVarWChar:
                    str = "LongChar";
                    break;

                case TipoCampo.adNumeric:
                    str = "Numeric";
                    break;

                case TipoCampo.adSingle:
                    str = "Single";
                    break;

                case TipoCampo.adSmallInt:
                    str = "SmallInt";
                    break;

                case TipoCampo.adTinyInt:
                    str = "TinyInt";
                    break;

                case TipoCampo.adUnsignedBigInt:
                    str = "UnsignedBigInt";
                    break;

                case TipoCampo.adUnsignedInt:
                    str = "UnsignedInt";
                    break;

                case TipoCampo.adUnsignedSmallInt:
                    str = "UnsignedSmallInt";
                    break;

                case TipoCampo.adUnsignedTinyInt:
                    str = "UnsignedTinyInt";
                    break;

                case TipoCampo.adUserDefined:
                    str = "UserDefined";
                    break;

                case TipoCampo.adVarBinary:
                    str = "VarBinary";
                    break;

                case TipoCampo.adVarChar:
                    str = "VarChar(" + length.ToString() + ")";
                    break;

                case TipoCampo.adVariant:
                    str = "Variant";
                    break;

                case TipoCampo.adVarWChar:
                    str = "NVarChar(" + length.ToString() + ")";
                    break;

                case TipoCampo.adWChar:
                    str = "WChar";
                    break;
            }

            return str;
        }
    }
}
