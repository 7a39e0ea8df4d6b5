/*
 * Toggles Localizator between Russian and English; any language other than Russian switches to
 * Russian.
 */
using UnityEngine;
using Dordevel;

public class Example : MonoBehaviour
{
    public void ToggleLanguage()
    {
        if (Localizator.GetLanguage() == SystemLanguage.Russian)
            Localizator.LocalizatorSetEnglish();
        else
            Localizator.LocalizatorSetRussian();
    }
}
