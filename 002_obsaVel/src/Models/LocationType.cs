namespace obsaVel.Models
{
    /// <summary>
    /// Values are fixed and not in declaration order; do not renumber them, as the type is passed
    /// to the API as a string.
    /// </summary>
    public enum LocationType
    {
        City = 2, 
        Beach = 3, 
        Harbor = 1, 
        User = 4,
        Generic = 5,
        // Marker kinds the Android map renderer knows; the API sends none of them.
        Charging = 6,
        Parking = 7,
        Hotel = 8,
        ListedBusiness = 9,
        ClosedActivity = 10
    }
}
