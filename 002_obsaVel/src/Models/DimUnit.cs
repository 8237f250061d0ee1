/*
 * Builds a two-way converter between one unit and its reference unit from a UnitConversion's
 * optional offset, multiplier and divisor. ToReference adds the offset, multiplies, then divides.
 * FromReference undoes those steps in reverse order, so the two are inverses when the factors are
 * nonzero. A missing factor falls back to an identity step.
 */
using System;

namespace obsaVel.Models
{
    /// <summary>
    /// Unit information
    /// </summary>
    public class DimUnit
    {
        public DimUnit(UnitConversion x)
        {
            UnitTag = x.TagName;
            ReferenceUnit = x.Reference;
            Symbol = x.Symbol;

            Func<double, double> sum = a => a + 0;
            Func<double, double> multiply = a => a * 1;
            Func<double, double> divide = a => a / 1;

            Func<double, double> sumPrime = a => a + 0;
            Func<double, double> multiplyPrime = a => a * 1;
            Func<double, double> dividePrime = a => a / 1;

            #region Initializing custom functions
            // Each optional value swaps in one forward step and its inverse together, which keeps
            // the pair consistent. The lambdas read x each time they run, so changing the
            // UnitConversion afterwards changes the conversion.
            if (x.Offset.HasValue)
            {
                sum = a => a + x.Offset.Value;
                sumPrime = a => a - x.Offset.Value;
            }

            if (x.Multiplier.HasValue)
            {
                multiply = a => a * x.Multiplier.Value;
                dividePrime = a => a / x.Multiplier.Value;
            }

            if (x.Divisor.HasValue)
            {
                divide = a => a / x.Divisor.Value;
                multiplyPrime = a => a * x.Divisor.Value;
            }

            #endregion Initializing custom functions

            #region Conversion functions

            // Example: offset 32, multiplier 5 and divisor 9 turn 212 into (212+32)*5/9 ≈ 135.56.
            // FromReference multiplies by 9, divides by 5 and subtracts 32 to get back to 212.
            ToReference = a => divide(multiply(sum(a)));
            FromReference = a => sumPrime(dividePrime(multiplyPrime(a)));

            #endregion Conversion functions
        }
        public string UnitTag { get; private set; }
        public string ReferenceUnit { get; private set; }
        public string Symbol { get; private set; }
        public Func<double, double> ToReference { get; private set; }
        public Func<double, double> FromReference { get; private set; }
    }
}
