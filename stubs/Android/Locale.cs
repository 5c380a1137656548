// Stand-in for the locale SDK's Java class com.peltaro.supplementary.PELTAROLocale: the device's locale, read from
// this machine's culture, as the JSON the SDK gives.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Android
{
	internal sealed class PELTAROLocale
	{
		internal static string GetLocale()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			string language = culture.Name.Length == 0 ? "" : culture.TwoLetterISOLanguageName;
			string country = culture.IsNeutralCulture || culture.Name.Length == 0 ? "" : new RegionInfo(culture.Name).TwoLetterISORegionName;
			JsonObject locale = new JsonObject();
			locale["Country"] = country;
			locale["Language"] = language;
			locale["DisplayName"] = culture.DisplayName;
			locale["Variant"] = "";
			locale["Identifier"] = country.Length == 0 ? language : language + "_" + country;
			return locale.ToJsonString();
		}
	}
}
