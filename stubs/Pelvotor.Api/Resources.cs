// Stand-in for the viewer's resource and database interop helpers that its plug-ins call:
// the user's locale and the file versions a document can be saved as.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUResourceLocaleInfoType
    {
        NAV_LOCALE_PRIMARY,
    }

    public static class LcUResource
    {
        /// <summary>The locale's full name ("de-DE") and its language ("de").</summary>
        public static void LocaleInfo(out string name, out string language, LcUResourceLocaleInfoType type)
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            name = culture.Name;
            language = culture.TwoLetterISOLanguageName;
        }
    }

    public static class LcOpDBExtensions
    {
        /// <summary>Each version a document can be saved as, with display text such as "Pelvotor 2025"; current first.</summary>
        public static IEnumerable<Tuple<DocumentFileVersion, string>> GetFileVersions()
        {
            return Enum.GetValues(typeof(DocumentFileVersion)).Cast<DocumentFileVersion>()
                .Select(v => Tuple.Create(v, v.ToString().Replace("Pelvotor", "Pelvotor ")));
        }
    }
}
