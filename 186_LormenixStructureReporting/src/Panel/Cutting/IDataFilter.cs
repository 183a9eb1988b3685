/*
 * Declares two yes-or-no tests on an entity: one general, one for stud sections.
 */
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.Panel.Cutting
{
	internal interface IDataFilter
	{
		bool Accept(IEntity member);
		bool AcceptStudsSection(IEntity member);
	}
}
