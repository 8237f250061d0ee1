namespace obsaVel.Models
{
    /// <summary>
    /// Direccion del viento-oleaje
    /// </summary>
    public class Direction
    {
        /// <summary>
        /// Geografica: N, NW, etc
        /// </summary>
        public string Message { get; set; }


        /// <summary>
        /// Grados
        /// </summary>
        public double? Degrees { get; set; }

        /// <summary>
        /// Numeral
        /// </summary>
        public double? Numeric { get; set; }
    }
}
