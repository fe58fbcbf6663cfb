/*
 * Extension methods on string that either wrap text as styled HTML, strip tags, or validate input.
 * Mail addresses and allowed characters are checked by regular expression. Two identifier forms
 * are checked by arithmetic: one recomputes a 16th character from position-weighted values, the
 * other tests that a digit sum with substitutions is a nonzero multiple of 10. The methods share
 * only the ListaPari table and keep no state.
 */
using System;
using System.Text.RegularExpressions;

namespace UtilityLib.General
{
    public static class stringExtensions
    {
        /// <summary>
        /// Builds a style block that gives links inside class webView the colour icolor in all four
        /// link states. It then opens a div of that class around str, with word-wrap, optional
        /// justification and textColor. All values are inserted exactly as given.
        /// </summary>
        public static String addLinkColorAndTextJustify(this string str, String icolor, String textColor, bool aJustify = true)
        {
            try
            {
                String isStyle;
                isStyle = "<style type=\"text/css\">.webView a:link {COLOR: " + icolor + ";}.webView a:visited {COLOR: " + icolor + ";}.webView a:hover {COLOR: " + icolor + ";}.webView a:active {COLOR: " + icolor + ";}</style>";
                isStyle += "<div class=\"webView\" style=\"word-wrap: break-word; ";
                if (aJustify)
                {
                    isStyle += "text-align: justify; text-justify: inter-word;";
                }
                isStyle += " color:" + textColor + "\">" + str + "</div>";
                return isStyle;
            }
            catch
            {
                // Returns null instead of the HTML if building the string throws.
                return null;
            }
        }
        /// <summary>
        /// Removes every &lt;...&gt; span with one regex, leaving entities and whitespace as they
        /// are. GenericFunctions.StripHTML does the fuller conversion.
        /// </summary>
        public static String stripHtml(this string iText)
        {
            try
            {
                return new Regex("<[^>]*>").Replace(iText, "");
            }
            catch
            {
                // On failure, such as a null input where Regex.Replace throws, the input itself is
                // returned.
                return iText;
            }
        }


