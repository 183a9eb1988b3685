/*
 * Holds one delivery contact's id, first and last name, phone, email and title as settable
 * properties behind IDeliveryContactDTO.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class DeliveryContactDTO : IDeliveryContactDTO
    {
        public int ContactId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string Title { get; set; }
    }
}
