/*
 * Pairs a numeric alert level with a zone id and a message.
 */
namespace obsaVel.Models
{
    public class AlertLevel
    {
        public int Level { get; set; }
        public int ZoneId { get; set; }
        public string Message { get; set; }
    }
}
