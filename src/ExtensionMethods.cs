using UnityEngine;
using System.Globalization;

public static class ExtensionMethods
{
    /// <summary>
    /// An empty array returns false. A null string or array throws.
    /// </summary>
    public static bool ContainsAtLeastOne(this string st, string[] possibilities) {
        for (int i = 0; i < possibilities.Length; i++) {
            if (st.Contains(possibilities[i]))
                return true;
        }
        return false;
    }

    public static string ParseToHex(this Color col)
    {
        // Channels are scaled by 255 and truncated, e.g. 0.5 becomes 127, "7F". Inputs outside
        // 0..1 give more or fewer than two digits.
        string r = ((int)(col.r * 255)).ToString("X2");
        string g = ((int)(col.g * 255)).ToString("X2");
        string b = ((int)(col.b * 255)).ToString("X2");
        string a = ((int)(col.a * 255)).ToString("X2");
        // The output is "#" followed by RRGGBBAA, with alpha always included.
        string hex = "#" + r + g + b + a;
        return hex;
    }

    /// <summary>
    /// Quotes and '#' are stripped. Three or four characters are doubled, e.g. "F80" becomes
    /// "FF8800", then FF alpha is added to six characters. Any other length returns black, and
    /// non-hex characters make int.Parse throw.
    /// </summary>
    public static Color ParseHexToColor(this string hex)
    {
            Color color = Color.black;
            string s = hex.Replace("\"", string.Empty).Replace("#", string.Empty);
            string val = string.Empty;
            if (s.Length == 3 || s.Length == 4)
            {
                //This is code for 3- or 4-character colors (like #ABCD)
                //It goes through each character
                for (int i = 0; i < s.Length; i++)
                {
                    //And adds it to val twice
                    val += s[i];
                    val += s[i];
                }
            }
            else
            {
                //This is code for 6- or 8-character hex values like #AABBCCDD (AA-red, BB-green, CC-blue, DD-alpha)
                for (int i = 0; i < s.Length; i++)
                {
                    //it goes through each character of s and adds them all to val
                    val += s[i];
                }
            }
            //If it only had 6 characters, there is no alpha value
            if (val.Length == 6)
            {
                //In which case, we give it full alpha
                val = val + "FF";
            }
            //If it has a full (and valid) 8 characters,
            if (val.Length == 8)
            {
                //take the alpha into account
                string realHex = (string.Empty + val[0] + string.Empty + val[1]);
                string realHex2 = (string.Empty + val[2] + string.Empty + val[3]);
                string realHex3 = (string.Empty + val[4] + string.Empty + val[5]);
                string realHex4 = (string.Empty + val[6] + string.Empty + val[7]);
                //Each of the 2-character pairs corresponds to a value between 0 & 255, 
                //so we parse-from-hexidecimal (base 16) to get the values
                int c = int.Parse(realHex, NumberStyles.HexNumber);
                int c2 = int.Parse(realHex2, NumberStyles.HexNumber);
                int c3 = int.Parse(realHex3, NumberStyles.HexNumber);
                int c4 = int.Parse(realHex4, NumberStyles.HexNumber);
                //Then return a new color with the appropriate values.
                //As before, we divide these by 255 to account for Unity's  value-range (0 to 1)
                color = new Color((float)c / 255, (float)c2 / 255, (float)c3 / 255, (float)c4 / 255);
            }

            return color;

    }

}
