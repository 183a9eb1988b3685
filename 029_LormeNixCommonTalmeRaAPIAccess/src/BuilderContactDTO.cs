/*
 * Holds one builder contact's id, first and last name, phone, email and title as settable
 * properties behind IBuilderContactDTO.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class BuilderContactDTO : IBuilderContactDTO
    {
        public int ContactId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string Title { get; set; }
    }
}
