/*
 * A named rate type that belongs to a configuration block and points to a type selection item.
 * Each link is held as a Guid id beside the resolved object. The full constructor sets
 * ShallowLoaded to true, while the parameterless constructor leaves it false.
 */
using System;
using System.Data.SqlTypes;

using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.OperationsCostsManagement
{
	[Serializable]
	public class RateType : CacheableEntity, IConfigurationBlockItem, IShallowLoadable
	{
		private bool _isActive;
		private string _name;
		private bool _shallowLoaded;
		private Guid _blockId;
		[Associate("_blockId", isReadOnly: true)] private IConfigurationBlock _configurationBlock;
		private Guid _typeId;
		[Associate("_typeId")] private LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem _type;
		
		public RateType()
		{
		}

		public RateType(Guid id, string name, bool isActive, Guid typeId, Guid blockId, SqlBinary timeStamp) : base(id)
		{
			this._name = name;
			this._isActive = isActive;
			this._shallowLoaded = true;
			this._typeId = typeId;
			this._blockId = blockId;
			TimeStamp = timeStamp;
		}

		public bool IsActive
		{
			get { return _isActive; }
			set { Set(ref _isActive, value, "IsActive"); }
		}

		public string Name
		{
			get { return _name; }
			set { Set(ref _name, value, "Name"); }
		}

		public Guid TypeId
		{
			get { return _typeId; }
			set { Set(ref _typeId, value, "TypeId"); }
		}

		public LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem Type
		{
			get { return _type; }
			// Internal, so only code in this assembly assigns the item. The notification is raised
			// on every assignment, even when the value is unchanged.
			internal set
			{
				_type = value;
				OnPropertyChanged("Type");
			}
		}

		public Guid ConfigurationBlockId
		{
			get { return _blockId; }
			set { Set(ref _blockId, value, "BlockId"); }
		}

		[Parent]
		public IConfigurationBlock ConfigurationBlock
		{
			get { return _configurationBlock; }
			internal set
			{
				_configurationBlock = value;
				OnPropertyChangedWithNoChangeType("ConfigurationBlock");
			}
		}


		/// <summary>
		/// Returns null when no name is set.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		public bool ShallowLoaded
		{
			get { return _shallowLoaded; }
			set { _shallowLoaded = value; }
		}
	}
}
