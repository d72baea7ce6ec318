// Stand-in for the SQLiteKit plugin's SQLiteDB and SQLiteQuery (a Unity asset, not available here):
// the same calls, handed on to Microsoft.Data.Sqlite. Column getters use SQLite's own conversions
// (GetInteger on TEXT '3' gives 3, GetString on INTEGER 3 gives "3"); a NULL gives null or 0.
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
    internal SqliteConnection Connection;

    public void Open(string filename)
    {
        Close();
        Connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = filename, Pooling = false }.ToString());
        Connection.Open();
    }

    public void Close()
    {
        Connection?.Dispose();
        Connection = null;
    }
}

public class SQLiteQuery
{
    readonly SqliteCommand command;
    SqliteDataReader reader;

    public SQLiteQuery(SQLiteDB db, string query)
    {
        command = db.Connection.CreateCommand();
        command.CommandText = query;
    }

    // Moves to the next row (runs the statement on the first call); false when there are no more rows.
    public bool Step() => (reader ??= command.ExecuteReader()).Read();

    int Column(string name) => reader.GetOrdinal(name);
    public bool IsNULL(string name) => reader.IsDBNull(Column(name));
    public string GetString(string name) => IsNULL(name) ? null : reader.GetString(Column(name));
    public int GetInteger(string name) => IsNULL(name) ? 0 : reader.GetInt32(Column(name));
    public double GetDouble(string name) => IsNULL(name) ? 0 : reader.GetDouble(Column(name));
    public float GetFloat(string name) => (float)GetDouble(name);

    public void Release()
    {
        reader?.Dispose();
        command.Dispose();
    }
}
