/*
 * Finds UI cultures that have a resource folder under a "Resources" directory in the process's
 * current working directory, and builds resx paths inside those folders. A subfolder counts only
 * if its name exactly matches the name of a culture known to CultureInfo. UpdateResources always
 * returns false, so these resources are never refreshed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Telerik.Reporting.Interfaces
{
	internal class LocalLocalizationHandler : ILocalizationHandler
	{
		private const string resourcesDir = "Resources";

		IEnumerable<string> ILocalizationHandler.AvailableUICultures
		{
			get
			{			
				var resourcesPath = GetResourcesPath();
				var cultureNames = CultureInfo.GetCultures(CultureTypes.AllCultures).Select(c => c.Name);
				var availableUICultures = new List<string>();
				if (Directory.Exists(resourcesPath))
				{
					foreach (var directory in Directory.GetDirectories(resourcesPath))
					{
						var directoryName = Path.GetFileName(directory);
						// String == is ordinal and case-sensitive, so a folder named "DE" does not
						// match the culture "de".
						var matchingCulture = cultureNames.FirstOrDefault(c => c == directoryName);
						if (matchingCulture != null)
						{
							availableUICultures.Add(matchingCulture);
						}
					}
				}

				return availableUICultures;
			}
		}

		string ILocalizationHandler.GetResourcePath(string culture, string resx)
		{
			return Path.Combine(GetResourcesPath(), culture, resx);
		}

		private static string GetResourcesPath()
		{
			return Path.Combine(Directory.GetCurrentDirectory(), resourcesDir);
		}

		bool ILocalizationHandler.UpdateResources(string culturePath)
		{
			return false;
		}
	}
}