        public static bool isValidMail(this string iEmail)
        {
            if (!string.IsNullOrEmpty(iEmail.Trim()))
            {
                Regex oReg = new Regex(@"^[\w_\.]+@([\w\-]+\.)+[\w]{2,}$");

                if (!(oReg.IsMatch(iEmail)) || iEmail.IndexOf("@") == -1 || iEmail.IndexOf(".") == -1)
                    return false;
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool hasSpecialChar(this string iStr)
        {
            // True when the text holds a character other than these, for example "abc!" or "!!".
            Regex oReg = new Regex("^([A-Za-z0-9\\-\\/]*)$");

            // An empty string matches, because * allows zero characters, so it counts as having no
            // special character.
            if (!(oReg.IsMatch(iStr)))
                return true;
            return false;
        }

    
    /// <summary>
    /// Upper-cases the input, so lower-case letters are accepted. It requires exactly 16 characters
    /// and compares the last one with the character CalcolaCodiceControllo derives from the first
    /// 15.
    /// </summary>
    public static bool VerificaCodiceFiscale(this string Codice)
        {
            Codice = Codice.ToUpper();
            if (Codice.Length != 16)
            {
                return false;
            }
            if (Codice.Substring(15, 1) == CalcolaCodiceControllo(Codice.Substring(0, 15)))
            {
                return true;
            }
            else
                return false;
        }

        private static string CalcolaCodiceControllo(string Codice)
        {
            int Totale = 0;
            Codice = Codice.ToUpper();
            // Any length other than 15 yields "0" instead of a letter.
            if (Codice.Length != 15) return "0";
            for (int i = 0; i < Codice.Length; i++)
            {
                // Indexes start at 0, so the first, third and other odd-numbered characters take
                // the even-position value from ValoreDelCarattere.
                Totale += ValoreDelCarattere(Codice.Substring(i, 1), i);
            }
            Totale = Totale % 26;
            // The sum modulo 26 is added to 65 to get a letter from A to Z: 0 gives 'A' and 25
            // gives 'Z'. A total of 60 leaves 8 and yields 'I'.
            return Convert.ToChar(Totale + 65).ToString();
        }
        /// <summary>
        /// Maps a one-character string to a weight: the first value at even positions and the
        /// second at odd ones. A digit shares the values of the letter in its case, e.g. "C" or "2"
        /// gives 5 at index 0 and 2 at index 1. Anything else counts 0.
        /// </summary>
        private static int ValoreDelCarattere(string Carattere,int Posizione)
        {
            int Valore = 0;
            switch (Carattere)
            {
                case "A":
                case "0":
                    if (Posizione % 2 == 0) Valore = 1; else Valore = 0;
                    break;
                case "B":
                case "1":
                    if (Posizione % 2 == 0) Valore = 0; else Valore = 1;
                    break;
                case "C":
                case "2":
                    if (Posizione % 2 == 0) Valore = 5; else Valore = 2;
                    break;
                case "D":
                case "3":
                    if (Posizione % 2 == 0) Valore = 7; else Valore = 3;
                    break;
                case "E":
                case "4":
                    if (Posizione % 2 == 0) Valore = 9; else Valore = 4;
                    break;
                case "F":
                case "5":
                    if (Posizione % 2 == 0) Valore = 13; else Valore = 5;
                    break;
                case "G":
                case "6":
                    if (Posizione % 2 == 0) Valore = 15; else Valore = 6;
                    break;
                case "H":
                case "7":
                    if (Posizione % 2 == 0) Valore = 17; else Valore = 7;
                    break;
                case "I":
                case "8":
                    if (Posizione % 2 == 0) Valore = 19; else Valore = 8;
                    break;
                case "J":
                case "9":
                    if (Posizione % 2 == 0) Valore = 21; else Valore = 9;
                    break;
                case "K":
                    if (Posizione % 2 == 0) Valore = 2; else Valore = 10;
                    break;
                case "L":
                    if (Posizione % 2 == 0) Valore = 4; else Valore = 11;
                    break;
                case "M":
                    if (Posizione % 2 == 0) Valore = 18; else Valore = 12;
                    break;
                case "N":
                    if (Posizione % 2 == 0) Valore = 20; else Valore = 13;
                    break;
                case "O":
                    if (Posizione % 2 == 0) Valore = 11; else Valore = 14;
                    break;
                case "P":
                    if (Posizione % 2 == 0) Valore = 3; else Valore = 15;
                    break;
                case "Q":
                    if (Posizione % 2 == 0) Valore = 6; else Valore = 16;
                    break;
                case "R":
                    if (Posizione % 2 == 0) Valore = 8; else Valore = 17;
                    break;
                case "S":
                    if (Posizione % 2 == 0) Valore = 12; else Valore = 18;
                    break;
                case "T":
                    if (Posizione % 2 == 0) Valore = 14; else Valore = 19;
                    break;
                case "U":
                    if (Posizione % 2 == 0) Valore = 16; else Valore = 20;
                    break;
                case "V":
                    if (Posizione % 2 == 0) Valore = 10; else Valore = 21;
                    break;
                case "W":
                    if (Posizione % 2 == 0) Valore = 22; else Valore = 22;
                    break;
                case "X":
                    if (Posizione % 2 == 0) Valore = 25; else Valore = 23;
                    break;
                case "Y":
                    if (Posizione % 2 == 0) Valore = 24; else Valore = 24;
                    break;
                case "Z":
                    if (Posizione % 2 == 0) Valore = 23; else Valore = 25;
                    break;
                default:
                    Valore = 0;
                    break;
            }
            return Valore;
        }

        /// <summary>
        /// Indexed by a digit. VerificaPartitaIva adds this entry instead of the digit at odd
        /// indexes, e.g. 7 becomes 5.
        /// </summary>
        static readonly int[] ListaPari = new int[] { 0, 2, 4, 6, 8, 1, 3, 5, 7, 9 };

        public static bool VerificaPartitaIva(this string PartitaIva)
        {
            // Shorter input is left-padded with zeros, e.g. "123" becomes "00000000123". Longer
            // input then fails the length test below.
            if (PartitaIva.Length < 11)
            {
                PartitaIva = PartitaIva.PadLeft(11, '0');
            }
            if (PartitaIva.Length != 11)
            {
                return false;
            }
            int somma = 0;
            for (int i = 0; i < 11; i++)
            {
                string carattere = PartitaIva.Substring(i, 1);
                int posizione = "0123456789".IndexOf(carattere);
                // Any non-digit character rejects the whole value.
                if (posizione == -1)
                {
                    return false;
                }
                int conta = int.Parse(carattere);
                // Even indexes add the digit itself and odd indexes add ListaPari[digit].
                if (i % 2 == 1)
                {
                    conta = ListaPari[posizione];
                }
                somma += conta;
            }
            // For example, "00000000018": 1 at index 9 adds ListaPari[1] = 2, 8 at index 10 adds
            // 8, the total is 10, and the value is valid.
            return ((somma % 10) == 0) && (somma != 0);
        }
    }
}
