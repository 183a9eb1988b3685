/*
 * Manages delivery definitions: the settings that say where a report goes (printer, file or email)
 * and with what language, unit set and number of copies. Static helpers build default definitions,
 * copy them, and pick a physical printer to suit the selection type. They also resolve the
 * definition's language, unit set, logical program, logical printer and required page size by id,
 * either through a transaction manager or through the shared manager mapper. The instance members
 * serve data transfer: they gather definitions, resolve and remap their references, list
 * dependencies and can cache one definition per parent id. The designer default and live-preview
 * definitions are stored per user as XML in the reporting settings and are rebuilt from that XML.
 */
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.Projects;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.ReportEngine.Common;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Interface;
using LormeNix.Reporting.ReportEngine.ReportGrid;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;
using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using PrinterSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType;

namespace LormeNix.Reporting.BusinessManagers.Output
{
	/// <summary>
	/// Performs general processing of Reporting DeliveryDefinition Business Entities.
	/// </summary>
	public class DeliveryDefinitionManagerBC : BaseChildManagerBC<DeliveryDefinition, DeliveryDefinitionManagerBC>, ICacheByParentManagerBC<DeliveryDefinition>
	{
		#region Static Methods

		/// <summary>
		/// Generate a new default delivery definition.
		/// </summary>
		public static DeliveryDefinition GenerateDefaultDeliveryDefinition(Boolean forScheme, string defaultFileName)
		{
			// Two shapes come out of this: a scheme definition that prints to a user-chosen
			// printer with the default unit set and language, and a non-scheme definition that
			// inherits its target, unit set and language from its parent.
			DeliveryDefinition def = new DeliveryDefinition();

			def.FileName = defaultFileName;

			ReportingUnitSetManagerBC unitSetManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>();
			ReportingLanguageManagerBC languageManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>();

			if (forScheme)
			{
				// A scheme may keep an empty file name, so null is turned into an empty string and
				// an empty name stays empty.
				if (def.FileName == null)
				{
					def.FileName = string.Empty;
				}

				def.TargetType = TargetType.Printer;
				def.PrinterSelectionType = PrinterSelectionType.PromptUserForPrinter;
				def.AllowInheritTargetType = false;
				def.Unit = unitSetManagerBC.Get(ReportingUnitSetBC.DefaultId);
				def.Language = languageManagerBC.Get(ReportingLanguageBC.DefaultId);
			}
			else
			{
				// A non-scheme definition always gets a name, so both null and empty become
				// "NewReport".
				if (string.IsNullOrEmpty(def.FileName))
				{
					def.FileName = "NewReport";
				}

				def.TargetType = TargetType.Inherit;
				def.AllowInheritTargetType = true;
				def.Unit = unitSetManagerBC.Get(ReportingUnitSetBC.InheritId);
				def.Language = languageManagerBC.Get(ReportingLanguageBC.InheritId);
			}

			// The display text is computed last because it is built from the definition's
			// settings, which must all be set by this point.
			def.Copies = 1;
			def.DisplayText = DeliveryDefinitionBC.GetDisplayText(def);
			return def;
		}

		/// <summary>
		/// Update a Delivery Definition with the printer information provided.
		/// </summary>
		/// <param name="deliveryDefinition">The Delivery Definition.</param>
		/// <param name="printSettings">The Print Settings.</param>
		public static void SetPrinterAccordingToPrintSettings(DeliveryDefinition deliveryDefinition, Helpers.PrintSettings printSettings)
		{
			// The printer name, the XML printer settings and the page range are always copied, so
			// any earlier page range is replaced, including by nulls.
			deliveryDefinition.PrinterName = printSettings.PrinterName;
			deliveryDefinition.PrinterSettings = printSettings.XmlPrinterSettings;
			deliveryDefinition.PrintPageFrom = printSettings.PrintPageFrom;
			deliveryDefinition.PrintPageTo = printSettings.PrintPageTo;

			// The display text is refreshed with the chosen printer name only when the definition
			// prompts for a printer; for other selection types it is left as it was.
			if (DeliveryDefinitionBC.PromptsForPrinter(deliveryDefinition))
			{
				deliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(deliveryDefinition, printSettings.PrinterName);
			}
		}

