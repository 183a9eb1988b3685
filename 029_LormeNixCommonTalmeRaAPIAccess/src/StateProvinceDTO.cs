/*
 * Holds one state or province with its id, code, name and the id of the country it belongs to.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class StateProvinceDTO
    {
        public int StateProvinceId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int CountryId { get; set; }
    }
}
