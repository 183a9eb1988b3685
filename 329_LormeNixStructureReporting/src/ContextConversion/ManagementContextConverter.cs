/*
 * Configures the base converter for the management provider, whose destination name is a fixed
 * context-manager type name. Job maps to Job, and Component maps to EndUnknown, Entity and
 * FrameItem; jobs and those component types can also be converted into each other through
 * CanComplexConvert. Attached data holds a job's structure ID, or, for an entity, its containing
 * job's structure ID plus the entity's own ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Reporting.Interfaces;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.ContextConversion
{
	public class ManagementContextConverter : BaseContextConverter
	{
		/// <summary>
		/// Built on the first read of EquivalenceMap and reused afterwards.
		/// </summary>
		private MultiMap<DataContextType, DataContextType> equivalenceMap = null;
		private const string managementTypeName = "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager";

		public static string ManagementTypeName
		{
			get
			{
				return managementTypeName;
			}
		}

		protected override string DestiniationProvider
		{
			get
			{
				return managementTypeName;
			}
		}

		protected override MultiMap<DataContextType, DataContextType> EquivalenceMap
		{
			get
			{
				if (equivalenceMap == null)
				{
					equivalenceMap = new MultiMap<DataContextType, DataContextType>();
					equivalenceMap.Add(StructureContextType.Job, StructureContextType.Job);
					// Each Add under Component appends a value, so GetValues(Component) returns
					// three types.
					equivalenceMap.Add(StructureContextType.Component, StructureContextType.EndUnknown);
					equivalenceMap.Add(StructureContextType.Component, StructureContextType.Entity);
					equivalenceMap.Add(StructureContextType.Component, StructureContextType.FrameItem);
				}
				return equivalenceMap;
			}
		}

		/// <summary>
		/// Example: original FrameItem is listed under Component, so typeToUse is Job, and the
		/// result is true only if Job is among the candidates. Types outside the map get zero.
		/// </summary>
		protected override bool CanComplexConvert(DataContextType originalContextType, List<DataContextType> potentialTypes, out DataContextType typeToUse)
		{
			if (originalContextType == StructureContextType.Job)
			{
				typeToUse = StructureContextType.Component;
			}
			else if (EquivalenceMap.GetValues(StructureContextType.Component).Contains(originalContextType))
			{
				typeToUse = StructureContextType.Job;
			}
			else
			{
				typeToUse = (DataContextType)0x00000000;
			}
			return potentialTypes.Contains(typeToUse);
		}

		protected override object GetExternalDataProviderSpecificData(object objToConvey)
		{
			// IJob is checked before IEntity; an object that is neither yields null data.
			IJob job = objToConvey as IJob;
			if (job != null)
			{
				return new ManagementJobApplicationData(job.StructureId);
			}
			IEntity entity = objToConvey as IEntity;
			if (entity != null)
			{
				// The entity's own ID is stored as FramingModelID.
				return new ManagementFrameItemApplicationData(entity.ContainingJob.StructureId, ((IEntityID)entity).ID);
			}
			return null;
		}

		/// <summary>
		/// Immutable holder for a nullable structure ID, used for converted job parts.
		/// </summary>
		private class ManagementJobApplicationData : IManagementApplicationData
		{
			private readonly Guid? structureID = null;

			public Guid? StructureID
			{
				get
				{
					return structureID;
				}
			}

			private ManagementJobApplicationData()
			{

			}
			public ManagementJobApplicationData(Guid? structID)
			{
				this.structureID = structID;
			}
		}

		/// <summary>
		/// Adds the entity ID to the structure ID held by the base class.
		/// </summary>
		private class ManagementFrameItemApplicationData : ManagementJobApplicationData, IManagementFrameItemApplicationData
		{
			public Guid FramingModelID
			{
				get
				{
					return framingModelID;
				}
			}
			private readonly Guid framingModelID = Guid.Empty;

			public ManagementFrameItemApplicationData(Guid? structID, Guid itemID)
				: base(structID)
			{
				framingModelID = itemID;
			}
		}
	}
}
