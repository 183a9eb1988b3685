/*
 * Groups entities by one stored type: ShouldGroup tests each entity against it, and DistinctKey
 * defaults to that type's name; subclasses may override both.
 */
using System;

namespace Daldaren.ServiceInterfaces.AddIn_Interfaces
{
	public class LayoutSheetPreferredGroupingBase
	{
		private readonly Type _concernedType;
		public Type ConcernedType
		{
			get
			{
				return _concernedType;
			}
		}

		/// <summary>
		/// Default key is the name of the concerned type.
		/// </summary>
		public virtual string DistinctKey
		{
			get
			{
				return _concernedType.ToString();
			}
		}

		public LayoutSheetPreferredGroupingBase(Type typeToConsider)
		{
			_concernedType = typeToConsider;
		}

		public virtual bool ShouldGroup(IEntity entToCheck)
		{
			// Matches subclasses and implementers too; a null entity gives false.
			bool toRet = _concernedType.IsInstanceOfType(entToCheck);
			return toRet;
		}
	}
}
