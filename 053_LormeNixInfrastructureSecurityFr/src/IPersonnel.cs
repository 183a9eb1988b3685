using System;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    /// <summary>
    /// The personal details that a user shares with a person record.
    /// </summary>
    public interface IPersonnel
    {
        Guid PersonnelId { get; set; }

        string Alias { get; set; }

        string FirstName { get; set; }

        string MiddleName { get; set; }

        string LastName { get; set; }

        string Suffix { get; set; }

        string JobTitle { get; set; }

        Guid? SignatureId { get; set; }
    }
}
