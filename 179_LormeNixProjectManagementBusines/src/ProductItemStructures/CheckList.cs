namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    using System;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// What a check list is about (the import, part 182, asks before overwriting a structure's
    /// customer item information lists).
    /// </summary>
    public enum CheckListCategory
    {
        General = 0,
        CustomerItemInformation = 1
    }

    /// <summary>
    /// A kind of check list, of one category.
    /// </summary>
    public class CheckListType
    {
        public CheckListCategory CheckListCategory { get; set; }
    }

    /// <summary>
    /// A check list filled in for a structure: its category and its kind.
    /// </summary>
    public class CheckList : CacheableEntity
    {
        public CheckList()
            : base(Guid.NewGuid())
        {
        }

        public CheckListCategory CheckListCategory { get; set; }

        public CheckListType CheckListType { get; set; }
    }
}
