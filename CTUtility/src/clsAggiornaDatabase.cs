using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace CTUtility
{
    /// <summary>
    /// Brings the local database up to the application version by adding tables and columns step by
    /// step. Failures are written to the log rather than thrown.
    /// </summary>
    class clsAggiornaDatabase
    {
        /// <summary>
        /// Values follow the ADO data type numbers; Tipo_Campo_Num_2_Str turns them into SQL type
        /// names.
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

            vrs_dll = Convert.ToInt32(Application.ProductVersion.Replace(".", ""));
            // Gives 1000 when the versione table cannot be read, so that case is handled as the
            // first version.
            vrs_tabella = Preleva_Versione_Database();

            /* AGGIORNA DB */
            {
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

                    // Each step is guarded by the version that introduced it, so it runs only
                    // while the stored version is below that. New steps belong after this one, in
                    // ascending order.
                    if (vrs_tabella < 1008)
                    {
                        Campo_Inserisci("parametri", "par_codice_pin", Convert.ToInt32(TipoCampo.adVarWChar), 50, 0);
                        Esegui_SQL("UPDATE parametri SET " +
                                  "par_codice_pin = '' " +
                                  "WHERE par_id = 1 ");
                    }

                    // The stored version advances after all steps above have been attempted. A
                    // failed step is logged by Esegui_SQL and does not stop this update.
                    Esegui_SQL("UPDATE versione SET " + "vrs_versione = '" + Application.ProductVersion + "'");
                }
            }
        }

        /// <summary>
        /// Creates an empty table. An OleDbException is logged with each provider error's message,
        /// native code, source and SQLState, and is not rethrown.
        /// </summary>
        private static void Tabella_Inserisci(String NomeTabella)
        {
            OleDbConnection conn = new OleDbConnection(Globals.strCON);
            OleDbCommand cmd = new OleDbCommand();

            string query = "";
            query = "CREATE TABLE [" + NomeTabella + "]";

            cmd.CommandType = CommandType.Text;
            cmd.CommandText = query;
            cmd.Connection = conn;

            // Open is outside the try, so a connection failure reaches the caller.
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
        /// Counter 1 adds an identity column starting at 1; any other value adds a plain nullable
        /// column. LenCampo only affects Char, VarChar and NVarChar.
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
        /// Runs one statement on its own connection. Any exception sets
        /// Globals.DatabaseDriverMissed and is logged with its HResult and the statement text, and
        /// is never rethrown.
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
                strVrs = DS.Tables[0].Rows[0]["vrs_versione"].ToString().Replace(".", "");
                vrs = Convert.ToInt32(strVrs);

                OleDbConn.Close();
            }
            catch (Exception expErr)
            {
                // Any failure here (missing table, no rows, non-numeric value) sets the flag and
                // falls back to 1000.
                Globals.DatabaseDriverMissed = true;
                clsMain.Scrivi_Log(expErr.HResult + " " + expErr.Message, "clsAggiornaDatabase", "Preleva_Versione_Database");
                vrs = 1000;
            }

            return vrs;
        }

        /// <summary>
        /// Numbers not listed give an empty string, which leaves the type out of the generated
        /// ALTER TABLE.
        /// </summary>
        private static string Tipo_Campo_Num_2_Str(int NUM, int length)
        {
            string str = "";

            switch (NUM)
            {
                case 20:
                    str = "BigInt";
                    break;

                case 128:
                    str = "Binary";
                    break;

                case 11:
                    str = "Boolean";
                    str = "Bit";
                    break;

                case 8:
                    str = "BSTR";
                    break;

                case 129:
                    str = "Char(" + length.ToString() + ")";
                    break;

                case 6:
                    str = "Currency";
                    break;

                case 7:
                    str = "Date";
                    break;

                case 133:
                    str = "DBDate";
                    break;

                case 134:
                    str = "DBTime";
                    break;

                case 135:
                    str = "DBTimeStamp";
                    break;

                case 14:
                    str = "Decimal";
                    break;

                case 5:
                    str = "Double";
                    break;

                case 0:
                    str = "Empty";
                    break;

                case 10:
                    str = "Error";
                    break;

                case 72:
                    str = "GUID";
                    break;

                case 9:
                    str = "IDispatch";
                    break;

                case 3:
                    str = "Integer";
                    break;

                case 13:
                    str = "IUnknown";
                    break;

                case 205:
                    str = "LongVarBinary";
                    break;

                case 201:
                    str = "LongVarChar";
                    break;

                case 203:
                    str = "LongChar";
                    break;

                case 131:
                    str = "Numeric";
                    break;

                case 4:
                    str = "Single";
                    break;

                case 2:
                    str = "SmallInt";
                    break;

                case 16:
                    str = "TinyInt";
                    break;

                case 21:
                    str = "UnsignedBigInt";
                    break;

                case 19:
                    str = "UnsignedInt";
                    break;

                case 18:
                    str = "UnsignedSmallInt";
                    break;

                case 17:
                    str = "UnsignedTinyInt";
                    break;

                case 132:
                    str = "UserDefined";
                    break;

                case 204:
                    str = "VarBinary";
                    break;

                case 200:
                    str = "VarChar(" + length.ToString() + ")";
                    break;

                case 12:
                    str = "Variant";
                    break;

                case 202:
                    str = "NVarChar(" + length.ToString() + ")";
                    break;

                case 130:
                    str = "WChar";
                    break;
            }

            return str;
        }
    }
}
