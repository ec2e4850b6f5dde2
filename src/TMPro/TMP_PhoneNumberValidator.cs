/*
 * Formats digits typed one at a time into the pattern "(555) 123-4567". Each accepted digit is
 * appended at the end of the text, along with any bracket, space or hyphen that belongs at that
 * point, and the caret moves to the new end. The case is chosen by the current text length alone,
 * not by the caret position. Any non-digit is refused.
 */
using System;

using UnityEngine;


namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // The length is read once, so the loop bound stays fixed even though the text grows
            // inside the loop.
            int length = text.Length;
            if (ch >= '0' && ch <= '9')
            {
                // Every pass sets pos, but only the pass where i equals the starting length
                // changes the text. That pass comes last, so it also sets the final pos.
                for (int i = 0; i < length + 1; i++)
                {
                    switch (i)
                    {
                        // With empty text, typing 5 gives "(5" and puts the caret at 2.
                        case 0:
                            if (i == length)
                                text = "(" + ch;
                            pos = 2;
                            break;
                        case 1:
                            if (i == length)
                                text = text + ch;
                            pos = 2;
                            break;
                        case 2:
                            if (i == length)
                                text = text + ch;
                            pos = 3;
                            break;
                        // "(55" plus 5 gives "(555) " and puts the caret at 6, after the space.
                        case 3:
                            if (i == length)
                                text = text + ch + ") ";
                            pos = 6;
                            break;
                        // Lengths 4, 5 and 9 only occur after separators were deleted. These cases
                        // restore the missing separator before the digit, so "(555" plus 1 gives
                        // "(555) 1".
                        case 4:
                            if (i == length)
                                text = text + ") " + ch;
                            pos = 7;
                            break;
                        case 5:
                            if (i == length)
                                text = text + " " + ch;
                            pos = 7;
                            break;
                        case 6:
                            if (i == length)
                                text = text + ch;
                            pos = 7;
                            break;
                        case 7:
                            if (i == length)
                                text = text + ch;
                            pos = 8;
                            break;
                        // "(555) 12" plus 3 gives "(555) 123-" and puts the caret at 10.
                        case 8:
                            if (i == length)
                                text = text + ch + "-";
                            pos = 10;
                            break;
                        case 9:
                            if (i == length)
                                text = text + "-" + ch;
                            pos = 11;
                            break;
                        case 10:
                            if (i == length)
                                text = text + ch;
                            pos = 11;
                            break;
                        case 11:
                            if (i == length)
                                text = text + ch;
                            pos = 12;
                            break;
                        case 12:
                            if (i == length)
                                text = text + ch;
                            pos = 13;
                            break;
                        case 13:
                            if (i == length)
                                text = text + ch;
                            pos = 14;
                            break;
                        // From 14 characters on, no case matches the starting length, so the text
                        // stops growing and pos ends at 14.
                        default: break;
                    }
                }
                return ch;
            }
            else
            {
                // A non-digit leaves both text and pos unchanged.
                return (char)0;
            }


        }
    }
}
