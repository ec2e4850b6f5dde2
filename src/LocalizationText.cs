/*
 * Applies one localization key to a UI Text when this component starts. The text comes from
 * Localizator.GetText, which falls back to the key, and it is uppercased when ToUpper, stored in
 * toLower, is true. Nothing is written when no Text is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour
{
    [SerializeField] private string key = null;
    [SerializeField] private Text localizableText = null;
    [SerializeField] private bool toLower;

    public string Key { get => key; set => key = value; }
    public Text LocalizableText { get => localizableText; set => localizableText = value; }
    public bool ToUpper { get => toLower; set => toLower = value; }

    private void Start()
    {
        LocalizeText();
    }

    public void LocalizeText()
    {
        string newText = Localizator.GetText(Key);
        if (ToUpper)
            newText = newText.ToUpper();

        if (LocalizableText != null)
            LocalizableText.text = newText;
    }
}
