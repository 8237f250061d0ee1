using System.Collections.Generic;

namespace obsaVel.Models
{
    /// <summary>
    /// Modelo con la informacion de localizaciones existentes en el sistema
    ///<see cref="Beach"/>
    ///<see cref="Harbor"/>
    /// </summary>
    public class Locations
    {
        /// <summary>
        /// Each list may be null if never assigned; nothing here initializes them.
        /// </summary>
        public List<City> Cities { get; set; }
        public List<Beach> Beaches { get; set; }
        public List<Harbor> Harbors { get; set; }
    }
}
