using System;
using System.Text;

namespace Dravenex.Numbers
{
    /// <summary>
    /// An integer written in a base from 2 to 36 (digits 0-9 then A-Z; base 26 is A-Z with A as zero)
    /// or, with Base -1, in the custom digit Sequence. The text may be empty: no value.
    /// </summary>
    public class BigNumber
    {
        public enum ValueStatus
        {
            ValMandatory,
            ValExceptionallyAllowed,
        }

        private const string Alphanumeric = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string Alphabetical = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        private int _base = 10;
        private string _sequence;
        private decimal? _value;

        public BigNumber()
        {
        }

        public BigNumber(BigNumber other)
        {
            _base = other._base;
            _sequence = other._sequence;
            _value = other._value;
            ValStatus = other.ValStatus;
        }

        /// <summary>
        /// The base the text is written in; -1 for the custom Sequence. Changing it keeps the value.
        /// </summary>
        public int Base
        {
            get { return _base; }
            set { _base = value; }
        }

        /// <summary>
        /// The digits of the custom base, the first one standing for zero.
        /// </summary>
        public string Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        public ValueStatus ValStatus { get; set; }

        /// <summary>
        /// The value in its base; setting text that is not a number in that base throws FormatException.
        /// </summary>
        public string Text
        {
            get { return _value.HasValue ? Format(_value.Value) : string.Empty; }
            set { _value = string.IsNullOrEmpty(value) || value.Trim().Length == 0 ? (decimal?)null : Parse(value); }
        }

        public override string ToString()
        {
            return Text;
        }

        public static BigNumber operator +(BigNumber left, BigNumber right)
        {
            BigNumber sum = new BigNumber(left);
            sum._value = (left._value ?? 0) + (right._value ?? 0);
            return sum;
        }

        private string Digits
        {
            get
            {
                if (_base == -1)
                    return string.IsNullOrEmpty(_sequence) ? Alphanumeric.Substring(0, 10) : _sequence;
                if (_base == 26)
                    return Alphabetical;
                if (_base < 2 || _base > Alphanumeric.Length)
                    throw new InvalidOperationException(string.Format("{0} is not a number base", _base));
                return Alphanumeric.Substring(0, _base);
            }
        }

        private decimal Parse(string text)
        {
            string digits = Digits;
            text = text.Trim();
            bool negative = false;
            if (text.StartsWith("-"))
            {
                negative = true;
                text = text.Substring(1);
            }
            else if (text.StartsWith("+"))
            {
                text = text.Substring(1);
            }
            if (text.Length == 0)
                throw new FormatException("A number has at least one digit");

            decimal value = 0;
            foreach (char c in text)
            {
                int digit = digits.IndexOf(_base == -1 ? c : char.ToUpperInvariant(c));
                if (digit < 0)
                    throw new FormatException(string.Format("{0} is not a number in base {1}", text, _base));
                value = value * digits.Length + digit;
            }
            return negative ? -value : value;
        }

        private string Format(decimal value)
        {
            string digits = Digits;
            bool negative = value < 0;
            if (negative)
                value = -value;
            StringBuilder sb = new StringBuilder();
            do
            {
                sb.Insert(0, digits[(int)(value % digits.Length)]);
                value = decimal.Floor(value / digits.Length);
            } while (value != 0);
            if (negative)
                sb.Insert(0, '-');
            return sb.ToString();
        }
    }
}
