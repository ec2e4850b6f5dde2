using System;

namespace TMPro
{

    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Check if input character is a numeric character.
            if (ch >= '0' && ch <= '9')
            {
                // If input is valid, we write it at the caret, increment caret position and return
                // the validated character.
                text = text.Insert(pos, ch.ToString());
                pos += 1;
                return ch;
            }

            // Return (char)0 to indicate no input validation.
            return (char)0;
        }
    }
}
