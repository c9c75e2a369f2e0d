/*
 * Builds language entries whose code is reduced to two letters. A three-letter code is mapped
 * through a static table shared by all instances, built on first need from every culture the
 * runtime reports, with "en" used when no match exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IXTAVAN.ViewModels
{
	public class GALLANEXMyLanguage
	{
		public static Dictionary<string, string> languageCodesDict;

		public string Name { get; set; }

		public string Code { get; set; }

		public static void InitLanguageCodes()
		{
			languageCodesDict = new Dictionary<string, string>();
			CultureInfo[] cultureInfos;
			if (languageCodesDict.Count == 0)
			{
				cultureInfos = CultureInfo.GetCultures(CultureTypes.AllCultures);
				for (int i = 0; i < cultureInfos.Length; i++)
				{
					CultureInfo info = cultureInfos[i];
					try
					{
						string twoLetterCode = info.TwoLetterISOLanguageName;
						string threeLetterCode = info.ThreeLetterISOLanguageName.ToLower();
						// The first culture with a given three-letter code wins, and later ones
						// sharing it are skipped.
						if (!languageCodesDict.ContainsKey(threeLetterCode))
						{
							languageCodesDict.Add(threeLetterCode, twoLetterCode);
						}
					}
					catch (CultureNotFoundException)
					{
					}
				}
			}
		}

		public GALLANEXMyLanguage(string name, string languageCode)
		{
			try
			{
				// Keeps only the part before the first hyphen, so "en-US" becomes "en".
				languageCode = languageCode.ToLower().Split('-')[0];
			}
			catch
			{
			}
			// Keeps the text before the first "(", so "English (United States)" becomes "English "
			// with its trailing space.
			Name = name.Split('(')[0];
			// Two-letter codes are used as they are, without a table lookup.
			if (languageCode.Length == 2)
			{
				Code = languageCode;
				return;
			}
			if (languageCodesDict == null || languageCodesDict.Count == 0)
			{
				InitLanguageCodes();
			}
			if (languageCodesDict.ContainsKey(languageCode))
			{
				Code = languageCodesDict[languageCode];
			}
			else
			{
				Code = "en";
			}
		}
	}
}
