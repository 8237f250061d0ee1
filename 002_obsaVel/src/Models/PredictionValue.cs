using System;
using System.Globalization;

namespace obsaVel.Models
{
    /// <summary>
    /// Represents a tuple with the ammount and unit (string)
    /// </summary>
    public class PredictionValue
    {
        /// <summary>
        /// Gets or sets the ammount.
        /// </summary>
        /// <value>
        /// The ammount.
        /// </value>
        public double? Ammount { get; set; }
        /// <summary>
        /// Appended directly after the number with no separator, so any spacing must be part of the
        /// unit text.
        /// </summary>
        public string Unit { get; set; }

        public PredictionValue() { }

        public PredictionValue(double? ammount, string unit)
        {
            Ammount = ammount;
            Unit = unit;
        }

        public override string ToString()
        {
            // Always uses "." as decimal separator regardless of device culture; a null amount
            // prints "--" followed by the unit.
            return Ammount.HasValue ? Ammount.Value.ToString(FormatInfo) + Unit : "--" + Unit;
        }

        /// <summary>
        /// A new format object is created on every access.
        /// </summary>
        private NumberFormatInfo FormatInfo
        {
            get
            {
                return new NumberFormatInfo
                {
                    NumberDecimalSeparator = "."
                };
            }
        }

        /// <summary>
        /// Rounding uses the Math.Round default, banker's rounding: 2.5 with zero decimals gives
        /// "2".
        /// </summary>
        public string ToString(int decimals)
        {
            return Ammount.HasValue ? Math.Round(Ammount.Value, decimals).ToString(FormatInfo) + Unit : "--" + Unit;
        }
        /// <summary>
        /// Retrieves the value rounded with decimals as a string
        /// </summary>
        /// <param name="decimals">number of decimals</param>
        /// <returns></returns>
        public string FormatAmmount(int decimals)
        {
            // Same as ToString(int) but without the unit; a null amount yields "--".
            return Ammount.HasValue ? Math.Round(Ammount.Value, decimals).ToString(FormatInfo) ?? "" : "--";
        }
    }
}
