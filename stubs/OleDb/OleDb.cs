// Stand-in for the OLE DB provider of the Access Database Engine (Microsoft.ACE.OLEDB.12.0), which
// Mono lacks ("OleDb is not implemented"). It holds only the OleDb members that CTUtility calls, in
// the global namespace, so that they take the place of the names that `using System.Data.OleDb`
// imports. The work is handed on to SQLite through Mono.Data.Sqlite, as Access would do it for the
// project's SQL: "Data Source" of the Access connection string names the database file (provider
// and password are ignored), "?" binds by position whatever the parameter is named, SELECT TOP n
// becomes LIMIT n, integers come back as Int32 and Yes/No (BIT) columns as bool.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

public enum OleDbType
{
    Integer = 3,
    Boolean = 11,
    VarWChar = 202
}

public sealed class OleDbConnection : IDisposable
{
    internal readonly SqliteConnection Sqlite;

    public OleDbConnection(string connectionString)
    {
        SqliteConnectionStringBuilder stringa = new SqliteConnectionStringBuilder { FailIfMissing = true, DefaultTimeout = 30 };
        foreach (string parte in connectionString.Split(';'))
        {
            int uguale = parte.IndexOf('=');
            if (uguale > 0 && parte.Substring(0, uguale).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
            {
                stringa.DataSource = parte.Substring(uguale + 1).Trim().Replace('\\', '/');
            }
        }
        Sqlite = new SqliteConnection(stringa.ToString());
    }

    public void Open() => OleDbException.Esegui(Sqlite.Open);

    public void Close() => Sqlite.Close();

    public void Dispose() => Sqlite.Dispose();

    public OleDbTransaction BeginTransaction() => new OleDbTransaction(Sqlite.BeginTransaction());

    /// <summary>Only the "Columns" collection, restricted by table name (the third value).</summary>
    public DataTable GetSchema(string collectionName, string[] restrictionValues)
    {
        DataTable colonne = new DataTable(collectionName);
        colonne.Columns.Add("TABLE_NAME");
        colonne.Columns.Add("COLUMN_NAME");
        using (SqliteCommand comando = new SqliteCommand("PRAGMA table_info([" + restrictionValues[2] + "])", Sqlite))
        using (SqliteDataReader lettore = comando.ExecuteReader())
        {
            while (lettore.Read())
            {
                colonne.Rows.Add(restrictionValues[2], lettore["name"]);
            }
        }
        return colonne;
    }
}

public sealed class OleDbTransaction : IDisposable
{
    internal readonly SqliteTransaction Sqlite;

    internal OleDbTransaction(SqliteTransaction sqlite)
    {
        Sqlite = sqlite;
    }

    public void Commit() => Sqlite.Commit();

    public void Rollback() => Sqlite.Rollback();

    public void Dispose() => Sqlite.Dispose();
}

public sealed class OleDbParameter
{
    public string ParameterName { get; set; }

    public object Value { get; set; }
}

public sealed class OleDbParameterCollection
{
    private readonly List<OleDbParameter> elenco = new List<OleDbParameter>();

    public OleDbParameter this[int index] => elenco[index];

    public int Count => elenco.Count;

    public OleDbParameter AddWithValue(string parameterName, object value)
    {
        OleDbParameter parametro = new OleDbParameter { ParameterName = parameterName, Value = value };
        elenco.Add(parametro);
        return parametro;
    }

    /// <summary>SQLite stores what it is given, so type and size only name the parameter.</summary>
    public OleDbParameter Add(string parameterName, OleDbType oleDbType, int size = 0) => AddWithValue(parameterName, null);

    public void Clear() => elenco.Clear();
}

public sealed class OleDbCommand : IDisposable
{
    public OleDbCommand()
    {
    }

    public OleDbCommand(string cmdText, OleDbConnection connection = null, OleDbTransaction transaction = null)
    {
        CommandText = cmdText;
        Connection = connection;
        Transaction = transaction;
    }

    public string CommandText { get; set; }

    public CommandType CommandType { get; set; }

    public OleDbConnection Connection { get; set; }

    public OleDbTransaction Transaction { get; set; }

    public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

    public int ExecuteNonQuery() => OleDbException.Esegui(() =>
    {
        using (SqliteCommand comando = Prepara())
        {
            return comando.ExecuteNonQuery();
        }
    });

    public object ExecuteScalar() => OleDbException.Esegui(() =>
    {
        using (SqliteCommand comando = Prepara())
        {
            return OleDbDataReader.Valore(comando.ExecuteScalar());
        }
    });

    public OleDbDataReader ExecuteReader() => OleDbException.Esegui(() => new OleDbDataReader(Prepara().ExecuteReader()));

    public void Dispose()
    {
    }

