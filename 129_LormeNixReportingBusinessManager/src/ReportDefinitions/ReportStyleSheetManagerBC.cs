namespace LormeNix.Reporting.BusinessManagers.ReportDefinitions
{
	using System;
	using System.Collections.Generic;
	using System.Data.SqlTypes;
	using System.Linq;
	using System.Text;
	using System.Xml;

	using LormeNix.Infrastructure.Entity;
	using LormeNix.Infrastructure.ManagerBC;

	using LormeNix.Reporting.BusinessEntities;
	using LormeNix.Reporting.BusinessEntities.ImageLibrary;
	using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
	using LormeNix.Reporting.BusinessLogic;
	using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
	using LormeNix.Reporting.BusinessManagers.Helpers;
	using LormeNix.Reporting.BusinessManagers.ImageLibrary;
	using LormeNix.Reporting.RawDataAccess;
	using LormeNix.Reporting.Resources;

	using LormeNix.Foundation.Validation;

	/// <summary>
	/// Business Manager Component - ReportStyleSheet Business Logic.
	/// This component is responsible for enforcing all business rules related to the
	/// ReportStyleSheet object type. This guarantees that all the required business logic
	/// of the system is enforced regardless of how this manager BC is called from other components.
	/// Errors that are identified will throw an exception and the entire call will be abandoned. *
	/// </summary>
	public class ReportStyleSheetManagerBC : BaseParentManagerBC<ReportStyleSheet, ReportStyleSheetManagerBC>
		, ICombinedDataTransferManager
	{
		#region MANAGER BC Overrides

		/// <summary>
		/// Gets a hash set of members that should be ignored when performing a comparison in the XmlCompareWorker
		/// </summary>
		public override HashSet<string> ComparisonFieldsToIgnore
		{
			get
			{
				// Sequence numbers and the user-defined flag differ between systems for the same
				// style, so comparisons ignore them and a moved style matches its counterpart by
				// content.
				return new HashSet<string>(new[] { "_sequence", "_isUserDefined" });
			}
		}

		/// <summary>
		/// In order to be able to properly check uniqueness against all style entries, need to merge into a single collection
		/// </summary>
		/// <param name="transactionManager">The transaction manager</param>
		/// <param name="entity">the newly imported entity</param>
		/// <param name="parentEntity">the parent entity, always null</param>
		/// <param name="transferTarget">The transfer show where they are going to, used for uniqueness testing</param>
		/// <returns>true if unique when merged with other user styles, false otherwise</returns>
		public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
		{
			var style = entity as StyleInstance;

			//have to merge all the style sheets into one using readonly since changes are being made
			if (transactionManager != null && style != null)
			{
				var items = this.RetrieveAllItems(transactionManager, null);

				if (items != null)
				{//then iterate over the style entities to test for the name
					foreach (var existing in items)
					{
						var current = existing as StyleInstance;

						// Names are compared with ordinal, case-sensitive equality. Names
						// differing only in case count as unique.
						if (current != null && current.Name == style.Name)
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Retrieve all the items associated with this manager instance.
		/// </summary>
		/// <param name="transactionManager">the transaction manager</param>
		/// <param name="availableEntities">available entities</param>
		/// <returns>a list of business entities, null if no items available</returns>
		public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
		{
			var result = new List<IDataMoverIntegration>();

			//have to merge all the style sheets into one using readonly since changes are being made
			if (transactionManager != null)
			{
				// Both sheets are merged by style name into one dictionary, so each name appears
				// once in the result.
				var all = new Dictionary<string, StyleInstance>();
				var globalLormeNixSheet = this.GetGlobalStyleSheet(false, transactionManager);
				var globalUserSheet = this.GetGlobalStyleSheet(true, transactionManager);

				ReportStyleSheetBC.StyleListFromSheet(globalLormeNixSheet, all);
				ReportStyleSheetBC.StyleListFromSheet(globalUserSheet, all);

				result.AddRange(all.Values);
			}

			return result;
		}

		/// <summary>
		/// Creates an entity that can be saved in the database from an incoming data mover integration entity
		/// </summary>
		/// <param name="id">The normal identifier for the new entity, not needed here since new style is saved to new row</param>
		/// <param name="copyEntity">Entity to copy</param>
		/// <param name="transactionManager">The transaction manager</param>
		/// <param name="transferTarget">The transfer show where they are going to, used for uniqueness testing</param>
		/// <returns>new entity that can be saved</returns>
		public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
		{
			var copyStyle = copyEntity as StyleInstance;

			if (copyStyle != null)
			{
				var sequence = 0;
				var itemList = this.RetrieveAllItems(transactionManager, null);

				if (itemList != null)
				{
					foreach (var item in itemList)
					{
						var current = item as StyleInstance;

						if (current != null)
						{
							sequence = Math.Max(sequence, current.Sequence);
						}
					}

					// The copy is placed after the highest existing sequence, offset by its own
					// sequence. For example, with an existing max of 7 and a copy at 2, the result
					// is 8 + 2 = 10.
					++sequence;//take the max then increase by 1 to be the largest
				}

				sequence += copyStyle.Sequence;

				// The copy is always saved as user-defined, whatever flag the source had.
				return new StyleInstance(copyStyle.Name, sequence, true, copyStyle.InnerStyleXml);
			}

			return null;
		}

		/// <summary>
		/// Creates and populates a report design data entity from the xml report design.
		/// </summary>
		/// <param name="node">The xml node for a report design data entity.</param>
		/// <returns>The report design data entity.</returns>
		public override IDataMoverIntegration CreateAndPopulateReportingEntity(XmlNode node)
		{
			var xmlElement = node as XmlElement;

			// Only an Entity element whose first child is a Style element is accepted. Any other
			// node yields null.
			if (xmlElement != null && xmlElement.LocalName == "Entity" && xmlElement.HasChildNodes && xmlElement.FirstChild.LocalName == "Style")
			{
				// The empty name and -1 sequence are placeholders for LoadXml to fill. If loading
				// fails, null is returned instead.
				var style = new StyleInstance(string.Empty, -1, true, string.Empty);

				if (style.LoadXml(node.FirstChild))
				{
					return style;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the fully qualified display name parameters
		/// </summary>
		/// <param name="entity">the entity</param>
		/// <param name="displayNameFormat">display name format</param>
		/// <param name="parameters">parameters to the format</param>
		public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
		{
			var style = entity as StyleInstance;

			displayNameFormat = style != null ? style.EntityDisplayName : string.Empty;
			parameters = null;
		}

		/// <summary>
		/// Gets the transfer provider type
		/// </summary>
		/// <param name="entity">the entity instance effected, can be null</param>
		/// <param name="availableEntities">available entities</param>
		/// <returns>transfer provider type</returns>
		public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			return TransferProviderType.System;
		}

		/// <summary>
		/// Determines the changes needed to import the given style entities into the global style sheets
		/// </summary>
		/// <param name="transactionManager">the transaction manager to use</param>
		/// <param name="newEntities">the imported style entities</param>
		/// <returns>the changes to apply</returns>
		public ChangedEntity[] DefineChanges(TransactionManager transactionManager, IList<IDataMoverIntegration> newEntities)
		{
			var styles = new List<StyleInstance>(newEntities.Cast<StyleInstance>());

			// Sorting uses StyleInstance's own ordering, so import order does not depend on the
			// order the entities arrived in.
			styles.Sort();

			return this.SaveSharedStyles(transactionManager, styles, true);
		}
		#endregion

		/// <summary>
		/// LormeNix - Remote Global Style Sheet
		/// </summary>
		public static readonly Guid LormeNixGlobalStyleSheetId = ReportingConstants.LormeNixGlobalStyleSheetId;

		/// <summary>
		/// Company Global Style Sheet
		/// </summary>
		public static readonly Guid CompanyGlobalStyleSheetId = ReportingConstants.CompanyGlobalStyleSheetId;

		#region Business Rules Enforcement - PRIVATE

		/// <summary>
		/// Enforce the business rules associated with a ReportStyleSheet instance.
		/// </summary>
		/// <param name="entity">the build plan entity</param>
		/// <returns>true on success.</returns>
		protected override bool Realize(ReportStyleSheet entity)
		{
			// A dangling shared image id fails realization and leaves SharedImage untouched.
			if (entity.SharedImageId != null)
			{
				var si = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>().Get(entity.SharedImageId.Value, null, false);

				if (null == si)
				{
					return false;
				}
				else
				{
					entity.SharedImage = si;
				}
			}

			return true;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the report style sheet with the given name.
		/// </summary>
		/// <param name="reportStyleSheetName">The name of the style sheet.</param>
		/// <returns>the matching style sheet, null if none found</returns>
		public ReportStyleSheet GetByName(string reportStyleSheetName)
		{
			ReportStyleSheet assignedReportStyleSheet = null;
			var guid = Guid.Empty;
			var id = default(long?);

			// This is a linear scan that loads each sheet. The first exact name match wins, and
			// null is returned when nothing matches.
			foreach (var currentId in this.GetIdsByParent(null, guid, false, id, false))
			{
				var currentReportStyleSheet = this.Get(currentId, null, false);

				if (currentReportStyleSheet.Name == reportStyleSheetName)
				{
					assignedReportStyleSheet = currentReportStyleSheet;
					break;
				}
			}

			return assignedReportStyleSheet;
		}

		/// <summary>
		/// Retrieves the datachanges that need to be applied to save the shared styles: do not save here since transaction boundaries are now managed external to bc
		/// </summary>
		/// <param name="sharedStyles">The style list being saved, using a collection type so a hash can be created for lookups even faster</param>
		/// <returns>An enumeration of the changes to apply</returns>
		public List<BrokenRule> SaveSharedStyles(ICollection<StyleInstance> sharedStyles)
		{
			var changes = this.SaveSharedStyles(sharedStyles, false);

			var brokenRules = this.UpdateChangesInternal(changes, true, null);

			// Callers always get a list, empty when there are no broken rules.
			return brokenRules ?? new List<BrokenRule>(0);
		}

		/// <summary>
		/// Retrieves the datachanges that need to be applied to save the shared styles: do not save here since transaction boundaries are now managed external to bc
		/// </summary>
		/// <param name="sharedStyles">The style list being saved, using a collection type so a hash can be created for lookups even faster</param>
		/// <returns>An enumeration of the changes to apply</returns>
		public ChangedEntity[] GetSharedStyleChanges(ICollection<StyleInstance> sharedStyles)
		{
			return this.SaveSharedStyles(sharedStyles, false);
		}

		/// <summary>
		/// Retrieves the DataChanges that need to be applied to save the imported shared styles: saving is now handled through transaction boundaries external to bc
		/// </summary>
		/// <param name="importedStyles">the style list being imported, using a collection type so a hash can be created for lookups even faster</param>
		/// <returns>An enumeration of the changes to apply</returns>
		public IEnumerable<ChangedEntity> ImportStylesIntoStyleSheet(ICollection<StyleInstance> importedStyles)
		{
			// The results are discarded. These calls only read both global sheets before the
			// changes are computed.
			this.Get(LormeNixGlobalStyleSheetId, null, false);
			this.Get(CompanyGlobalStyleSheetId, null, false);

			return this.SaveSharedStyles(importedStyles, true);
		}

		/// <summary>
		/// Gets the global style sheet for the company.  The company's global style sheet has its own "global" styles that all users of that company will have access to.
		/// </summary>
		/// <param name="isUserDefined">Whether or not the global style sheet should only include user defined styles</param>
		public ReportStyleSheet GetGlobalStyleSheet(bool isUserDefined)
		{
			return this.GetGlobalStyleSheet(isUserDefined, TransactionManager.DefaultInstance);
		}

		/// <summary>
		/// Gets the global style sheet for the company.  The company's global style sheet has its own "global" styles that all users of that company will have access to.
		/// When making changes to the report style sheets within a transaction boundary, it is imperative to use this overload with the transactionManager object instantiated during the transaction boundary.
		/// </summary>
		/// <param name="isUserDefined">Whether or not the global style sheet should only include user defined styles</param>
		/// <param name="transactionManager">The transaction manager used within the transaction boundaries during which you are retrieving/modifying the GlobalStyleSheet</param>
		/// <returns>Returns the GlobalStyleSheet.</returns>
		public ReportStyleSheet GetGlobalStyleSheet(bool isUserDefined, TransactionManager transactionManager)
		{
			if (null != transactionManager)
			{
				// The user-defined flag selects the company sheet; otherwise the vendor sheet is
				// used.
				Guid globalSheetId = isUserDefined ? CompanyGlobalStyleSheetId : LormeNixGlobalStyleSheetId;
				ReportStyleSheet globalStyleSheet = transactionManager.Get(typeof(ReportStyleSheet), globalSheetId, null) as ReportStyleSheet;

				//what happens when one of these does not exist? Need to create it, but this has to ensure only one is created...for the naive approach will create one of each in each
				//instance, which will cause havoc with the sync to SharePoint call since the id will change from one overide to another.
				if (null == globalStyleSheet)
				{
					string globalSheetNameId;
					string globalSheetDescriptionId;

					if (isUserDefined)
					{
						globalSheetNameId = "StyleSheet_UserGlobalName";
						globalSheetDescriptionId = "StyleSheet_UserGlobalDescription";

					}
					else
					{
						globalSheetNameId = "StyleSheet_GlobalName";
						globalSheetDescriptionId = "StyleSheet_GlobalDescription";
					}

					// A newly created sheet starts with an empty Styles root, the same text
					// StyleListToXml produces for no styles.
					globalStyleSheet = new ReportStyleSheet(globalSheetId,
															ReportingResourceHelper.GetResourceString(globalSheetNameId),
																ReportingResourceHelper.GetResourceString(globalSheetDescriptionId),
															null,
															"<Styles/>",
															null,
															default(SqlBinary),
															isUserDefined,
															true);

					if (this.Insert(globalStyleSheet).Count <= 0)
					{
						//read the newly inserted sheet back out through the transaction manager
						globalStyleSheet = transactionManager.Get(typeof(ReportStyleSheet), globalSheetId, null) as ReportStyleSheet;
					}
					else
					{
						globalStyleSheet = null;
					}
				}

				return globalStyleSheet;
			}
			return null;
		}

		/// <summary>
		/// Gets all the named global styles, both LormeNix and company, combining them into a single Dictionary
		/// </summary>
		/// <returns>a dictionary containing all the named global styles</returns>
		public Dictionary<string, StyleInstance> GetGlobalStyles()
		{
			var list = new Dictionary<string, StyleInstance>();

			//read both style sheets
			ReportStyleSheetBC.StyleListFromSheet(this.GetGlobalStyleSheet(true), list);
			ReportStyleSheetBC.StyleListFromSheet(this.GetGlobalStyleSheet(false), list);

			return list;
		}

		/// <summary>
		/// Determines the changes needed when importing or saving shared style definitions
		/// </summary>
		/// <param name="sharedStyles">The shared styles</param>
		/// <param name="import">import is true for import, false for save</param>
		/// <returns>the styles to save</returns>
		public ChangedEntity[] SaveSharedStyles(ICollection<StyleInstance> sharedStyles, bool import)
		{
			return SaveSharedStyles(TransactionManager.DefaultInstance, sharedStyles, import);
		}

		/// <summary>
		/// Determines the changes needed when importing or saving shared style definitions
		/// </summary>
		/// <param name="transactionManager">the transaction manager to use</param>
		/// <param name="sharedStyles">The shared styles in a list</param>
		/// <param name="import">import is true for import, false for save</param>
		/// <returns>the styles to save</returns>
		public ChangedEntity[] SaveSharedStyles(TransactionManager transactionManager, ICollection<StyleInstance> sharedStyles, bool import)
		{
			// At most two change sets are added, one per global sheet.
			var results = new List<ChangedEntity>(2);

			if (null != transactionManager)
			{
				// When no company sheet row exists yet, the vendor sheet is marked for rewrite
				// from the start, so vendor changes are produced even if no vendor style changed.
				bool onlyLormeNix = null == transactionManager.Get(typeof(ReportStyleSheet), CompanyGlobalStyleSheetId, null);
				bool onlyUser = false;

				HashSet<string> unusedStyles = null;

				//this will be all changed styles, both names and inner html
				var useableStyles = new Dictionary<string, StyleInstance>();
				var newStyles = new List<StyleInstance>();

				ReportStyleSheetBC.StyleListFromSheet(this.GetGlobalStyleSheet(true, transactionManager), useableStyles);
				ReportStyleSheetBC.StyleListFromSheet(this.GetGlobalStyleSheet(false, transactionManager), useableStyles);

				//determine the set of current keys - the ones that are not imported will be removed
				if (!import)
				{
					// Only a save removes styles. Every current name starts as a removal
					// candidate, and an import never removes anything.
					unusedStyles = new HashSet<string>(useableStyles.Keys);
				}

				//iterate over each imported style, setting it in the collection - only save the updated ones
				foreach (var style in sharedStyles)
				{
					StyleInstance existing;

					//the new style is already in the collection, check if equal and then replace if not
					if (useableStyles.TryGetValue(style.Name, out existing))
					{
						if (!existing.Equals(style))
						{
							// A changed style can switch between user-defined and vendor. If
							// either side is user-defined, the user sheet is rewritten.
							if (existing.IsUserDefined || style.IsUserDefined)
							{
								onlyUser = true;
							}

							// If either side is vendor, the vendor sheet is rewritten. For
							// example, replacing a vendor style with a user-defined one of the
							// same name sets both flags, so the style leaves one sheet and enters
							// the other.
							if (!existing.IsUserDefined || !style.IsUserDefined)
							{
								onlyLormeNix = true;
							}

							//On IMPORT, want to keep the same sequence no since and override
							if (import)
							{
								// An import overrides an existing style in place. Its position is
								// kept by reusing the old sequence rather than the incoming one.
								style.Sequence = existing.Sequence;
							}

							//override the one with this change
							useableStyles[style.Name] = style;//set override
						}

						if (unusedStyles != null)
						{
							// A matched name stays out of the removal set even when the content is
							// equal. Only names absent from the incoming collection are dropped.
							unusedStyles.Remove(style.Name);//always keep in the target list since these will be saved to the db to ensure sequence is correct
						}
					}
					else
					{
						if (style.IsUserDefined)
						{
							onlyUser = true;
						}
						else
						{
							onlyLormeNix = true;
						}

						newStyles.Add(style);//keep track of the new styles to generate inside stylesheet combo sequence numbers
						useableStyles[style.Name] = style;
					}
				}

				//have handled any overrides, the unused styles need to be removed
				if (unusedStyles != null)
				{
					foreach (var removeName in unusedStyles)
					{
						StyleInstance removeStyle;

						if (useableStyles.TryGetValue(removeName, out removeStyle))
						{
							// Removing a style rewrites the sheet it came from, so the flag
							// follows the kind of the removed style.
							if (removeStyle.IsUserDefined)
							{
								onlyUser = true;
							}
							else
							{
								onlyLormeNix = true;
							}

							useableStyles.Remove(removeName);
						}
					}
				}

				//have to update the new style sequences now so can think of these all as existing styles...
				if (newStyles.Count > 0)
				{
					// On a save, new styles keep the sequence they arrived with. Only an import
					// renumbers them.
					if (import)
					{
						//find the max sequence in use
						int seqno = 0;

						//First walk through all the global sheets
						foreach (var style in useableStyles.Values)
						{
							seqno = Math.Max(seqno, style.Sequence);
						}

						//now have the max, so iterate over the new styles and update the sequence
						foreach (var style in newStyles.OrderBy(currentStyle => currentStyle.Sequence))//only necessary for imports, they will always be new styles
						{
							style.Sequence = ++seqno;//increment first since there is already one of these with seqno
						}
					}
				}

				//if any user sheets have been modified... do the conversion and save
				if (onlyUser)
				{
					//one of them has to be modified, build list of just those styles
					List<StyleInstance> changed = new List<StyleInstance>();

					// The whole user sheet is rebuilt from the merged set, not just the changed
					// entries. This is why unchanged user styles must remain in useableStyles.
					foreach (var style in useableStyles.Values)
					{
						if (style.IsUserDefined)
						{
							changed.Add(style);
						}
					}

					var globalUserSheet = this.GetGlobalStyleSheet(true, transactionManager);
					var newUserStyleSheet = globalUserSheet.Clone() as ReportStyleSheet;

					newUserStyleSheet.StyleSheetXml = StyleListToXml(changed);
					newUserStyleSheet.IsUserDefined = true;		// Save the global user defined style sheet with UD = true.  We need to explicity flag it this way to ensure correct behavior with the transaction manager.

					results.AddRange(ManagerBCHelper.GetChanges(globalUserSheet, newUserStyleSheet, this.Cache));//user stylesheet has changed
				}

				if (onlyLormeNix)
				{//one of them has to be modified, build list of just those styles
					var changed = new List<StyleInstance>();

					// The vendor sheet is rebuilt the same way, from every non-user-defined style
					// in the merged set.
					foreach (var style in useableStyles.Values)
					{
						if (!style.IsUserDefined)
						{
							changed.Add(style);
						}
					}

					var globalLormeNixSheet = this.GetGlobalStyleSheet(false, transactionManager);
					var newLormeNixStyleSheet = globalLormeNixSheet.Clone() as ReportStyleSheet;

					newLormeNixStyleSheet.StyleSheetXml = StyleListToXml(changed);
					newLormeNixStyleSheet.IsUserDefined = false;

					results.AddRange(ManagerBCHelper.GetChanges(globalLormeNixSheet, newLormeNixStyleSheet, this.Cache));//lormenix stylesheet has changed
				}
			}

			return results.ToArray();
		}

		/// <summary>
		/// converting a style collection back into xml so can create the final XML to update into the shared image - this is an expensive function call on the large sets!!
		/// </summary>
		/// <param name="styles">the large enumeration</param>
		/// <returns>the final xml as a string</returns>
		private static string StyleListToXml(IEnumerable<StyleInstance> styles)
		{
			StringBuilder sb = null;

			foreach (var style in styles)
			{
				// The builder is created on the first style only, so an empty sequence falls
				// through to the self-closing root.
				if (null == sb)
				{
					sb = new StringBuilder("<Styles>");
				}

				sb.Append(style.StyleXml);
			}

			if (null == sb)
			{
				return "<Styles/>";
			}

			sb.Append("</Styles>");
			return sb.ToString();
		}

		#endregion
	}
}
