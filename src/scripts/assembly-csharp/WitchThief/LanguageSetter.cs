/*
 * Selects English at Start when the localization manager has it, then every frame applies the
 * language whose name matches the chosen enum value.
 */
using UnityEngine;
using I2.Loc;

public class LangaugeSetter : MonoBehaviour {

    public enum AvailableLanguages
    {
        English,
        Japanese, 
        Irish
    };

    public AvailableLanguages currentSelectedLanguage;

    // Use this for initialization
    void Start () {
	    if (LocalizationManager.HasLanguage("English", true, true, true))
        {
            LocalizationManager.CurrentLanguage = "English";
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Enum member names must match the localization language names.
        LocalizationManager.CurrentLanguage = currentSelectedLanguage.ToString();
    }
}