    /// <summary>
    /// Access SQL to SQLite: each "?" outside a string literal becomes @pN bound to the N-th
    /// parameter, a leading SELECT TOP n a trailing LIMIT n, and a CREATE TABLE with no columns,
    /// which SQLite refuses, gets SQLite's own rowid as its one column.
    /// </summary>
    private SqliteCommand Prepara()
    {
        SqliteCommand comando = Connection.Sqlite.CreateCommand();
        comando.Transaction = Transaction?.Sqlite;
        StringBuilder sql = new StringBuilder();
        bool letterale = false;
        int numero = 0;
        foreach (char carattere in CommandText)
        {
            if (carattere == '\'')
            {
                letterale = !letterale;
            }
            if (carattere == '?' && !letterale)
            {
                sql.Append("@p" + numero);
                comando.Parameters.AddWithValue("@p" + numero, Parameters[numero].Value ?? DBNull.Value);
                numero++;
            }
            else
            {
                sql.Append(carattere);
            }
        }
        string testo = sql.ToString();
        Match top = Regex.Match(testo, @"^\s*SELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
        if (top.Success)
        {
            testo = "SELECT " + testo.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
        }
        if (Regex.IsMatch(testo, @"^\s*CREATE\s+TABLE\s+\[[^\]]+\]\s*$", RegexOptions.IgnoreCase))
        {
            testo += " (rowid INTEGER PRIMARY KEY)";
        }
        comando.CommandText = testo;
        return comando;
    }
}

public sealed class OleDbDataReader : IDisposable
{
    private readonly SqliteDataReader lettore;

    internal OleDbDataReader(SqliteDataReader lettore)
    {
        this.lettore = lettore;
    }

    public int FieldCount => lettore.FieldCount;

    public object this[string name] => GetValue(lettore.GetOrdinal(name));

    public bool Read() => lettore.Read();

    public string GetName(int i) => lettore.GetName(i);

    public bool IsDBNull(int i) => lettore.IsDBNull(i);

    public string GetString(int i) => lettore.GetString(i);

    public object GetValue(int i) => Valore(lettore.GetValue(i));

    public Type GetFieldType(int i) => lettore.GetFieldType(i) == typeof(long) ? typeof(int) : lettore.GetFieldType(i);

    public void Close() => lettore.Close();

    public void Dispose() => lettore.Dispose();

    /// <summary>Access returns Long Integer (Int32) where SQLite returns Int64.</summary>
    internal static object Valore(object valore) => valore is long intero && intero >= int.MinValue && intero <= int.MaxValue ? (int)intero : valore;
}

public sealed class OleDbDataAdapter : IDisposable
{
    public OleDbDataAdapter(OleDbCommand selectCommand)
    {
        SelectCommand = selectCommand;
    }

    public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection) : this(new OleDbCommand(selectCommandText, selectConnection))
    {
    }

    public OleDbCommand SelectCommand { get; }

    public int Fill(DataSet dataSet, string srcTable) => Fill(dataSet.Tables.Contains(srcTable) ? dataSet.Tables[srcTable] : dataSet.Tables.Add(srcTable));

    /// <summary>As the real adapter, it opens a closed connection and closes it again.</summary>
    public int Fill(DataTable dataTable)
    {
        bool chiusa = SelectCommand.Connection.Sqlite.State != ConnectionState.Open;
        if (chiusa)
        {
            SelectCommand.Connection.Open();
        }
        try
        {
            using (OleDbDataReader lettore = SelectCommand.ExecuteReader())
            {
                for (int i = 0; i < lettore.FieldCount; i++)
                {
                    if (!dataTable.Columns.Contains(lettore.GetName(i)))
                    {
                        dataTable.Columns.Add(lettore.GetName(i), lettore.GetFieldType(i));
                    }
                }
                int righe = 0;
                while (lettore.Read())
                {
                    DataRow riga = dataTable.NewRow();
                    for (int i = 0; i < lettore.FieldCount; i++)
                    {
                        riga[lettore.GetName(i)] = lettore.GetValue(i);
                    }
                    dataTable.Rows.Add(riga);
                    righe++;
                }
                return righe;
            }
        }
        finally
        {
            if (chiusa)
            {
                SelectCommand.Connection.Close();
            }
        }
    }

    public void Dispose()
    {
    }
}

public sealed class OleDbError
{
    public string Message { get; internal set; }

    public int NativeError { get; internal set; }

    public string Source { get; internal set; }

    public string SQLState { get; internal set; }
}

public sealed class OleDbErrorCollection
{
    private readonly List<OleDbError> elenco = new List<OleDbError>();

    internal OleDbErrorCollection(OleDbError errore)
    {
        elenco.Add(errore);
    }

    public int Count => elenco.Count;

    public OleDbError this[int index] => elenco[index];
}

public sealed class OleDbException : Exception
{
    private OleDbException(SqliteException errore) : base(errore.Message, errore)
    {
        Errors = new OleDbErrorCollection(new OleDbError { Message = errore.Message, NativeError = (int)errore.ErrorCode, Source = errore.Source, SQLState = "" });
    }

    public OleDbErrorCollection Errors { get; }

    /// <summary>Runs a SQLite call, turning its errors into OleDbException as the provider does.</summary>
    internal static T Esegui<T>(Func<T> azione)
    {
        try
        {
            return azione();
        }
        catch (SqliteException errore)
        {
            throw new OleDbException(errore);
        }
    }

    internal static void Esegui(Action azione) => Esegui(() =>
    {
        azione();
        return 0;
    });
}
