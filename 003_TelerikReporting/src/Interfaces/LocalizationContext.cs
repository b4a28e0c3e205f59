/*
 * Holds the process-wide UI culture and serves localized strings from resx files, caching one
 * dictionary per resx name. The culture list merges the local handler's folders, the cultures of
 * an optional remote handler and the default "en". GetString loads a resx on first use through
 * InitializeBucket, which prefers the local file and falls back to the remote handler's path.
 * Changing Culture clears the cache. Setting RemoteHandler resets the culture list, so the list is
 * rebuilt on its next access.
 */
namespace Telerik.Reporting.Interfaces
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Resources;
	using System.Linq;
	using System.Threading;
	using System.Globalization;
	using System.IO;

    internal class LocalizationContext
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs CreateInstance once, even when several threads
        /// ask for the instance at the same time.
        /// </summary>
        public static LocalizationContext Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        private static readonly Lazy<LocalizationContext> lazy = new Lazy<LocalizationContext>(CreateInstance);

        /// <summary>
        /// The starting culture is the thread's current UI culture if it is available. Otherwise it
        /// is that culture's parent, for example "de" for "de-DE". Otherwise it is the default. The
        /// list is read here, so a RemoteHandler set after creation does not take part in this
        /// first choice.
        /// </summary>
        private static LocalizationContext CreateInstance()
        {
            var context = new LocalizationContext();

            var availableCultures = context.AvailableUICultures;
            var currentCulture = Thread.CurrentThread.CurrentUICulture;
            if (availableCultures.Contains(currentCulture.Name))
            {
                context.culture = currentCulture.Name;
            }
            else if (availableCultures.Contains(currentCulture.Parent.Name))
            {
                context.culture = currentCulture.Parent.Name;
            }
            else
            {
                context.culture = DefaultCultureName;
            }
            return context;
        }

        public static readonly string DefaultCultureName = new CultureInfo("en").Name;
        
        /// <summary>
        /// Keyed by resx name. Each value maps resource keys to strings in the culture that was
        /// active when the entry was loaded.
        /// </summary>
        readonly Dictionary<string, Dictionary<string, string>> bucketCache = new Dictionary<string, Dictionary<string, string>>();

        private readonly ILocalizationHandler localHandler = new LocalLocalizationHandler();

        private string culture;

        /// <summary>
        /// Null means the list must be rebuilt. Remote cultures are appended without removing
        /// duplicates, so a culture can appear twice.
        /// </summary>
        private List<string> cultures;

        private ILocalizationHandler remoteHandler;
        public ILocalizationHandler RemoteHandler
        {
            get
            {
                return this.remoteHandler;
            }
            set
            {
                this.remoteHandler = value;
                this.cultures = null;
            }
        }

        public List<string> AvailableUICultures
        {
            get
            {
                if (this.cultures == null)
                {
					this.cultures = new List<string>(localHandler.AvailableUICultures);
					if (this.RemoteHandler != null)
                    {
                        this.cultures.AddRange(this.RemoteHandler.AvailableUICultures);
                    }
                    // The default culture is put first even when no resource folder exists for it.
                    if (!this.cultures.Contains(DefaultCultureName))
                    {
                        this.cultures.Insert(0, DefaultCultureName);
                    }
                }
                return this.cultures;
            }
        }
        
        public string Culture
        {
            get
            {
                return this.culture;
            }

            set
            {
                // A value that is not in the list is ignored silently, and the culture and cache
                // stay as they were.
                if (this.AvailableUICultures.Contains(value))
                {
                    this.culture = value;
                    // Buckets cached under the previous culture are dropped, so each resx is read
                    // again in the new one.
                    this.bucketCache.Clear();
                    Thread.CurrentThread.CurrentUICulture = new CulturePathInfo(value).Culture;
                }
            }
        }

        public bool UpdateResources(string culturePath)
        {
            // Returns false without calling anything when the path is blank or no remote handler
            // is set.
            return !string.IsNullOrWhiteSpace(culturePath) && this.RemoteHandler != null && this.RemoteHandler.UpdateResources(culturePath);
        }

        public string GetString(string resx, string key)
        {
            Dictionary<string, string> culturePack = null;
            // A resx with no file still gets an empty dictionary in the cache, so it is not looked
            // up again until the culture changes.
            if (!this.bucketCache.TryGetValue(resx, out culturePack))
            {
                culturePack = InitializeBucket(resx);
                this.bucketCache[resx] = culturePack;
            }

            string value = null;
            culturePack.TryGetValue(key, out value);

            // Null when the key is absent. StringsResolver then falls back to the compiled default
            // strings.
            return value;
        }

        private Dictionary<string, string> InitializeBucket(string resx)
        {            
            var dictionary = new Dictionary<string, string>();
            if (this.culture == null)
            {
                return dictionary;
            }

            // An empty path makes File.Exists false, so the remote handler's path is tried when
            // the culture has no local folder.
            string resourcePath = string.Empty;
			if (localHandler.AvailableUICultures.Any(c => c == this.culture))
            {
                resourcePath = localHandler.GetResourcePath(this.Culture, resx);
            }

            if (!File.Exists(resourcePath) && this.RemoteHandler != null)
            {
                resourcePath = this.RemoteHandler.GetResourcePath(this.culture, resx);
            }

            if (File.Exists(resourcePath))
            {
                using (var reader = new ResXResourceReader(resourcePath))
                {
                    foreach (DictionaryEntry item in reader)
                    {
                        // Appending string.Empty turns a null value into an empty string and any
                        // other value into its ToString text.
                        dictionary.Add((string)item.Key, item.Value + string.Empty);
                    }
                }
            }

            return dictionary;
        }
    }
}
