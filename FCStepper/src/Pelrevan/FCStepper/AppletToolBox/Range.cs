using System;
using System.Globalization;

namespace Pelrevan.FCStepper.AppletToolBox
{
    /// <summary>
    /// Interval from Minimum to Maximum, compared by value.
    /// </summary>
    public class Range
    {
        private readonly double m_minimum;
        private readonly double m_maximum;

        public Range(double minimum, double maximum)
        {
            m_minimum = minimum;
            m_maximum = maximum;
        }

        public double Minimum
        {
            get { return m_minimum; }
        }
        public double Maximum
        {
            get { return m_maximum; }
        }

        /// <summary>
        /// Reads "min; max" written in the current culture, e.g. "-12.5; 25".
        /// </summary>
        public static Range Parse(string text)
        {
            // The separator is ';', so a ',' decimal separator works: "-12,5; 25" under French
            // settings. No ';' or more than one throws FormatException, as does a number that does
            // not parse.
            string[] parts = text.Split(';');
            if (parts.Length != 2)
                throw new FormatException("A range is written \"min; max\": " + text);
            // The order is not checked: "5; 1" gives Minimum 5, Maximum 1.
            return new Range(double.Parse(parts[0].Trim(), NumberStyles.Float, CultureInfo.CurrentCulture),
                             double.Parse(parts[1].Trim(), NumberStyles.Float, CultureInfo.CurrentCulture));
        }

        public static bool operator ==(Range a, Range b)
        {
            if (ReferenceEquals(a, b))
                return true;
            // Cast to object so the null test does not call this operator again.
            if ((object)a == null || (object)b == null)
                return false;
            // Exact double comparison. Two separate ranges holding NaN are never equal; only the
            // same instance is.
            return a.m_minimum == b.m_minimum && a.m_maximum == b.m_maximum;
        }
        public static bool operator !=(Range a, Range b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            return this == (obj as Range);
        }
        public override int GetHashCode()
        {
            // Equal ends cancel out: (1; 1) and (2; 2) both hash to 0.
            return m_minimum.GetHashCode() ^ m_maximum.GetHashCode();
        }
    }
}
