/*
 * Cloneable truss information that exposes its creation info.
 */
using System;
using LormeNix.EntityType.BusinessEntities;

namespace LormeNix.TrussBase
{
    public interface IAlmedexInformation : ICloneable
	{
		ICreationInfo CreationInfo { get; }
	}
}
