using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GALLANEX.Models
{
    public static class GALLANEXUtility
    {
        // True when the last character is a letter (the answer is still being written).
        public static Boolean IsLastCharacterALetter(String input)
        {
            input = (input ?? "").TrimEnd();
            return input.Length > 0 && Char.IsLetter(input[input.Length - 1]);
        }

        // Keeps letters, digits, spaces and sentence punctuation; drops every other character.
        public static String RemoveOddCharactersKeepPunctuation(String input)
        {
            var result = new StringBuilder();
            foreach (var c in input ?? "")
            {
                if (Char.IsLetterOrDigit(c) || Char.IsWhiteSpace(c) || ".,?!:-".IndexOf(c) >= 0)
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        // Splits a sentence into its characters (Korean syllables); never empty.
        public static String[] SplitString(String input)
        {
            input = input ?? "";
            var result = new List<String>();
            var element = StringInfo.GetTextElementEnumerator(input);
            while (element.MoveNext())
            {
                result.Add(element.GetTextElement());
            }
            if (result.Count == 0)
            {
                result.Add(input);
            }
            return result.ToArray();
        }
    }
}
