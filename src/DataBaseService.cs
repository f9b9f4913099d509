/*
 * Registers an ISQLiteService with the Xamarin.Forms dependency service that builds a versioned
 * SQLite file path in the app's personal folder. Init must run first to store the name and
 * version. GetDatabasePath then deletes the files of every lower version and returns the path of
 * the current one. It throws BdException if Init has not run.
 */
using System;
using System.IO;
using MelvoTix.Xamarin.Base.Exceptions;
using MelvoTix.Xamarin.Base.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(MelvoTix.Xamarin.Base.DataBaseService))]

namespace MelvoTix.Xamarin.Base
{
    public class DataBaseService : ISQLiteService
    {
        string CurrentPlatform;
        string DbName { get; set; }
        int? DbVersion { get; set; }

        public void Init(string dbName, int dbVersion)
        {
            DbName = dbName;
            DbVersion = dbVersion;
            CurrentPlatform = Device.RuntimePlatform;
        }

        public string GetDatabasePath()
        {
            if (!string.IsNullOrEmpty(DbName) && DbVersion != null)
            {
                // CleanUp runs on every call, so files left by earlier versions are removed before
                // the current path is handed out.
                CleanUp();

                // For example, name "app" and version 3 give "app_3.db3".
                var sqliteFilename = $"{DbName}_{DbVersion}.{Constants.DbExtension}";
                string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                return Path.Combine(documentsPath, sqliteFilename);
            }
            throw new BdException("Falta inicializar la Base de datos > Init");
        }

        void CleanUp()
        {
            // Deletes versions 1 up to DbVersion - 1, so with DbVersion 3 it removes app_1.db3 and
            // app_2.db3. With version 1 or lower the loop does nothing. File.Delete does not throw
            // when a file is already absent.
            int version = 1;
            while (version < DbVersion)
            {
                var sqliteFilename = $"{DbName}_{version}.{Constants.DbExtension}";
                string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var path = Path.Combine(documentsPath, sqliteFilename);
                File.Delete(path);
                version++;
            }
        }
    }

    public static class Constants
    {
        public const string DbExtension = "db3";
    }
}
