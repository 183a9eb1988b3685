using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Engineering
{
    /// <summary>
    /// The job's solid members, consolidated by label: the first member of each label is its
    /// primary (master) member, which stands for the others in the export's masters list.
    /// </summary>
    public class ConsolidatedSolidMembers
    {
        private readonly List<IExposesMemberProblemSolid> allMembers = new List<IExposesMemberProblemSolid>();
        private readonly Dictionary<string, IExposesMemberProblemSolid> primaryMembers = new Dictionary<string, IExposesMemberProblemSolid>();
        private readonly List<IExposesMemberProblemSolid> primaryOrder = new List<IExposesMemberProblemSolid>();

        public ConsolidatedSolidMembers(IEnumerable<IExposesMemberProblemSolid> members)
        {
            foreach (IExposesMemberProblemSolid member in members)
                Add(member);
        }

        public void Add(IExposesMemberProblemSolid member)
        {
            allMembers.Add(member);
            string label = member.EntityName ?? string.Empty;
            if (!primaryMembers.ContainsKey(label))
            {
                primaryMembers.Add(label, member);
                primaryOrder.Add(member);
            }
        }

        public IList<IExposesMemberProblemSolid> GetAllMembers()
        {
            return allMembers;
        }

        public IList<IExposesMemberProblemSolid> GetAllPrimaryMembers()
        {
            return primaryOrder;
        }
    }
}
