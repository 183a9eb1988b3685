/*
 * Gets a job portal for a file, holds a nullable structure ID, and resets per-file job caches.
 */
using Daldaren.ServiceInterfaces;
using System;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	public interface IModelCreator
	{
		IJobPortalEx GetModel(string fileName);

		Nullable<Guid> StructureID 
		{
			get;
			set;
		}

		void ResetJobCache(string fileName);
	}
}