		/// <summary>
		/// Update a Delivery Definition with the printer information in the settings
		/// </summary>
		/// <param name="deliveryDefinition">The Delivery Definition.</param>
		/// <param name="userId">The user's Id.</param>
		/// <remarks>
		/// If there is a best printer mapping for the delivery definition's output logical printer for the user then we use that model
		/// otherwise use the OS default and no printer settings.  Because we are delivering to an OS printer we allow the user to change
		/// things from the settings.
		/// </remarks>
		public static void SetPrinterAccordingToSettings(DeliveryDefinition deliveryDefinition, Guid userId)
		{
			// The PrintDocument provides the OS default printer name and, in the
			// AnyPrinterThatSupports case, per-printer capability checks. The locals start empty
			// or null, so a chosen printer always clears the stored settings and page range unless
			// a printer mapping supplies settings.
			PrintDocument printDocument = new PrintDocument();
			string physicalPrinter = string.Empty;
			string physicalPrinterSettings = string.Empty;

			int? printPageFrom = null;
			int? printPageTo = null;

			// Only four selection types are handled below. Any other value, such as
			// UseASpecificPrinter, matches no case, so physicalPrinter stays empty and only the
			// display text is recalculated.
			switch (deliveryDefinition.PrinterSelectionType)
			{
				case PrinterSelectionType.PromptUserForPrinter:      // Fall thru
				case PrinterSelectionType.UseTheWindowsDefaultPrinter:
					// Use the generic OS default.
					physicalPrinter = printDocument.PrinterSettings.PrinterName;
					break;

				case PrinterSelectionType.UseASpecificLogicalPrinter:
					// Try and resolve the logical printer passed, if any, to the best printer mapping 
					// We could use the output file personality user's profile but will will use the DEFAULT as the profile
					Guid defautlProfileId = LoggedInUserHelper.FacilityIdFromUserId(userId);
					// A mapping is looked up only when a logical printer id is set. A null id, or
					// no mapping for this user, falls back to the OS default printer with empty
					// settings.
					Guid? outputLogicalPrinterId = deliveryDefinition.OutputLogicalPrinterId;

					OutputPrinterMappingManagerBC printerMappingManagerBC = ManagerBCMapper.Instance.GetManagerBC<OutputPrinterMappingManagerBC, Reporting.BusinessEntities.Printers.OutputPrinterMapping>();

					if (outputLogicalPrinterId != null && printerMappingManagerBC.TryGetBestPrinterMapping(outputLogicalPrinterId.Value, userId, defautlProfileId, out OutputPrinterMapping outputPrinterMapping) == true)
					{
						physicalPrinter = outputPrinterMapping.PhysicalPrinter;
						physicalPrinterSettings = outputPrinterMapping.PhysicalPrinterSettings;
					}
					else
					{
						physicalPrinter = printDocument.PrinterSettings.PrinterName;
						physicalPrinterSettings = string.Empty;
					}
					break;

				case PrinterSelectionType.AnyPrinterThatSupports:

					// The first installed printer that meets every requirement and has a print
					// queue that is not offline is chosen. If none qualifies, physicalPrinter
					// stays empty and the definition keeps its current printer.
					foreach (
						string printer in PrinterSettings.InstalledPrinters
					)
					{
						// Pointing the PrintDocument's settings at this printer makes
						// SupportsColor and CanDuplex report that printer's capabilities.
						printDocument.PrinterSettings.PrinterName = printer;
						bool hasRequiredCharacteristics = true;

						if (deliveryDefinition.PrinterRequireColour == true)
						{
							hasRequiredCharacteristics &= printDocument.PrinterSettings.SupportsColor;
						}

						if (deliveryDefinition.PrinterRequireDoubleSided == true)
						{
							hasRequiredCharacteristics &= printDocument.PrinterSettings.CanDuplex;
						}

						// The page size is always checked. SupportedPaperSize returns true at once
						// when any page size is acceptable.
						hasRequiredCharacteristics &= SupportedPaperSize(printer, deliveryDefinition.PrinterRequirePageSize);

						if (hasRequiredCharacteristics)
						{
							PrintQueue pq = PrinterHelper.GetPrintQueue(printer, ExceptionHelper.Instance.ProcessException);

							if (pq != null && pq.QueueStatus.HasFlag(PrintQueueStatus.Offline) == false)
							{
								physicalPrinter = printer;
								break;
							}
						}

					}

					break;

				case PrinterSelectionType.AnyPrinterThatMatches:

					// PrinterName is turned into a wildcard pattern. Regex.Escape turns "?" into
					// "\?" and "*" into "\*", and these are then replaced by "." and ".*". For
					// example, "HP*" becomes "HP.*" and "Lab?" becomes "Lab.". A null PrinterName
					// makes Regex.Escape throw.
					string printerExpression = System.Text.RegularExpressions.Regex.Escape(deliveryDefinition.PrinterName);
					printerExpression = printerExpression.Replace("\\?", ".");
					printerExpression = printerExpression.Replace("\\*", ".*");

					foreach (string printer in PrinterSettings.InstalledPrinters)
					{
						RegexOptions options = RegexOptions.IgnoreCase;
						MatchCollection matches;
						//check for an exact match
						if (string.CompareOrdinal(printer, deliveryDefinition.PrinterName) == 0)
						{
							PrintQueue pq = PrinterHelper.GetPrintQueue(printer, ExceptionHelper.Instance.ProcessException);

							if (pq == null || pq.QueueStatus.HasFlag(PrintQueueStatus.Offline))
							{
								continue;
							}
							physicalPrinter = printer;
							break;

						}
						else if (string.IsNullOrEmpty(physicalPrinter)) //check the expression
						{

							// The pattern is not anchored, so Matches can return partial matches.
							// Requiring the match length to equal the printer name length accepts
							// only whole-name matches: "HP.*" accepts "hp laserjet", because case
							// is ignored, but "Lab." rejects "Lab12".
							matches = System.Text.RegularExpressions.Regex.Matches(printer, printerExpression, options);
							for (int i = 0; i < matches.Count; i++)
							{
								if (matches[i].Length == printer.Length)
								{
									PrintQueue pq = PrinterHelper.GetPrintQueue(printer, ExceptionHelper.Instance.ProcessException);

									if (pq == null || pq.QueueStatus.HasFlag(PrintQueueStatus.Offline))
									{
										// This continue and the break below act on the loop over
										// matches, not on the loop over printers. After a wildcard
										// hit the outer loop keeps going, so a later exact match
										// can still win.
										continue;
									}
									else
									{
										physicalPrinter = printer;
										break;
									}
								}
							}

						}
					}
					break;
			}

			// A blank result leaves the stored printer name, settings and page range untouched.
			// The display text below is still rebuilt, with the blank name.
			if (!string.IsNullOrWhiteSpace(physicalPrinter))
			{
				deliveryDefinition.PrinterName = physicalPrinter;
				deliveryDefinition.PrinterSettings = physicalPrinterSettings;
				deliveryDefinition.PrintPageFrom = printPageFrom;
				deliveryDefinition.PrintPageTo = printPageTo;
			}

			deliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(deliveryDefinition, physicalPrinter);
		}

