/*
 * Checks the SQLite-backed storage helpers: versioned database files, the response cache keyed by
 * URL, and application properties that are read back after the application is started again.
 * Database files sit in the Personal special folder under the name <name>_<version>.db3. The
 * database and cache tests call SQLiteHelper.Instance.Init themselves, because the helper is a
 * shared singleton whose connection an earlier test may have changed or disposed.
 */
using System;
using System.IO;
using MelvoTix.Xamarin.Base;
using MelvoTix.Xamarin.Base.DataAccess;
using MelvoTix.Xamarin.Base.Exceptions;
using MelvoTix.Xamarin.Base.Support;
using SQLite;
using Xunit;

namespace Tests
{
    [Collection("App")]
    public class StorageTests
    {
        public class Note
        {
            /// <summary>
            /// The primary key lets Get&lt;Note&gt;(1) find the row that was inserted.
            /// </summary>
            [PrimaryKey]
            public int Id { get; set; }
            public string Text { get; set; }
        }

        public class Profile
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        /// <summary>
        /// Builds the same Personal-folder path that the helper uses for its files.
        /// </summary>
        static string Personal(string file) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), file);

        [Fact]
        public void InitOpensTheVersionAndDeletesOlderOnes()
        {
            // Empty files for versions 1 and 2 stand for older databases that opening version 3
            // must delete.
            File.WriteAllText(Personal("store_1.db3"), "");
            File.WriteAllText(Personal("store_2.db3"), "");

            SQLiteHelper.Instance.Init("store", 3);
            SQLiteHelper.Instance.AddTable<Note>();
            var connection = SQLiteHelper.Instance.SqlConnection;
            connection.Insert(new Note { Id = 1, Text = "kept" });

            Assert.Equal(Personal("store_3.db3"), connection.DatabasePath);
            Assert.False(File.Exists(Personal("store_1.db3")) || File.Exists(Personal("store_2.db3")));
            // Init also creates the CacheObject table next to the tables the caller adds.
            Assert.NotEmpty(connection.GetTableInfo("CacheObject"));
            Assert.Equal("kept", connection.Get<Note>(1).Text);

            SQLiteHelper.Instance.Dispose();
            // Dispose closes the connection, which leaves its Handle null.
            Assert.Null(connection.Handle);
        }

        [Fact]
        public void DatabasePathNeedsInit()
        {
            // Asking for the path before any Init throws BdException.
            Assert.Throws<BdException>(() => new DataBaseService().GetDatabasePath());
        }

        [Fact]
        public void CacheKeepsReplacesListsAndClearsResponses()
        {
            SQLiteHelper.Instance.Init("cache", 1);
            var cache = Cache.Instance;
            cache.ClearCache();
            cache.UpdateCache(new CacheObject { Id = "http://a/", Content = "{\"n\":1}", CacheMaxElapsedMinutes = 60 });
            // A limit of 0 minutes makes this entry stale as soon as it is stored.
            cache.UpdateCache(new CacheObject { Id = "http://b/", Content = "{\"n\":2}", CacheMaxElapsedMinutes = 0 });

            var fresh = cache.CallCache("http://a/", out var freshValid);
            Assert.True(freshValid);
            Assert.Equal(1, (int)fresh.JsonObjectResponse["n"]);

            // A stale entry is still returned, with isValid set to false, so a caller can fall
            // back on old content.
            var expired = cache.CallCache("http://b/", out var expiredValid);
            Assert.False(expiredValid);
            Assert.Equal(2, (int)expired.JsonObjectResponse["n"]);

            // An unknown URL gives null and false.
            Assert.Null(cache.CallCache("http://none/", out var noneValid));
            Assert.False(noneValid);

            cache.ReplaceCache("http://a/", "{\"n\":3}");
            var replaced = cache.CallCache("http://a/", out _);
            Assert.Equal("{\"n\":3}", replaced.Content);
            // ReplaceCache changes only the content and keeps the original LastUpdate.
            Assert.Equal(fresh.LastUpdate, replaced.LastUpdate);

            Assert.Equal(new[] { "http://a/", "http://b/" }, cache.GetAllCacheIds().ToArray());
            cache.ClearCache();
            Assert.Empty(cache.GetAllCacheIds());
        }

        [Fact]
        public void PropertiesAreSavedAndReadBackByANewApplication()
        {
            var properties = PropertiesData.Instance;
            properties.SaveProperty("count", 7);
            properties.SaveProperty("profile", new Profile { Name = "Ana", Age = 30 }, isObject: true);

            // Starting the application again makes the values below come from saved properties
            // rather than from memory.
            AppFixture.StartApplication();

            Assert.Equal(7, properties.GetProperty("count", 0));
            var profile = properties.GetProperty<Profile>("profile", null, isObject: true);
            Assert.Equal("Ana", profile.Name);
            Assert.Equal(30, profile.Age);
            Assert.Equal(-1, properties.GetProperty("missing", -1));
            // When the stored value has another type, the given default is returned.
            Assert.Equal("other type", properties.GetProperty("count", "other type"));
        }
    }
}
