/*
 * Wraps one member lumber setting (fixity, consider list, default material, orientation and entity
 * type member) as an editable handle. Setters raise change notifications only when the value
 * differs, and IsFlatOrientation is a boolean view over Orientation. A handle built from a
 * provider keeps its stored id and values, while new and copied handles get a fresh id and no
 * provider, so their first Commit inserts. Commit writes through the transaction only when the
 * handle is marked altered or unsaved, and a transaction callback then adopts the returned
 * provider and clears Altered. Equality and hashing use only the id; Same compares the values
 * instead.
 */
using System;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Common.Truss;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MemberLumberSettingHandle : HandleBase
	{
		private IMemberLumberSettingProvider _provider;

		private readonly Guid _id;

		// Scalar
		private Fixity _fixity;

		private Guid _considerListId;

		private Guid _defaultMaterialId;

		private Fixity.OrientationOptionsEnum _orientation;

		private int _entityTypeMember;


		public Guid Id => _id;

		public Fixity Fixity
		{
			get => _fixity;
			set
			{
				if (value == _fixity) return;
				_fixity = value;
				OnPropertyChanged(nameof(Fixity));
			}
		}

		public Guid ConsiderListID
		{
			get { return _considerListId; }
			set
			{
				if (value == _considerListId) return;
				_considerListId = value;
				OnPropertyChanged(nameof(ConsiderListID));
			}
		}

		public Guid DefaultMaterialID
		{
			get { return _defaultMaterialId; }
			set
			{
				if (value == _defaultMaterialId) return;
				_defaultMaterialId = value;
				OnPropertyChanged(nameof(DefaultMaterialID));
			}
		}

		public Fixity.OrientationOptionsEnum Orientation
		{
			get { return _orientation; }
			set
			{
				if (value == _orientation) return;
				_orientation = value;
				OnPropertyChanged(nameof(Orientation));
			}
		}

		public int EntityTypeMember
		{
			get { return _entityTypeMember; }
			set
			{
				if (value == _entityTypeMember) return;
				_entityTypeMember = value;
				OnPropertyChanged(nameof(EntityTypeMember));
			}
		}

		public bool IsFlatOrientation
		{
			get { return Orientation == Fixity.OrientationOptionsEnum.Flat; }
			set
			{
				// Setting true makes it Flat and setting false on Flat makes it Edge, raising
				// Orientation then IsFlatOrientation. Setting false when it is already not Flat
				// changes nothing.
				if ((Orientation == Fixity.OrientationOptionsEnum.Flat) != value)
				{
					Orientation = value ? Fixity.OrientationOptionsEnum.Flat : Fixity.OrientationOptionsEnum.Edge;
					OnPropertyChanged(nameof(IsFlatOrientation));
				}
			}
		}

		public MemberLumberSettingHandle()
		{
			this._id = Guid.NewGuid();
			this._fixity = Fixity.Empty;
			this._considerListId = Guid.Empty;
			this._defaultMaterialId = Guid.Empty;
			// The enum's default, zero value.
			this._orientation = default(Fixity.OrientationOptionsEnum);
			this._entityTypeMember = 0;
		}

		public MemberLumberSettingHandle(Fixity fixity, Guid considerListId, Guid idDefaultMaterial, Fixity.OrientationOptionsEnum orientation, int entityTypeMember)
		{
			this._id = Guid.NewGuid();
			this._fixity = fixity;
			this._considerListId = considerListId;
			this._defaultMaterialId = idDefaultMaterial;
			this._orientation = orientation;
			this._entityTypeMember = entityTypeMember;
		}

		public MemberLumberSettingHandle(MemberLumberSettingHandle src)
		{
			// A copy gets a fresh id and no provider, so it commits as a new setting.
			this._id = Guid.NewGuid();
			this._fixity = src._fixity;
			this._considerListId = src._considerListId;
			this._defaultMaterialId = src._defaultMaterialId;
			this._orientation = src._orientation;
			this._entityTypeMember = src._entityTypeMember;
		}

		internal MemberLumberSettingHandle(IMemberLumberSettingProvider provider)
		{
			_provider = provider;
			// Values go straight into fields, so loading raises no change notifications.
			var mls = _provider.MemberLumberSetting;
			_id = mls.Id;
			_fixity = mls.Fixity;
			_considerListId = mls.ConsiderListId;
			_defaultMaterialId = mls.DefaultMaterialId;
			_orientation = mls.Orientation;
			_entityTypeMember = mls.EntityTypeMember;
		}

		private void Initialize()
		{
			// Goes through the setters, so each reset field that changes raises its notification.
			Fixity = Fixity.Empty;
			ConsiderListID = Guid.Empty;
			DefaultMaterialID = Guid.Empty;
			Orientation = default(Fixity.OrientationOptionsEnum);
			EntityTypeMember = 0;
		}

		public void Set(MemberLumberSetting item)
		{
			Fixity = item.Fixity;
			ConsiderListID = item.ConsiderListId;
			DefaultMaterialID = item.DefaultMaterialId;
			Orientation = item.Orientation;
			EntityTypeMember = item.EntityTypeMember;
		}

		internal void Rollback()
		{
			if (_provider != null)
				Set(_provider.MemberLumberSetting);
			else
				Initialize();
		}

		internal IMemberLumberSettingProvider Commit(Transaction transaction, ITrussLumberDefaultProvider parentProvider, DataSyncInfo syncInfo)
		{
			IMemberLumberSettingProvider p;
			// An unaltered stored setting is returned as it is, with nothing written.
			if (this.Altered || _provider == null)
			{
				// The member number is narrowed to short; in an unchecked context a value above
				// 32767 wraps, for example 40000 becomes -25536.
				var mls = new MemberLumberSetting(this._id, _fixity, _considerListId, _defaultMaterialId, _orientation, (short)_entityTypeMember);
				p = _provider != null
				    	? _provider.Update(transaction.Provider, mls)
				    	: parentProvider.Insert(transaction.Provider, mls);
				syncInfo.SetHasChanges();

				transaction.AddCallback<IMemberLumberSettingProvider>(OnCommitComplete, p);
			}
			else
			{
				p = _provider;
			}

			return p;
		}

		private void OnCommitComplete(IMemberLumberSettingProvider arg)
		{
			_provider = arg;
			Altered = false;
		}

		/// <summary>
		/// Compares material, consider list, orientation and fixity, but not id or entity type
		/// member, so two settings for different members can be the same.
		/// </summary>
		public bool Same(MemberLumberSettingHandle other)
		{
			return
				other._defaultMaterialId == this._defaultMaterialId &&
				other._considerListId == this._considerListId &&
				other._orientation == this._orientation &&
				this._fixity.Same(other._fixity);
		}

		public override bool Equals(object obj)
		{
			var other = obj as MemberLumberSettingHandle;
			return other != null && this.Id.Equals(other.Id);
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		/// <summary>
		/// Shows the id rather than any setting value.
		/// </summary>
		public override string ToString()
		{
			return this._id.ToString();
		}
	}
}
