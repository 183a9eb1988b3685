// Stand-in for Actipro's WPF bar code library (ActiproSoftware.BarCode.Wpf), which no registry serves:
// the linear symbologies that the bar code report item (part 123) creates. Their bars come from
// the ZXing.Net package's writers; Postnet is encoded here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZXing.OneD;

namespace ActiproSoftware.Windows.Controls.BarCode
{
    public class Ean13Symbology : LinearBarCodeSymbology
    {
        protected override bool[] Encode(string value)
        {
            return new EAN13Writer().encode(value);
        }
    }

    public class Ean8Symbology : LinearBarCodeSymbology
    {
        protected override bool[] Encode(string value)
        {
            return new EAN8Writer().encode(value);
        }
    }

    /// <summary>
    /// UPC-A is EAN-13 with a leading zero.
    /// </summary>
    public class UpcASymbology : LinearBarCodeSymbology
    {
        protected override bool[] Encode(string value)
        {
            return new EAN13Writer().encode("0" + value);
        }
    }

    public class UpcESymbology : LinearBarCodeSymbology
    {
        protected override bool[] Encode(string value)
        {
            return new UPCEWriter().encode(value);
        }
    }

    /// <summary>
    /// Code 39 of the 43 characters it has, with an optional modulo 43 check character.
    /// </summary>
    public class Code39Symbology : LinearBarCodeSymbology
    {
        protected const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        public bool IsChecksumEnabled { get; set; }

        protected override string DisplayText
        {
            get { return AreStartStopCharactersVisible ? "*" + Value + "*" : Value; }
        }

        protected override bool[] Encode(string value)
        {
            string symbols = ToSymbols(value);
            CheckCharacters(symbols, Alphabet, "Code 39");
            if (IsChecksumEnabled)
            {
                symbols += Alphabet[symbols.Sum(c => Alphabet.IndexOf(c)) % 43];
            }

            return new Code39Writer().encode(symbols);
        }

        /// <summary>
        /// The Code 39 characters that stand for the value.
        /// </summary>
        protected virtual string ToSymbols(string value)
        {
            return value;
        }
    }

    /// <summary>
    /// Code 39 Full ASCII: each character outside the 43 is written as a pair of them.
    /// </summary>
    public class Code39ExtendedSymbology : Code39Symbology
    {
        protected override string ToSymbols(string value)
        {
            StringBuilder symbols = new StringBuilder();
            foreach (char c in value)
            {
                if (c > 127)
                {
                    throw new ArgumentException(string.Format("The character '{0}' cannot be encoded in Code 39 Full ASCII.", c));
                }

                if (c == ' ' || c == '-' || c == '.' || char.IsDigit(c) || (c >= 'A' && c <= 'Z'))
                {
                    symbols.Append(c);
                }
                else if (c == 0) symbols.Append("%U");
                else if (c <= 26) symbols.Append('$').Append((char)('A' + c - 1));
                else if (c <= 31) symbols.Append('%').Append((char)('A' + c - 27));
                else if (c <= 47) symbols.Append('/').Append((char)('A' + c - 33));
                else if (c == ':') symbols.Append("/Z");
                else if (c <= 63) symbols.Append('%').Append((char)('F' + c - 59));
                else if (c == '@') symbols.Append("%V");
                else if (c <= 95) symbols.Append('%').Append((char)('K' + c - 91));
                else if (c == '`') symbols.Append("%W");
                else if (c <= 122) symbols.Append('+').Append((char)('A' + c - 97));
                else symbols.Append('%').Append((char)('P' + c - 123));
            }

            return symbols.ToString();
        }
    }

    /// <summary>
    /// Code 93 of the 43 characters it has; the writer adds its two check characters.
    /// </summary>
    public class Code93Symbology : LinearBarCodeSymbology
    {
        protected override string DisplayText
        {
            get { return AreStartStopCharactersVisible ? "*" + Value + "*" : Value; }
        }

        protected override bool[] Encode(string value)
        {
            CheckCharacters(value, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%", "Code 93");
            return new Code93Writer().encode(value);
        }
    }

    /// <summary>
    /// Code 93 Full ASCII: the writer writes each character outside the 43 with a shift character.
    /// </summary>
    public class Code93ExtendedSymbology : Code93Symbology
    {
        protected override bool[] Encode(string value)
        {
            return new Code93Writer().encode(value);
        }
    }

    public class Code128Symbology : LinearBarCodeSymbology
    {
        protected override bool[] Encode(string value)
        {
            return new Code128Writer().encode(value);
        }
    }

    /// <summary>
    /// Codabar; the value holds its start and stop characters (A to D), which the text shows only
    /// when asked to.
    /// </summary>
    public class CodabarSymbology : LinearBarCodeSymbology
    {
        protected override string DisplayText
        {
            get
            {
                return AreStartStopCharactersVisible || Value == null || Value.Length < 2
                    ? Value
                    : Value.Substring(1, Value.Length - 2);
            }
        }

        protected override bool[] Encode(string value)
        {
            return new CodaBarWriter().encode(value);
        }
    }

    /// <summary>
    /// Interleaved 2 of 5, with an optional modulo 10 check digit; an odd count of digits gets a
    /// leading zero.
    /// </summary>
    public class Interleaved2of5Symbology : LinearBarCodeSymbology
    {
        public bool IsChecksumEnabled { get; set; }

        protected override bool[] Encode(string value)
        {
            CheckCharacters(value, "0123456789", "Interleaved 2 of 5");
            string digits = value;
            if (IsChecksumEnabled)
            {
                int sum = digits.Reverse().Select((c, i) => (c - '0') * (i % 2 == 0 ? 3 : 1)).Sum();
                digits += (char)('0' + (10 - sum % 10) % 10);
            }

            if (digits.Length % 2 == 1)
            {
                digits = "0" + digits;
            }

            return new ITFWriter().encode(digits);
        }
    }

    /// <summary>
    /// Postnet: a frame bar, five bars a digit (two tall, three short), a check digit that brings the
    /// sum to a multiple of ten, and a frame bar; one space module between bars.
    /// </summary>
    public class PostnetSymbology : LinearBarCodeSymbology
    {
        private static readonly string[] Patterns =
            { "11000", "00011", "00101", "00110", "01001", "01010", "01100", "10001", "10010", "10100" };

        private const double ShortBar = 0.4;

        private readonly List<bool> _tallBars = new List<bool>();

        protected override bool[] Encode(string value)
        {
            CheckCharacters(value, "0123456789", "Postnet");
            int check = (10 - value.Sum(c => c - '0') % 10) % 10;
            string bars = "1" + string.Concat(value.Select(c => Patterns[c - '0'])) + Patterns[check] + "1";

            _tallBars.Clear();
            _tallBars.AddRange(bars.Select(b => b == '1'));
            return Enumerable.Range(0, bars.Length * 2 - 1).Select(i => i % 2 == 0).ToArray();
        }

        protected override double BarHeightFraction(int moduleIndex)
        {
            return _tallBars[moduleIndex / 2] ? 1.0 : ShortBar;
        }
    }
}
