/*
 * Holds a ticket's id and display id; TicketId here is an int, not the string used in
 * DesignServiceTicketDTO.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class TempDesignServiceTicketDTO : ITempDesignServiceTicketDTO
    {
        public int TicketId { get; set; }
        public string DisplayId { get; set; }
    }
}
