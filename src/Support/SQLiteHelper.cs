using MelvoTix.Xamarin.Base.Base;
using MelvoTix.Xamarin.Base.Interfaces;
using SQLite;
using System;
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Support
{
    /// <summary>
    /// Helper For implementation of SQLite properties
    /// </summary>
	public class SQLiteHelper : BaseSingleton<SQLiteHelper>, IDisposable
	{
		/// <summary>
		/// Represents a SQLite connection
		/// </summary>
		public SQLite.SQLiteConnection SqlConnection { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SQLiteHelper"/> class.
		/// </summary>
		private SQLiteHelper()
		{
			
		}

		/// <summary>
		/// Initializes the database and opens the connection.
		/// </summary>
		public void Init(string dbName, int dbVersion)
		{
			// The platform service must be initialised before its path is read, since the
			// connection on the next line opens that path.
			DependencyService.Get<ISQLiteService>().Init(dbName, dbVersion);
			SqlConnection = new SQLite.SQLiteConnection(DependencyService.Get<ISQLiteService>().GetDatabasePath());
			// CacheObject's table is always created here, so callers only add their own tables.
			this.AddTable<CacheObject>();		
		}

		/// <summary>
		/// Adds a table to SQLite.
		/// </summary>
		/// <typeparam name="T">Anonymous Type.</typeparam>
		public void AddTable<T>()
		{
		    // Before Init runs there is no connection, so tables are silently not created.
		    if (this.SqlConnection != null)
		    {
			    try
			    {
				    // Any failure creating the table is swallowed; callers get no signal that the
				    // table is missing.
				    this.SqlConnection.CreateTable<T>();
			    }
			    catch (Exception) { }
			}
		}

        /// <summary>
        /// Close the Connection to Sqlite
        /// </summary>
		public void Dispose()
		{
			// Closes only; the property keeps the closed connection, so Init must run again before
			// reuse.
			if (this.SqlConnection != null)
				this.SqlConnection.Close();
		}
	}
}
