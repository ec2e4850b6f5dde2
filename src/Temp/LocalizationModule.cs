/*
 * Fills a text component with the localized string for its key when the object starts, optionally
 * upper-cased. LocalizeText can be called again to refresh the text.
 */
using UnityEngine;
using TMPro;

namespace Temp
{
    public class LocalizationModule : MonoBehaviour
    {
        [SerializeField]
        private string key;
        [SerializeField]
        private TMP_Text localizableText;
        [SerializeField]
        private bool toLower;

        public string Key { get => key; set => key = value; }
        public TMP_Text LocalizableText { get => localizableText; set => localizableText = value; }
        /// <summary>
        /// ToUpper reads and writes the toLower field, and a true value upper-cases the text.
        /// </summary>
        public bool ToUpper { get => toLower; set => toLower = value; }

        void Start()
        {
            LocalizeText();
        }

        public void LocalizeText()
        {
            string newText = Localizator.GetText(Key);
            if (ToUpper)
            {
                newText = newText.ToUpper();
            }
            // The lookup still runs when there is no text component; only the assignment is
            // skipped.
            if (LocalizableText != null)
            {
                LocalizableText.SetText(newText, true);
            }
        }
    }
}
