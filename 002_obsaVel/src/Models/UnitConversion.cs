/*
 * Raw input for DimUnit; a null offset, multiplier or divisor means that step leaves the value
 * unchanged.
 */
namespace obsaVel.Models
{
    public class UnitConversion
    {
        public string TagName { get; set; }
        public double? Offset { get; set; }
        public double? Multiplier { get; set; }
        public double? Divisor { get; set; }
        public string Reference { get; set; }
        public string Symbol { get; set; }
    }
}
