/*
 * A reusable note with a title and content, a category and an auto-add level. Each selection item
 * is kept as a Guid id beside the item object. Assigning Category or AutoAddLevel copies the
 * item's Id into the matching id property, so the two stay in step. Setting only the id leaves the
 * object untouched. CategoryName and LevelName read the item's Value and give an empty string
 * while no item is set.
 */
using System;
using System.Data.SqlTypes;

namespace LormeNix.Common.BusinessEntities.InquiriesQuotesOrders
{
	using global::LormeNix.Common.BusinessEntities.FilterConfiguration;
	using global::LormeNix.Common.BusinessEntities.SystemConfiguration;
	using global::LormeNix.Infrastructure.Entity;

	[Serializable]
	public class StandardNote : CacheableEntity
	{
		public const string NoteFieldName = "Note";

		private string _title;
		private string _content;
		private bool _isAutoAdd;
		private Guid _categoryId;
		private Guid _autoAddLevelId;
		[Associate( "_categoryId" )] private ApplicationSelectionListItem _category;
		[Associate( "_autoAddLevelId" )] private ApplicationSelectionListItem _autoAddLevel;

		public StandardNote()
		{
		}

		public StandardNote( Guid id )
			: base( id )
		{
		}

		/// <summary>
		/// Assigns the fields directly, so no change notifications are raised; only the category
		/// and level ids are stored, and their item objects stay unset.
		/// </summary>
		public StandardNote( Guid id, string title, string content, Guid categoryId, SqlBinary timeStamp, bool isAutoAdd, Guid autoAddlevelId )
			: base( id )
		{
			_title = title;
			_content = content;
			_categoryId = categoryId;
			_isAutoAdd = isAutoAdd;
			_autoAddLevelId = autoAddlevelId;
			TimeStamp = timeStamp;
		}

		public string Title
		{
			get { return _title; }
			set { Set( ref _title, value, "Title" ); }
		}

		public string Content
		{
			get { return _content; }
			set
			{
				// Values that FlowDocumentXmlHandler reports as empty are dropped, and the
				// previous content stays.
				if (_content != value && !FlowDocumentXmlHandler.IsContentEmpty(value))
				{
					_content = value;
					OnPropertyChanged("Content");
				}
			}
		}

		public Guid CategoryId
		{
			get { return _categoryId; }
			set { Set( ref _categoryId, value, "CategoryId" ); }
		}

		public ApplicationSelectionListItem Category
		{
			get { return _category; }
			set
			{
				if( Set( ref _category, value, "Category" ) && _category != null )
				{
					CategoryId = _category.Id;
				}
			}
		}

		public string CategoryName => _category?.Value ?? string.Empty;

		public Guid AutoAddLevelId
		{
			get { return _autoAddLevelId; }
			set { Set( ref _autoAddLevelId, value, "AutoAddLevelId" ); }
		}

		public ApplicationSelectionListItem AutoAddLevel
		{
			get { return _autoAddLevel; }
			set
			{
				if( Set( ref _autoAddLevel, value, "AutoAddLevel" ) && _autoAddLevel != null )
				{
					AutoAddLevelId = _autoAddLevel.Id;
				}
			}
		}

		public string LevelName => _autoAddLevel?.Value ?? string.Empty;

		public bool IsAutoAdd
		{
			get { return _isAutoAdd; }
			set { Set( ref _isAutoAdd, value, "IsAutoAdd" ); }
		}
	}
}