		/// <summary>
		/// Copy the provided delivery definition.
		/// </summary>
		public static DeliveryDefinition CopyDeliveryDefinition(DeliveryDefinition originalDeliveryDef)
		{
			// A null original gives null. Otherwise the copy gets a new id and every constructor
			// value from the original, except the value in the SqlBinary position, which is a new
			// eight-byte value.
			if (originalDeliveryDef != null)
			{
				DeliveryDefinition copyDeliveryDef = new DeliveryDefinition(Guid.NewGuid(),
					originalDeliveryDef.Comment,
					originalDeliveryDef.Copies,
					originalDeliveryDef.LanguageId,
					originalDeliveryDef.UnitId,
					originalDeliveryDef.BlockId,
					originalDeliveryDef.TargetType,
					originalDeliveryDef.FileType,
					originalDeliveryDef.FilePath,
					originalDeliveryDef.FileName,
					originalDeliveryDef.FileNameType,
					originalDeliveryDef.FileExistsAction,
					originalDeliveryDef.FileOpenWithType,
					originalDeliveryDef.FilePhysicalProgram,
					originalDeliveryDef.OutputLogicalProgramId,
					originalDeliveryDef.PdfHorizontalMargin,
					originalDeliveryDef.PdfVerticalMargin,
					originalDeliveryDef.PdfDocumentAuthor,
					originalDeliveryDef.PdfDocumentCreator,
					originalDeliveryDef.ImageCompression,
					originalDeliveryDef.CsvDelimiter,
					originalDeliveryDef.PrinterSelectionType,
					originalDeliveryDef.PrinterName,
					originalDeliveryDef.PrinterSettings,
					originalDeliveryDef.PrintPageFrom,
					originalDeliveryDef.PrintPageTo,
					originalDeliveryDef.PrinterRequireColour,
					originalDeliveryDef.PrinterRequireDoubleSided,
					originalDeliveryDef.PrinterRequirePageSizeId,
					originalDeliveryDef.PrinterErrorAction,
					originalDeliveryDef.OutputLogicalPrinterId,
					originalDeliveryDef.EmailTo,
					originalDeliveryDef.EmailCC,
					originalDeliveryDef.EmailSender,
					originalDeliveryDef.EmailReplyTo,
					originalDeliveryDef.EmailSubject,
					originalDeliveryDef.EmailMessageBody,
					originalDeliveryDef.EmailAllowSubjectEdit,
					originalDeliveryDef.EmailAllowBodyEdit,
					new SqlBinary(new byte[8]),
					originalDeliveryDef.FileExtension,
					originalDeliveryDef.FileCommandLine,
					originalDeliveryDef.CsvQuoteMode,
					originalDeliveryDef.CsvLineEnding,
					originalDeliveryDef.XmlFileExtension,
					originalDeliveryDef.FileCommandRunMode,
					originalDeliveryDef.AttachToPreviousEmail,
					originalDeliveryDef.AdditionalAttachments,
					originalDeliveryDef.EmailSizeLimit)
				{
					// The initializer also copies the parent id and the already-resolved language,
					// unit set, logical printer and logical program objects, so the copy needs no
					// lookup before use.
					ParentId = originalDeliveryDef.ParentId,
					Language = originalDeliveryDef.Language,
					Unit = originalDeliveryDef.Unit,
					OutputLogicalPrinter = originalDeliveryDef.OutputLogicalPrinter,
					OutputLogicalProgram = originalDeliveryDef.OutputLogicalProgram,
					AllowInheritTargetType = originalDeliveryDef.AllowInheritTargetType
				};

				return copyDeliveryDef;
			}
			return null;
		}

		/// <summary>
		/// Builds the file extension with its leading dot. A null definition gives an empty string.
		/// CSV and XML each use their own optional custom extension, for example FileExtension
		/// "txt" gives ".txt", and otherwise ".csv" or ".xml". Any other file type uses the enum
		/// member name as it is, casing included.
		/// </summary>
		public static string RetrieveFileExtention(DeliveryDefinition deliveryDefinition)
		{
			string fileExtension = string.Empty;
			if (deliveryDefinition != null)
			{
				// FileType must have a value here; a null FileType makes .Value throw
				// InvalidOperationException.
				FileType fileType = deliveryDefinition.FileType.Value;
				if (fileType == FileType.Csv)
				{
					if (!string.IsNullOrEmpty(deliveryDefinition.FileExtension))
					{
						fileExtension = string.Format(CultureInfo.InvariantCulture, ".{0}", deliveryDefinition.FileExtension);
					}
					else
					{
						fileExtension = ".csv";
					}
				}
				else if (fileType == FileType.Xml)
				{
					if (!string.IsNullOrEmpty(deliveryDefinition.XmlFileExtension))
					{
						fileExtension = string.Format(CultureInfo.InvariantCulture, ".{0}", deliveryDefinition.XmlFileExtension);
					}
					else
					{
						fileExtension = ".xml";
					}
				}
				else
				{
					fileExtension = string.Format(CultureInfo.InvariantCulture, ".{0}", fileType.ToString());
				}
			}
			return fileExtension;
		}

		/// <summary>
		/// Create a symbol string with the form %[NAME]% for the given symbol.
		/// </summary>
		public static string CreateSymbolToken(DataContextSymbol symbol)
		{
			// For a symbol named ReportName this gives "%ReportName%", the form used for the
			// designer default file name further down. A null symbol gives null.
			if (symbol != null)
			{
				return "%" + symbol.Name + "%";
			}

			return null;
		}

		/// <summary>
		/// Fill out the fields for a DeliveryDefinition
		/// </summary>
		public static bool PopulateDeliveryDefinition(TransactionManager transactionManager, DeliveryDefinition deliveryDefinition, Helpers.DataTransferEntities availableEntities)
		{
			// Returns false only when the transaction manager or the definition is null. Each
			// reference is resolved on its own, and an id that is null or cannot be resolved
			// leaves that property as it was. Unlike Realize, this never fails part way.
			if ((transactionManager != null) && (deliveryDefinition != null))
			{
				if (TryRetrieveChildEntity(transactionManager, availableEntities, deliveryDefinition.LanguageId, out ReportingLanguage language))
				{
					deliveryDefinition.Language = language;
				}

				if (TryRetrieveChildEntity(transactionManager, availableEntities, deliveryDefinition.UnitId, out ReportingUnitSet unitSet))
				{
					deliveryDefinition.Unit = unitSet;
				}

				if (TryRetrieveChildEntity(transactionManager, availableEntities, deliveryDefinition.OutputLogicalProgramId, out OutputLogicalProgram outputLogicalProgram))
				{
					deliveryDefinition.OutputLogicalProgram = outputLogicalProgram;
				}

				if (TryRetrieveChildEntity(transactionManager, availableEntities, deliveryDefinition.PrinterRequirePageSizeId, out ReportingRequiredPageSize printerRequirePageSize))
				{
					deliveryDefinition.PrinterRequirePageSize = printerRequirePageSize;
				}

				if (TryRetrieveChildEntity(transactionManager, availableEntities, deliveryDefinition.OutputLogicalPrinterId, out OutputLogicalPrinter outputLogicalPrinter))
				{
					deliveryDefinition.OutputLogicalPrinter = outputLogicalPrinter;
				}

				// The display text is computed after the lookups, so it reflects the references
				// resolved above.
				deliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(deliveryDefinition);

				return true;
			}
			return false;
		}

