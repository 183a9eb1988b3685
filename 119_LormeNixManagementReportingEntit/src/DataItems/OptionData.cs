/*
 * Immutable option record for reporting: the constructor sets every get-only property exactly once
 * and also passes the option id to the IntData base.
 */
using System;

namespace LormeNix.Management.Reporting.Entities.DataItems
{
    public class OptionData : IntData
    {
        public OptionData(long optionId, string name, string code, decimal price, DateTime createdDate, long? structureId) : base(optionId)
        {
            OptionId = optionId;
            Name = name;
            Code = code;
            Price = price;
            CreatedDate = createdDate;            
            StructureId = structureId;
        }

        public long OptionId { get; }

        public string Name { get; }

        public string Code { get; }

        public decimal Price { get; }

        public DateTime CreatedDate { get; }

        /// <summary>
        /// StructureId is nullable, so an option may carry no structure id.
        /// </summary>
        public long? StructureId { get; }
    }
}
