/*
 * Serves localized strings from a ResourceManager through an indexer, using a culture that can be
 * switched at runtime. The constructor subscribes to a MessagingCenter message carrying a culture
 * name, and the handler swaps the culture and notifies bindings to re-read every key.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace MelvoTix.Xamarin.Base.Shared.Supports
{
    public class LocalizedResources : INotifyPropertyChanged
    {
        private const string DEFAULT_LANGUAGE = "es";
        private readonly ResourceManager ResourceManager;
        private CultureInfo CurrentCultureInfo;
        /// <summary>
        /// Publishers must send this message with an object sender and a string culture name, such
        /// as "es-ES", for the subscription to match.
        /// </summary>
        public static string SubscribeName = "CultureChanged";

        /// <summary>
        /// Retorna el string localizado para la cultura (p.e. es-ES) que corresponde 
        /// al key pasado por parámetro.
        /// </summary>
        /// <param name="key">Key value identifier</param>
        /// <returns>Localized string</returns>
        public string this[string key] => ResourceManager.GetString(key, this.CurrentCultureInfo);

        public event PropertyChangedEventHandler PropertyChanged;

        public LocalizedResources(ResourceManager resourceManger, CultureInfo cultureInfo)
        {
            this.CurrentCultureInfo = cultureInfo;
            this.ResourceManager = resourceManger;
            global::Xamarin.Forms.MessagingCenter.Subscribe<object, string>(this, SubscribeName, OnCultureChanged);
        }

        private void OnCultureChanged(object s, string cultureName)
        {
            // An unrecognized culture name throws here, before the notification, so the previous
            // culture stays in use.
            this.CurrentCultureInfo = new CultureInfo(cultureName);
            // "Item" is the indexer's property name, so bindings on any key refresh together.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item"));
        }
    }
}
