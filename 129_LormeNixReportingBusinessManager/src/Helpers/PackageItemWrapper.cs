using System;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.Queries;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	/// <summary>
	/// Wraps two <see cref="PackageItem"/> classes, providing presentation information for items being imported.
	/// </summary>
	public class PackageItemWrapper : BaseObservable
	{
		const string _reportingNamespacePrefix = "r";
		const string _doNotOverwriteXPath = "/r:Report/r:DoNotOverwrite";

		PackageItem _packageItem;
		PackageItem _originalItem;
		ImportStatus _importStatus;
		bool _overwriteOriginal;
		bool _canRename;
		/// <summary>
		/// Entities that do not implement the integration interface become null and are treated as
		/// absent.
		/// </summary>
		public PackageItemWrapper(BaseEntity packageEntity, BaseEntity originalEntity) : this(packageEntity as IDataMoverIntegration, originalEntity as IDataMoverIntegration) { }
		public PackageItemWrapper(IDataMoverIntegration packageItem, IDataMoverIntegration originalItem)
		{
			// With no package item, import status and overwrite flags stay at their defaults and
			// the wrapper properties below throw on access.
			_packageItem = packageItem == null ? null : new PackageItem(packageItem, false);
			_originalItem = originalItem == null ? null : new PackageItem(originalItem, true);
			if (_packageItem != null)
			{
				CalculateImportStatus();
				// Overwrite is the default whenever an original exists;
				// CheckDoNotOverwriteProperty may later turn it off.
				_overwriteOriginal = true;
				// Renaming is offered only when the name clashes at construction time and the type
				// allows renaming.
				_canRename = (_importStatus.HasFlag(ImportStatus.NameClashes) && !PackageTreeHelper.NonRenameableTypes.Contains(_packageItem.Type));
			}
		}
		public PackageItem PackageItem { get { return _packageItem; } }
		public PackageItem OriginalItem { get { return _originalItem; } }
		#region PackageItem wrappers
		public string EntityId { get { return _packageItem.EntityId; } }
		public Type Type { get { return _packageItem.Type; } }
		public string DisplayName { get { return _packageItem.DisplayName; } }
		public string TypeDisplayName { get { return _packageItem.TypeDisplayName; } }
		#endregion
		public ImportStatus ImportStatus { get { return _importStatus; } }
		public bool OverwriteOriginal
		{
			get { return _overwriteOriginal; }
			set
			{
				if (_overwriteOriginal != value)
				{
					_overwriteOriginal = value;
					OnPropertyChanged("OverwriteOriginal");
					OnPropertyChanged("WillBeImported");
					OnPropertyChanged("ShowStatusIcon");
					OnPropertyChanged("CanRename");
				}
			}
		}
		public bool IsBlocked { get { return ImportStatus.HasFlag(ImportStatus.Blocked); } }
		/// <summary>
		/// An item that will be skipped cannot be renamed.
		/// </summary>
		public bool CanRename { get { return _canRename && WillBeImported; } }
		public bool CanChangeOverwrite { get { return ImportStatus.HasFlag(ImportStatus.Overwrite) && !IsBlocked; } }
		/// <summary>
		/// The icon is hidden only for an unblocked overwrite the user has declined.
		/// </summary>
		public bool ShowStatusIcon { get { return IsBlocked || OverwriteOriginal || !ImportStatus.HasFlag(ImportStatus.Overwrite); } }
		public bool WillBeImported { get { return !IsBlocked && (OverwriteOriginal || !ImportStatus.HasFlag(ImportStatus.Overwrite)); } }
		public void ProcessItemNameChange()
		{
			// Recalculating keeps Blocked but resets all other flags from the new name.
			CalculateImportStatus(); // Items having their name has changed. 
			OnPropertyChanged("ImportStatus");
			OnPropertyChanged("DisplayName");
			_packageItem.OnPropertyChanged("DisplayName");
		}
		public void UpdateBlockedStatus(bool blockFromImport)
		{
			if (_importStatus.HasFlag(ImportStatus.Blocked) != blockFromImport)
			{
				// XOR toggles Blocked only, because the check above guarantees its state differs
				// from the request.
				_importStatus ^= ImportStatus.Blocked;
				OnPropertyChanged("ImportStatus");
				OnPropertyChanged("IsBlocked");
				OnPropertyChanged("CanRename");
				OnPropertyChanged("CanChangeOverwrite");
				OnPropertyChanged("ShowStatusIcon");
				OnPropertyChanged("WillBeImported");
			}
		}
		/// <summary>
		/// Applies only when the item replaces an existing one and carries a report or block
		/// template.
		/// </summary>
		public void CheckDoNotOverwriteProperty()
		{
			// Check for the DoNotOverwrite property
			if (_packageItem != null && _originalItem != null)
			{
				string template = null;
				ReportDefinition rd = _packageItem.Item as ReportDefinition;
				if (rd != null)
				{
					template = rd.Template;
				}
				else
				{
					ReportBlock block = _packageItem.Item as ReportBlock;
					if (block != null)
					{
						template = block.Template;
					}
				}

				if (!string.IsNullOrWhiteSpace(template))
				{
					XmlDocument xmlDoc = new XmlDocument();
					// LoadXml throws on a malformed template; nothing here catches it.
					xmlDoc.LoadXml(template);
					XmlNamespaceManager xmlManager = new XmlNamespaceManager(xmlDoc.NameTable);
					// The prefix is bound to whatever namespace the root element uses, so the
					// XPath matches regardless of which namespace that is.
					xmlManager.AddNamespace(_reportingNamespacePrefix, xmlDoc.DocumentElement.NamespaceURI);
					XmlNode node = xmlDoc.SelectSingleNode(_doNotOverwriteXPath, xmlManager);
					if (node != null)
					{
						bool doNotOverwrite;
						if (Boolean.TryParse(node.InnerText, out doNotOverwrite))
						{
							_overwriteOriginal = !doNotOverwrite;
						}
						else
						{
							// A value that is not a boolean is read as do-not-overwrite.
							_overwriteOriginal = false;
						}
					}
				}
			}
		}
		void CalculateImportStatus()
		{
			// Blocked is the only flag carried across recalculations; the rest are rebuilt.
			if (_importStatus.HasFlag(ImportStatus.Blocked))
			{	// Preserve the blocked status.
				_importStatus = ImportStatus.Blocked;
			}
			else
			{
				_importStatus = ImportStatus.Valid;
			}
			if (!CheckItemHasValidName())
			{	// If the name isn't unique, flag that there is a name clash and the item won't import.
				_importStatus |= ImportStatus.NameClashes;
				_importStatus |= ImportStatus.Invalid;
			}
			if (_originalItem != null)
			{	// Check to see if the package item has the same name as an item already in the DB. If so, flag it as an overwrite.
				_importStatus |= ImportStatus.Overwrite;
                // Only a user-defined package item replacing a non-user-defined one counts as
                // losing ownership.
                if (_packageItem.Item.IsUserDefined && !_originalItem.Item.IsUserDefined)
                {   // The package item has been modified and has a different LormeNix ownership from that of the same item in the DB.
					_importStatus |= ImportStatus.LormeNixOwnershipLost;

					// Having a different LormeNix owned state when the user is not LormeNix is invalid.
					if (!SecurityContext.Instance.IsLormeNixUser)
					{
						_importStatus |= ImportStatus.Invalid;
					}
				}
				if (_packageItem.DisplayName != _originalItem.DisplayName)
				{
					_importStatus |= ImportStatus.NameChanged;
				}
			}
		}
		bool CheckItemHasValidName()
		{
			// Named-Style Instances don't have an ID, but can have duplicate names if multiple designs used them.
			if (Type == typeof(StyleInstance))
			{
				return true;
			}
			IDataTransferManager idtManager = ManagerBCMapper.Instance.GetManagerBC(Type.Name) as IDataTransferManager;
			// Types with no data-transfer manager are assumed to have unique names.
			return idtManager == null || idtManager.IsEntityNameUnique(TransactionManager.DefaultInstance, _packageItem.Item, null, null);
		}
	}
}
