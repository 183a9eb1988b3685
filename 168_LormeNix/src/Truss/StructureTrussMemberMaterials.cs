using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Truss
{
	/// <summary>
	/// The member material choices for one truss entity type, compared without regard to list
	/// order.
	/// </summary>
	[Serializable]
	public class StructureTrussMemberMaterials
	{
		private Guid trussEntityTypeID;
		private List<StructureTrussMemberMaterial> trussMemberMaterials = new List<StructureTrussMemberMaterial>();

		public StructureTrussMemberMaterials()
		{
			trussEntityTypeID = Guid.Empty;
		}

		public Guid TrussEntityTypeID
		{
			get { return trussEntityTypeID; }
			set { trussEntityTypeID = value; }
		}

		public List<StructureTrussMemberMaterial> TrussMemberMaterials
		{
			get { return trussMemberMaterials; }
			set { trussMemberMaterials = value; }
		}

		/// <summary>
		/// Check to see if this StructureTrussMemberMaterials is the same as another
		/// </summary>
		/// <param name="checkTrussMemberMaterial">the other StructureTrussMemberMaterials to check</param>
		/// <returns>true if the two are considered the same</returns>
		public bool AreSame(StructureTrussMemberMaterials checkTrussMemberMaterial)
		{
			if (TrussEntityTypeID != checkTrussMemberMaterial.TrussEntityTypeID)
				return false;
			if (TrussMemberMaterials.Count != checkTrussMemberMaterial.TrussMemberMaterials.Count)
				return false;

			//this has to be done in this manner so we don't have to make the StructureTrussMemberMaterial's id's static
			foreach (StructureTrussMemberMaterial trussMemberMaterial in TrussMemberMaterials)
			{
				bool found = false;
				foreach (StructureTrussMemberMaterial checkTrussMemberMaterials in checkTrussMemberMaterial.TrussMemberMaterials)
				{
					if (trussMemberMaterial.AreSame(checkTrussMemberMaterials))
					{
						found = true;
						break;
					}
				}
				if (found == false)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Copy this StructureTrussMemberMaterials from another
		/// </summary>
		/// <param name="from">the StructureTrussMemberMaterials to copy information from</param>
		public void Copy(StructureTrussMemberMaterials from)
		{
			if (from == null || ReferenceEquals(this, from))
				return;

			trussEntityTypeID = from.TrussEntityTypeID;
			// The existing list is cleared and refilled rather than replaced, so anyone holding
			// this list sees the copied contents; each entry is a new copy.
			this.trussMemberMaterials.Clear();
			foreach(StructureTrussMemberMaterial structureTrussMemberMaterial in from.TrussMemberMaterials)
			{
				StructureTrussMemberMaterial storeTrussMemberMaterial = new StructureTrussMemberMaterial();
				storeTrussMemberMaterial.Copy(structureTrussMemberMaterial);
				this.TrussMemberMaterials.Add(storeTrussMemberMaterial);
			}
		}
	}
}
