using SQLite;
using MelvoTix.Xamarin.Base;
using MelvoTix.Xamarin.Base.Base;
using MelvoTix.Xamarin.Base.Support;
using System;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace MelvoTix.Xamarin.Base.Support
{
    /// <summary>
    /// Cached response stored in SQLite, keyed by URL.
    /// </summary>
    public class CacheObject
    {
        /// <summary>
        /// With the URL as the primary key there is at most one entry per URL. Its column is named
        /// Url, which is the name the SQL in Cache uses.
        /// </summary>
        [PrimaryKey, Column("Url")]
        public string Id { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Not stored in the table, so it has to be rebuilt from Content after a read.
        /// </summary>
        [Ignore]
        public JObject JsonObjectResponse { get; set; }
        public DateTime LastUpdate { get; set; }
        public double CacheMaxElapsedMinutes { get; set; }

    }
}
