using Newtonsoft.Json;
using MelvoTix.Xamarin.Base.Base;
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.DataAccess
{
    public class PropertiesData : BaseSingleton<PropertiesData>
    {
        private PropertiesData() { }
        /// <summary>
        /// Saves the property.
        /// </summary>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        /// <param name="isObject">If set to <c>true</c> is object.</param>
        public void SaveProperty<T>(string key, T value, bool isObject = false)
        {
            // A null value stores null under the key rather than removing it, so the key stays
            // present.
            if (value != null)
            {
                if (isObject)
                {
                    // With isObject the value is stored as a JSON string; read it back with
                    // isObject true and the same type.
                    var jsonObjeto = JsonConvert.SerializeObject(value);
                    global::Xamarin.Forms.Application.Current.Properties[key] = jsonObjeto;
                }
                else
                {
                    // Stored as is; only types the platform can persist survive a restart.
                    global::Xamarin.Forms.Application.Current.Properties[key] = value;
                }
                // Save is async void, so this returns before the properties are written and save
                // errors are not seen here.
                Save();
            }
            else
            {
                global::Xamarin.Forms.Application.Current.Properties[key] = null;
                Save();
            }
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <returns>The property.</returns>
        /// <param name="key">Key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <param name="isObject">If set to <c>true</c> is object.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public T GetProperty<T>(string key, T defaultValue, bool isObject = false)
        {
            try
            {
                T valor;
                if (isObject)
                {
                    // A stored null passes null to the deserializer, which is expected to throw
                    // and fall to the default.
                    valor = JsonConvert.DeserializeObject<T>((string)global::Xamarin.Forms.Application.Current.Properties[key]);
                }
                else
                {
                    // A missing key, a wrong type or a null stored for a value type throws and
                    // returns defaultValue; a null stored for a reference type is returned as
                    // null.
                    valor = (T)global::Xamarin.Forms.Application.Current.Properties[key];
                }
                return valor;
            }
            catch (System.Exception)
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// Save this instance.
        /// </summary>
        private async void Save()
        {
            await global::Xamarin.Forms.Application.Current.SavePropertiesAsync();
        }
    }
}
