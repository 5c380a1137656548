/*
 * Drives an NGUI language popup. Awake trims the option list for the distribution channel and
 * selects the saved language. ChangeLanguage turns the chosen label into a SystemLanguage and
 * passes it to LTLocalization. Both switches match exact label strings, so renaming a label means
 * changing it in both switches and in the popup's item list.
 */
using UnityEngine;

public class LanguageManger : MonoBehaviour {
    
    void Awake()
    {
        // Channels other than iOS and GooglePlay keep every item. iOS drops the Japanese entry and
        // GooglePlay drops the Simplified Chinese one.
        switch (PELTARO.GameChannelManager.currentChannel)
        {
            case PELTARO.GameChannel.iOS:
                GetComponent<UIPopupList>().items.Remove("日本语");
                break;
            case PELTARO.GameChannel.GooglePlay:
                GetComponent<UIPopupList>().items.Remove("简体中文");
                break;
        }

        if (PlayerPrefs.HasKey("Language"))
        {
            // Maps the saved two-letter code to its popup label. An unknown code, or no saved key
            // at all, leaves the popup's current value untouched.
            switch (PlayerPrefs.GetString("Language"))
            {
                case "CN":
				GetComponent<UIPopupList>().value = "简体中文";
                    break;
                case "TC":
				GetComponent<UIPopupList>().value ="繁體中文";
                    break;
                case "JP":
				GetComponent<UIPopupList>().value = "日本语";
                    break;
                case "EN":
				GetComponent<UIPopupList>().value ="English";
                    break;
                case "PT":
				GetComponent<UIPopupList>().value = "Português";
                    break;
                case "RU":
				GetComponent<UIPopupList>().value = "Русский язык";
                    break;
            }
        }
    }

    public void ChangeLanguage()
    {
        // UIPopupList.current is the popup raising the change event, and when it is null the whole
        // switch is skipped. A label with no matching case also changes nothing.
        if(UIPopupList.current != null)
        switch (UIPopupList.current.value)
        {
            case "简体中文":
                LTLocalization.ManualSetLanguage(SystemLanguage.ChineseSimplified);
                break;
            case "繁體中文":
                LTLocalization.ManualSetLanguage(SystemLanguage.ChineseTraditional);
                break;
            case "日本语":
                LTLocalization.ManualSetLanguage(SystemLanguage.Japanese);
                break;
            case "English":
                LTLocalization.ManualSetLanguage(SystemLanguage.English);
                break;
            case "Português":
                LTLocalization.ManualSetLanguage(SystemLanguage.Portuguese);
                break;
            case "Русский язык":
                LTLocalization.ManualSetLanguage(SystemLanguage.Russian);
                break;
        }
    }
}
