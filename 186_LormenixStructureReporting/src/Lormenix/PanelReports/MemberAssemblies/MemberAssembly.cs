/*
 * Groups non-loose wall members into a multi-ply assembly whose ply count is the number of members
 * it holds. ParentComponent, ID, level, unit and bundle names are all read from the first member.
 * Type, MaterialName and Length are copied from each member as it is added. StartX and EndX scan
 * every member for the X span, which CanMergeWith uses to accept a member of matching type,
 * material and length that overlaps or touches the span within tolerance. CompareTo orders
 * assemblies by type, then ply, then length, then material name.
 */
using System;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace Lormenix.PanelReports.MemberAssemblies
{
	/// <summary>
	/// This class represents a multi-ply assembly of wall members.
	/// </summary>
	public class MemberAssembly : IComparable<MemberAssembly>
	{
		/// <summary>
		/// Holds the plies in insertion order; members[0] supplies identity and wall data, so those
		/// getters need at least one member.
		/// </summary>
		EntityCollection members = new EntityCollection();

		public MemberAssembly(IWoodWallMember mbr)
		{
			this.Add(mbr);
		}

		public Daldaren.Member.MemberType Type { get; set; }
		/// <summary>
		/// Computed from the collection, so it grows with each accepted Add rather than being
		/// stored.
		/// </summary>
		public int Ply { get { return members.Count; } }
		public string MaterialName { get; set; }
		public float Length { get; set; }

		//-----------------------------------------------
		public IWoodWallComponent ParentComponent
		{
			get { return ((IWoodWallMember)members[0]).ParentComponent; }
		}
		//-----------------------------------------------
		public Guid ID
		{
			get {return ((IEntityID)members[0]).ID; }
		}
		//-----------------------------------------------
		public string LevelName
		{
			get { return ((IWoodWallMember)members[0]).ContainingLevel.EntityName; }
		}
		//-----------------------------------------------
		public string MFBaseUnitName
		{
			get { return WallUtils.MFBaseUnitName(((IWoodWallMember)members[0]).ParentWall); }
		}
		//-----------------------------------------------
		public string MFReferenceUnitName
		{
			get { return WallUtils.MFReferenceUnitName(((IWoodWallMember)members[0]).ParentWall); }
		}
		//-----------------------------------------------
		public string BundleName
		{
			get
			{
				string bundleID;
				return WallUtils.GetBundleName(((IWoodWallMember)members[0]).ParentWall as IWoodWall, out bundleID);
			}
		}
		//-----------------------------------------------
		public string BundleID
		{
			get
			{
				string bundleID;
				WallUtils.GetBundleName(((IWoodWallMember)members[0]).ParentWall as IWoodWall, out bundleID);
				return bundleID;
			}
		}
		//-----------------------------------------------
		public float StartX
		{
			get
			{
				// Starting at positive infinity lets the first member's SmallestX always replace
				// it; with no members the result stays infinite.
				float startX = float.PositiveInfinity;
				foreach (IWoodWallMember mbr in members)
				{
					startX = Math.Min(startX, mbr.SmallestX);
				}

				return startX;
			}
		}
		//-----------------------------------------------
		public float EndX
		{
			get
			{
				float endX = float.NegativeInfinity;
				foreach (IWoodWallMember mbr in members)
				{
					endX = Math.Max(endX, mbr.GreatestX);
				}

				return endX;
			}
		}
		//-----------------------------------------------
		public void Add(IWoodWallMember mbr)
		{
			// Loose members are skipped here, so they never count toward Ply.
			if(mbr.IsLooseMember == false)
			{
				members.Add(mbr);
				MaterialListItem ml = ((IWoodWallMember)mbr).MaterialListEntry;
				// Each accepted member overwrites these values, so the most recently added member
				// sets them.
				this.Type = ((IWoodWallMember)mbr).Type;
				this.MaterialName = ml.DisplayName;
				this.Length = ml.length;
			}
		}
		//-----------------------------------------------
		public void Add(MemberAssembly memberAssembly)
		{
			foreach(IWoodWallMember mbr in memberAssembly.members)
			{
				this.Add(mbr);
			}
		}
		//-----------------------------------------------
		public int CompareTo(MemberAssembly other)
		{
			if(this.Type != other.Type) return this.Type.CompareTo(other.Type);
			if (this.Ply != other.Ply) return this.Ply.CompareTo(other.Ply);
			// Lengths within ToleranceDistance count as equal and fall through to the material
			// name comparison.
			if (Math.Abs(this.Length - other.Length) > Units.ToleranceDistance) return this.Length.CompareTo(other.Length);
			return this.MaterialName.CompareTo(other.MaterialName);
		}
		//-----------------------------------------------
		public bool CanMergeWith(IWoodWallMember mbr, bool ignoreMemberLengths)
		{
			if(mbr.IsLooseMember == true) return false;

			MaterialListItem ml = ((IWoodWallMember)mbr).MaterialListEntry;
			// same info
			if (this.Type == ((IWoodWallMember)mbr).Type)
			{
				if (this.MaterialName == ml.material)
				{
					if (ignoreMemberLengths || Math.Abs(this.Length - ml.length) < Units.ToleranceDistance)
					{
						// overlapping or touching

						if (mbr.SmallestX <= this.EndX + Units.ToleranceDistance)
						{
							if (mbr.GreatestX >= this.StartX - Units.ToleranceDistance)
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		//-----------------------------------------------
		public bool Contains(IWoodWallMember mbr)
		{
			return members.Contains(mbr as IEntity);
		}
	}
}
