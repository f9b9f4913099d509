using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelvoTix.Xamarin.Base.Support
{
    public class Cache
    {
        private static Cache instance = null;

        private Cache()
        {
        }

        public static Cache Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Cache();
                }

                return instance;
            }
        }

        /// <summary>
        /// Actualiza la caché con los datos aportados por el parámetro cache.
        /// </summary>
        /// <param name="cache">Objeto de caché a guardar.</param>
        public void UpdateCache(CacheObject cache)
        {
            try
            {
                // The timestamp is set before saving, so CallCache measures age from this write.
                cache.LastUpdate = DateTime.UtcNow;
                SQLiteHelper.Instance.SqlConnection.InsertOrReplace(cache);
            }
            catch
            {
                // Nothing to do.
            }
        }

        /// <summary>
        /// Reemplaza el contenido de la caché asociada a la url indicada.
        /// </summary>
        /// <param name="url">Url de la entrada de caché.</param>
        /// <param name="response">Nuevo contenido.</param>
        public void ReplaceCache(string url, string response)
        {
            try
            {
                string updateCommand = "UPDATE CacheObject SET Content = ? WHERE Url = ?";
                // Only Content changes and LastUpdate is left as it was, so expiry keeps counting
                // from the last UpdateCache. When no row has this Url, nothing changes.
                SQLiteHelper.Instance.SqlConnection.Execute(updateCommand, response, url);
            }
            catch
            {
                // Nothing to do.
            }
        }

        /// <summary>
        /// Obtiene todos los ids existentes en la caché
        /// </summary>
        public List<string> GetAllCacheIds()
        {
            try
            {
                return SQLiteHelper.Instance.SqlConnection.Table<CacheObject>()
                                                        .Select(x => x.Id)
                                                        .ToList();
            }
            catch
            {
                // Nothing to do.
            }
            // Failure returns null, which differs from the empty list returned for an empty table.
            return null;
        }
        /// <summary>
        /// Obtiene los datos de la caché mediante su id.
        /// </summary>
        /// <param name="id">Cache ID.</param>
        public CacheObject CallCache(string id, out bool isValid)
        {
            isValid = false;
            try
            {
                // Single throws when no row or several rows match, and the catch turns that into a
                // null result. A Content that is not a JSON object also ends up as null.
                var result = SQLiteHelper.Instance.SqlConnection.Table<CacheObject>().Where(x => x.Id == id).Single();
                if (result != null)
                {
                    result.JsonObjectResponse = JObject.Parse(result.Content);
                    // Valid only while age is below the limit. For example, an entry 10 minutes
                    // old with a limit of 15 is valid, and at 15 minutes it is not. Expired
                    // entries are still returned.
                    isValid = (DateTime.UtcNow - result.LastUpdate).TotalMinutes < result.CacheMaxElapsedMinutes;
                }
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Clears the full cache
        /// </summary>
        public void ClearCache()
        {
            // Unlike the other methods, errors here reach the caller.
            SQLiteHelper.Instance.SqlConnection.Execute("DELETE FROM CacheObject");
        }
    }
}
