namespace obsaVel.Models
{
    /// <summary>
    /// All values are text ready for the UI; the min and max fields are not checked against each
    /// other.
    /// </summary>
    public class PlaceDetailStatus
    {
        /// <summary>
        /// Tipo de estado
        /// </summary>
        public DetailType DetailType { get; set; }
        public string Time { get; set; }
        /// <summary>
        /// Descripcion a nivel de ui
        /// *Altura del Oleaje
        /// *Temperatura del agua
        /// *nivel del mar
        /// </summary>
        public string DescriptionLevel { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Unidad de medida valor
        /// </summary>
        public string Direction { get; set; }
        /// <summary>
        /// Kept separate from Direction so the label and the numeric value can be shown
        /// independently.
        /// </summary>
        public string DirectionValue { get; set; }
        public string DetailValue { get; set; }
        public string MinValue { get; set; }
        public string MaxValue { get; set; }
        public string DeviceName { get; set; }
    }
}
