/*
 * Declares database setup by name and version, and database path lookup.
 */
namespace MelvoTix.Xamarin.Base.Interfaces
{
    internal interface ISQLiteService
    {
        void Init(string dbName, int dbVersion);

        string GetDatabasePath();
    }
}
