namespace LormeNix.Serialization.Truss
{
    public enum ImportanceFactor
    {
        /// <summary>
        /// Stored codes 0 to 3; the factor each level carries is given in its comment, not in the
        /// code.
        /// </summary>
        Farm_Buildings = 0, //Non-Essential Facilities (Level 1, 1.00)
        General_Construction = 1, //Buildings whose failure poses minor risk to human life and havoc on property (Level 2, 1.00)
        Assembly_Halls = 2, //Heavy Assembly / Schools /  Prisons / Ecomonically Significant Buildings (Level 3, 1.15)
        Essential_Facilities = 3, //Hospitals, Fire Stations, Police Stations (Level 4, 1.25)
    }
}
