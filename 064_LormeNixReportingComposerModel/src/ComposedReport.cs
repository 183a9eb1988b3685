using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;

using LormeNix.Infrastructure.ManagerBC;

using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.BusinessLogic;

using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ComposerModel.Helpers;

using LormeNix.Reporting.DesignerModel.Converters;

using LormeNix.Reporting.Helper.Settings;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;

using LormeNix.Reporting.Resources;

using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.ComposerModel
{
	/// <summary>
	/// Document for editing a <see cref="ReportDefinition"/>.
	/// </summary>
	public class ComposedReport : ComposerItem
	{
		#region Nested classes

		/// <summary>
		/// Helper class for deferring ComposerModel report updates.
		/// </summary>
		private class ReportUpdateDeferrer : IDisposable
		{
			/// <summary>
			/// Determines whether this object has been disposed.
			/// </summary>
			private bool _isDisposed;

			/// <summary>
			/// The report whose updates are being defered.
			/// </summary>
			private ComposedReport _report;

			/// <summary>
			/// Initializes a new instance of the <see cref="ReportUpdateDeferrer"/> class.
			/// </summary>
			public ReportUpdateDeferrer(ComposedReport report)
			{
				_isDisposed = false;
				_report = report;

				_report.BeginDeferringUpdates();
			}

			/// <summary>
			/// Finalizes an instance of the <see cref="ReportUpdateDeferrer"/> class.
			/// </summary>
			~ReportUpdateDeferrer()
			{
				// Only an explicit Dispose ends the deferral. The finalizer path only marks the
				// object disposed and does not touch the report.
				this.Dispose(false);
			}

			/// <summary>
			/// Performs standard disposal operations.
			/// </summary>
			/// <param name="isDisposing">
			/// Set to <c>true</c> if called from <see cref="IDisposable.Dispose"/>.
			/// </param>
			private void Dispose(bool isDisposing)
			{
				if (!_isDisposed)
				{
					if (isDisposing)
					{
						_report.EndDeferringUpdates();

						// The reference is released, so repeated Dispose calls cannot end the
						// deferral twice.
						_report = null;
					}

					_isDisposed = true;
				}
			}

			#region IDisposable Members

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}

			#endregion
		}

		private class ReportSettingComparer : IComparer<ReportSetting>
		{
			private ReportSettingComparer()
			{
			}

			#region IComparer<ReportSetting> Members

			public int Compare(ReportSetting lhs, ReportSetting rhs)
			{
				// string.Compare orders null before any string.
				return string.Compare(lhs.AssociatedSubreport, rhs.AssociatedSubreport);
			}

			#endregion

			public static readonly ReportSettingComparer Instance = new ReportSettingComparer();
		}

		private class CriSettingComparer : IComparer<CriSetting>
		{
			private CriSettingComparer()
			{
			}

			#region IComparer<CriSetting> Members

			public int Compare(CriSetting lhs, CriSetting rhs)
			{
				return string.Compare(lhs.CriName, rhs.CriName);
			}

			#endregion

			public static readonly CriSettingComparer Instance = new CriSettingComparer();
		}

		private class ReportBlockInstanceNameComparer : IComparer<ReportBlockInstance>
		{
			private ReportBlockInstanceNameComparer()
			{
			}

			#region IComparer<ReportBlockInstance> Members

			public int Compare(ReportBlockInstance lhs, ReportBlockInstance rhs)
			{
				return string.Compare(lhs.InstanceName, rhs.InstanceName);
			}

			#endregion

			public static readonly ReportBlockInstanceNameComparer Instance = new ReportBlockInstanceNameComparer();
		}

		/// <summary>
		/// Detects if a ConvertitbleReport's Query Parameters differ from the PublicParamDefinitions from the Template.
		/// </summary>
		private class PublicParameterChangeDetector
		{
			/// <summary>
			/// XML namespace prefix for RDL parameter searching.
			/// </summary>
			private const string _rdlXmlNamespacePrefix = "r";

			/// <summary>
			/// XML namespace for RDL parameter searching.
			/// </summary>
			private const string _rdlXmlNamespace = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";

			/// <summary>
			/// XPath expression for Query Parameters.
			/// </summary>
			private const string _getPublicParametersXPath = "//ReportParameter[IsPublic]";

			/// <summary>
			/// XPath expression for namespaced Query Parameters.
			/// </summary>
			private const string _getNamespacedPublicParametersXPath = "//r:ReportParameter[r:IsPublic]";

			/// <summary>
			/// Attribute for the parameter name.
			/// </summary>
			private const string _parameterNameAttribute = "Name";

			/// <summary>
			/// PublicParameterDefinitions from the Template.
			/// </summary>
			private Dictionary<string, string> _publicParameterDefinitions;

			/// <summary>
			/// Indicates whether the report has parameter changes (after checking it's contained report blocks)
			/// </summary>
			private bool _hasParameterChanges;

			/// <summary>
			/// Initializes a new instance of the <see cref="PublicParameterChangeDetector"/> class.
			/// </summary>
			/// <param name="reportTemplate">
			/// The template of the report definition being edited.
			/// </param>
			internal PublicParameterChangeDetector(string reportTemplate)
			{
				// The template's public parameters are read once. Each block is then compared
				// against this fixed set.
				_publicParameterDefinitions = GetPublicParameterDefinitions(reportTemplate);
			}

			public bool HasParameterChanges
			{
				get
				{
					return _hasParameterChanges;
				}
			}

			/// <summary>
			/// Check for changes in the public parameters of a report block.
			/// </summary>
			/// <param name="blockTemplate"></param>
			internal void CheckBlockParameterDefinitionsForChanges(string blockTemplate)
			{
				// After the first difference is found, later blocks are not parsed at all.
				if(!_hasParameterChanges)
				{
					Dictionary<string, string> paramDefs = GetPublicParameterDefinitions(blockTemplate);
					if (!ReportParameter.AreParametersCompatible(_publicParameterDefinitions, paramDefs))
					{
						_hasParameterChanges = true;
					}
				}
			}

			/// <summary>
			/// Extracts all the public parameters defined in a template
			/// </summary>
			/// <param name="template">
			/// A <see cref="String"/> representing the report template to be modified.
			/// </param>
			/// <returns></returns>
			private static Dictionary<string, string> GetPublicParameterDefinitions(string template)
			{
				Dictionary<string, string> publicParamDefs = new Dictionary<string, string>();
				if (!string.IsNullOrWhiteSpace(template))
				{
					XmlDocument doc = new XmlDocument();
					// With no resolver, loading the template does not fetch external DTDs or
					// entities.
					doc.XmlResolver = null;
					doc.LoadXml(template);

					XmlNamespaceManager nsMan = new XmlNamespaceManager(doc.NameTable);
					nsMan.AddNamespace(_rdlXmlNamespacePrefix, _rdlXmlNamespace);

					//  SearchQuery public parameters definition
                    XmlNodeList publicParamNodes = doc.SelectNodes(_getNamespacedPublicParametersXPath, nsMan);
                    // Templates with no namespaced public parameters are searched again without a
                    // namespace. The namespace manager is passed even though this expression uses
                    // no prefix.
                    if (publicParamNodes.Count == 0)
                    {
                        // Try non-namespace in case of legacy BoT
                        publicParamNodes = doc.SelectNodes(_getPublicParametersXPath, nsMan);
                    }

					foreach (XmlNode publicParamNode in publicParamNodes)
					{
						XmlAttribute nameAttr = publicParamNode.Attributes[_parameterNameAttribute];
						// Parameter elements without a Name attribute are ignored.
						if (nameAttr != null)
						{
                            // Namespace declarations are stripped, so a namespaced and a
                            // non-namespaced template can yield equal definitions.
                            string definition = ReportParameter.RemoveNamespaceDeclarations(publicParamNode.OuterXml);
							// Add throws if two public parameters share a name.
							publicParamDefs.Add(nameAttr.InnerText, definition);
						}
					}
				}

				return publicParamDefs;
			}
		}

		#endregion

		#region Constants and statics

		private const string _tagComposedReport = "ComposedReport";
		private const string _tagPageSizeId = "PageSizeId";
		private const string _tagPageWidth = "CustomPageWidth";
		private const string _tagPageHeight = "CustomPageHeight";
		private const string _tagLeftMargin = "LeftPageMargin";
		private const string _tagTopMargin = "TopPageMargin";
		private const string _tagRightMargin = "RightPageMargin";
		private const string _tagBottomMargin = "BottomPageMargin";
		private const string _tagHeader = "Header";
		private const string _tagFooter = "Footer";
		private const string _tagBody = "Body";

		public const string EmptyComposedReport = "<ComposedReport/>";

		/// <summary>
		/// An implementation of <see cref="ReportingRequiredPageSize"/> that will be used to represent a custom page size.
		/// </summary>
		private static ReportingRequiredPageSize _customPageSize =
				new ReportingRequiredPageSize(Guid.NewGuid(), "ComposerModel_CustomPageSize_DisplayName", string.Empty, null, null, null, new SqlBinary(null), true, true);

		#endregion

		#region Private members

		/// <summary>
		/// Template that composes the header page part.
		/// </summary>
		private ComposedReportPart _header;

		/// <summary>
		/// Template that composes the footer page part.
		/// </summary>
		private ComposedReportPart _footer;

		/// <summary>
		/// Template that composes the body page part.
		/// </summary>
		private ComposedReportPart _body;

		private Guid? _pageSizeId;
		private ComposerSize _customPageWidth;
		private ComposerSize _customPageHeight;
		private ComposerSize _leftPageMargin;
		private ComposerSize _topPageMargin;
		private ComposerSize _rightPageMargin;
		private ComposerSize _bottomPageMargin;
		private DynamicMarginsController _dynamicMargins;

		private bool _isModified;
		private bool _isBeingRead;
		private bool _isContextSetByBlock;

		private bool _renumberPagesPending;
		private bool _areMarginSettingsStale;
		private bool _updateContextManagerPending;

		/// <summary>
		/// IContextManager instance for the primary context.
		/// </summary>
		private IContextManager _primaryContextManager;

		/// <summary>
		/// Set of block instances that reference an unsupported block EntityId. 
		/// </summary>
		private HashSet<Guid> _errorBlockIds;

		/// <summary>
		/// Physical size of the page.
		/// </summary>
		private ReportingRequiredPageSize _pageSize;

		/// <summary>
		/// Gets or sets the report being edited.
		/// </summary>
		private ReportDefinition _reportEntity;

		/// <summary>
		/// Gets the mutable list of categories assigned to the report.
		/// </summary>
		private ComposedReportCategories _categories;

		/// <summary>
		/// Gets the supported settings owner types for the <see cref="ComposerModel.ComposedReport"/>.
		/// </summary>
		private ReportingSettingsOwnerType[] _allowedOwnerTypes;

		/// <summary>
		/// Gets the mandatory settings owner types for the <see cref="ComposerModel.ComposedReport"/>.
		/// </summary>
		private ReportingSettingsOwnerType[] _requiredOwnerTypes;

		/// <summary>
		/// Gets the settings of the <see cref="ComposerModel.ComposedReport"/>.
		/// </summary>
		private Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> _reportSettings;

		/// <summary>
		/// Names of report blocks that can not be added due to data context type mismatch.
		/// </summary>
		private HashSet<string> _incompatibleBlockNames;

		/// <summary>
		/// Contains the allowed context types that can be used for this report and the report type (all, specific, none).
		/// </summary>
		private ContextTypesDescriptor _contextTypesDescriptor;

		/// <summary>
		/// Indicated whether this report is secured.
		/// </summary>
		private bool _isSecured;

		/// <summary>
		/// Used to detect changed in the PublicParameter definitions (rdl:ReportParameters from the PBRC)
		/// </summary>
		private PublicParameterChangeDetector _parameterChangeDetector;

		#region Event change detection and processing

		/// <summary>
		/// How many nested levels of deferrals have been registered.
		/// </summary>
		private int _deferrUpdateEvents;

		/// <summary>
		/// List of property changes that need to be fired once we cross back out of our deferral level.
		/// </summary>
		private Dictionary<ComposerBase, HashSet<string>> _deferredPropertyChanges;

		/// <summary>
		/// List of collection changes that need to be fired once we cross back out of our deferral level.
		/// </summary>
		private Dictionary<ComposerBase, List<NotifyCollectionChangedEventArgs>> _deferredCollectionChanges;

		#endregion

		#endregion Private members

		#region Properties

		/// <summary>
		/// Gets or sets a flag indicating whether the document has been modified
		/// since being defined as a document or saved.
		/// </summary>
		[Browsable(false)]
		public bool IsModified
		{
			get { return _isModified; }
			set
			{
				if (_isModified != value)
				{
					_isModified = value;

					// This is raised as a non-document change, so setting the flag does not mark
					// the report modified again.
					OnNonDocumentPropertyChanged("IsModified");
				}
			}
		}

		[Browsable(false)]
		internal bool IsBeingRead
		{
			get { return _isBeingRead; }
		}

		/// <summary>
		/// Gets the supported settings owner types for the <see cref="ComposerModel.ComposedReport"/>.
		/// </summary>
		[Browsable(false)]
		public ReportingSettingsOwnerType[] AllowedOwnerTypes
		{
			get { return _allowedOwnerTypes; }
		}

		/// <summary>
		/// Gets the mandatory settings owner types for the <see cref="ComposerModel.ComposedReport"/>.
		/// </summary>
		[Browsable(false)]
		public ReportingSettingsOwnerType[] RequiredOwnerTypes
		{
			get { return _requiredOwnerTypes; }
		}

		/// <summary>
		/// Gets or sets the ReportDefinition that is being edited.
		/// </summary>
		[Browsable(false)]
		public ReportDefinition Entity
		{
			get { return _reportEntity; }
			set
			{
				if (!object.ReferenceEquals(_reportEntity, value))
				{
					_reportEntity = value;

					// Clearing the entity empties the categories but keeps the loaded settings. A
					// non-null entity reloads both.
					if (_reportEntity == null)
					{
						_categories.Clear();
					}
					else
					{
						IEnumerable<ReportDefinitionCategory> catEntities = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().GetCategoriesByReportDefinition(_reportEntity);
						_categories = new ComposedReportCategories(catEntities);
						LoadSettings();
					}

					OnNonDocumentPropertyChanged("Name");
					OnNonDocumentPropertyChanged("Description");
					OnNonDocumentPropertyChanged("SharedImageId");
					OnNonDocumentPropertyChanged("SharedImage");
					OnNonDocumentPropertyChanged("Categories");
					OnNonDocumentPropertyChanged("PrimaryContextType");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Name of the ReportDefinition.
		/// </summary>
		public string Name
		{
			get { return _reportEntity != null ? _reportEntity.Name : string.Empty; }
			set
			{
				if (_reportEntity != null && _reportEntity.Name != value)
				{
					_reportEntity.Name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// Gets or sets the description of the ReportDefinition.
		/// </summary>
		public string Description
		{
			get { return _reportEntity != null ? _reportEntity.Description : string.Empty; }
			set
			{
				if (_reportEntity != null && _reportEntity.Description != value)
				{
					_reportEntity.Description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Id of the assigned shared-image.
		/// </summary>
		/// <remarks>
		/// Setting this property also updates the <see cref="SharedImage"/> property.
		/// </remarks>
		[Browsable(false)]
		public Guid? SharedImageId
		{
			get { return _reportEntity != null ? _reportEntity.SharedImageId : null; }
			set
			{
				if (_reportEntity != null)
				{
					Guid? oldValue = _reportEntity.SharedImageId;
					if (oldValue != value)
					{
						_reportEntity.SharedImageId = value;
						if (value != null)
						{
							_reportEntity.SharedImage = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>().Get(value.Value, null, false);
						}
						else
						{
							_reportEntity.SharedImage = null;
							_reportEntity.SharedImageId = null;
						}

						OnPropertyChanged("SharedImage");
						OnNonDocumentPropertyChanged("SharedImageId");
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the assigned shared-image.
		/// </summary>
		/// <remarks>
		/// Setting this property also updates the <see cref="SharedImageId"/> property.
		/// </remarks>
		public SharedImage SharedImage
		{
			get { return _reportEntity != null ? _reportEntity.SharedImage : null; }
			set
			{
				if (_reportEntity != null && _reportEntity.SharedImage != value)
				{
					_reportEntity.SharedImage = value;
					OnPropertyChanged("SharedImage");
					OnNonDocumentPropertyChanged("SharedImageId");
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicatinng if the report is secured.
		/// </summary>
		public bool IsSecured
		{
			get
			{
				return _isSecured;
			}
			set
			{
				if (_isSecured != value)
				{
					_isSecured = value;
					OnPropertyChanged("IsSecured");
				}
			}
		}

		/// <summary>
		/// Gets or sets the primary <see cref="IContextManager"/> instance reported by the
		/// top-most blocks in the report design.
		/// </summary>
		/// <remarks>
		/// This field should be set to <c>null</c> if there is no applicable primary context
		/// manager (dynamically includes a block with no associated context).
		/// </remarks>
		[Browsable(false)]
		public IContextManager PrimaryContextManager
		{
			get { return _primaryContextManager; }
			set
			{
				if (_primaryContextManager != value)
				{
					_primaryContextManager = value;
					UpdateSupportedContextTypes();

					OnNonDocumentPropertyChanged("PrimaryContextManager");
				}
			}
		}

		/// <summary>
		/// Gets or sets the data context that blocks will execute on.
		/// </summary>
		[TypeConverter(typeof(ContextTypeConverter))]
		public DataContextType PrimaryContextType
		{
			// The entity must not be null. A missing value reads as Command.
			get { return _reportEntity.PrimaryRequiredDataContextType ?? DataContextType.Command; }
			set
			{
				DataContextType oldValue = _reportEntity.PrimaryRequiredDataContextType ?? DataContextType.Command;
				if (value != oldValue)
				{
					// The Null DataContextType means the same as Command DataContextType,
					// so store the Command DataContextType instead.
					if (value != DataContextType.Null)
					{
						_reportEntity.PrimaryRequiredDataContextType = value;
					}
					else
					{
						_reportEntity.PrimaryRequiredDataContextType = DataContextType.Command;
					}

					OnPropertyChanged("PrimaryContextType");
				}
			}
		}

		/// <summary>
		/// Gets an object describing the context types that have been discovered based on the blocks.
		/// This object provides data to the designer surface, the report designer model, and the designer UI.
		/// </summary>
		[Browsable(false)]
		public ContextTypesDescriptor ContextTypesDescriptor
		{
			get { return _contextTypesDescriptor; }
		}

		/// <summary>
		/// Gets or sets a list of the allowed context types that can be used by this report.
		/// This list is set by the user in the MultiContextEditor in the report editor UI.
		/// </summary>
		public List<DataContextType> AllowedContextTypes
		{
			get { return _contextTypesDescriptor.SelectedContextTypes; }
			set
			{
				if (_contextTypesDescriptor.SelectedContextTypes != value)
				{
					_contextTypesDescriptor.SelectedContextTypes = value;

					OnPropertyChanged("AllowedContextTypes");
					UpdateReportDefinitionMultiContext();
				}
			}
		}

		/// <summary>
		/// Gets the data context types supported by blocks on this report, which are stored in the ContextTypesDescriptor.
		/// This list is derived from the report instance blocks after the report is fully loaded in the ReportEditor.
		/// The BlockContextTypes may be different from the AllowedContextTypes, which is set by the user in the designer UI.
		/// If AreBlockContextTypesIncompatible = false:  BlockContextTypes should contain the same entries as AllowedContextTypes (unless the user edits those settings directly).
		/// If AreBlockContextTypesIncompatible = true:  BlockContextTypes should be a List that returns Count==1 and content <see cref="DataContextType.Null"/>.
		/// This is a readonly property and should not be settable as the ReportingModel does not have the context needed to validate/sanity check the assignment.
		/// The ContextTypesDescriptor object is created by this model and can be transferred to the compiled model for use by the designer when the report is compiled (before saving).
		/// </summary>
		[Browsable(false)]
		public ReadOnlyCollection<DataContextType> BlocksContextTypes
		{
			get { return _contextTypesDescriptor.SelectableContextTypes.AsReadOnly(); }
		}

		/// <summary>
		/// Gets or sets a flag to indicate if the secondary data context type was
		/// explicitly set by a block.
		/// </summary>
		/// <remarks>
		/// This is used in two cases:
		/// <list type="number">
		/// <item>A block is added that has a secondary context type set.</item>
		/// <item>A new context has been added.  Since this flags is set, the new context
		/// will be stored.</item>
		/// </list>
		/// </remarks>
		[Browsable(false)]
		public bool IsContextSetByBlock
		{
			get { return _isContextSetByBlock; }
			set
			{
				if (_isContextSetByBlock != value)
				{
					_isContextSetByBlock = value;

					OnNonDocumentPropertyChanged("IsContextSetByBlock");
				}
			}
		}

		/// <summary>
		/// Gets or sets the secondary data context type that any block inserted into this report must
		/// use.  This defaults to <see cref="DataContextType.Command" />.
		/// </summary>
		[Browsable(false)]
		public DataContextType BlockContextType
		{
			get { return _reportEntity.SecondaryRequiredDataContextType ?? DataContextType.Command; }
			set
			{
				DataContextType oldValue = _reportEntity.SecondaryRequiredDataContextType ?? DataContextType.Command;
				if (value != oldValue)
				{
					_reportEntity.SecondaryRequiredDataContextType = value;

					OnPropertyChanged("BlockContextType");
				}
			}
		}

		/// <summary>
		/// Gets the mutable list of categories assigned to the report.
		/// </summary>
		public ComposedReportCategories Categories
		{
			get { return _categories; }
		}

		/// <summary>
		/// Gets the settings of the <see cref="ComposerModel.ComposedReport"/>.
		/// </summary>
		public IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> ReportSettings
		{
			get { return _reportSettings; }
		}

		/// <summary>
		/// Gets or sets the page size using the ID of <see cref="ReportingRequiredPageSize"/>.
		/// </summary>
		/// <remarks>
		/// Setting this property also updates the <see cref="PageSize"/> property.
		/// </remarks>
		[Browsable(false)]
		public Guid? PageSizeId
		{
			get { return _pageSizeId; }
			set
			{
				Guid? oldValue = _pageSizeId;
				if (oldValue != value)
				{
					_pageSizeId = value;
					// A null id selects the shared custom page size object, which is told apart by
					// reference, not by its id.
					if (_pageSizeId != null)
					{
						_pageSize = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().Get(_pageSizeId.Value, null, false);
					}
					else
					{
						_pageSize = _customPageSize;
					}

					OnPropertyChanged(_tagPageSizeId);
					OnNonDocumentPropertyChanged("PageSize");
				}
			}
		}

		/// <summary>
		/// Gets or sets the page size.
		/// </summary>
		/// <remarks>
		/// Setting this property also updates the associated <see cref="PageSizeId"/> property.
		/// </remarks>
		public ReportingRequiredPageSize PageSize
		{
			get { return _pageSize; }
			set
			{
				if (_pageSize != value)
				{
					_pageSize = value;
					// The custom size and a null size both clear the id, so ToXml writes no page
					// size id for them.
					if (_pageSize == null || _pageSize == _customPageSize)
					{
						_pageSizeId = null;
					}
					else
					{
						_pageSizeId = _pageSize.Id;
					}

					OnPropertyChanged(_tagPageSizeId);
					OnNonDocumentPropertyChanged("PageSize");
				}
			}
		}

		public ComposerSize CustomPageWidth
		{
			get { return _customPageWidth; }
		}

		public ComposerSize CustomPageHeight
		{
			get { return _customPageHeight; }
		}

		public ComposerSize LeftPageMargin
		{
			get { return _leftPageMargin; }
		}

		public ComposerSize TopPageMargin
		{
			get { return _topPageMargin; }
		}

		public ComposerSize RightPageMargin
		{
			get { return _rightPageMargin; }
		}

		public ComposerSize BottomPageMargin
		{
			get { return _bottomPageMargin; }
		}

		public DynamicMarginsController DynamicMargins
		{
			get { return _dynamicMargins; }
		}

		[Browsable(false)]
		public bool HasDynamicMargins
		{
			get { return _dynamicMargins.HasDynamicMargins; }
		}

		/// <summary>
		/// Gets a list of the headers.
		/// </summary>
		[Browsable(false)]
		public ComposedReportPart Header
		{
			get { return _header; }
		}

		/// <summary>
		/// Gets a list of the footers.
		/// </summary>
		[Browsable(false)]
		public ComposedReportPart Footer
		{
			get { return _footer; }
		}

		/// <summary>
		/// Gets a list of the bodies.
		/// </summary>
		[Browsable(false)]
		public ComposedReportPart Body
		{
			get { return _body; }
		}

		/// <summary>
		/// Gets the width of a printable region of each page, in device units.
		/// </summary>
		[Browsable(false)]
		public double PhysicalPageWidth
		{
			get { return _customPageWidth.PhysicalSizeOrDefault; }
		}

		/// <summary>
		/// Gets the height of a printable region of each page, in device units.
		/// </summary>
		[Browsable(false)]
		public double PhysicalPageHeight
		{
			get { return _customPageHeight.PhysicalSizeOrDefault; }
		}

		/// <summary>
		/// The zero-based page number of each container of the body, as the last renumbering
		/// left them (told as changed when a renumbering moved one).
		/// </summary>
		[Browsable(false)]
		public IList<int> PageNumbering
		{
			get { return _body.StackedContainers.Select(container => container.PageNumber).ToList(); }
		}

		/// <summary>
		/// Gets the number of pages determined by the last renumbering operation.
		/// </summary>
		[Browsable(false)]
		public int PageCount
		{
			get
			{
				// If the renumbering has been told pending then go ahead a renumber the pages to even out in case
				// of additional changes(Example: there are changes in custom margin and page size enties in RPTDESNR
				// screen which are yet to be reflected in PageCount).
				if (_renumberPagesPending)
				{
					// Reading PageCount brings pending pagination up to date first, so the value
					// reflects size and margin edits not yet renumbered.
					RenumberPages();
				}

				int lastIndex = _body.StackedContainers.Count - 1;

				if (lastIndex < 0)
				{
					// An empty body still counts as one page.
					return 1;
				}

				ReportBlockContainer container = _body.StackedContainers[lastIndex];
				// PageNumber is zero-based, so the last container's number plus one is the page
				// count.
				return container.PageNumber + 1;
			}
		}

		/// <summary>
		/// Gets an value indicating whether the report block context types are incompatible and have no overlap.
		/// </summary>
		[Browsable(false)]
		public bool AreBlockContextTypesIncompatible
		{
			get
			{
				// [Null] is the sentinel that DefineCompatibleContextTypes produces when block
				// context types have no overlap.
				return _contextTypesDescriptor.SelectableContextTypes != null &&
						_contextTypesDescriptor.SelectableContextTypes.Count == 1 &&
						_contextTypesDescriptor.SelectableContextTypes[0] == DataContextType.Null;
			}
		}

		/// <summary>
		/// Gets the set of report block names that can not be added due to data context type mismatch.
		/// </summary>
		[Browsable(false)]
		public ICollection<string> IncompatibleBlockNames
		{
			get { return _incompatibleBlockNames; }
		}

		/// <summary>
		/// Gets the maximum allowed length of a ReportDefinition Name.
		/// </summary>
		[Browsable(false)]
		public int NameMaxLength
		{
			// Names are limited to 50 characters.
			get { return 50; }
		}

		/// <summary>
		/// Gets a flag to determine whether the report uses units. 
		/// </summary>
		[Browsable(false)]
		public bool UsesUnits
		{
			get
			{
				foreach (ReportBlockInstance block in ReportCompiler.EnumerateBlockInstances(this))
				{
					if (block.Metadata.UsesUnits)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Gets a flag to determine whether the report uses localization.
		/// </summary>
		[Browsable(false)]
		public bool UsesLocalization
		{
			get
			{
				foreach (ReportBlockInstance block in ReportCompiler.EnumerateBlockInstances(this))
				{
					if (block.Metadata.UsesLocalization)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Gets a list of the report block ids that have unsupported EntityIds.  
		/// </summary>
		[Browsable(false)]
		public HashSet<Guid> ErrorBlockIds
		{
			get
			{
				if (_errorBlockIds == null)
				{
					_errorBlockIds = new HashSet<Guid>();
				}
				return _errorBlockIds;
			}
		}

		/// <summary>
		/// Gets a flag to determine whether the report users blocks with errors.
		/// </summary>
		[Browsable(false)]
		public bool HasErrorBlocks
		{
			// This does not create the set, unlike ErrorBlockIds.
			get { return _errorBlockIds != null && _errorBlockIds.Count > 0; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ComposedReport"/> class.
		/// </summary>
		public ComposedReport(ReportDefinition reportDef)
			: base(null)
		{
			_reportEntity = reportDef;
			_categories = new ComposedReportCategories(ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().GetCategoriesByReportDefinition(_reportEntity));
			_allowedOwnerTypes = ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.Block, true, SecurityContext.Instance.IsLormeNixUser);
			_requiredOwnerTypes = ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.Block, false, true);

			// While this flag is set, the child change handlers return early. Loading the sizes
			// and parts from XML therefore does not trigger pagination or page-size logic.
			_isBeingRead = true;

			_deferrUpdateEvents = 0;
			_deferredPropertyChanges = new Dictionary<ComposerBase, HashSet<string>>();
			_deferredCollectionChanges = new Dictionary<ComposerBase, List<NotifyCollectionChangedEventArgs>>();

			// The detector is used only during construction. Blocks created while the XML is read
			// report their templates to it through CheckBlockParameterDefinitionsForChanges.
			_parameterChangeDetector = new PublicParameterChangeDetector(reportDef.Template);

			if (!string.IsNullOrEmpty(reportDef.ComposerModel))
			{
				using (StringReader sr = new StringReader(reportDef.ComposerModel))
				using (XmlReader reader = XmlReader.Create(sr))
				{
					InitialiseFromXml(reader);
				}
			}

			// A part or size missing from the stored XML falls back to an empty part or a zero
			// size.
			if (_header == null)
			{
				_header = new ComposedReportPart(this);
			}
			if (_footer == null)
			{
				_footer = new ComposedReportPart(this);
			}
			if (_body == null)
			{
				_body = new ComposedReportPart(this);
			}

			if (_customPageWidth == null)
			{
				_customPageWidth = new ComposerSize(this, "0pt");
			}
			if (_customPageHeight == null)
			{
				_customPageHeight = new ComposerSize(this, "0pt");
			}
			if (_leftPageMargin == null)
			{
				_leftPageMargin = new ComposerSize(this, "0pt");
			}
			if (_topPageMargin == null)
			{
				_topPageMargin = new ComposerSize(this, "0pt");
			}
			if (_rightPageMargin == null)
			{
				_rightPageMargin = new ComposerSize(this, "0pt");
			}
			if (_bottomPageMargin == null)
			{
				_bottomPageMargin = new ComposerSize(this, "0pt");
			}
			if (_dynamicMargins == null)
			{
				_dynamicMargins = new DynamicMarginsController();
			}

			// The descriptor is built from the loaded primary manager, which is still null at this
			// point. UpdateContextRequirements sets the real manager just after.
			_contextTypesDescriptor = new ContextTypesDescriptor(DataProviderHelper.RetrieveSupportedContextTypes(_primaryContextManager), _reportEntity.MultiContext);

			UpdateContextRequirements();
			RenumberPages();
			LoadSettings();

			_isBeingRead = false;

			// if there was a problem detecting Query Parameter changes while initialising for any reason, just mark it as modified
			_isModified = _parameterChangeDetector.HasParameterChanges;

			// don't need reportChangeDetector anymore
			_parameterChangeDetector = null;

			// A static cache event holds a reference to this report until DoCleanUp removes the
			// handler.
			ReportBlockCache.Instance.ReportBlocksChanged += OnReportBlocksChanged;

			// Page minimums are the sums of the opposite margins. They are set before the handlers
			// are attached, so this assignment does not go through the size checks.
			_customPageWidth.Minimum = _leftPageMargin.PhysicalSizeOrDefault + _rightPageMargin.PhysicalSizeOrDefault;
			_customPageHeight.Minimum = _topPageMargin.PhysicalSizeOrDefault + _bottomPageMargin.PhysicalSizeOrDefault;
			_customPageHeight.PropertyChanged += OnPageSizeChanged;
			_customPageWidth.PropertyChanged += OnPageSizeChanged;
			_leftPageMargin.PropertyChanged += OnMarginChanged;
			_topPageMargin.PropertyChanged += OnMarginChanged;
			_rightPageMargin.PropertyChanged += OnMarginChanged;
			_bottomPageMargin.PropertyChanged += OnMarginChanged;

			_isSecured = ReportingSecurityManager.IsReportDefinitionSecured(_reportEntity.Id);
		}

		#endregion

		#region Public members

		/// <summary>
		/// Gets the ComposedReport that the given block belongs to.
		/// </summary>
		/// <param name="baseItem">
		/// The block to check.
		/// </param>
		/// <returns>
		/// The ComposedReport that the block belongs to, or <c>null</c> if the block
		/// is not connected to a composed report.
		/// </returns>
		public static ComposedReport GetReport(ComposerBase baseItem)
		{
			// Walks up the parent chain to the nearest report. It returns null for a null item or
			// a detached one.
			ComposerBase item = baseItem;
			while (item != null)
			{
				ComposedReport report = item as ComposedReport;

				if (report == null)
				{
					item = item.Parent;
				}
				else
				{
					return report;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the <see cref="Document.ReportBlockInstance.BlockSettings"/> for editing.
		/// </summary>
		/// <param name="blockInstance">
		/// The object whose settings are to be edited.
		/// </param>
		/// <returns>
		/// The block instance (got from database) with the shared settings that are pertinent.
		/// </returns>
		public IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> GetEditableBlockSettings(ReportBlockInstance blockInstance)
		{
			Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> editableSettings = new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();

			// let's start off with the ReportDefinition local settings and shared settings.
			if (!blockInstance.Metadata.HasErrors)
			{
				// Settings for a working block merge its local values with the report's shared
				// values for the ids it uses. The report must hold an entry for every owner type
				// the block has.
				foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> osp in blockInstance.BlockSettings)
				{
					editableSettings[osp.Key] = osp.Value.CombineWithShared(_reportSettings[osp.Key], blockInstance.Metadata.SharedSettingIds);
				}
			}
			else
			{
				// A block with errors gets only the report's shared settings it references, not
				// its own local ones.
				foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> osp in _reportSettings)
				{
					editableSettings.Add(osp.Key, osp.Value.FilterSharedSettings(blockInstance.Metadata.SharedSettingIds));
				}
			}

			return editableSettings;
		}

		/// <summary>
		/// Gets the <see cref="Document.ComposedReport.ReportSettings"/> for editing.
		/// </summary>
		/// <returns>
		/// The block instance (got from database) with the shared settings that are pertinent.
		/// </returns>
		public IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> GetEditableReportSettings()
		{
			// Include settings referenced by report blocks. Block settings are read/write,
			// so these can theoretically be changed.
			HashSet<Guid> sharedSettingIds = new HashSet<Guid>();
			// Shared ids are gathered from all blocks, because block settings are editable and may
			// change them.
			foreach (ReportBlockInstance blockInstance in ReportCompiler.EnumerateBlockInstances(this))
			{
				foreach (Guid guid in blockInstance.Metadata.SharedSettingIds)
				{
					sharedSettingIds.Add(guid);
				}
			}

			Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> editableSettings = new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();

			if (_dynamicMargins.HasDynamicMargins)
			{
				foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> osp in _reportSettings)
				{
					ReportDefinitionSettings local = osp.Value.FilterLocalSettings(_dynamicMargins.SettingNames);
					ReportDefinitionSettings shared = osp.Value.FilterSharedSettings(sharedSettingIds);

					editableSettings.Add(osp.Key, local.CombineWithShared(shared, sharedSettingIds));
				}
			}
			else if (sharedSettingIds.Count > 0)
			{
				// With no dynamic margins and no referenced shared settings, the result is an
				// empty dictionary.
				foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> osp in _reportSettings)
				{
					editableSettings.Add(osp.Key, osp.Value.FilterSharedSettings(sharedSettingIds));
				}
			}

			return editableSettings;
		}

		/// <summary>
		/// Notifies that the dynamic margins have changed and recompiles the appropriate data.
		/// </summary>
		/// <param name="marginsController">
		/// The new dynamic margins.
		/// </param>
		public void UpdateDynamicMargins(DynamicMarginsController marginsController)
		{
			// Unchanged margins skip the costly settings rebuild and leave IsModified as it is.
			if (!_dynamicMargins.Equals(marginsController))
			{
				_dynamicMargins.UpdateMargins(marginsController);

				UpdateDynamicMarginSettings();

				this.IsModified = true;
			}
		}

		/// <summary>
		/// Forces the update of dynamic margin settings.
		/// </summary>
		public void RefreshDynamicMarginSettings()
		{
			if (_areMarginSettingsStale)
			{
				UpdateDynamicMarginSettings();
			}
		}

		/// <summary>
		/// Updates the <see cref="Document.ReportBlockInstance.BlockSettings"/> with the modified
		/// value.
		/// </summary>
		/// <param name="blockInstance">
		/// The object whose settings are to be updated.
		/// </param>
		/// <param name="settings">
		/// The modified settings.
		/// </param>
		public void UpdateBlockSettingValues(ReportBlockInstance blockInstance, IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> settings)
		{
			ReportDefinitionSettings sharedSettings;
			ReportDefinitionSettings localSettings;

			foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> osp in settings)
			{
				// Local values go back to the block and shared values go to the report, so one
				// shared value edited from a block is seen by every owner.
				osp.Value.Split(out sharedSettings, out localSettings);

				// changes to the local settings are applied to the block.
				blockInstance.BlockSettings[osp.Key] = localSettings;

				// changes to shared settings are applied to the report.
				this.UpdateOwnedSharedSettings(osp.Key, sharedSettings);
			}

			blockInstance.OnPropertyChanged("BlockSettings");
			this.OnPropertyChanged("ReportSettings");
		}

		/// <summary>
		/// Updates the <see cref="Document.ComposedReport.ReportSettings"/> with the modified
		/// shared settings value.
		/// </summary>
		/// <param name="settings">
		/// The modified settings.
		/// </param>
		public void UpdateSharedSettingValues(IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> settings)
		{
			foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> osp in settings)
			{
				UpdateOwnedSharedSettings(osp.Key, osp.Value);
			}

			this.OnPropertyChanged("ReportSettings");
		}

		/// <summary>
		/// Temporarily cuts off all updated to change notification events until the
		/// returned object is disposed.
		/// </summary>
		/// <returns>
		/// An <see cref="IDisposable"/> implementation that must be disposed to restore
		/// change notification.
		/// </returns>
		public IDisposable DeferUpdates()
		{
			return new ReportUpdateDeferrer(this);
		}

		/// <summary>
		/// Serializes the <see cref="ComposedReport"/> to a string using <see cref="XmlWriter"/>.
		/// </summary>
		/// <returns>
		/// The serialized version of the <see cref="ComposedReport"/> as a string.
		/// </returns>
		public string Serialize()
		{
			StringBuilder strBuilder = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(strBuilder))
			{
				this.ToXml(writer);
			}
			return strBuilder.ToString();
		}

		/// <summary>
		/// Updates the composed report page size with the supplied page size new and custom width and height values.
		/// </summary>
		/// <param name="pageSize">
		/// The new page size.
		/// </param>
		/// <param name="width">
		/// Custom width in new units.
		/// </param>
		/// <param name="height">
		/// Custom height in new units.
		/// </param>
		public void UpdatePageSize(ReportingRequiredPageSize pageSize, string width, string height)
		{
			// A preset is applied only when it has both dimensions. Anything else switches to the
			// custom size and leaves the custom width and height as they are.
			if (pageSize != null && pageSize.Width != null && pageSize.Height != null)
			{
				bool isBeingRead = _isBeingRead;
				this.PageSize = pageSize;
				this._customPageWidth.NeutralSize = width;
				this._customPageHeight.NeutralSize = height;
				// This restores the read flag as it was on entry, around the width and height
				// assignments.
				_isBeingRead = isBeingRead;
				OnPropertyChanged("PageSize");
			}
			else
			{
				this.PageSize = _customPageSize;
			}
		}

		/// <summary>
		/// Updates the allowed context types from the blocks of the report.
		/// </summary>
		/// <param name="blockContextTypes"></param>
		public void UpdateAllowedContextTypes(IList<DataContextType> blockContextTypes)
		{
			// The block types are intersected with what is already selectable. If the result is
			// usable, the user's selection is cut down to its overlap with it. Otherwise the
			// selection is emptied.
			_contextTypesDescriptor.SelectableContextTypes = DefineCompatibleContextTypes(_contextTypesDescriptor.SelectableContextTypes, blockContextTypes);
			if (!this.AreBlockContextTypesIncompatible && _contextTypesDescriptor.SelectableContextTypes.Count > 0)
			{
				// If we have a valid allowed context types, then always properly reset the allowed list against the discovered allowable list.
				// This will override any entries that the user added via the MultiContextEditor Context selection window.
				AllowedContextTypes = DefineCompatibleContextTypes(_contextTypesDescriptor.SelectedContextTypes, _contextTypesDescriptor.SelectableContextTypes);
			}
			else
			{
				// Report blocks are not compatible - clear any Allowed (user added) context types.
				// This is done since the MultiContext is still set when the report definition is stored, but will not include the blocks.
				AllowedContextTypes = new List<DataContextType>();
			}

			return;
		}

		#endregion

		#region Internal members

		/// <summary>
		/// Check for changes in the public parameters of a report block.
		/// </summary>
		/// <param name="blockEntity"></param>
		internal void CheckBlockParameterDefinitionsForChanges(ReportBlock blockEntity)
		{
			if (_parameterChangeDetector != null)
			{
				_parameterChangeDetector.CheckBlockParameterDefinitionsForChanges(blockEntity.Template);
			}
		}

		/// <summary>
		/// Returns the PhysicalPageWidth and PhysicalPageHeight values that specify the drawable area on each page.
		/// </summary>
		/// <param name="pageWidth">
		/// The total printable size of the page (page width less left/right margins).
		/// </param>
		/// <param name="pageHeight">
		/// The total printable height of the page (page height less top/bottom margins).
		/// </param>
		internal void GetPageDimensions(out double pageWidth, out double pageHeight)
		{
			// Drawable area is the page minus its margins. Example: width 612 with 36 on each side
			// gives 540.
			pageWidth = _customPageWidth.PhysicalSizeOrDefault - (_leftPageMargin.PhysicalSizeOrDefault + _rightPageMargin.PhysicalSizeOrDefault);
			pageHeight = _customPageHeight.PhysicalSizeOrDefault - (_topPageMargin.PhysicalSizeOrDefault + _bottomPageMargin.PhysicalSizeOrDefault);
		}

		#endregion

		#region Private members

		private List<DataContextType> DefineCompatibleContextTypes(IList<DataContextType> firstContextTypes, IList<DataContextType> secondContextTypes)
		{
			// Intersects two lists of context types. Example: [A, B, C] and [B, D] give [B]. If
			// the first list is empty, the result is a copy of the second. If the second is empty,
			// the first is kept unchanged. If both have entries but share none, the result is
			// [Null], which marks the blocks as incompatible.
			List<DataContextType> commonContextType = new List<DataContextType>();

			//if the first one is not empty and the two are not exactly the same
			if (firstContextTypes != null && firstContextTypes.Count > 0)
			{
				commonContextType.AddRange(firstContextTypes);
				//and the second one is not empty either
				if (secondContextTypes != null && secondContextTypes.Count > 0)
				{
					//the common context type is the intersection of both
					for (int i = 0; i < commonContextType.Count; i++)
					{
						DataContextType currt = commonContextType[i];
						if (!secondContextTypes.Contains(currt))
						{
							// Remove drops the first matching entry. The index is then stepped
							// back so the element that shifted into this slot is still tested.
							commonContextType.Remove(currt);
							i--;
						}
					}
					// the block context types do not warrant a valid report, there is no point in having this report at all.
					// For this situation, the BlockContextTypes property will return a DataContextType Null as the allowed type.
					// This is the only situation where the block context types can be manipulated directly.
					if (commonContextType.Count == 0)
					{
						// After [Null] is produced, later intersections give [Null] again unless
						// the other list also holds Null. A block that conflicts once therefore
						// keeps the report marked incompatible for the rest of the scan.
						commonContextType.Add(DataContextType.Null);
					}
				}
			}
			else
			{
				//if report is empty (and the report has no allowed context types) both entities must have the same context type
				if (secondContextTypes != null && secondContextTypes.Count > 0)
				{
					commonContextType.AddRange(secondContextTypes);
				}
			}

			return commonContextType;
		}

		private void BeginDeferringUpdates()
		{
			// Deferrals nest. Each DeferUpdates call must be matched by one dispose, or queued
			// notifications are never fired.
			Interlocked.Increment(ref _deferrUpdateEvents);
		}

		/// <summary>
		/// Closing a deferral at the outermost level runs any pending renumbering and context
		/// update before the counter drops to zero. This happens while the counter is still 1, so
		/// the notifications those steps raise are still queued. They then go out together in
		/// FireDeferredChanges, not one at a time.
		/// </summary>
		private void EndDeferringUpdates()
		{
			// Clean up changes the deferred changes
			if (_deferrUpdateEvents == 1)
			{
				if (_renumberPagesPending)
				{
					RenumberPages();
				}

				if (_updateContextManagerPending)
				{
					UpdateContextRequirements();
				}
			}

			int ret = Interlocked.Decrement(ref _deferrUpdateEvents);

			// Fire off any remaining deferred changes.
			if (ret == 0)
			{
				// Queued notifications are flushed only when the outermost deferral ends. Nested
				// deferrals just decrement the counter.
				FireDeferredChanges();
			}
		}

		/// <summary>
		/// Load the composed report from the serialized data.
		/// </summary>
		/// <param name="reader">
		/// The reader.
		/// </param>
		private void InitialiseFromXml(XmlReader reader)
		{
			// Reading ends at the first end element at this level. Each known child element is
			// read by its own constructor.
			if (XmlInputHelper.GetNextNamedElement(reader, _tagComposedReport))
			{
				if (!reader.IsEmptyElement)
				{
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							switch (reader.Name)
							{
								case _tagPageSizeId:
								{
									Guid pageSizeId;

									if (!XmlInputHelper.TryReadGuid(reader, out pageSizeId))
									{
										// A page size id that cannot be read is skipped, and the
										// page size is left unset.
										continue;
									}

									this.PageSizeId = pageSizeId;
									break;
								}
								case _tagPageWidth:
								{
									_customPageWidth = new ComposerSize(this, reader);
									break;
								}
								case _tagPageHeight:
								{
									_customPageHeight = new ComposerSize(this, reader);
									break;
								}
								case _tagLeftMargin:
								{
									_leftPageMargin = new ComposerSize(this, reader);
									break;
								}
								case _tagTopMargin:
								{
									_topPageMargin = new ComposerSize(this, reader);
									break;
								}
								case _tagRightMargin:
								{
									_rightPageMargin = new ComposerSize(this, reader);
									break;
								}
								case _tagBottomMargin:
								{
									_bottomPageMargin = new ComposerSize(this, reader);
									break;
								}
								// Dynamic margins use a literal tag name that ToXml does not write
								// itself; DynamicMarginsController.ToXml writes it.
								case "DynamicMargins":
								{
									_dynamicMargins = new DynamicMarginsController(reader);
									break;
								}
								case _tagHeader:
								{
									_header = new ComposedReportPart(this, reader);
									break;
								}
								case _tagFooter:
								{
									_footer = new ComposedReportPart(this, reader);
									break;
								}
								case _tagBody:
								{
									_body = new ComposedReportPart(this, reader);
									break;
								}
								default:
								{
									XmlInputHelper.SkipXmlElement(reader);
									break;
								}
							}
						}
						else if (reader.NodeType == XmlNodeType.EndElement)
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates page number values and run-time page collection definitions.
		/// </summary>
		private void RenumberPages()
		{
			// Places body containers on pages in order. Example: body height 100 with containers
			// of 40, 50 and 30. Page 0 takes 40 (60 left) and 50 (10 left). The 30 does not fit,
			// so it starts page 1. A container taller than the whole body still lands on a page of
			// its own, because the fit test is skipped for the first item on a page.
			double printableBodyHeight = _body.PhysicalHeight;
			double remainingBodyHeight = printableBodyHeight;
			int pageNumber = 0;
			int pageItemCount = 0;
			int originalPageCount = 0;
			int containerIndex = 0;
			bool hasChangedPageNumbers = false;

			if (_body.StackedContainers.Count > 0)
			{
				// This holds the zero-based number of the last page before renumbering. It is
				// compared with the new last page number further down.
				originalPageCount = _body.StackedContainers[_body.StackedContainers.Count - 1].PageNumber;
			}

			// The renumbering runs inside a deferral, so the Replace events raised per container
			// are queued and fired as one batch.
			using (this.DeferUpdates())
			{
				ComposerCollection<ReportBlockContainer> bodyBlocks = _body.StackedContainers;

				foreach (ReportBlockContainer container in bodyBlocks)
				{
					double containerHeight = container.PhysicalHeight;

					// If this is not the first container in the page, then see if it fits on the page.
					// If its taller than the entire body, place it alone in a page of its own.
					if (pageItemCount > 0)
					{
						// The 0.001 tolerance keeps rounding noise in the heights from pushing a
						// container that exactly fills the page onto a new page. StartOnNewPage
						// forces a break, but only when something already sits on the current
						// page.
						if (Tolerance.IsGreaterThan(containerHeight, remainingBodyHeight, 0.001) || container.StartOnNewPage)
						{
							++pageNumber;
							pageItemCount = 0;
							remainingBodyHeight = printableBodyHeight;
						}
					}

					// Check if the page number has changed.
					if (container.PageNumber != pageNumber)
					{
						// A Replace event with the same container as both old and new item tells
						// listeners that this row changed without any change to the collection.
						NotifyCollectionChangedEventArgs args =
							new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, container, container, containerIndex);

						// Avoid deferrals, no point in having this layout logic interfere with it.
						_renumberPagesPending = false;
						// The flag is cleared just before this call. Routing the event through
						// OnChildCollectionChanged sets it again, because the source is the body's
						// container list.
						this.OnChildCollectionChanged(bodyBlocks, args);

						// Make sure we keep track of changed page numbers, since we defer deleting the flag later.
						hasChangedPageNumbers = true;
					}

					// Store the page number and update the relative y position of the next container.
					container.PageNumber = pageNumber;
					// The remaining height can go negative when a container taller than the page
					// is placed alone. The next container then always breaks to a new page.
					remainingBodyHeight -= containerHeight;
					++pageItemCount;
					++containerIndex;
				}

				// If page numbers has changed, we need to send out a surrogate change notification.
				// This allows the last page number change to be automatically propagated.
				if (pageNumber != originalPageCount)
				{
					// originalPageCount and pageNumber are both zero-based last-page numbers, so
					// this fires only when the page count really changed.
					this.OnNonDocumentPropertyChanged("PageCount");
				}

				// If page numbers really changed, notify this change too.  It's guarded as there is
				// no need to whack virtual listviews every time someone saves.
				if (hasChangedPageNumbers)
				{
					this.OnNonDocumentPropertyChanged("PageNumbering");
				}

				// Reset the pending flags.
				_renumberPagesPending = false;
			}

			// Mark the renumbering as finished, so we don't recalc as a result
			// of the above calls.
			_renumberPagesPending = false;
		}

		/// <summary>
		/// Sorts child change notifications into follow-up work. Body height changes mark
		/// pagination pending. Margin changes also mark the dynamic margin settings stale.
		/// </summary>
		private void HandleChildPropertyChanged(ComposerBase source, string property)
		{
			// Special case ignore changes while reading from the database
			if (this._isBeingRead)
			{
				return;
			}

			if (source == this)
			{
				// The page size id and size map onto the physical width and height, which are
				// re-announced here.
				if (property == _tagPageSizeId || property == "PageSize")
				{
					// These are surrogates for quautities that are no longer tracked by the
					// ComposedReport itself, but passed on to child entities.
					OnNonDocumentPropertyChanged("PhysicalPageWidth");
					OnNonDocumentPropertyChanged("PhysicalPageHeight");
				}
				else if (property == "PhysicalPageHeight")
				{
					// A page height change is passed on as a body height change, which marks
					// pagination pending through the body branch below.
					_body.OnNonDocumentPropertyChanged("PhysicalHeight");
				}
			}
			else if (source == _customPageWidth)
			{
				OnNonDocumentPropertyChanged("PhysicalPageWidth");

				// Update the preset page size for a current value of the width and height. Otherwise set this to the custom page size.
				double customPageWidth = _customPageWidth.PhysicalSizeOrDefault;
				if (_pageSize != null)
				{
					// The preset page size is dropped in favour of the custom one only when the
					// new value matches neither of the preset's two dimensions. The match allows a
					// tolerance of 4.
					if (!Tolerance.IsNearEqual((double)_pageSize.Width.GetValueOrDefault(), customPageWidth, 4) && 
                        !Tolerance.IsNearEqual((double)_pageSize.Height.GetValueOrDefault(), customPageWidth, 4))
					{
						PageSize = _customPageSize;
					}
				}
			}
			else if (source == _customPageHeight)
			{
				OnNonDocumentPropertyChanged("PhysicalPageHeight");

				// Update the preset page size for a current value of the width and height. Otherwise set this to the custom page size.
				double customPageHeight = _customPageHeight.PhysicalSizeOrDefault;
				if (_pageSize != null)
				{
                    if (!Tolerance.IsNearEqual((double)_pageSize.Width.GetValueOrDefault(), customPageHeight, 4) &&
                        !Tolerance.IsNearEqual((double)_pageSize.Height.GetValueOrDefault(), customPageHeight, 4))
					{
						PageSize = _customPageSize;
					}
				}
			}
			else if (source == _header)
			{
				// If the height of the page header has changed then the body of the report must also change and hence call RenumberPage.
				if (property == "PhysicalHeight")
				{
					// A header height change is passed on as a body height change, so the pages
					// are renumbered.
					_body.OnNonDocumentPropertyChanged("PhysicalHeight");
				}
			}
			else if (source == _footer)
			{
				// If the height of the page footer has changed then the body of the report must also change and hence call RenumberPage.
				if (property == "PhysicalHeight")
				{
					_body.OnNonDocumentPropertyChanged("PhysicalHeight");
				}
			}
			else if (source == _bottomPageMargin)
			{
				// If the height of the bottom page margin has changed then the body of the report must also change and hence call RenumberPage.
				_body.OnNonDocumentPropertyChanged("PhysicalHeight");
				_renumberPagesPending = true;
				_areMarginSettingsStale = true;
			}
			else if (source == _topPageMargin)
			{
				// If the height of the top page margin has changed then the body of the report must also change and hence call RenumberPage.
				_body.OnNonDocumentPropertyChanged("PhysicalHeight");
				_renumberPagesPending = true;
				_areMarginSettingsStale = true;
			}
			else if (source == _leftPageMargin)
			{
				// Left and right margins do not affect vertical pagination, so they only mark the
				// margin settings stale.
				_areMarginSettingsStale = true;
			}
			else if (source == _rightPageMargin)
			{
				_areMarginSettingsStale = true;
			}
			else if (source == _body)
			{
				if (property == "PhysicalHeight")
				{
					_renumberPagesPending = true;
				}
			}
		}

		/// <summary>
		/// Tracks which structural changes need pagination or a context rebuild.
		/// </summary>
		private void HandleChildCollectionChanged(ComposerBase collection, NotifyCollectionChangedEventArgs changes)
		{
			if (this._isBeingRead)
			{
				return;
			}

			if (collection == _body.StackedContainers)
			{
				_renumberPagesPending = true;

				if (changes.Action == NotifyCollectionChangedAction.Move)
				{
					// A move keeps the total height unchanged, so the body height is re-announced
					// here. This makes listeners of the body height see the reordering.
					this.OnChildPropertyChanged(_body, "PhysicalHeight", false);
				}
			}

			if (changes.Action == NotifyCollectionChangedAction.Remove || changes.Action == NotifyCollectionChangedAction.Add)
			{
				// We need to monitor changes to the block instances.
				IList blocksChanged = changes.Action == NotifyCollectionChangedAction.Remove ? changes.OldItems : changes.NewItems;
				// One block or container among the added or removed items is enough to schedule a
				// context rebuild, so the scan stops at the first.
				foreach (object o in blocksChanged)
				{
					if (o is ReportBlockInstance || o is ReportBlockContainer)
					{
						_updateContextManagerPending = true;
						return;
					}
				}
			}
		}

		private void FireDeferredChanges()
		{
			// This lock also guards the collection change dictionary, matching the lock taken
			// where changes are queued.
			lock (_deferredPropertyChanges)
			{
				// Deal with collection change first, since they involve more changes in the
				// underlying report definition.
				List<ComposerBase> collectionsChanged = new List<ComposerBase>(_deferredCollectionChanges.Keys);
				foreach (ComposerBase collection in collectionsChanged)
				{
					List<NotifyCollectionChangedEventArgs> collectionChanges;
					if (_deferredCollectionChanges.TryGetValue(collection, out collectionChanges))
					{
						// Collection changes are fired in the order they were queued.
						while (collectionChanges.Count > 0)
						{
							NotifyCollectionChangedEventArgs collectionChange = collectionChanges[0];
							collectionChanges.RemoveAt(0);

							collection.FireCollectionChangedEvent(collectionChange);
						}

						// Once all pending changes have been fired, remove it from the deferreds.
						_deferredCollectionChanges.Remove(collection);
					}
				}

				// Deal with the non-collection changes.
				List<ComposerBase> propertiesChanged = new List<ComposerBase>(_deferredPropertyChanges.Keys);
				foreach (ComposerBase property in propertiesChanged)
				{
					HashSet<string> propertyChanges;
					if (_deferredPropertyChanges.TryGetValue(property, out propertyChanges))
					{
						IList<string> propertyNames = new List<string>(propertyChanges);
						while (propertyNames.Count > 0)
						{
							string propertyName = propertyNames[0];
							propertyNames.RemoveAt(0);

							// Each queued property name is fired at most once.
							if (propertyChanges.Remove(propertyName))
							{
								property.FirePropertyChangedEvent(propertyName);
							}
						}

						// Once all pending changes have been fired, remove it from the deferreds.
						_deferredPropertyChanges.Remove(property);
					}
				}
			}
		}

		private void UpdateContextRequirements()
		{
			// Rebuilds the context requirements from scratch. The secondary type is reset to
			// Command, the primary manager is cleared, and the selectable types and incompatible
			// names are emptied before the parts are scanned again.
			DataContextType oldPrimaryContextType = this.PrimaryContextType;
			this.BlockContextType = DataContextType.Command;

			// Select a reasonable PrimaryContext can go about clearing out all the
			// possibilities.  The preferred one is obvious any block in the header of the
			// body (in that order), but if there are none, then there is no primary
			// context type.
			_primaryContextManager = null;
			_contextTypesDescriptor.SelectableContextTypes = new List<DataContextType>();
			_incompatibleBlockNames = new HashSet<string>();

			// Header blocks are scanned first, then the body. The footer is scanned only when
			// neither of those calls returns true.
			if (!UpdateContextRequirements(_header) && !UpdateContextRequirements(_body))
			{
				UpdateContextRequirements(_footer);
			}

			// Once the new AllowedContextTypes are set, we need to make sure that none of the existing
			// selected (stored by the user) context types are missing in the new Allowable list.
			if (this.AreBlockContextTypesIncompatible)
			{
				// If the blocks are not compatible, there is no point in having this report at all.  We need to clear out all allowed context types.  The next time the
				// report is saved the error block checking business rule will catch it and prevent the report from saving correctly.
				this.AllowedContextTypes.Clear();
			}
			else
			{
				// Replace the selected DataContextTypes with the matching Allowed DataContextType.
				foreach (DataContextType selectedContext in _contextTypesDescriptor.SelectedContextTypes)
				{
					// A single selected type that is no longer selectable replaces the whole
					// selection with the current selectable list.
					if (!_contextTypesDescriptor.SelectableContextTypes.Contains(selectedContext))
					{
						// Assigning through the property also rewrites the entity's MultiContext
						// text. The loop exits at once, because the list it walks has just been
						// replaced.
						this.AllowedContextTypes = new List<DataContextType>(_contextTypesDescriptor.SelectableContextTypes);
						break;
					}
				}
			}

			// The pending flag is cleared only after the full rebuild. A context update requested
			// during it is therefore not lost before this point.
			_updateContextManagerPending = false;
		}

		private bool UpdateContextRequirements(ComposedReportPart part)
		{
			foreach (ReportBlockContainer container in part.StackedContainers)
			{
				if (UpdateContextRequirements(container))
				{
					return true;
				}
			}

			return UpdateContextRequirements(part.PageBlocks); ;
		}

		private bool UpdateContextRequirements(ReportBlockContainer container)
		{
			FloatingBlockContainer floating = container as FloatingBlockContainer;
			if (floating != null)
			{
				// A floating container's entries are scanned through their alternate block
				// containers.
				foreach (FloatingBlock block in floating.FloatingBlocks)
				{
					UpdateContextRequirements(block.AlternateBlock);
				}
			}
			else
			{
				AlternateBlockContainer alternating = container as AlternateBlockContainer;
				if (alternating != null)
				{
					foreach (ReportBlockInstance block in alternating.ReportBlocks)
					{
						if (block.Metadata != null && block.Metadata.BlockEntity != null)
						{
							DataContextType primaryContextType = block.Metadata.BlockEntity.RequiredDataContext;

							// The contexts registered as parents, which must be defined by this
							// report in order for the block to execute properly.
							List<DataContextType> reportContexts = block.Metadata.RequiredParentContextTypes;

							// The first block found with a context manager becomes the primary
							// one. Later blocks do not replace it.
							if (_primaryContextManager == null)
							{
								IContextManager blockContextManager = block.Metadata.PrimaryContextManager;
								if (blockContextManager != null)
								{
									_primaryContextManager = blockContextManager;

									// Keep the supported context types in sync with the context manager.
									UpdateSupportedContextTypes();
								}
							}

							// Update the selectable (Compatible) context types list with the intersection with any ParentContextTypes that are already in the list.
							// Note that this will null out the CompatibleContextTypes if they are initially set, but there is no intersection with the ParentContextTypes for this block.
							_contextTypesDescriptor.SelectableContextTypes = this.DefineCompatibleContextTypes(_contextTypesDescriptor.SelectableContextTypes, reportContexts);
							// This block's name is recorded only once the running intersection has
							// collapsed to [Null]. Every block scanned after that point is also
							// recorded.
							if (this.AreBlockContextTypesIncompatible)
							{
								_incompatibleBlockNames.Add(block.Metadata.BlockEntity.Name);
							}

							// Query blocks can (at any amount in the document) override the default secondary context type to a more specific setting.
							if (this.BlockContextType == DataContextType.Command && primaryContextType != DataContextType.Command)
							{
								this.BlockContextType = primaryContextType;
							}
						}
					}
				}
			}

			// Continuing processing.
			return false;
		}

		private void UpdateReportDefinitionMultiContext()
		{
			_reportEntity.MultiContext = DataContextHelper.CreateMultiContextText(_contextTypesDescriptor.SelectedContextTypes);
		}

		/// <summary>
		/// Loads the report settings collection.
		/// </summary>
		/// <remarks>
		/// <para>The application settings collection includes the union of all application settings that pertain to the
		/// <see cref="ComposedReport"/> (via FK to the <see cref="ReportDefinition.Id"/>).
		/// </para>
		/// <para> An object of type: <see cref="ReportingSettingsOwnerType"/> is the key to the Dictionary. Each item in this
		/// collection constitutes a collection of the settings that pertain to that owner-type.
		/// </para>
		/// <para>Owner types:
		/// <list type="bullet">
		/// <item>
		///     <term>ReportDefinition</term>
		///     <description>The setting belongs to a <see cref="ReportDefinition"/>.</description>
		/// </item>
		/// <item>
		///     <term>Block</term>
		///     <description>The setting belongs to a block (represented by a <see cref="ReportDefinitionSetting"/>
		///     object).</description>
		/// </item>
		/// </list>
		/// </para>
		///<para>
		///<see cref="ReportDefinitionSetting"/> objects are mutable. A <see cref="ReportDefinitionSetting"/> can be shared
		///by multiple owners; in this case they are singletons (unique), rather than values (duplicated). The mutable
		///<see cref="ReportDefinitionSetting"/> object represents the master: as it mutates, so does the settings of
		///all the owners that use it.
		///</para>
		/// </remarks>
		private void LoadSettings()
		{
			// Settings are loaded fresh each time. Groups named after a block instance are copied
			// into that block's settings for every owner type.
			_reportSettings = new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();

			IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> reportSettings =
				ReportDefinitionSettingsHelper.GetSettings(LoggedInUserHelper.UserId, _reportEntity, null, _allowedOwnerTypes);

			// Build a list of local settings that actually should belong to the ReportDefinition.
			IEnumerable<ComposerModel.Document.ReportBlockInstance> blocks = ReportCompiler.EnumerateBlockInstances(this);
			IDictionary<string, ReportSettingDefinition> allSharedSettingDefs = ReportingDataProvider.GetAllSharedSettings(false);
			HashSet<Guid> sharedSettingIds = ExtractSharedSettingIds(allSharedSettingDefs);

			foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> osp in reportSettings)
			{
				// Move any foreign group settings to the owning blocks.
				ReportDefinitionSettings original = osp.Value;
				foreach (ComposerModel.Document.ReportBlockInstance block in blocks)
				{
					block.BlockSettings[osp.Key] = original.FilterGroups(block.InstanceName);
				}

				// Split into shared & local settings.
				ReportDefinitionSettings local = original.FilterLocalSettings(_dynamicMargins.SettingNames);
				ReportDefinitionSettings shared = original.FilterSharedSettings(allSharedSettingDefs.Values);

				// The report keeps only the dynamic margin local settings, combined with all
				// shared settings.
				_reportSettings[osp.Key] = local.CombineWithShared(shared, sharedSettingIds);
			}
		}

		/// <summary>
		/// Rebuilds the report settings from a freshly compiled and parsed copy of the report, so
		/// new dynamic margin settings get their definitions.
		/// </summary>
		private void UpdateDynamicMarginSettings()
		{
			Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> originalSettings = _reportSettings;
			_reportSettings = new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();

			// Re-parse actual settings from RDL.
			string report = ReportCompiler.CompileComposedReport(this);
			RDLParser parser = new RDLParser(report, _reportEntity.Id);
			Report rdef = parser.Parse(false);

			IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> reportSettings =
				ReportDefinitionSettingsHelper.GetSettings(
					LoggedInUserHelper.UserId,
					_reportEntity,
					rdef.ReportDefinition,
					_allowedOwnerTypes);

			IEnumerable<ReportBlockInstance> blocks = ReportCompiler.EnumerateBlockInstances(this);
			IDictionary<string, ReportSettingDefinition> allSharedSettingDefs = ReportingDataProvider.GetAllSharedSettings(false);
			HashSet<Guid> sharedSettingIds = ExtractSharedSettingIds(allSharedSettingDefs);

			foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> osp in reportSettings)
			{
				ReportDefinitionSettings local = osp.Value.FilterLocalSettings(_dynamicMargins.SettingNames);
				// The group keyed by the empty name takes the report's description.
				ReportDefinitionSettingGroup group = local[string.Empty];
				if (group != null)
				{
					group.Description = _reportEntity.Description;
				}

				ReportDefinitionSettings shared = osp.Value.FilterSharedSettings(allSharedSettingDefs.Values);
				local = local.CombineWithShared(shared, sharedSettingIds);

				// Values edited earlier are copied over the rebuilt settings. The previous
				// dictionary must contain every owner type returned here.
				local.Update(originalSettings[osp.Key]);

				_reportSettings[osp.Key] = local;
			}

			this.OnPropertyChanged("ReportSettings");
			// Cleared only after a successful rebuild. RefreshDynamicMarginSettings retries while
			// it stays set.
			_areMarginSettingsStale = false;
		}

		private static HashSet<Guid> ExtractSharedSettingIds(IDictionary<string, ReportSettingDefinition> sharedSettingDefs)
		{
			HashSet<Guid> sharedSettingIds = new HashSet<Guid>();
			foreach (ReportSettingDefinition def in sharedSettingDefs.Values)
			{
				if (def.SharedSettingDefinitionId != null)
				{
					sharedSettingIds.Add(def.SharedSettingDefinitionId.Value);
				}
			}

			return sharedSettingIds;
		}

		/// <summary>
		/// Gets unique portion of a path.
		/// </summary>
		/// <param name="path">
		/// The path to search.
		/// </param>
		/// <param name="elementSeparator">
		/// The separator between elements.
		/// </param>
		/// <returns>
		/// The first unique portion of the path.
		/// </returns>
		private static string GetFirstPathElement(string path, string elementSeparator)
		{
			// Returns the text before the first separator. Example: "a/b/c" with "/" gives "a". An
			// empty separator returns the whole path.
			if (string.IsNullOrEmpty(path))
			{
				return string.Empty;
			}
			if (string.IsNullOrEmpty(elementSeparator))
			{
				return path;
			}

			int pos = path.IndexOf(elementSeparator);
			return pos < 0 ? path : path.Substring(0, pos);
		}

		private void OnReportBlocksChanged(object sender, ReportBlocksChangedEventArgs e)
		{
			// Blocks are refreshed only when at least one changed block is used by this report.
			if (e.ChangedBlockIds.Count > 0)
			{
				// See if anything on the ComposedReport needs updating.
				ReportBlockInstance[] blockInstances = ReportCompiler.EnumerateBlockInstances(this);
				HashSet<Guid> usedBlockIds = new HashSet<Guid>();
				foreach (ReportBlockInstance blockInstance in blockInstances)
				{
					usedBlockIds.Add(blockInstance.Metadata.ReportBlockId);
				}

				bool isUpdateRequired = false;
				foreach (Guid changedBlockId in e.ChangedBlockIds)
				{
					if (usedBlockIds.Contains(changedBlockId))
					{
						isUpdateRequired = true;
						break;
					}
				}

				if (isUpdateRequired)
				{
					// The per-block Metadata notifications, the renumbering and the context
					// rebuild go out as one deferred batch.
					using (this.DeferUpdates())
					{
						// A Pretty blunt instrument, but it get the job done.
						foreach (ReportBlockInstance blockInstance in blockInstances)
						{
							blockInstance.OnNonDocumentPropertyChanged("Metadata");
						}

						this.RenumberPages();
						this.UpdateContextRequirements();
					}
				}
			}
		}

		/// <summary>
		/// Keeps the descriptor's supported types in step with the current primary manager.
		/// </summary>
		private void UpdateSupportedContextTypes()
		{
			_contextTypesDescriptor.SupportedContextTypes = DataProviderHelper.RetrieveSupportedContextTypes(_primaryContextManager);
			OnPropertyChanged("ContextTypesDescriptor");
		}

		/// <summary>
		/// Handler for <see cref="PropertyChanged"/> from margin objects.
		/// </summary>
		/// <remarks>
		/// Used to update the width/height of the report definition layout pane.
		/// </remarks>
		private void OnMarginChanged(object sender, PropertyChangedEventArgs e)
		{
			// These checks keep the margins from exceeding the page. A margin pair that would
			// exceed the current page throws, and otherwise raises the page's minimum to the new
			// sum.
			if (e.PropertyName == "PhysicalSize")
			{
				ComposerSize size = (ComposerSize)sender;
				if (size == _leftPageMargin || size == _rightPageMargin)
				{
					double width = _leftPageMargin.PhysicalSizeOrDefault + _rightPageMargin.PhysicalSizeOrDefault;

					if (_customPageWidth.PhysicalSizeOrDefault < width)
					{
						throw new Exception(ReportingResourceHelper.GetResourceString("ComposerReport_InvalidPageWidth"));
					}
					else
					{
						_customPageWidth.Minimum = width;
					}
				}
				else if (size == _topPageMargin || size == _bottomPageMargin)
				{
					double height = _topPageMargin.PhysicalSizeOrDefault + _bottomPageMargin.PhysicalSizeOrDefault;

					if (_customPageHeight.PhysicalSizeOrDefault < height)
					{
						throw new Exception(ReportingResourceHelper.GetResourceString("ComposerReport_InvalidPageHeight"));
					}
					else
					{
						_customPageHeight.Minimum = height;
					}
				}
			}
		}

		/// <summary>
		/// Handler for <see cref="PropertyChanged"/> from page width and height objects.
		/// </summary>
		/// <remarks>
		/// Used to update the width/height of the report definition layout pane.
		/// </remarks>
		private void OnPageSizeChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "PhysicalSize")
			{
				var size = sender as ComposerSize;

				// A zero page dimension is rejected before the margin comparison. A valid change
				// may swap between a preset and the custom size.
				if (size.PhysicalSize == 0)
				{
					throw new Exception(ReportingResourceHelper.GetResourceString("ComposerReport_InvalidPageSize"));
				}
				else if (size == _customPageWidth)
				{
					double width = _leftPageMargin.PhysicalSizeOrDefault + _rightPageMargin.PhysicalSizeOrDefault;

					if (size.PhysicalSizeOrDefault < width)
					{
						throw new Exception(ReportingResourceHelper.GetResourceString("ComposerReport_InvalidPageWidth"));
					}
					else
					{
						RefreshPresetPageSize();
					}
				}
				else if (size == _customPageHeight)
				{
					double height = _topPageMargin.PhysicalSizeOrDefault + _bottomPageMargin.PhysicalSizeOrDefault;

					if (size.PhysicalSizeOrDefault < height)
					{
						throw new Exception(ReportingResourceHelper.GetResourceString("ComposerReport_InvalidPageHeight"));
					}
					else
					{
						RefreshPresetPageSize();
					}
				}
			}
		}

		/// <summary>
		/// Refreshes the preset page size (update if available, otherwise set the custom page size).
		/// </summary>
		private void RefreshPresetPageSize()
		{
			if (!_isBeingRead && _customPageWidth.IsValid && _customPageHeight.IsValid)
			{
				// The preset is looked up only while the custom size (or no size) is selected. A
				// chosen preset is therefore never swapped for another preset here.
				if (_pageSize == null || _pageSize == _customPageSize)
				{
					double width = _customPageWidth.PhysicalSizeOrDefault;
					double height = _customPageHeight.PhysicalSizeOrDefault;

					var presetSize = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingPageSize(width, height);
					if (presetSize == null)
					{
						// Custom page size is not yet assigned, update.
						if (_pageSize != _customPageSize)
						{
							this.UpdatePageSize(_customPageSize, _customPageWidth.NeutralSize, _customPageHeight.NeutralSize);
						}
					}
					else
					{
						this.UpdatePageSize(presetSize, _customPageWidth.NeutralSize, _customPageHeight.NeutralSize);
					}
				}
			}
		}

		/// <summary>
		/// Updates the <see cref="Document.ComposedReport.ReportSettings"/> with the modified
		/// shared settings value.
		/// </summary>
		/// <param name="ownerType">
		/// The <see cref="ReportingSettingsOwnerType"/> of the modified settings.
		/// </param>
		/// <param name="settings">
		/// The modified settings.
		/// </param>
		private void UpdateOwnedSharedSettings(ReportingSettingsOwnerType ownerType, ReportDefinitionSettings settings)
		{
			ReportDefinitionSettings existingValues;
			if (_reportSettings.TryGetValue(ownerType, out existingValues))
			{
				// The existing settings object is updated in place, so owners holding it see the
				// new values. A new owner type is stored as given.
				existingValues.Update(settings);
			}
			else
			{
				_reportSettings[ownerType] = settings;
			}
		}

		#endregion

		#region ComposerItem Members

		public override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement(_tagComposedReport);
			{
				// No page size id is written for a custom page size. Width and height are always
				// written.
				if (_pageSizeId != null)
				{
					writer.WriteElementString(_tagPageSizeId, _pageSizeId.Value.ToString());
				}
				writer.WriteElementString(_tagPageWidth, _customPageWidth.DisplaySize);
				writer.WriteElementString(_tagPageHeight, _customPageHeight.DisplaySize);
				writer.WriteElementString(_tagLeftMargin, _leftPageMargin.DisplaySize);
				writer.WriteElementString(_tagTopMargin, _topPageMargin.DisplaySize);
				writer.WriteElementString(_tagRightMargin, _rightPageMargin.DisplaySize);
				writer.WriteElementString(_tagBottomMargin, _bottomPageMargin.DisplaySize);

				_dynamicMargins.ToXml(writer);

				writer.WriteStartElement(_tagHeader);
				{
					_header.ToXml(writer);
				}
				writer.WriteEndElement();

				writer.WriteStartElement(_tagFooter);
				{
					_footer.ToXml(writer);
				}
				writer.WriteEndElement();

				writer.WriteStartElement(_tagBody);
				{
					_body.ToXml(writer);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		protected override void OnChildPropertyChanged(ComposerBase source, string property, bool isDocProperty)
		{
			HandleChildPropertyChanged(source, property);

			// Only document properties mark the report as modified. View-only changes are still
			// forwarded.
			if (isDocProperty)
			{
				// If the source wasn't a document property (i.e. doesn't affect the database)
				// don't mark the whole report as modified.
				this.IsModified = true;
			}

			if (_deferrUpdateEvents == 0)
			{
				// Pending pagination runs before the event fires, so listeners see current page
				// numbers.
				if (_renumberPagesPending)
				{
					this.RenumberPages();
				}

				source.FirePropertyChangedEvent(property);
			}
			else
			{
				lock (_deferredPropertyChanges)
				{
					HashSet<string> propertyChanges;
					if (_deferredPropertyChanges.TryGetValue(source, out propertyChanges))
					{
						// Even if we repeat a property change, we still only need to announce it
						// once since we're going to update the entire UI at one go anyways.
						propertyChanges.Add(property);
					}
					else
					{
						propertyChanges = new HashSet<string>();
						propertyChanges.Add(property);

						_deferredPropertyChanges.Add(source, propertyChanges);
					}
				}
			}
		}

		protected override void OnChildCollectionChanged(ComposerBase collection, NotifyCollectionChangedEventArgs change)
		{
			HandleChildCollectionChanged(collection, change);

			// Every collection change marks the report as modified, whether or not it is deferred.
			this.IsModified = true;

			if (_deferrUpdateEvents == 0)
			{
				if (_renumberPagesPending)
				{
					this.RenumberPages();
				}

				if (_updateContextManagerPending)
				{
					this.UpdateContextRequirements();
				}

				collection.FireCollectionChangedEvent(change);
			}
			else
			{
				lock (_deferredPropertyChanges)
				{
					List<NotifyCollectionChangedEventArgs> collectionChanges;
					if (_deferredCollectionChanges.TryGetValue(collection, out collectionChanges))
					{
						// Unlike property changes, collection changes are all kept in order,
						// because each carries its own items and index.
						collectionChanges.Add(change);
					}
					else
					{
						collectionChanges = new List<NotifyCollectionChangedEventArgs>();
						collectionChanges.Add(change);

						_deferredCollectionChanges.Add(collection, collectionChanges);
					}
				}
			}
		}

		protected override void DoCleanUp()
		{
			base.DoCleanUp();

			// The static cache event and the size handlers are detached before the children are
			// cleaned up.
			ReportBlockCache.Instance.ReportBlocksChanged -= OnReportBlocksChanged;

			_customPageHeight.PropertyChanged -= OnPageSizeChanged;
			_customPageWidth.PropertyChanged -= OnPageSizeChanged;
			_leftPageMargin.PropertyChanged -= OnMarginChanged;
			_topPageMargin.PropertyChanged -= OnMarginChanged;
			_rightPageMargin.PropertyChanged -= OnMarginChanged;
			_bottomPageMargin.PropertyChanged -= OnMarginChanged;

			if (_header != null)			{ _header.CleanUp(); }
			if (_footer != null)			{ _footer.CleanUp(); }
			if (_body != null)				{ _body.CleanUp(); }
			if (_customPageWidth != null)	{ _customPageWidth.CleanUp(); }
			if (_customPageHeight != null)	{ _customPageHeight.CleanUp(); }
			if (_leftPageMargin != null)	{ _leftPageMargin.CleanUp(); }
			if (_topPageMargin != null)		{ _topPageMargin.CleanUp(); }
			if (_rightPageMargin != null)	{ _rightPageMargin.CleanUp(); }
			if (_bottomPageMargin != null)	{ _bottomPageMargin.CleanUp(); }
		}

		#endregion
	}
}
