/*
 * Groups four graph references; it has no temperature or pressure graphs.
 */
namespace obsaVel.Models
{
    public class GraphicsPredictions
    {
        public TpTm02 TpTm02 { get; set; }
        public VvDir VvDir { get; set; }
        public HsDir HsDir { get; set; }
        public Level Level { get; set; }
    }
}