		/// <summary>
		/// Find a delivery definition in the DAC.
		/// </summary>
		/// <param name="transactionManager">The transaction manager.</param>
		/// <param name="entityId">The entity identifier.</param>
		public static DeliveryDefinition FindEntity(TransactionManager transactionManager, Guid entityId)
		{
			// A null transaction manager, an empty id or an id that is not found all give null.
			if (transactionManager != null)
			{
				if (entityId != Guid.Empty)
				{
					// Every delivery definition is fetched and scanned in order for the id. The
					// first match is cloned, so the references are filled in on the clone and not
					// on the instance the transaction manager returned.
					var entities = transactionManager.GetByParent(typeof(DeliveryDefinition), null, Guid.Empty);

					if (entities != null)
					{
						foreach (var entity in entities)
						{
							if (entity.Id == entityId)
							{
								if (entity.Clone() is DeliveryDefinition transferEntity)
								{
									// Passing null for the transfer set sends every reference
									// lookup straight to the transaction manager.
									PopulateDeliveryDefinition(transactionManager, transferEntity, null);
									return transferEntity;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Find the logical printer's parent schemes.
		/// </summary>
		/// <typeparam name="TEntity">The logical type of entity.</typeparam>
		/// <param name="logicalEntity">The logical entity.</param>
		/// <param name="referencesEntity">A function that determines whether a delivery definition references the logical entity</param>
		/// <returns>A collection of output schemes.</returns>
		internal static List<OutputScheme> FindParentSchemesWhichUseLogicalEntity<TEntity>(TEntity logicalEntity, Func<DeliveryDefinition, TEntity, bool> referencesEntity) where TEntity : BaseEntity
		{
			// Returns the distinct schemes that own, directly or through one of their reports, a
			// delivery definition for which the predicate holds. A null entity, or no definitions
			// at all, gives an empty list, never null.
			if (logicalEntity != null)
			{
				DeliveryDefinition[] deliveryDefinitions = ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().GetByParent(null, Guid.Empty);

				if ((deliveryDefinitions != null ? deliveryDefinitions.Length : 0) > 0)
				{
					List<DeliveryDefinition> deliveryDefinitionsUsingEntity = new List<DeliveryDefinition>();
					foreach (DeliveryDefinition deliveryDefinition in deliveryDefinitions)
					{
						// You could argue that we need to check whether this delivery definition can inherit the value from its parent.
						// If its parent has no value, the delivery definition cannot inherit it.
						// However, the fact that the delivery definition references the entity would give us a broken structure, so we're not worried about it.
						if (referencesEntity.Invoke(deliveryDefinition, logicalEntity))
						{
							deliveryDefinitionsUsingEntity.Add(deliveryDefinition);
						}
					}

					// The report and scheme maps are built only when at least one definition
					// exists. They let FindParentSchemes resolve parent ids by dictionary lookup
					// instead of repeated queries.
					Dictionary<Guid, OutputReport> outputReportsMap = GetEntityMap<OutputReportManagerBC, OutputReport>();
					Dictionary<Guid, OutputScheme> outputSchemesMap = GetEntityMap<OutputSchemeManagerBC, OutputScheme>();

					return FindParentSchemes(deliveryDefinitionsUsingEntity, outputReportsMap, outputSchemesMap);
				}
			}
			return new List<OutputScheme>(0);
		}
		#endregion

		/// <summary>
		/// Determine whether the named printer supports the paper size
		/// </summary>
		/// <param name="printerName">The name of the printer.</param>
		/// <param name="paperSize">The output paper size requirement.</param>
		private static bool SupportedPaperSize(string printerName, ReportingRequiredPageSize paperSize)
		{
			// When any page size is accepted, the print server is not queried.
			if (ReportingRequiredPageSizeBC.IsAnyPageSize(paperSize))
			{
				return true;
			}

			// Create a local server
			PrintQueue pq = null;
			// The printer is first looked up by exact, case-sensitive FullName among local and
			// connected queues. A name that is not found gives false.
			LocalPrintServer ps = new LocalPrintServer();

			EnumeratedPrintQueueTypes[] flags = { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections };
			foreach (PrintQueue queueTmp in ps.GetPrintQueues(flags))
			{
				if (queueTmp.FullName.Equals(printerName))
				{
					pq = queueTmp;
					break;
				}
			}

			if (pq != null)
			{
				try
				{
					// The queue is fetched again by name from its hosting server before
					// capabilities are read from it.
					pq = pq.HostingPrintServer.GetPrintQueue(printerName);

					foreach (PageMediaSize pageMediaSize in pq.GetPrintCapabilities().PageMediaSizeCapability)
					{
						// A required size that has a media-size name is matched by that name. One
						// without a name is compared by width and height, where a missing
						// dimension counts as 0.
						if (paperSize.MediaSize.HasValue)
						{
							if (pageMediaSize.PageMediaSizeName == paperSize.MediaSize)
							{
								return true;
							}
						}
						else
						{
							System.Windows.Size size = new System.Windows.Size(pageMediaSize.Width.GetValueOrDefault(0), pageMediaSize.Height.GetValueOrDefault(0));

							if (ReportingRequiredPageSizeManagerBC.IsSameSizes(paperSize, size))
							{
								return true;
							}
						}
					}
				}
				catch
				{
					// Any exception while reading capabilities counts as not supported.
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Looks in the transfer set first and falls back to the transaction manager when the set
		/// is null or does not hold the id. The "as" cast gives null for an entity of another type.
		/// The result is true only when a non-null entity was found, and a null id always gives
		/// false.
		/// </summary>
		private static bool TryRetrieveChildEntity<TEntity>(TransactionManager transactionManager, Helpers.DataTransferEntities availableEntities, Guid? entityId, out TEntity entity)
			 where TEntity : class, BusinessEntities.IDataMoverIntegration
		{
			entity = default(TEntity);
			if (entityId != null)
			{
				if ((availableEntities == null) || (!availableEntities.TryFindTransferEntity(entityId.Value, out entity)))
				{
					entity = transactionManager.Get(typeof(TEntity), entityId.Value) as TEntity;
				}
			}
			return entity != null;
		}

		/// <summary>
		/// Maps every item of the entity type by id. Dictionary.Add throws ArgumentException if two
		/// items share an id, and items that are not of TEntity are skipped.
		/// </summary>
		private static Dictionary<Guid, TEntity> GetEntityMap<TManagerBC, TEntity>() where TEntity : BaseEntity where TManagerBC : RootEntityManagerBC<TEntity, TManagerBC>, new()
		{
			var entityCollection =  ManagerBCMapper.Instance.GetManagerBC<TManagerBC, TEntity>().GetAllItems(null, Guid.Empty);
			Dictionary<Guid, TEntity> entityMap = new Dictionary<Guid, TEntity>();
			foreach(var entity in entityCollection)
			{
				if (entity is TEntity realizedEntity)
				{
					entityMap.Add(realizedEntity.Id, realizedEntity);
				}
			}
			return entityMap;
		}



		private static List<OutputScheme> FindParentSchemes(List<DeliveryDefinition> deliveryDefinitions, Dictionary<Guid, OutputReport> outputReportsMap, Dictionary<Guid, OutputScheme> outputSchemesMap)
		{
			// outputSchemeIds holds the scheme ids already returned, so each scheme is added once.
			// For example, definitions under reports R1 and R2, both in scheme S, give S a single
			// time.
			HashSet<Guid> outputSchemeIds = new HashSet<Guid>();
			List<OutputScheme> outputSchemesToReturn = new List<OutputScheme>();
			foreach (DeliveryDefinition deliveryDefinition in deliveryDefinitions)
			{
				if (deliveryDefinition.ParentId != null)
				{
					// A parent id that is already a returned scheme id means a definition sitting
					// directly under that scheme, and it is skipped.
					if (!outputSchemeIds.Contains(deliveryDefinition.ParentId.Value))
					{
						// A parent can be a report or a scheme. A report leads to its scheme
						// through OutputSchemeId, and an id found in neither map is ignored.
						if (outputReportsMap.TryGetValue(deliveryDefinition.ParentId.Value, out OutputReport parentOutputReport))
						{
							if (!outputSchemeIds.Contains(parentOutputReport.OutputSchemeId))
							{
								if (outputSchemesMap.TryGetValue(parentOutputReport.OutputSchemeId, out OutputScheme parentScheme))
								{
									outputSchemesToReturn.Add(parentScheme);
									outputSchemeIds.Add(parentScheme.Id);
								}
							}
						}
						else
						{
							//One of the delivery definitions is a child of an output scheme.
							if (outputSchemesMap.TryGetValue(deliveryDefinition.ParentId.Value, out OutputScheme parentScheme))
							{
								outputSchemesToReturn.Add(parentScheme);
								outputSchemeIds.Add(parentScheme.Id);
							}
						}
					}
				}
			}
			return outputSchemesToReturn;
		}

		#region Protected Methods

		/// <summary>
		/// Verify that the parent entities are present and populate if so.
		/// </summary>
		protected override Boolean Realize(DeliveryDefinition entity)
		{
			// Each reference whose id is set must resolve, or the method returns false at once.
			// References already assigned stay assigned, and the display text is not recomputed.
			// Null ids are skipped, so a definition with no references realizes successfully.
			if (entity.LanguageId.HasValue)
			{
				ReportingLanguage language = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().Get(entity.LanguageId.Value);

				if (language == null)
				{
					return false;
				}

				entity.Language = language;
			}

			if (entity.UnitId.HasValue)
			{
				ReportingUnitSet unitSet = ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>().Get(entity.UnitId.Value);
				if (unitSet == null)
				{
					return false;
				}
				entity.Unit = unitSet;
			}

			if (entity.OutputLogicalProgramId.HasValue)
			{
				OutputLogicalProgram outputLogicalProgram = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>().Get(entity.OutputLogicalProgramId.Value);
				if (outputLogicalProgram == null)
				{
					return false;
				}
				entity.OutputLogicalProgram = outputLogicalProgram;
			}

			if (entity.PrinterRequirePageSizeId.HasValue)
			{
				ReportingRequiredPageSize printerRequirePageSize = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().Get(entity.PrinterRequirePageSizeId.Value);
				if (printerRequirePageSize == null)
				{
					return false;
				}
				entity.PrinterRequirePageSize = printerRequirePageSize;
			}

			if (entity.OutputLogicalPrinterId.HasValue)
			{
				OutputLogicalPrinter outputLogicalPrinter = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>().Get(entity.OutputLogicalPrinterId.Value);
				if (outputLogicalPrinter == null)
				{
					return false;
				}
				entity.OutputLogicalPrinter = outputLogicalPrinter;
			}

			// The display text is set only once every present reference has resolved.
			entity.DisplayText = DeliveryDefinitionBC.GetDisplayText(entity);

			return true;
		}

		#endregion

		/// <summary>
		/// Builds the cache only if none exists; calling ClearParentIdToEntityCache first is the
		/// way to rebuild it. Definitions with a null or empty parent id are left out, and only the
		/// first definition seen for each parent is kept.
		/// </summary>
		public void CreateParentIdToEntityCache()
		{
			if (_parentIdToEntityCache == null)
			{
				_parentIdToEntityCache = new Dictionary<Guid, DeliveryDefinition>();
				var allEntities = GetByParent(null, Guid.Empty);
				foreach (var entity in allEntities)
				{
					if (entity != null)
					{
						if (entity.ParentId != null)
						{
							if (entity.ParentId != Guid.Empty)
							{
								if (!_parentIdToEntityCache.ContainsKey(entity.ParentId.Value))
								{
									_parentIdToEntityCache.Add(entity.ParentId.Value, entity);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Setting the field back to null makes TryGetByParentId query through GetByParent again
		/// and lets the next CreateParentIdToEntityCache rebuild the cache.
		/// </summary>
		public void ClearParentIdToEntityCache()
		{
			if (_parentIdToEntityCache != null)
			{
				_parentIdToEntityCache.Clear();
				_parentIdToEntityCache = null;
			}
		}

		/// <summary>
		/// While the cache exists, a cached parent gives a one-element array whatever the
		/// parentType, even if that parent has more definitions. A parent that is not cached, or a
		/// missing cache, falls back to GetByParent. The result is true when at least one
		/// definition comes back.
		/// </summary>
		public bool TryGetByParentId(Type parentType, Guid parentId, out DeliveryDefinition[] childEntities)
		{
			DeliveryDefinition result;
			if (_parentIdToEntityCache != null && _parentIdToEntityCache.TryGetValue(parentId, out result))
			{
				childEntities = new[] { result };
				return true;
			}
			childEntities = GetByParent(parentType, parentId);
			return childEntities != null && childEntities.Length > 0;
		}

		/// <summary>
		/// Builds a parent-id map from the transfer entities and returns it without storing it.
		/// Unlike CreateParentIdToEntityCache, it keeps an empty parent id, and the first
		/// definition for each parent wins.
		/// </summary>
		public override object BuildParentIdCache(TransactionManager transactionManager, Helpers.DataTransferEntities availableEntities)
		{
			Dictionary<Guid, DeliveryDefinition> cacheToReturn = new Dictionary<Guid, DeliveryDefinition>();
			var entities = RetrieveEntities(transactionManager, availableEntities);
			if (entities != null)
			{
				foreach (var entity in entities)
				{
					if (entity is DeliveryDefinition deliveryDefinition)
					{
						if (deliveryDefinition.ParentId != null)
						{
							if (!cacheToReturn.ContainsKey(deliveryDefinition.ParentId.Value))
							{
								cacheToReturn[deliveryDefinition.ParentId.Value] = deliveryDefinition;
							}
						}
					}
				}
			}
			return cacheToReturn;
		}

		public override HashSet<string> ComparisonFieldsToIgnore => null;

		/// <summary>
		/// Each definition is populated in place, not cloned, with references taken from the
		/// transfer set first. A null transaction manager gives an empty list.
		/// </summary>
		public override List<BusinessEntities.IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, Helpers.DataTransferEntities availableEntities)
		{
			List<BusinessEntities.IDataMoverIntegration> moverEntities = new List<BusinessEntities.IDataMoverIntegration>();
			if (transactionManager != null)
			{
				var entities = transactionManager.GetByParent(typeof(DeliveryDefinition), null, Guid.Empty);
				if (entities != null)
				{
					foreach (var entity in entities)
					{
						if (entity is DeliveryDefinition childEntity)
						{
							PopulateDeliveryDefinition(transactionManager, childEntity, availableEntities);
							moverEntities.Add(childEntity);
						}
					}
				}
			}
			return moverEntities;
		}

		/// <summary>
		/// Create a copy of the business entity with the given id.
		/// </summary>
		public override BusinessEntities.IDataMoverIntegration CreateEntityToSave(Guid id, BusinessEntities.IDataMoverIntegration copyEntity, TransactionManager transactionManager, Helpers.TransferTargetInfo transferTarget)
		{
			// The clone takes the given id, and the source entity is left unchanged. Input that is
			// not a delivery definition gives null.
			if (copyEntity is DeliveryDefinition deliveryDefinition)
			{
				if (deliveryDefinition.Clone() is DeliveryDefinition transferStyle)
				{
					transferStyle.Id = id;
					return transferStyle;
				}
			}

			return null;
		}

		public override void FormattedEntityDisplayFullName(BusinessEntities.IDataMoverIntegration entity, out string displayNameFormat, out IList<Helpers.ReportingEntityDescriptor> parameters)
		{
			DeliveryDefinition deliveryDef = entity as DeliveryDefinition;
			// The display format is the definition's EntityDisplayName with no parameters. Any
			// other entity gives an empty format.
			displayNameFormat = (deliveryDef != null) ? deliveryDef.EntityDisplayName : string.Empty;
			parameters = null;
		}

		public override void UpdateReferences(BusinessEntities.IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, Helpers.DataTransferEntityMapping entityMapping, Helpers.TransferTargetInfo transferTarget)
		{
			// Each reference id that the mapping knows is replaced by the id of the associated
			// entity. The matching resolved object is cleared so it cannot disagree with the new
			// id, while unmapped ids are kept as they are. A null mapping changes nothing.
			if ((entity is DeliveryDefinition deliveryDef) && (entityMapping != null))
			{
				if (deliveryDef.PrinterRequirePageSizeId.HasValue)
				{
					if (entityMapping.TryFindAssociatedEntity(deliveryDef.PrinterRequirePageSizeId.Value, out BusinessEntities.IDataMoverIntegration newEntity))
					{
						deliveryDef.PrinterRequirePageSize = null;
						deliveryDef.PrinterRequirePageSizeId = newEntity.EntityId;
					}
				}

				if (deliveryDef.OutputLogicalProgramId.HasValue)
				{
					if (entityMapping.TryFindAssociatedEntity(deliveryDef.OutputLogicalProgramId.Value, out BusinessEntities.IDataMoverIntegration newEntity))
					{
						deliveryDef.OutputLogicalProgram = null;
						deliveryDef.OutputLogicalProgramId = newEntity.EntityId;
					}
				}

				if (deliveryDef.OutputLogicalPrinterId.HasValue)
				{
					if (entityMapping.TryFindAssociatedEntity(deliveryDef.OutputLogicalPrinterId.Value, out BusinessEntities.IDataMoverIntegration newEntity))
					{
						deliveryDef.OutputLogicalPrinter = null;
						deliveryDef.OutputLogicalPrinterId = newEntity.EntityId;
					}
				}

				if (deliveryDef.LanguageId.HasValue)
				{
					if (entityMapping.TryFindAssociatedEntity(deliveryDef.LanguageId.Value, out BusinessEntities.IDataMoverIntegration newEntity))
					{
						deliveryDef.Language = null;
						deliveryDef.LanguageId = newEntity.EntityId;
					}
				}

				if (deliveryDef.UnitId.HasValue)
				{
					if (entityMapping.TryFindAssociatedEntity(deliveryDef.UnitId.Value, out BusinessEntities.IDataMoverIntegration newEntity))
					{
						deliveryDef.Unit = null;
						deliveryDef.UnitId = newEntity.EntityId;
					}
				}
			}
		}

		/// <summary>
		/// Only delivery definitions have dependencies here; any other entity gives null.
		/// </summary>
		public override EntityAssociations RetrieveDependencies(BusinessEntities.IDataMoverIntegration entity, Helpers.DataTransferEntities availableEntities)
		{
			if (entity is DeliveryDefinition deliveryDef)
			{
				return FindDependencies(deliveryDef, availableEntities);
			}
			return null;
		}

		public override Helpers.TransferProviderType GetTransferProviderType(BusinessEntities.IDataMoverIntegration entity, Helpers.DataTransferEntities availableEntities)
		{
			// Every entity is reported with the System provider type, whatever the arguments.
			return Helpers.TransferProviderType.System;
		}

		#region Public Methods
		/// <summary>
		/// Return a new designer default <see cref="DeliveryDefinition" /> object; if no persisted value
		/// is found one will be generated.
		/// </summary>
		public DeliveryDefinition GetDesignerDefaultDeliveryDefinition(Guid userId)
		{
			// The user's stored XML is used when present; XmlDocument.LoadXml throws XmlException
			// if that XML is malformed. With no stored XML, a scheme-style default is generated
			// whose file name is the ReportName symbol and whose email subject and body may be
			// edited.
			DeliveryDefinition def = null;

			string defDefXml = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().GetDesignerDefaultDeliveryDefinitionXml(userId);
			if (!string.IsNullOrWhiteSpace(defDefXml))
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(defDefXml);

				def = new DeliveryDefinition();
				def.LoadXml(xmlDoc.DocumentElement);
			}
			bool generated = false;
			if (def == null)
			{
				const string FileName = "%ReportName%";
				def = GenerateDefaultDeliveryDefinition(true, FileName);

				def.EmailAllowBodyEdit = true;
				def.EmailAllowSubjectEdit = true;

				generated = true;
			}
			def.NeedsLocalization = true;
			def.NeedsUnits = true;
			// The result of Realize is not checked. Instead, a loaded definition has its
			// unresolved references cleaned up below, and generated definitions skip that cleanup.
			Realize(def);
			if (!generated)
			{
				// Now check to ensure that those resolvable items that didn't realize haven't configured into a non-valid state.
				if (def.OutputLogicalPrinterId != null
					&& def.OutputLogicalPrinter == null)
				{
					def.OutputLogicalPrinterId = null;
					if (def.TargetType == TargetType.Printer
						&& def.PrinterSelectionType == PrinterSelectionType.UseASpecificLogicalPrinter)
					{
						def.PrinterSelectionType = PrinterSelectionType.PromptUserForPrinter;
					}
				}
				// A logical program id that did not resolve is cleared in the same way. A file
				// target that opened with that program then opens with nothing.
				if (def.OutputLogicalProgramId != null
					&& def.OutputLogicalProgram == null)
				{
					def.OutputLogicalProgramId = null;
					if (def.TargetType == TargetType.File
						&& def.FileOpenWithType == FileOpenWithType.LogicalProgram)
					{
						def.FileOpenWithType = FileOpenWithType.Nothing;
					}
				}
			}

			return def;
		}

		/// <summary>
		/// Serializes the definition to XML and stores it as the user's designer default. The
		/// writer is disposed before ToString so that its buffered output has been flushed into the
		/// builder. The returned broken rules come from the settings manager.
		/// </summary>
		public static List<BrokenRule> UpdateDesignerDefaultDeliveryDefinition(Guid userId, DeliveryDefinition updatedDefaultDefinition)
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			StringBuilder xmlBuilder = new StringBuilder();
			using (XmlWriter xmlWriter = XmlWriter.Create(xmlBuilder))
			{
				updatedDefaultDefinition.SaveToXml(xmlWriter);
			}
			brokenRules.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().UpdateDesignerDefaultDeliveryDefinition(userId, xmlBuilder.ToString()));
			return brokenRules;
		}

		public DeliveryDefinition GetDesignerLivePreviewDeliveryDefinition(Guid userId)
		{
			DeliveryDefinition def = null;

			string previewDefXml = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().GetDesignerLivePreviewDeliveryDefinitionXml(userId);
			if (!string.IsNullOrWhiteSpace(previewDefXml))
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(previewDefXml);

				def = new DeliveryDefinition();
				def.LoadXml(xmlDoc.DocumentElement);
			}
			if (def == null)
			{
				// The fallback preview definition prints to a specific printer with PrintPageTo
				// set to 0. Unlike the designer default, a loaded preview definition gets no
				// cleanup of unresolved references.
				def = GenerateDefaultDeliveryDefinition(true, string.Empty);
				def.PrinterSelectionType = PrinterSelectionType.UseASpecificPrinter;
				def.PrintPageTo = 0;
			}

			def.NeedsLocalization = true;
			def.NeedsUnits = true;
			Realize(def);
			return def;
		}

		/// <summary>
		/// This works in the same way as UpdateDesignerDefaultDeliveryDefinition, but writes to the
		/// user's live-preview setting.
		/// </summary>
		public static List<BrokenRule> UpdateDesignerLivePreviewDeliveryDefinition(Guid userId, DeliveryDefinition updatedDefaultDefinition)
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			StringBuilder xmlBuilder = new StringBuilder();
			using (XmlWriter xmlWriter = XmlWriter.Create(xmlBuilder))
			{
				updatedDefaultDefinition.SaveToXml(xmlWriter);
			}
			brokenRules.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().UpdateDesignerLivePreviewDeliveryDefinition(userId, xmlBuilder.ToString()));
			return brokenRules;
		}
		#endregion
		/// <summary>
		/// Maps a parent id to one of its delivery definitions. It is null when no cache is built,
		/// and TryGetByParentId then queries through GetByParent.
		/// </summary>
		private Dictionary<Guid, DeliveryDefinition> _parentIdToEntityCache;

		/// <summary>
		/// Collects the logical program, logical printer and required page size, plus the language
		/// and unit set when they are not the defaults. Each is looked up through the transfer set,
		/// with the definition's resolved object also passed in. References that are not found are
		/// left out, and a null definition gives null.
		/// </summary>
		internal static EntityAssociations FindDependencies(DeliveryDefinition deliveryDef, Helpers.DataTransferEntities availableEntities)
		{
			if (deliveryDef != null)
			{
				var entityAssociations = new EntityAssociations(deliveryDef);

				// Need to add OutputLogicalProgram
				if (deliveryDef.OutputLogicalProgramId != null)
				{
					var outputLogicalPrgm = ReportingEntityHelper.FindAvailableEntity(deliveryDef.OutputLogicalProgramId.Value, typeof(OutputLogicalProgram), availableEntities, deliveryDef.OutputLogicalProgram);
					if (outputLogicalPrgm != null)
					{
						entityAssociations.AddAssociation(outputLogicalPrgm);
					}
				}

				// Might need to add Logical Printer
				if (deliveryDef.OutputLogicalPrinterId != null)
				{
					var outputLogicalPtr = ReportingEntityHelper.FindAvailableEntity(deliveryDef.OutputLogicalPrinterId.Value, typeof(OutputLogicalPrinter), availableEntities, deliveryDef.OutputLogicalPrinter);
					if (outputLogicalPtr != null)
					{
						entityAssociations.AddAssociation(outputLogicalPtr);
					}
				}

				// Need to add Printer Required Paper Size
				if (deliveryDef.PrinterRequirePageSizeId != null)
				{
					var requiredPaper = ReportingEntityHelper.FindAvailableEntity(deliveryDef.PrinterRequirePageSizeId.Value, typeof(ReportingRequiredPageSize), availableEntities, deliveryDef.PrinterRequirePageSize);
					if (requiredPaper != null)
					{
						entityAssociations.AddAssociation(requiredPaper);
					}
				}

				// Language is found in the delivery definition in the scheme so we need to collect it here.
				if (deliveryDef.LanguageId != null)
				{
					if (!ReportingLanguageManagerBC.IsDefaultLanguageId(deliveryDef.LanguageId.Value))
					{
						var language = ReportingEntityHelper.FindAvailableEntity(deliveryDef.LanguageId.Value, typeof(ReportingLanguage), availableEntities, deliveryDef.Language);
						if (language != null)
						{
							entityAssociations.AddAssociation(language);
						}
					}
				}

				// Units are found in the delivery definition in the scheme so we need to collect it here.
				if (deliveryDef.UnitId != null)
				{
					if (!ReportingUnitSetManagerBC.IsDefaultUnitSetId(deliveryDef.UnitId.Value))
					{
						var unitSet = ReportingEntityHelper.FindAvailableEntity(deliveryDef.UnitId.Value, typeof(ReportingUnitSet), availableEntities, deliveryDef.Unit);
						if (unitSet != null)
						{
							entityAssociations.AddAssociation(unitSet);
						}
					}
				}

				return entityAssociations;
			}

			return null;
		}

		/// <summary>
		/// Reads a definition from XML. When the element carries an id that matches an existing
		/// definition under the given parent, the XML is loaded over a clone of that definition;
		/// otherwise it is loaded into a new one. A null parent searches with a null type and an
		/// empty id, and a failed load gives null.
		/// </summary>
		public DeliveryDefinition LoadDeliveryDefinition(XmlNode node, BaseEntity parent)
		{
			DeliveryDefinition foundDeliveryDefinition = null;
			//See if we can find an existing delivery definition.
			//We can only do so if the xml contains an id along with the name of the definition and that it is a child of the provided parent entity
			Guid id = Guid.Empty;
			if (XmlDomHelper.GetElementId(node as XmlElement, out id))
			{
				Type parentType = (parent == null) ? null : parent.GetType();
				Guid parentId = (parent == null) ? Guid.Empty : parent.Id;
				DeliveryDefinition[] possibleMatches = GetByParent(parentType, parentId);
				if (possibleMatches != null)
				{
					foreach (DeliveryDefinition possibleMatch in possibleMatches)
					{
						if (possibleMatch.Id.CompareTo(id) == 0)
						{
							foundDeliveryDefinition = possibleMatch;
							break;
						}
					}
				}
			}

			//Clone the entity if it was found... otherwise just create a new one
			DeliveryDefinition newDefinition = (foundDeliveryDefinition == null) ? new DeliveryDefinition() : foundDeliveryDefinition.Clone() as DeliveryDefinition;


			if (newDefinition.LoadXml(node))
			{
				return newDefinition;
			}

			return null;
		}
	}
}
