/*
 * Handles a wall bracing assembly that pairs a manufacturer id and a wall bracing id with arrays
 * of fixings and composite member ids. The constructor copies the model's ids and copies both of
 * its sequences into new arrays. The setters compare, store and call OnPropertyChanged in the same
 * way as the other handles, and they copy any new sequence they are given.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class AssemblyWallStripBracingHandle : TypedMaterialHandle<AssemblyWallStripBracing>,
		IWallBracingAssembly, ILormeNixCompositeHandle
	{
		#region Public Properties

		public override MaterialType MaterialType
		{
			get { return MaterialType.WallBracingAssembly; }
		}

		#region Composite Members
		
		private Guid[] _compositeMemberIds;
		private ConnectionFixingInfo[] _fixings;

		public Guid ManufacturerId
		{
			get { return _manufacturerId; }
			set
			{
				if (value == _manufacturerId)
				{
					return;
				}
				_manufacturerId = value;
				OnPropertyChanged("ManufacturerId");
			}
		}

		public Guid WallBracingID
		{
			get { return _wallBracingId; }
			set
			{
				if (value == _wallBracingId)
				{
					return;
				}
				_wallBracingId = value;
				OnPropertyChanged("WallBracingID");
			}
		}

		public IEnumerable<ConnectionFixingInfo> Fixings
		{
			get
			{
				return _fixings;
			}
			set
			{
				// This is a reference comparison, so an equal but distinct sequence still replaces
				// the array and notifies. A null value gets past this check unless _fixings is
				// also null, and ToArray then throws ArgumentNullException.
				if (value == _fixings)
				{
					return;
				}
				// Copying into a new array means later changes to the caller's collection do not
				// reach this handle.
				_fixings = value.ToArray();
				OnPropertyChanged("Fixings");
			}
		}
		
		public IEnumerable<Guid> CompositeMemberIDs
		{
			get { return _compositeMemberIds; }
			set
			{
				if (value == _compositeMemberIds)
				{
					return;
				}
				//copy for immutablility
				_compositeMemberIds = value.ToArray();
				OnPropertyChanged("CompositeMemberIDs");
			}
		}

		#endregion Composite Members

		#endregion Public Properties

		#region Private Fields

		private Guid _manufacturerId;
		private Guid _wallBracingId;

		#endregion Private Fields

		#region Constructors

		internal AssemblyWallStripBracingHandle(ITypedMaterialProvider<AssemblyWallStripBracing> materialProvider)
			: base(materialProvider)
		{
			AssemblyWallStripBracing model = materialProvider.TypedMaterial;

			this._manufacturerId = model.ManufacturerId;
			this._wallBracingId = model.WallBracingId;

			// If the model supplies null for either sequence, ToArray throws ArgumentNullException
			// and the handle is never constructed.
			_fixings = model.Fixings.ToArray();
			//copy for immutable
			_compositeMemberIds = model.CompositeMemberIds.ToArray();
		}
		#endregion Constructors

		#region Public Methods

		public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
		{
			return new ConsiderMaterialHandle<AssemblyWallStripBracingHandle>(considerListId, this);
		}

		#endregion Public Methods
	}
}
