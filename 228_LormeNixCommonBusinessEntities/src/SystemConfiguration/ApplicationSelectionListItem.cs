/*
 * Holds one entry of a selection list (text value, display position, active flag, restrictions,
 * category and alias) as a serializable, cacheable entity. Property setters pass each change
 * through the base Set method with a field name. Equality and hashing rest on the Id alone, while
 * sorting through IComparable follows the Value text, so two items can be equal yet sort apart, or
 * sort together yet differ.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
		[Serializable]
		[PersistentlySerializable]
		public class ApplicationSelectionListItem : CacheableEntity, IComparable
		{
				#region Constants

				/// <summary>
				/// These names are passed to Set for ItemOrder and Value, and callers can use them
				/// to order a list by position or alphabetically.
				/// </summary>
				public const string ItemOrderFieldName = "ItemOrder";
				public const string AlphaOrderFieldName = "Value";

				#endregion

				#region Fields

				private string _value;
				private Int32 _itemOrder;
				private Boolean _isActive;
				private Boolean _isPredefined;
				private ApplicationSelectionListItemRestrictions _restrictions;
				private Guid _categoryId;
				private string _alias;
				#endregion

				#region Constructors and Finalizer

				/// <summary>
				/// This constructor leaves IsPredefined at false, and it sets the timestamp
				/// directly rather than through Set.
				/// </summary>
				public ApplicationSelectionListItem( Guid id,
						 ApplicationSelectionListItemRestrictions restrictions,
						 Boolean isActive,
						 string value,
						 Int32 itemOrder,
						 Guid categoryId,
						 SqlBinary timeStamp,
						 string alias) : base( id )
				{
						base.TimeStamp = timeStamp;

						_restrictions = restrictions;
						_isActive = isActive;
						_value = value;
						_itemOrder = itemOrder;
						_categoryId = categoryId;
						_alias = alias;
				}

				/// <summary>
				/// All fields keep their defaults, so IsActive reads false until it is assigned.
				/// </summary>
				public ApplicationSelectionListItem()
				{
				}

				public ApplicationSelectionListItem( Guid id )
						: base( id )
				{
				}

				/// <summary>
				/// Restrictions, Alias and IsActive keep their defaults here.
				/// </summary>
				public ApplicationSelectionListItem( Guid id, string value, Int32 itemOrder, Guid categoryId )
						: base( id )
				{
						_value = value;
						_itemOrder = itemOrder;
						_categoryId = categoryId;
				}
				#endregion

				#region Properties

				public ApplicationSelectionListItemType ApplicationSelectionListItemType
				{
						get
						{
								// The type is computed from Id by the mapper on every read and is
								// never stored.
								return SystemSelectionListIdToTypeMapper.Map( base.Id );
						}
				}

				public Guid CategoryId
				{
						get
						{
								return _categoryId;
						}
						set
						{
								base.Set( ref _categoryId, value, "CategoryId" );
						}
				}

				public string Value
				{
						get
						{
								return _value;
						}
						set
						{
								base.Set( ref _value, value, AlphaOrderFieldName );
						}
				}

				public Int32 ItemOrder
				{
						get
						{
								return _itemOrder;
						}
						set
						{
								base.Set( ref _itemOrder, value, ItemOrderFieldName );
						}
				}

				[Obsolete]
				public Boolean IsPredefined
				{
						get
						{
								return _isPredefined;
						}
						set
						{
								base.Set( ref _isPredefined, value, "IsPredefined" );
						}
				}

				public ApplicationSelectionListItemRestrictions Restrictions
				{
						get
						{
								return _restrictions;
						}
						set
						{
								base.Set( ref _restrictions, value, "Restrictions" );
						}
				}

				public Boolean IsActive
				{
						get
						{
								// The Contains check is ordinal and case-sensitive, so "floor
								// cassette" does not match. The setter still stores the assigned
								// value, so IsActive can read false right after it is set to true.
								if(_value != null && _value.Contains("Floor Cassette") == true && _categoryId.CompareTo(System.Guid.Parse("1c2926d6-31a6-49c5-87b2-703a4dc6d691")) == 0) // ConstraintEntity
								{
										// the floor cassette values within the constraint entity list should be inactive.
										return false;
								}

								return _isActive;
						}
						set
						{
								base.Set( ref _isActive, value, "IsActive" );
						}
				}

				public string Alias
				{
						get
						{
								return _alias;
						}
						set
						{
								base.Set( ref _alias, value, "Alias" );
						}
				}

				#endregion

				#region Public Methods
				public override string ToString()
				{
						// This returns null when Value was never set.
						return this.Value;
				}

				public override bool Equals( object other )
				{
						if(null == other)
								return false;

						// Runtime types must match exactly, so a derived instance never equals a
						// base instance even when the Ids match.
						if(!other.GetType().Equals( this.GetType() ))
								return false;

						ApplicationSelectionListItem objectToCompareWith = (ApplicationSelectionListItem)other;
						return this.Id.Equals( objectToCompareWith.Id );
				}

				public override int GetHashCode()
				{
						// The hash uses Id only, which keeps it consistent with Equals.
						return this.Id.GetHashCode();
				}
				#endregion

				#region IComparable Members

				public int CompareTo( object obj )
				{
						// objects are sorted by their value 
						ApplicationSelectionListItem item = obj as ApplicationSelectionListItem;
						if(null != item)
						{
								// string.Compare is culture-sensitive and sorts a null value
								// before any non-null one. For example, null compared with "A"
								// gives a negative result.
								return string.Compare( _value, item.Value );
						}
						else
						{
								// A null argument or any non-item argument makes this item sort
								// after it.
								return 1;
						}
				}
				#endregion
		}
}
