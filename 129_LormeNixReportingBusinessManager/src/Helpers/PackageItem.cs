/*
 * Wraps a package entity for display, reading its runtime type once and, in the constructor,
 * caching a description, an image id, thumbnails and a resource key for the type's display name.
 * The description and image data come from chains of exact-type checks: the first type that
 * matches sets the fields and returns, and any other type leaves them null. DisplayName shows the
 * entity's own name unless a non-blank override has been set internally. Thumbnail picks between
 * the package thumbnail and the original one, and changing UseOriginalThumbnail raises a
 * "Thumbnail" change notification so bound views refresh.
 */
using System;
using System.Windows.Media.Imaging;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	using Output = LormeNix.Reporting.BusinessEntities.Output;
	using Printers = LormeNix.Reporting.BusinessEntities.Printers;
	using SelectionLists = LormeNix.Reporting.BusinessEntities.SelectionLists;
	using ImageLibrary = LormeNix.Reporting.BusinessEntities.ImageLibrary;
	/// <summary>
	/// Shallow wrapper to <see cref="IDataMoverIntegration"/>, providing presentation information for packages.
	/// </summary>
	public class PackageItem : BaseObservable
	{
		IDataMoverIntegration _item;
		string _overriddenDisplayName;
		Type _type;
		string _typeDisplayNameResourceKey;
		Guid? _imageId;
		BitmapImage _thumbnail;
		BitmapImage _originalThumbnail;
		bool _useOriginalThumbnail;
		bool _isOriginalItem;
		string _description;
		/// <summary>
		/// The item must not be null, since its type is read at once; _type is stored before the
		/// three helper calls because each of them branches on it.
		/// </summary>
		public PackageItem(IDataMoverIntegration item, bool isOriginalItem)
		{
			_item = item;
			_type = item.GetType();
			_isOriginalItem = isOriginalItem;
			GetItemDescription();
			GetItemThumbnail();
			BuildTypeDisplayNameResourceKey();
		}
		public IDataMoverIntegration Item { get { return _item; } }
		public string EntityId
		{
			get
			{
				// The type must match exactly, so a subclass of StyleInstance takes the else
				// branch. Because DisplayName can be overridden, renaming a style instance also
				// changes its EntityId.
				if (_type == typeof(StyleInstance))
				{	// The ID for style instances is actually the style name rather than an Id. This is because
					// when a named-style instance is created in Report Designer, its ID isn't set until it is
					// saved as a package.
					return DisplayName;
				}
				else
				{
					return _item.EntityId.ToString();
				}
			}
		}
		public Type Type { get { return _type; } }
		public string DisplayName
		{
			// Returns the display name of the underlying entity, unless it has been overridden by the user.
			get
			{
				// A blank or whitespace-only override is ignored; setting "  " still shows the
				// entity's own name.
				if (string.IsNullOrWhiteSpace(_overriddenDisplayName))
				{
					return _item.EntityDisplayName;
				}
				else
				{
					return _overriddenDisplayName;
				}
			}
			internal set
			{
				_overriddenDisplayName = value;
			}
		}
		/// <summary>
		/// The key is built once in the constructor, but the resource string is looked up again on
		/// every read.
		/// </summary>
		public string TypeDisplayName { get { return ReportingResourceHelper.GetResourceString(_typeDisplayNameResourceKey); } }
		public bool IsOriginalItem { get { return _isOriginalItem; } }
		public string Description { get { return _description; } }
		/// <summary>
		/// Uses the exact runtime type, so a subclass of a listed image type is not counted as one.
		/// </summary>
		public bool CanHaveImage { get { return PackageTreeHelper.ImageTypes.Contains(_type); } }
		internal Guid? ImageId { get { return _imageId; } }
		internal BitmapImage PackageThumbnail
		{
			get { return _thumbnail; }
			// Setting this raises no notification, so views bound to Thumbnail see the new value
			// only after "Thumbnail" is raised, for example by UseOriginalThumbnail changing.
			set { _thumbnail = value; }
		}
		internal bool UseOriginalThumbnail
		{
			get { return _useOriginalThumbnail; }
			set
			{
				// Raises the event only on a real change, because the Thumbnail getter reads this
				// flag.
				if (_useOriginalThumbnail != value)
				{
					_useOriginalThumbnail = value;
					OnPropertyChanged("Thumbnail");
				}
			}
		}
		public BitmapImage Thumbnail
		{
			get
			{
				// Original items always show the original thumbnail. A package item shows the
				// original thumbnail when the flag is set or no package thumbnail exists; for
				// example, a ReportBlock with PackageThumbnail unset falls back to its shared
				// image thumbnail.
				if (IsOriginalItem || _useOriginalThumbnail || _thumbnail == null)
				{
					return _originalThumbnail;
				}
				return _thumbnail;
			}
		}
		void BuildTypeDisplayNameResourceKey()
		{
			ReportParameterDefinition rpd = _item as ReportParameterDefinition;
			// Only a ReportParameterDefinition whose IsParameterDefinition is false gets the
			// shared-setting key; a true value falls through to the type-name key.
			if (_type == typeof(ReportParameterDefinition) && rpd != null && !rpd.IsParameterDefinition)
			{
				// Shared settings will now be exported in the format of Settings Definitions.
				_typeDisplayNameResourceKey = "DataTransfer_TypeDisplayName_SharedSettingDefinition";
			}
			else
			{
				string typeName = _type.Name;
				// Uses the simple type name without its namespace; for example, OutputScheme gives
				// "DataTransfer_TypeDisplayName_OutputScheme", so two types with the same simple
				// name share one key.
				_typeDisplayNameResourceKey = string.Format("DataTransfer_TypeDisplayName_{0}", typeName);
			}
		}
		void GetItemDescription()
		{
			// Each step casts with "as" and then compares the exact type; a matching type returns
			// at once, and a type that is not listed leaves _description null.
			Output.OutputScheme outputScheme = _item as Output.OutputScheme;
			if (_type == typeof(Output.OutputScheme))
			{
				_description = (outputScheme != null) ? outputScheme.Description : null;
				return;
			}
			ReportBlock block = _item as ReportBlock;
			if (_type == typeof(ReportBlock))
			{
				_description = (block != null) ? block.Description : null;
				return;
			}
			ReportDefinition reportDefinition = _item as ReportDefinition;
			if (_type == typeof(ReportDefinition))
			{
				_description = (reportDefinition != null) ? reportDefinition.Description : null;
				return;
			}
			Output.OutputLogicalProgram logicalProgram = _item as Output.OutputLogicalProgram;
			if (_type == typeof(Output.OutputLogicalProgram))
			{
				_description = (logicalProgram != null) ? logicalProgram.Description : null;
				return;
			}
			Printers.OutputLogicalPrinter logicalPrinter = _item as Printers.OutputLogicalPrinter;
			if (_type == typeof(Printers.OutputLogicalPrinter))
			{
				_description = (logicalPrinter != null) ? logicalPrinter.Description : null;
				return;
			}
			SelectionLists.ReportingLanguage language = _item as SelectionLists.ReportingLanguage;
			if (_type == typeof(SelectionLists.ReportingLanguage))
			{
				_description = (language != null) ? language.Description : null;
				return;
			}
			ReportDefinitionCategory rdCategory = _item as ReportDefinitionCategory;
			if (_type == typeof(ReportDefinitionCategory))
			{
				_description = (rdCategory != null) ? rdCategory.Description : null;
				return;
			}
			ReportBlockCategory rbCategory = _item as ReportBlockCategory;
			if (_type == typeof(ReportBlockCategory))
			{
				_description = (rbCategory != null) ? rbCategory.Description : null;
				return;
			}
			Output.SchemeCategory sCategory = _item as Output.SchemeCategory;
			if (_type == typeof(Output.SchemeCategory))
			{
				_description = (sCategory != null) ? sCategory.Description : null;
				return;
			}
		}
		void GetItemThumbnail()
		{
			// Only the SharedImage branch sets _thumbnail. For every other type PackageThumbnail
			// starts null, so Thumbnail shows the original image until PackageThumbnail is
			// assigned.
			Output.OutputScheme outputScheme = _item as Output.OutputScheme;
			if (_type == typeof(Output.OutputScheme))
			{
				_imageId = (outputScheme != null) ? outputScheme.SharedImageId : null;
				// If SharedImage is null, the original thumbnail stays null even when
				// SharedImageId has a value.
				_originalThumbnail = (outputScheme != null && outputScheme.SharedImage != null) ? outputScheme.SharedImage.ThumbnailBitmapImage : null;
				return;
			}
			ImageLibrary.SharedImage sharedImage = _item as ImageLibrary.SharedImage;
			if (_type == typeof(ImageLibrary.SharedImage))
			{
				// A shared image's id is its own Id, and its thumbnail fills both the package slot
				// and the original slot.
				_imageId = (sharedImage != null) ? sharedImage.Id : (Guid?)null;
				_thumbnail = (sharedImage != null) ? sharedImage.ThumbnailBitmapImage : null;
				_originalThumbnail = (sharedImage != null) ? sharedImage.ThumbnailBitmapImage : null;
				return;
			}
			ReportBlock block = _item as ReportBlock;
			if (_type == typeof(ReportBlock))
			{
				_imageId = (block != null) ? block.SharedImageId : null;
				_originalThumbnail = (block != null && block.SharedImage != null) ? block.SharedImage.ThumbnailBitmapImage : null;
				return;
			}
			ReportDefinition reportDefinition = _item as ReportDefinition;
			if (_type == typeof(ReportDefinition))
			{
				_imageId = (reportDefinition != null) ? reportDefinition.SharedImageId : null;
				_originalThumbnail = (reportDefinition != null && reportDefinition.SharedImage != null) ? reportDefinition.SharedImage.ThumbnailBitmapImage : null;
				return;
			}
			ReportDefinitionCategory rDefCategory = _item as ReportDefinitionCategory;
			if (_type == typeof(ReportDefinitionCategory))
			{
				_imageId = (rDefCategory != null) ? rDefCategory.SharedImageId : null;
				_originalThumbnail = (rDefCategory != null && rDefCategory.SharedImage != null) ? rDefCategory.SharedImage.ThumbnailBitmapImage : null;
				return;
			}
			ReportBlockCategory rBlockCategory = _item as ReportBlockCategory;
			if (_type == typeof(ReportBlockCategory))
			{
				_imageId = (rBlockCategory != null) ? rBlockCategory.SharedImageId : null;
				_originalThumbnail = (rBlockCategory != null && rBlockCategory.SharedImage != null) ? rBlockCategory.SharedImage.ThumbnailBitmapImage : null;
				return;
			}
			Output.SchemeCategory sCategory = _item as Output.SchemeCategory;
			if (_type == typeof(Output.SchemeCategory))
			{
				_imageId = (sCategory != null) ? sCategory.SharedImageId : null;
				_originalThumbnail = (sCategory != null && sCategory.SharedImage != null) ? sCategory.SharedImage.ThumbnailBitmapImage : null;
				return;
			}
		}
	}
}
