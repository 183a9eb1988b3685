/*
 * Links one material, by MaterialsId, to an identifier in an outside scheme given by
 * ExternalMappingCode and ExternalMappingId. The id goes to CacheableEntity, and all three values
 * stay settable after construction.
 */
using System;

using LormeNix.Infrastructure.Entity;


namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	public class ExternalMaterialMapping : CacheableEntity
	{
		#region constructor

		/// <summary>
		/// Leaves both Guids as Guid.Empty and ExternalMappingId null until the setters run.
		/// </summary>
		public ExternalMaterialMapping ()
		{
		}

		public ExternalMaterialMapping(Guid id, Guid externalMappingCode, string externalMappingId, Guid materialsId)
			: base(id)
		{
			_externalMappingCode= externalMappingCode;
			_externalMappingId= externalMappingId;
			_materialsId = materialsId;
		}
		#endregion constructor


		public Guid ExternalMappingCode
		{
			get { return _externalMappingCode; }
			set { _externalMappingCode = value; }
		}


		public string ExternalMappingId
		{
			get { return _externalMappingId; }
			set { _externalMappingId = value; }
		}

		public Guid MaterialsId
		{
			get { return _materialsId; }
			set { _materialsId = value; }
		}



		#region private members/constants
		private Guid _externalMappingCode;
		private string _externalMappingId;
		private Guid _materialsId;
		#endregion private members/constants
	}
}
