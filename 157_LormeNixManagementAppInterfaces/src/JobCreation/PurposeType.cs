namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    /// <summary>
    /// What a transaction's contact row is for, as job creation (part 117) reads it from the row's
    /// owner type: the contacts assigned to the order transaction itself, whose owner type is 0.
    /// </summary>
    public enum PurposeType : byte
    {
        ContactsAssignment = 0
    }
}
