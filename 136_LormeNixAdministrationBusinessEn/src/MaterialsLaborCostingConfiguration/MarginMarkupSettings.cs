/*
 * Stores two margin and markup options, a MarginMarkupValueInclusion and an
 * ItemsForMarkupMarginInclusion, for one configuration block. The block is linked through both
 * ConfigurationBlockId and the ConfigurationBlock reference. The two enum setters raise a change
 * notification only when the value differs.
 */
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlTypes;
using LormeNix.Common;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	[Serializable]
	public class MarginMarkupSettings : CacheableEntity, IConfigurationBlockItem
	{
		#region Fields
		private Guid _blockId;
		[Associate("_blockId")]
		private IConfigurationBlock _block;
		private MarginMarkupValueInclusion _materialMarginMarkupCategory;
		private ItemsForMarkupMarginInclusion _markupMarginSetting;
		#endregion

		#region Constructors
		public MarginMarkupSettings()
		{

		}
		public MarginMarkupSettings(Guid id)
			:base(id)
		{
		}
		public MarginMarkupSettings(Guid id, Guid blockId, MarginMarkupValueInclusion materialMarginMarkupCategory, ItemsForMarkupMarginInclusion markupMarginSetting, SqlBinary timeStamp)
			:base(id)
		{
			// Only the block's Id is set here, not the block reference.
			_blockId = blockId;
			_materialMarginMarkupCategory = materialMarginMarkupCategory;
			_markupMarginSetting = markupMarginSetting;
			TimeStamp = timeStamp;
		}

		#endregion

		#region IConfigurationBlockItem Members

		/// <summary>
		/// This is the id of the <see cref="IConfigurationBlock"/> for this item.
		/// </summary>
		/// <remarks>This is part of the <see cref="IConfigurationBlockItem"/> interface.</remarks>
		public Guid ConfigurationBlockId
		{
			get { return _blockId; }
			set { Set(ref _blockId, value); }
		}

		/// <summary>
		/// A reference to the Parent <see cref="IConfigurationBlock"/>
		/// </summary>
		[Parent]
		public IConfigurationBlock ConfigurationBlock
		{
			get { return _block; }
			set
			{
				if(_block != value)
				{
					// A non-null block also sets ConfigurationBlockId to the block's Id. Assigning
					// null clears the reference but keeps the previous ConfigurationBlockId, and
					// no separate notification is raised for the id.
					if(value != null)
					{
						_blockId = value.Id;
					}
					_block = value;
					// The notification names "ConfigurationBlock", so listeners bound
					// to the property name receive the update.
					OnPropertyChanged("ConfigurationBlock");
				}
			}
		}

		#endregion

		#region Accessors

		public MarginMarkupValueInclusion MaterialMarginMarkupCategory
		{
			get { return _materialMarginMarkupCategory; }
			set
			{
				// Assigning the current value again raises no notification.
				if(_materialMarginMarkupCategory != value)
				{
					_materialMarginMarkupCategory = value;
					OnPropertyChanged("MaterialMarginMarkupCategory");
				}
			}
		}

		public ItemsForMarkupMarginInclusion MarkupMarginSetting
		{
			get { return _markupMarginSetting; }
			set
			{
				if(_markupMarginSetting != value)
				{
					_markupMarginSetting = value;
					OnPropertyChanged("MarkupMarginSetting");
				}
			}
		}

		#endregion
	}
}
