using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Runtime.Remoting;
using System.Threading;
using VistaDB.Diagnostic;
using VistaDB.Provider;
using SolvoZo.Squid.Extra;

namespace SolvoZo.Squid.Database {
  /// <summary>
  /// Manages a database connection.
  /// </summary>
  public class DBConnection: MarshalByRefObject, IDisposable {
    
    /// <summary>
    /// Always a VistaDBConnection when built here; BuildCommand refuses any other connection type.
    /// </summary>
    private DbConnection connection;
    private string databaseFile;
    private string password;
    private DBRemoteReader remoteReader;
    private volatile DBException remoteError;

    /// <summary>
    /// Gets or sets the file to access.
    /// </summary>
    public string DatabaseFile {
      get { return databaseFile; }
      set { databaseFile = value; }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="databaseFile">The database file.</param>
    public DBConnection(string databaseFile, string password, bool readOnly) {
      this.databaseFile = databaseFile;
      this.password = password;

      // The file path and password are put into the connection string between single quotes, with
      // their own quotes doubled, so it is built here once and never rebuilt; changing DatabaseFile
      // later does not reopen a different file.
      string connectionString = "Data Source='" + databaseFile.Replace("'", "''") + "';";
      // NonExclusive modes let other connections (including Copy instances and the DDA calls
      // below) open the same file at the same time.
      if (readOnly) {
        connectionString += "Open Mode=NonExclusiveReadOnly;";
      } else {
        connectionString += "Open Mode=NonExclusiveReadWrite;";
      }

      if (password != null) {
        connectionString += "Password='" + password.Replace("'", "''") + "';";
      }

      // Pooling is on, so Close returns the underlying handle to the pool rather than releasing
      // the file; ClearAllPools is what frees it.
      connectionString += "Min Pool Size=5; Max Pool Size=20; Pooling=True;";

      try {
        connection = new VistaDBConnection(connectionString);
      } catch (VistaDBException ex) {
        throw new DBException("Error occured when creating database connection", ex);
      } catch (Exception ex) {
        throw new DBException("Error occured when creating database connection", ex);
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="databaseFile">The database file.</param>
    public DBConnection(string databaseFile)
      : this(databaseFile, null, false) {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="databaseFile">The database file.</param>
    /// <param name="readOnly">Should the connection be readonly</param>
    public DBConnection(string databaseFile, bool readOnly)
      : this(databaseFile, null, readOnly) {
    }

    /// <summary>
    /// <see cref="MarshalByRefObject.InitializeLifetimeService"/>
    /// </summary>
    public override object InitializeLifetimeService() {
      // Returning null gives the remoted object an unlimited lease, so it stays alive until
      // Dispose disconnects it.
      return null;
    }

    /// <summary>
    /// Create a copy of this object.
    /// </summary>
    /// <returns>The new instance of the object.</returns>
    public DBConnection Copy() {
      return Copy(false);
    }

    /// <summary>
    /// Create a copy of this object.
    /// </summary>
    /// <param name="readOnly">Should the connection be readonly</param>
    /// <returns>The new instance of the object.</returns>
    public DBConnection Copy(bool readOnly) {
      // The copy reuses the stored file and password but gets its own connection, so it can be
      // opened and closed independently of this one.
      return new DBConnection(this.databaseFile, this.password, readOnly);
    }

    /// <summary>
    /// Open the database for use.
    /// </summary>
    public void Open() {
      try {
        connection.Open();
      } catch (VistaDBException ex) {
        // This engine error is reported with the bare message "PACK" so callers can tell that the
        // file needs packing and offer Pack instead of a generic failure.
        if (ex.Message.Contains("Error 50")) {
          throw new DBException("PACK", ex);
        } else {
          throw new DBException("Error occured when opening database.", ex);
        }
      } catch (DbException ex) {
        throw new DBException("Error occured when opening database.", ex);
      } catch (InvalidOperationException) {
        // We just ignore the exception here as the connection is already open.
      } catch (Exception ex) {
        throw new DBException("Error occured when opening database.", ex);
      }
    }

    /// <summary>
    /// Close the database.
    /// </summary>
    public void Close() {
      // Close failures are only logged, never thrown, so it can sit in finally blocks without
      // masking the original exception.
      try {
        connection.Close();
      } catch (VistaDBException ex) {
        ErrorLogger.Log(ex, "Error occured when closing database.");
      } catch (DbException ex) {
        ErrorLogger.Log(ex, "Error occured when closing database.");
      } catch (Exception ex) {
        ErrorLogger.Log(ex, "Error occured when closing database.");
      }
    }

    /// <summary>
    /// <see cref="IDisposable.Dispose"/>
    /// </summary>
    public void Dispose() {
      try {
        connection.Dispose();
      } catch (Exception ex) {
        ErrorLogger.Log(ex, "Error occured when disposing database.");
      }
      try {
        // Ends any remoting identity for this object; RemotingException when it was never
        // marshalled is expected and ignored.
        RemotingServices.Disconnect(this);
      } catch (RemotingException) {
      }
    }

    /// <summary>
    /// Clear all connection pools
    /// </summary>
    public static void ClearAllPools() {
      try {
        VistaDBConnection.ClearAllPools();
      } catch (Exception ex) {
        ErrorLogger.Log(ex, "Error occured when clearing db connection pools.");
      }
    }

    /// <summary>
    /// Determines if the connection to the database is open.
    /// </summary>
    /// <value>True if connection is open, otherwise false.</value>
    public bool IsOpen {
      get { return connection.State == ConnectionState.Open; }
    }

    /// <summary>
    /// Begins a database transaction.
    /// </summary>
    /// <returns>An instance of the DBTransaction class.</returns>
    public DBTransaction BeginTransaction() {
      try {
        // The returned wrapper owns the engine transaction; it must be committed or rolled back on
        // this same connection.
        return new DBTransaction(connection.BeginTransaction());
      } catch (VistaDBException ex) {
        throw new DBException("Error begining Transaction", ex);
      } catch (DbException ex) {
        throw new DBException("Error begining Transaction", ex);
      } catch (Exception ex) {
        throw new DBException("Error begining Transaction", ex);
      }
    }

    /// <summary>
    /// Executes a command and returns a reader for the results.
    /// </summary>
    /// <param name="command">An instance of the DBCommand class.</param>
    /// <param name="transaction">A valid transaction object.</param>
    /// <returns>An instance of the DBReader class.</returns>
    public DBReader ExecuteReader(DBCommand command, DBTransaction transaction) {
      try {
        // The reader keeps the built command, and with it this connection, in use until the reader
        // is closed.
        return new DBReader(BuildCommand(command, transaction));
      } catch (NullReferenceException ex) {
        throw new DBException("Error occured when executing query", ex);
      } catch (VistaDBException ex) {
        throw new DBException("Error occured when executing query", ex);
      } catch (DbException ex) {
        throw new DBException("Error occured when executing query", ex);
      } catch (Exception ex) {
        throw new DBException("Error occured when executing query", ex);
      }
    }

    /// <summary>
    /// Executes a command and returns a reader for the results.
    /// </summary>
    /// <param name="command">An instance of the DBCommand class.</param>
    /// <returns>An instance of the DBReader class.</returns>
    public DBReader ExecuteReader(DBCommand command) {
      return ExecuteReader(command, null);
    }

    /// <summary>
    /// Execute a wrapper to a remote read of a database using a SqlCommand
    /// </summary>
    /// <param name="command">sql command to execute</param>
    /// <param name="transaction">A valid transaction.</param>
    /// <returns>Remote reader object</returns>
    public DBRemoteReader ExecuteRemoteReader(DBCommand command, DBTransaction transaction) {
      try {
        return new DBRemoteReader(BuildCommand(command, transaction));
      } catch (NullReferenceException ex) {
        throw new DBException("Error occured when executing query", ex);
      } catch (VistaDBException ex) {
        throw new DBException("Error occured when executing query", ex);
      } catch (DbException ex) {
        throw new DBException("Error occured when executing query", ex);
      } catch (Exception ex) {
        throw new DBException("Error occured when executing query", ex);
      }
    }

    /// <summary>
    /// Execute a wrapper to a remote read of a database using a SqlCommand
    /// </summary>
    /// <param name="command">sql command to execute</param>
    /// <returns>Remote reader object</returns>
    public DBRemoteReader ExecuteRemoteReader(DBCommand command) {
      return this.ExecuteRemoteReader(command, null);
    }

    /// <summary>
    /// Conducts a remote read on a sql database rather than locally.
    /// Requires a seperate thread.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="command">SQL command to execute on the database.</param>
    /// <param name="transaction">transaction ado.net object.</param>
    /// <returns>Remote reader.</returns>
    public static DBRemoteReader ExecuteRemoteReader(DBConnection connection, DBCommand command, DBTransaction transaction) {
      // Blocks the calling thread, polling, until the worker thread publishes a reader or the
      // error of its query, which is thrown here.
      connection.BeginExecuteRemoteReader(command, transaction);
      while (connection.ReturnRemoteReader == null && connection.remoteError == null) {
        Thread.Sleep(10);
      }
      if (connection.remoteError != null) {
        throw connection.remoteError;
      }
      return connection.ReturnRemoteReader;
    }

    /// <summary>
    /// Gets the return remote reader once the background thread has finished
    /// </summary>
    public DBRemoteReader ReturnRemoteReader {
      get { return this.remoteReader; }
    }

    /// <summary>
    /// Begins a remote reader that's results can be obtained from the ReturnRemoteReader property
    /// </summary>
    /// <param name="command">the DBCommand to execute</param>
    /// <param name="transaction">The transaction object</param>
    public void BeginExecuteRemoteReader(DBCommand command, DBTransaction transaction) {
      // Cleared first so a reader left over from an earlier call is not mistaken for this call's
      // result.
      remoteReader = null;
      remoteError = null;
      new Thread(delegate(object state) {
        // Runs on a new thread; the result is only visible through ReturnRemoteReader once this
        // assignment completes.
        try {
          remoteReader = this.ExecuteRemoteReader(command, transaction);
        } catch (DBException ex) {
          remoteError = ex;
        }
      }) { Name = "Executing remote query" }.Start();
    }

    /// <summary>
    /// Executes an update, insert or delete statement.
    /// </summary>
    /// <param name="command">An instance of the DBCommand class.</param>
    /// <param name="transaction">A valid transaction object.</param>
    /// <returns>Number of rows affected.</returns>
    public int Execute(DBCommand command, DBTransaction transaction) {
      DbCommand dbCommand = null;
      try {
        dbCommand = BuildCommand(command, transaction);
        int retVal = dbCommand.ExecuteNonQuery();
        return retVal;
      } catch (VistaDBException ex) {
        throw new DBException("Error occured when executing query", ex);
      } catch (DbException ex) {
        throw new DBException("Error occured when executing query", ex);
      } catch (Exception ex) {
        throw new DBException("Error occured when executing query", ex);
      } finally {
        // dbCommand is still null when BuildCommand itself failed; the empty catch absorbs that
        // and any dispose error so the original exception propagates.
        try {
          dbCommand.Dispose();
        } catch (Exception) {
        }
      }
    }

    /// <summary>
    /// Executes an update, insert or delete statement.
    /// </summary>
    /// <param name="command">An instance of the DBCommand class.</param>
    /// <returns>Number of rows affected.</returns>
    public int Execute(DBCommand command) {
      return Execute(command, null);
    }

    /// <summary>
    /// Executes a sequence of commands.
    /// </summary>
    /// <param name="commands">Commands to execute.</param>
    public int[] ExecuteAll(DBCommand[] commands, bool useTransaction) {
      // This array is replaced by the result of the inner overload.
      int[] results = new int[commands.Length];

      DBTransaction transaction = null;
      if (useTransaction) {
        // Begun before the try, so a failure to start the transaction is thrown directly with
        // nothing to roll back.
        transaction = BeginTransaction();
      }

      try {
        results = ExecuteAll(commands, transaction);
      } catch (DBException) {
        // Any command failure rolls back the whole batch, including commands that succeeded, then
        // rethrows.
        if (useTransaction && (transaction != null)) {
          transaction.Rollback();
        }
        throw;
      }

      // Commit happens only when every command ran without a DBException.
      if (useTransaction && (transaction != null)) {
        transaction.Commit();
      }

      return results;
    }

    /// <summary>
    /// Executes a sequence of commands.
    /// </summary>
    /// <param name="commands">Commands to execute.</param>
    public int[] ExecuteAll(DBCommand[] commands, DBTransaction transaction) {
      int[] results = new int[commands.Length];

      Exception outEx = null;

      // Every command is attempted even after one fails; only the last DBException is kept and
      // rethrown once the loop ends. Rows for failed commands stay 0 in the results.
      for (int i = 0; i < commands.Length; i++) {
        try {
          results[i] = Execute(commands[i], transaction);
        } catch (DBException ex) {
          outEx = ex;
        }
      }

      if (outEx != null) {
        // Rethrowing the stored exception this way resets its stack trace to this line.
        throw outEx;
      }

      return results;
    }

    /// <summary>
    /// Executes a sequence of commands.
    /// </summary>
    /// <param name="commands">Commands to execute.</param>
    public int[] ExecuteAll(DBCommand[] commands) {
      return ExecuteAll(commands, false);
    }

    private DbCommand BuildCommand(DBCommand command, DBTransaction transaction) {
      // Parameters are passed as VistaDBParameter values keyed by name, so command text must refer
      // to them by the same names.
      if (connection is VistaDBConnection) {
        DbCommand dbCommand = new VistaDBCommand();
        
        dbCommand.CommandText = command.CommandText;
        dbCommand.Connection = this.connection;
        foreach (string key in command.Parameters.Keys) {
          DbParameter param = new VistaDBParameter(key, command.Parameters[key]);
          dbCommand.Parameters.Add(param);
        }
        if (transaction != null) {
          dbCommand.Transaction = transaction.Transaction;
        }
        return dbCommand;
      } else {
        throw new DBException("connection is not valid");
      }
    }

    /// <summary>
    /// To Export a file.
    /// </summary>
    /// <param name="databaseFile">The database file.</param>
    public static void XmlExport(string databaseFile, string xmlFile, string[] tables) {
      // The DDA engine opens the file directly rather than through a connection, so it does not
      // share this class's pool.
      using (VistaDB.DDA.IVistaDBDDA dda = VistaDB.DDA.VistaDBEngine.Connections.OpenDDA()) {
        using (VistaDB.DDA.IVistaDBDatabase database = dda.OpenDatabase(databaseFile, VistaDB.VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null)) {
          // The transfer list is cleared first so only the listed tables take part in the export.
          database.ClearXmlTransferList();
          foreach (string table in tables) {
            database.AddToXmlTransferList(table);
          }
          database.ExportXml(xmlFile, VistaDB.DDA.VistaDBXmlWriteMode.All);
        }
      }
    }

    /// <summary>
    /// To Import a file.
    /// </summary>
    /// <param name="databaseFile">The database file.</param>
    public static void XmlImport(string databaseFile, string xmlFile, string[] tables) {
      using (VistaDB.DDA.IVistaDBDDA dda = VistaDB.DDA.VistaDBEngine.Connections.OpenDDA()) {
        using (VistaDB.DDA.IVistaDBDatabase database = dda.OpenDatabase(databaseFile, VistaDB.VistaDBDatabaseOpenMode.NonexclusiveReadWrite, null)) {
          database.ClearXmlTransferList();
          foreach (string table in tables) {
            database.AddToXmlTransferList(table);
          }
          // The list is cleared before filling so only the listed tables are read from the XML.
          database.ImportXml(xmlFile, VistaDB.DDA.VistaDBXmlReadMode.All, true);
        }
      }
    }

    /// <summary>
    /// Executes an sql script.
    /// </summary>
    /// <param name="sql">The sql script.</param>
    public void ExecuteScript(string sql) {
      try {
        // Opens and closes around the script, so the connection is closed afterwards even if it
        // was open before the call.
        this.Open();

        DBCommand command = new DBCommand(sql);

        this.Execute(command);
      } finally {
        this.Close();
      }      
    }

    /// <summary>
    /// Queries the database file to get the version number of the squid software that created
    /// the database.
    /// </summary>
    /// <returns>The version of squid that was used to create the database, or string.Empty
    /// if an error occurs.</returns>
    public string GetVersion() {
      return GetInfo("Version");
    }

    /// <summary>
    /// Gets the id of the database (unique for each config).
    /// </summary>
    /// <returns>The id of the database, or string.Empty if an error occurs.</returns>
    public string GetId() {
      return GetInfo("ID");
    }

    /// <summary>
    /// Returns an empty string when the name is not in the Info table or when any database error
    /// occurs; both cases look the same to the caller.
    /// </summary>
    private string GetInfo(string name) {
      string info = "";

      DBReader reader = null;
      try {
        this.Open();

        DBCommand command = new DBCommand("SELECT Name, Value FROM Info");
        reader = this.ExecuteReader(command);

        while (reader.Read()) {
          // Name matching is exact and case-sensitive, and the first matching row wins.
          if (reader.GetString(0) == name) {
            info = reader.GetString(1);
            break;
          }
        }
      } catch (DBException) {
      } finally {
        if (reader != null) {
          reader.Close();
          reader.Dispose();
        }
        // Closed even on failure, so GetVersion and GetId always leave the connection closed.
        this.Close();
      }

      return info;
    }

    /// <summary>
    /// Packs the database.
    /// </summary>
    public Thread Pack() {
      // Packing runs on a background thread; PackStatus and PackComplete are raised on that
      // thread, not the caller's.
      Thread db = new Thread(delegate() {
        try {
          using (VistaDB.DDA.IVistaDBDDA dda = VistaDB.DDA.VistaDBEngine.Connections.OpenDDA()) {
            VistaDB.DDA.OperationCallbackDelegate callback = new VistaDB.DDA.OperationCallbackDelegate(InvokePackStatus);
            // Packing needs the file free of other users, so open connections on this file should be
            // closed and pools cleared first.
            dda.PackDatabase(databaseFile, password, true, callback);
          }
        } catch (Exception ex) {
          ErrorLogger.Log(ex, "pack database");
        }

        // Raised whether or not the pack worked, so the caller can carry on; a failure is logged.
        if (PackComplete != null) {
          PackComplete(this, EventArgs.Empty);
        }
      });

      db.Name = "Packing Database";
      db.Start();

      return db;
    }

    private void InvokePackStatus(VistaDB.DDA.IVistaDBOperationCallbackStatus hookInfo) {
      if (PackStatus != null) {
        // The status text is the object name and operation joined by " - ", with the engine's
        // progress value passed through unchanged.
        PackStatus(hookInfo.ObjectName + " - " + hookInfo.Operation.ToString(), hookInfo.Progress);
      }
    }

    public delegate void PackStatusEventHandler(string status, int progress);
    public event PackStatusEventHandler PackStatus;

    public event EventHandler PackComplete;

    public static void Dispose(DBConnection connection) {
      if (connection != null) {
        // Dispose already disconnects this object, so the second disconnect here is expected to
        // raise RemotingException, which is ignored.
        connection.Dispose();
        try {
          RemotingServices.Disconnect(connection);
        } catch (RemotingException) {
        }
      }
    }
  }
}
