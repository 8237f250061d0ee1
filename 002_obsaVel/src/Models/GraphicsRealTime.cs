/*
 * Groups seven graph references, adding air temperature, air pressure and water temperature
 * graphs.
 */
namespace obsaVel.Models
{
    public class GraphicsRealTime
    {
        public AirTemp AirTemp { get; set; }
        public HsDir HsDir { get; set; }
        public AirPresure AirPresure { get; set; }
        public TpTm02 TpTm02 { get; set; }
        public Level Level { get; set; }
        public VvDir VvDir { get; set; }
        public WaterTemp WaterTemp { get; set; }
    }
}
