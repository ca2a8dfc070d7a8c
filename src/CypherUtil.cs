/*
 * Provides string helpers: one trims the outer characters, and CypherString shifts each character
 * by an amount chosen from its index. DecypherString subtracts the same amounts, checked in the
 * same order, so it reverses CypherString; wrapping from the char cast cancels out as well.
 */
using UnityEngine;

public class CypherUtil
{
    //Get all string without the first and the last char
    public static string GetStringWithoutFirstAndLastChar(string str)
    {
        string nStr = string.Empty;

        // Strings shorter than two characters skip the loop and give an empty result; for example
        // "[ab]" gives "ab".
        for (int i = 1; i < str.Length - 1; i++)
        {
            nStr += str[i];
        }

        return nStr;
    }

    // Cypher string
    public static string CypherString(string original)
    {
        string cyphered = string.Empty;

        for (int i = 0; i < original.Length; i++)
        {
            char tempChar = original[i];
            // The first matching test wins, so the order sets the shift: index 0 and 21 get +29,
            // 14 gets +73, 22 gets +38, 26 gets +12, 4 gets +42, 5 gets +55.
            if (i % 3 == 0)
            {
                tempChar = (char)(original[i] + 29);
            }
            else if (i % 7 == 0)
            {
                tempChar = (char)(original[i] + 73);
            }
            else if (i % 11 == 0)
            {
                tempChar = (char)(original[i] + 38);
            }
            else if (i % 13 == 0)
            {
                tempChar = (char)(original[i] + 12);
            }
            else if (i % 2 == 0)
            {
                tempChar = (char)(original[i] + 42);
            }
            else
            {
                tempChar = (char)(original[i] + 55);
            }
            cyphered += tempChar;
        }

        return cyphered;
    }

    // decyper string
    public static string DecypherString(string off)
    {
        string decyper = string.Empty;

        for (int i = 0; i < off.Length; i++)
        {
            char tempChar = off[i];
            // These tests must stay in the same order and use the same amounts as CypherString, or
            // the round trip breaks.
            if (i % 3 == 0)
            {
                tempChar = (char)(off[i] - 29);
            }
            else if (i % 7 == 0)
            {
                tempChar = (char)(off[i] - 73);
            }
            else if (i % 11 == 0)
            {
                tempChar = (char)(off[i] - 38);
            }
            else if (i % 13 == 0)
            {
                tempChar = (char)(off[i] - 12);
            }
            else if (i % 2 == 0)
            {
                tempChar = (char)(off[i] - 42);
            }
            else
            {
                tempChar = (char)(off[i] - 55);
            }
            decyper += tempChar;
        }

        return decyper;
    }
}
