/*
 * Binds one localization key to a TextMeshProUGUI. LocalizeText looks the key up through
 * Localizator.GetText, which returns the key itself when it is missing. The result is uppercased
 * when ToUpper, stored in toLower, is true, and it is written only if a target is assigned.
 */
using System;
using TMPro;
using UnityEngine;

[Serializable]
public class LocalizationModule
{
    [SerializeField] private string key = null;
    [SerializeField] private TextMeshProUGUI localizableMeshText = null;
    [SerializeField] private bool toLower;

    public string Key { get => key; set => key = value; }
    public TextMeshProUGUI LocalizableMeshText { get => localizableMeshText; set => localizableMeshText = value; }
    public bool ToUpper { get => toLower; set => toLower = value; }

    public void LocalizeText()
    {
        string newText = Localizator.GetText(Key);
        if (ToUpper)
            newText = newText.ToUpper();

        if (LocalizableMeshText != null)
            LocalizableMeshText.SetText(newText);
    }
}
