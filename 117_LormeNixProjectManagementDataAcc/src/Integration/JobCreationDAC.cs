/*
 * Reads job prototypes, attachment paths, company profiles and sites from stored procedures and
 * maps the result rows onto the shared business entity types. Each public entry point builds a
 * Database from the injected context, runs one main procedure through a TypedDataReader, and turns
 * flat joined rows into nested objects such as project, transaction and structures. Follow-up
 * queries for assigned contacts, phone numbers and contacts run only after the main reader is
 * disposed, on the same Database instance. Every entry point passes exceptions to ExceptionHelper
 * and then rethrows them, while the private helpers leave their exceptions to the caller's catch
 * block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.ProjectManagement.DataAccess.Integration
{
	/// <summary>
	/// Handles forming data related to the project/job and structure.
	/// </summary>
	public class JobCreationDAC
	{
		#region Fields

		/// <summary>
		/// Passed to DatabaseFactoryWrapper and DACHelper.ExecuteReader on every query, so all
		/// calls on one instance run against the same data context.
		/// </summary>
		private readonly IDataContext _context;

		#pragma warning disable format

		// stored procedures
		private const string GetJobPrototypeByFacilityIdStoredProcedure				= "[LormeNix].[Get_JobPrototypeByFacilityId]";
		private const string GetJobPrototypeByTransactionIdStoredProcedure			= "[LormeNix].[Get_JobPrototypeByTransactionId]";
		private const string GetAssignedContactsForTransactionsStoredProcedure		= "[LormeNix].[Get_AssignedContactsForTransactions]";
		private const string GetProjectAttachmentPathStoredProcedure				= "[LormeNix].[Rpt_ProjectByProjectId]";
		private const string GetOrderTransactionAttachmentPathStoredProcedure		= "[LormeNix].[Rpt_OrderTransactionByTransactionId]";
		private const string GetStructureAttachmentPathStoredProcedure				= "[LormeNix].[Rpt_ExportPathByStructureId]";
        private const string GetCompanyProfileDataByCompanyNameStoredProcedure		= "[LormeNix].[Get_CompanyProfileDataByCompanyName]";
		private const string GetPhoneNumberByReferenceIdStoredProcedure				= "[LormeNix].[Get_PhoneNumberByReferenceId]";
		private const string GetContactDataByCompanyProfileIdStoredProcedure		= "[LormeNix].[Get_ContactDataByCompanyProfilesId]";
        private const string GetSiteByNameStoredProcedure                           = "[LormeNix].[Get_SiteByName]";
        private const string GetAllSitesStoredProcedure                             = "[LormeNix].[Get_Sites]";

		/// <summary>
		/// Compared with each phone row's SelectionListsID in GetPhoneNumbersForCompany to choose
		/// BusinessPhoneNumber or BusinessFaxNumber; a row with any other id is dropped.
		/// </summary>
		private static Guid CompanyPhoneNumberType_BusinessId						= new Guid("BB644FA1-A4C6-47BC-B15C-7545488C5CCC");
		private static Guid CompanyPhoneNumberType_BusinessFaxId					= new Guid("66E07B0A-E17B-43FC-8A96-DCDE718FFEF9");

		/// <summary>
		/// Compared with a contact row's PhoneTypeId in GetContactsForCompany to choose
		/// OfficePhoneNumber or MobilePhoneNumber; a row with any other type id gets no phone.
		/// </summary>
		private static Guid PersonPhoneNumberType_OfficeId							= new Guid("FB87F9EE-BB30-482F-9FD9-E3EC1BCBAFEA");
		private static Guid PersonPhoneNumberType_MobileId							= new Guid("48B28649-E995-437E-A8BD-E7B24C241266");

		#pragma warning restore format

		#endregion

		#region Construction

		/// <summary>
		/// The context is stored as given and used by every later query, so it must stay valid for
		/// the life of this object.
		/// </summary>
		public JobCreationDAC(IDataContext context)
		{
			_context = context;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns one ProjectData per distinct transaction. Each carries exactly one
		/// OrderTransactionData that holds its structures and any assigned contacts. Null arguments
		/// are sent to the procedure as null parameters.
		/// </summary>
		internal IEnumerable<ProjectData> GetJobPrototypeByFacilityId(Guid? facilityId, Guid? companyProfileId, Guid? transactionStatusId, string projectReference)
		{
			List<ProjectData> projects = new List<ProjectData>();
			// With no filter at all the database is never touched and an empty list comes back. An
			// empty string still counts as a filter, so projectReference "" runs the query while
			// null does not.
			if(!facilityId.HasValue && !companyProfileId.HasValue && !transactionStatusId.HasValue && projectReference == null) {return projects;}

			try
			{
				// The job title list is loaded once per call, before any rows are read, so each
				// row's JobTitle text can be turned into a selection-list id without another
				// query.
				IEnumerable<ApplicationSelectionListItem> companyTypes = ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.JobTitle);
				Database db = DatabaseFactoryWrapper.CreateDatabase(_context);
				//store_procedure [LormeNix].[Get_JobPrototypeByFacilityId]
				//	@FacilitiesId uniqueidentifier,
				//  @CompanyProfilesId uniqueidentifier,
				//  @TransactionStatusesId uniqueidentifier,
				//  @ProjectReference nvarchar(30)
				using(DbCommand dbCommand = DACHelper.CreateCommand(db, GetJobPrototypeByFacilityIdStoredProcedure, true))
				{
					// Add command parameters...
					dbCommand.AddCommandParameter("@FacilitiesId", DbType.Guid, facilityId);
					dbCommand.AddCommandParameter("@CompanyProfilesId", DbType.Guid, companyProfileId);
					dbCommand.AddCommandParameter("@TransactionStatusesId", DbType.Guid, transactionStatusId);
					dbCommand.AddCommandParameter("@ProjectReference", DbType.String, projectReference);

					// A new project starts only when Transactions_Id changes from the previous
					// row. Rows for one transaction must therefore arrive next to each other: ids
					// 5,5,7 give two projects, but 5,7,5 would give three.
					using(TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, dbCommand), false))
					{
						long transactionId = 0;
						ProjectData project = null;
						List<StructureData> structures = null;
						// Every row describes one structure; the project, transaction, customer,
						// salesperson and status columns repeat on each row and are read only from
						// the first row of each transaction group.
						while(dataReader.Read())
						{
							// Create the project data when the transaction wasn't seen.
							long tid = dataReader.GetInt64("Transactions_Id");
							if(transactionId != tid)
							{
								transactionId = tid;

								// A fresh list for each transaction keeps structures from the
								// previous group out of the new project.
								structures = new List<StructureData>();

								//Create Project data
								project = new ProjectData()
											{
												ProjectId			= dataReader.GetInt64("Projects_Id"),
												ProjectReference	= dataReader.GetString("ProjectReference"),
												ProjectName			= dataReader.GetString("ProjectName"),
												SiteName			= dataReader.GetString("SiteName"),
												CategoryId			= dataReader.GetGuid("SelectionListsId")
											};
								project.PostalAddress = new PostalAddressData()
														{
															Street1         = dataReader.GetString("Street"),
															Street2         = dataReader.GetString("Street2"),
															City            = dataReader.GetString("City"),
															State           = dataReader.GetString("State"),
															PostalCode      = dataReader.GetString("PostalCode")
														};
								project.Facility = new FacilityData()
													{
														FacilityId      = dataReader.GetGuid("FacilitiesId"),
														FacilityName    = dataReader.GetString("FacilityName"),
														FacilityType    = dataReader.GetEnum<FacilityType>("FacilityType")
													};

								OrderTransactionData transaction = new OrderTransactionData()
																{
																	ProjectId						= dataReader.GetInt64("TransactionProjectId"),
																	TransactionId					= transactionId,
																	TransactionReference			= dataReader.GetString("TransactionReference"),
																	TransactionName					= dataReader.GetString("TransactionName"),
																	PlanName						= dataReader.GetString("PlanName"),
																	PurchaseOrderNumber				= dataReader.GetString("TransactionPurchaseOrderNumber"),

																	DesignFacilityId				= dataReader.GetGuid("TransactionDesignFacilitiesId"),
																	ManufacturingFacilityId			= dataReader.GetGuid("TransactionManufacturingFacilitiesId"),
																	ShippingFacilityId				= dataReader.GetGuid("TransactionShippingFacilitiesId"),

																	LotNumber						= dataReader.GetString("TransactionLotNumber"),
																	Subdivision						= dataReader.GetString("TransactionSubdivision")
																};
								transaction.Customer = new CompanyProfileData()
													{
														Id          = dataReader.GetGuid("CompanyProfilesId"),
														CompanyId   = dataReader.GetString("CompanyId"),
														Name        = dataReader.GetString("CompanyName")
													};

								// ReSharper disable once PossibleInvalidOperationException
								Guid? pFacilitiesId = dataReader.GetNullableGuid("EmployeeFacilitiesId");
								string jobTitle = dataReader.GetString("JobTitle");
								Guid? jobTitleId = null;
								if(!string.IsNullOrWhiteSpace(jobTitle))
								{
									// Matching uses exact string equality on Value, so a title
									// that differs only in case or spacing gets no id. An unknown
									// title leaves JobTitleId null, and the code does not throw.
									jobTitleId = companyTypes.FirstOrDefault(i => i.Value == jobTitle)?.Id;
								}
								transaction.SalesPerson = new EmployeeData()
															{
																Id			= dataReader.GetGuid("EmployeesId"),
																FacilityId  = pFacilitiesId.HasValue ? pFacilitiesId.GetValueOrDefault() : Guid.Empty,
																TitleId     = dataReader.GetNullableGuid("TitleId"),
																EmployeeName= dataReader.GetString("EmployeeName"),
																Alias       = dataReader.GetString("Alias"),
																JobTitleId  = jobTitleId
															};


								transaction.TransactionStatus = new OrderTransactionStatusData()
																{
																	StatusId    = dataReader.GetGuid("TransactionStatusesId"),
																	StatusName  = dataReader.GetString("StatusName")
																};
								// The transaction array always has exactly one element, which is
								// why the rest of this method can address OrderTransactions[0]
								// directly.
								project.OrderTransactions = new OrderTransactionData[] {transaction};

								projects.Add(project);
							}

							// The structure is added for the current group's transaction,
							// including on the row that just created the project.
							structures.Add(new StructureData()
											{
												StructureId					= dataReader.GetInt64("Structures_Id"),
												StructureReference			= dataReader.GetString("StructureRefreence"),
												StructureName				= dataReader.GetString("StructureName"),

												DesignFacilityId			= dataReader.GetGuid("StructureDesignFacilitiesId"),
												ManufacturingFacilityId		= dataReader.GetGuid("StructureManufacturingFacilitiesId"),
												ShippingFacilityId			= dataReader.GetGuid("StructureShippingFacilitiesId"),

												CategoryId					= dataReader.GetGuid("StructureCategoryId"),
												PurchaseOrderNumber			= dataReader.GetString("StructurePurchaseOrderNumber"),
												BuildingConsentNumber		= dataReader.GetString("StructureBuildingConsent"),

												TransactionId				= transactionId
											});

							// The array is rebuilt after every row, so the last row of a group
							// leaves the complete set. For three rows of transaction 10 the array
							// holds one, then two, then three structures.
							project.OrderTransactions[0].Structures = structures.ToArray();
						}
					}
				}
				// Assigned contacts are loaded only after the main reader is disposed. This costs
				// one extra procedure call per project, for example four calls for four
				// transactions.
				foreach(ProjectData project in projects)
				{
					if(project != null && project.OrderTransactions != null)
					{
						IEnumerable<AssignedContactData> assignedContacts = GetAssignedContactsForOrderTransaction(db, project.OrderTransactions[0].TransactionId);
						if(assignedContacts.Any())
						{
							// If a transaction has no assigned contacts, AssignedContacts is left
							// untouched rather than being set to an empty array.
							project.OrderTransactions[0].AssignedContacts = assignedContacts.ToArray();
						}
					}
				}
			}
			catch(Exception e)
			{
				// The exception is handed to the shared handler first; the bare throw then
				// rethrows the same exception with its original stack trace.
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
			return projects;
		}

		/// <summary>
		/// Returns the single project for one transaction along with all of its structures, or null
		/// when the procedure yields no rows.
		/// </summary>
		internal ProjectData GetJobPrototypeByTransactionId(long transactionId)
		{
			ProjectData project = null;
			List<StructureData> structures = new List<StructureData>();
			try
			{
				IEnumerable<ApplicationSelectionListItem> companyTypes = ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.JobTitle);
				Database db = DatabaseFactoryWrapper.CreateDatabase(_context);
				//store_procedure [LormeNix].[Get_JobPrototypeByTransactionId]
				// @Transactions_Id bigint
				using(DbCommand dbCommand = DACHelper.CreateCommand(db, GetJobPrototypeByTransactionIdStoredProcedure, true))
				{
					// Add command parameters...
					dbCommand.AddCommandParameter("@Transactions_Id", DbType.Int64, transactionId);

					using(TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, dbCommand), false))
					{
						// Project and transaction fields come only from the first row, whichever
						// structure it describes, and every row, the first included, adds one
						// structure.
						while(dataReader.Read())
						{
							// Retrieve irrespective of what structure is related to the transactions...
							if(project == null)
							{
								//Create Project data
								project = new ProjectData()
								{
									ProjectId = dataReader.GetInt64("Projects_Id"),
									ProjectReference = dataReader.GetString("ProjectReference"),
									ProjectName = dataReader.GetString("ProjectName"),
									SiteName = dataReader.GetString("SiteName"),
									CategoryId = dataReader.GetGuid("SelectionListsId")
								};
								project.PostalAddress = new PostalAddressData()
								{
									Street1 = dataReader.GetString("Street"),
									Street2 = dataReader.GetString("Street2"),
									City = dataReader.GetString("City"),
									State = dataReader.GetString("State"),
									PostalCode = dataReader.GetString("PostalCode")
								};
								project.Facility = new FacilityData()
								{
									FacilityId = dataReader.GetGuid("FacilitiesId"),
									FacilityName = dataReader.GetString("FacilityName"),
									FacilityType = dataReader.GetEnum<FacilityType>("FacilityType")
								};

								OrderTransactionData transaction = new OrderTransactionData()
								{
									ProjectId = dataReader.GetInt64("TransactionProjectId"),
									TransactionId = dataReader.GetInt64("Transactions_Id"),
									TransactionReference = dataReader.GetString("TransactionReference"),
									TransactionName = dataReader.GetString("TransactionName"),
									PlanName = dataReader.GetString("PlanName"),
									PurchaseOrderNumber = dataReader.GetString("TransactionPurchaseOrderNumber"),

									DesignFacilityId = dataReader.GetGuid("TransactionDesignFacilitiesId"),
									ManufacturingFacilityId = dataReader.GetGuid("TransactionManufacturingFacilitiesId"),
									ShippingFacilityId = dataReader.GetGuid("TransactionShippingFacilitiesId"),

									LotNumber = dataReader.GetString("TransactionLotNumber"),
									Subdivision = dataReader.GetString("TransactionSubdivision")
								};
								transaction.Customer = new CompanyProfileData()
								{
									Id = dataReader.GetGuid("CompanyProfilesId"),
									CompanyId = dataReader.GetString("CompanyId"),
									Name = dataReader.GetString("CompanyName")
								};

								// ReSharper disable once PossibleInvalidOperationException
								Guid? pFacilitiesId = dataReader.GetNullableGuid("EmployeeFacilitiesId");
								string jobTitle = dataReader.GetString("JobTitle");
								Guid? jobTitleId = null;
								if (!string.IsNullOrWhiteSpace(jobTitle))
								{
									jobTitleId = companyTypes.FirstOrDefault(i => i.Value == jobTitle)?.Id;
								}
								transaction.SalesPerson = new EmployeeData()
								{
									Id = dataReader.GetGuid("EmployeesId"),
									FacilityId = pFacilitiesId.HasValue ? pFacilitiesId.GetValueOrDefault() : Guid.Empty,
									TitleId = dataReader.GetNullableGuid("TitleId"),
									EmployeeName = dataReader.GetString("EmployeeName"),
									Alias = dataReader.GetString("Alias"),
									JobTitleId = jobTitleId
								};


								transaction.TransactionStatus = new OrderTransactionStatusData()
								{
									StatusId = dataReader.GetGuid("TransactionStatusesId"),
									StatusName = dataReader.GetString("StatusName")
								};
								// As in the facility query, the transaction is wrapped in a
								// one-element array so later code can use index 0.
								project.OrderTransactions = new OrderTransactionData[] { transaction };
							}

							//Create structures list
							structures.Add(new StructureData()
							{
								StructureId = dataReader.GetInt64("Structures_Id"),
								StructureReference = dataReader.GetString("StructureRefreence"),
								StructureName = dataReader.GetString("StructureName"),

								DesignFacilityId = dataReader.GetGuid("StructureDesignFacilitiesId"),
								ManufacturingFacilityId = dataReader.GetGuid("StructureManufacturingFacilitiesId"),
								ShippingFacilityId = dataReader.GetGuid("StructureShippingFacilitiesId"),

								CategoryId = dataReader.GetGuid("StructureCategoryId"),
								PurchaseOrderNumber = dataReader.GetString("StructurePurchaseOrderNumber"),
								BuildingConsentNumber = dataReader.GetString("StructureBuildingConsent"),

								TransactionId = transactionId
							});
                        }
					}
				}
                // Contacts are fetched with the caller's transactionId argument rather than with
                // the Transactions_Id column, and only when a project was built.
                if (project != null && project.OrderTransactions != null)
                {
                    IEnumerable<AssignedContactData> assignedContacts = GetAssignedContactsForOrderTransaction(db, transactionId);
                    if (assignedContacts.Any())
                    {
                        project.OrderTransactions[0].AssignedContacts = assignedContacts.ToArray();
                    }
                }
            }
			catch(Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
            // Structures are attached after the try block, once every row has been read. When no
            // rows came back, project is still null and null is returned.
            if (project != null && project.OrderTransactions != null)
            {
                project.OrderTransactions[0].Structures = structures.ToArray();
            }
            return project;
		}

        /// <summary>
        /// Returns a pair whose Item1 is RootPath and Item2 is AttachmentPath for a project, order
        /// transaction or structure id. If there is no match, both are empty strings.
        /// </summary>
        internal Tuple<string, string> GetAttachmentPathByOwnerId(AttachmentOwnerType ownerType, long ownerDbId)
		{
			Tuple<string, string> tuplePath = Tuple.Create(string.Empty, string.Empty);
			string callString;
			switch(ownerType)
			{
				case AttachmentOwnerType.Project:
					callString = GetProjectAttachmentPathStoredProcedure;
					break;

				case AttachmentOwnerType.OrderTransaction:
					callString = GetOrderTransactionAttachmentPathStoredProcedure;
					break;
				case AttachmentOwnerType.Structure:
					callString =  GetStructureAttachmentPathStoredProcedure;
					break;
				// Any other owner type has no procedure, so the method returns two empty strings
				// without opening a database.
				default:
					{
						callString = null;
						break;
					}
			}
			if(callString == null)
			{
				return tuplePath;
			}
			try
			{
				Database db = DatabaseFactoryWrapper.CreateDatabase(_context);
				using(DbCommand dbCommand = DACHelper.CreateCommand(db, callString, true))
				{
					// Add command parameters...
					dbCommand.AddCommandParameter("@contextId", DbType.Int64, ownerDbId);

					using(TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, dbCommand), false))
					{
						// Only the first row is read. Any further rows are ignored, and having no
						// row keeps the empty pair.
						if(dataReader.Read())
						{
							tuplePath = Tuple.Create(dataReader.GetString("RootPath"), dataReader.GetString("AttachmentPath"));
						}
					}
				}
			}
			catch(Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
			return tuplePath;
		}

		/// <summary>
		/// Returns the company profiles that match the given block, company id and name, each
		/// filled in with its types, optional address, phone numbers and contacts.
		/// </summary>
		internal IEnumerable<CompanyProfileData> GetCompanyProfileDataByCompanyName(Guid? blockId, string companyId, string companyName)
		{
			List<CompanyProfileData> companyProfileDatas = new List<CompanyProfileData>();
            try
            {
                // The company type list is loaded once per call and each row's comma-separated
                // type ids are resolved against it in memory.
                IEnumerable<ApplicationSelectionListItem> companyTypes = ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyType);
                Database db = DatabaseFactoryWrapper.CreateDatabase(_context);
                //store_procedure [LormeNix].[Get_CompanyProfileDataByCompanyName]
                // @BlocksId, @CompanyId, @CompanyName
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetCompanyProfileDataByCompanyNameStoredProcedure, true))
                {
                    // Add command parameters...
                    dbCommand.AddCommandParameter("@BlocksId", DbType.Guid, blockId);
                    dbCommand.AddCommandParameter("@CompanyId", DbType.String, companyId);
                    // A null company name is sent as an empty string, while a null companyId and a
                    // null blockId are sent unchanged.
                    dbCommand.AddCommandParameter("@CompanyName", DbType.String, companyName ?? string.Empty);

                    using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            Guid companyProfileId = dataReader.GetGuid("CompanyProfilesID");
                            // Without a block id, repeated rows for the same CompanyProfilesID
                            // keep only the first. Rows A, A, B give two profiles. With a block id
                            // every row is kept, so the same rows give three, A twice.
                            if (blockId.HasValue || !companyProfileDatas.Any(c => c.Id == companyProfileId))
                            {
                                CompanyProfileData companyProfile = new CompanyProfileData()
                                {
                                    Id = companyProfileId,
                                    Name = dataReader.GetString("CompanyName"),
                                    AlternateName = dataReader.GetString("AlternateName"),
                                    CompanyId = dataReader.GetString("CompanyID"),
                                    BusinessWebsiteAddress = dataReader.GetString("BusinessWebsiteAddress"),
                                    BusinessEmailAddress = dataReader.GetString("EmailAddress")
                                };

                                #region Company Type(s)
                                // Splitting "id1,id2" gives two entries. Each entry must parse as
                                // a Guid and match exactly one company type, otherwise Parse or
                                // Single throws and the whole call fails through the catch below.
                                string[] companyTypeIds = dataReader.GetString("CompanyTypeIds").Split(',');
                                List<ApplicationSelectionListData> profileTypes = new List<ApplicationSelectionListData>();
                                bool forLogo = false;
                                foreach (string companyTypeId in companyTypeIds)
                                {
                                    ApplicationSelectionListItem type = companyTypes.Single(i => i.Id == Guid.Parse(companyTypeId));
                                    // forLogo becomes true if any of the profile's types is
                                    // Customer, and it then gates the AccountingSystemId read
                                    // below.
                                    if (type.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Customer)
                                        forLogo = true;

                                    ApplicationSelectionListData profileType = new ApplicationSelectionListData()
                                    {
                                        Id = type.Id,
                                        Value = type.Value,
                                        Order = type.ItemOrder,
                                        CategoryId = type.CategoryId
                                    };
                                    profileTypes.Add(profileType);
                                }
                                companyProfile.CompanyProfileTypes = profileTypes.ToArray();
                                #endregion

                                // The accounting system id is read only when a block id was given
                                // and the company has a Customer type. In every other case it
                                // keeps its default.
                                if (blockId != null && forLogo)
                                {
                                    companyProfile.AccountingSystemId = dataReader.GetString("AccountingSystemID");
                                }

                                string companyNote = dataReader.GetString("Note");
                                if (!string.IsNullOrWhiteSpace(companyNote))
                                {
                                    // The Note column holds rich text, and only its plain text is
                                    // stored on the profile.
                                    companyProfile.Notes = FlowDocumentXmlHandler.ParsePlainTextFromRichText(companyNote);
                                }

                                #region Business Address
                                string street1 = dataReader.GetString("Street");
                                string street2 = dataReader.GetString("Street2");
                                string city = dataReader.GetString("City");
                                string postalState = dataReader.GetString("PostalState");
                                string postalCode = dataReader.GetString("PostalCode");
                                // An address object is made if at least one part is non-null.
                                // Empty strings count as present, so an all-empty address still
                                // produces an object.
                                if (street1 != null || street2 != null || city != null || postalState != null || postalCode != null)
                                {
                                    companyProfile.BusinessPostalAddress = new PostalAddressData()
                                    {
                                        Street1 = street1,
                                        Street2 = street2,
                                        City = city,
                                        State = postalState,
                                        PostalCode = postalCode
                                    };
                                }
                                #endregion

                                companyProfileDatas.Add(companyProfile);
                            }

                        }
                    }
                }
                // Phone numbers and contacts are loaded after the main reader is closed, at two
                // extra procedure calls per profile; ten profiles mean twenty more calls.
                foreach (CompanyProfileData companyProfile in companyProfileDatas)
                {
                    GetPhoneNumbersForCompany(db, companyProfile);

                    #region Contacts
                    // The same block id is passed on, so contact de-duplication and main-contact
                    // detection follow the same rule as the profiles.
                    IEnumerable<ContactData> companyContacts = GetContactsForCompany(db, blockId, companyProfile.Id);
                    if (companyContacts.Any())
                    {
                        // Contacts are set only when at least one is found, so a company with none
                        // keeps its default Contacts value.
                        companyProfile.Contacts = companyContacts.ToArray();
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
            return companyProfileDatas;
		}

        /// <summary>
        /// Maps every Site_Id returned by the sites procedure to its SiteName; no parameters are
        /// sent.
        /// </summary>
        internal IDictionary<long, string> GetSitesDictionary()
        {
            Dictionary<long, string> sitesDictionary = new Dictionary<long, string>();
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetAllSitesStoredProcedure, true))
                {
                    //No parameters are here.

                    using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            long siteId = dataReader.GetInt64("Site_Id");
                            string siteName = dataReader.GetString("SiteName");

                            // Dictionary.Add throws ArgumentException on a repeated Site_Id, which
                            // reaches the catch below and is rethrown, so the caller gets no
                            // partial dictionary.
                            sitesDictionary.Add(siteId, siteName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
            return sitesDictionary;
        }

        /// <summary>
        /// Returns the first site whose name the procedure matches. The pair (0, empty string)
        /// stands for no match, so callers must check for Key 0.
        /// </summary>
        internal KeyValuePair<long, string> GetSiteByName(string siteName)
        {
            KeyValuePair<long, string> site = new KeyValuePair<long, string>(0, string.Empty);
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetSiteByNameStoredProcedure, true))
                {
                    // Add command parameters...
                    dbCommand.AddCommandParameter("@SiteName", DbType.String, siteName);

                    using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, dbCommand), false))
                    {
                        if (dataReader.Read())
                        {
                            long siteId = dataReader.GetInt64("Site_Id");
                            string name = dataReader.GetString("SiteName");

                            // The name in the pair is the one stored in the database, which can
                            // differ from the siteName argument if the procedure matches loosely.
                            site = new KeyValuePair<long, string>(siteId, name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
            return site;
        }
      
        #region Helper Methods

        /// <summary>
        /// Reuses the caller's Database and has no catch of its own, so any failure surfaces in the
        /// calling method's handler.
        /// </summary>
        private IEnumerable<AssignedContactData> GetAssignedContactsForOrderTransaction(Database db, long orderTransactionId)
		{
			List<AssignedContactData> assignedContacts = new List<AssignedContactData>();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetAssignedContactsForTransactionsStoredProcedure, true))
            {
                // Add command parameters...
                dbCommand.AddCommandParameter("@Transactions_ID", DbType.Int64, orderTransactionId);

                using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, dbCommand), false))
                {
                    while (dataReader.Read())
                    {
                        // OwnerType is read as a byte and cast to PurposeType, and only rows whose
                        // purpose is ContactsAssignment become assigned contacts; all other rows
                        // are skipped.
                        PurposeType purpose = (PurposeType)dataReader.GetByte("OwnerType");
                        if(purpose == PurposeType.ContactsAssignment)
                        {
                            assignedContacts.Add(new AssignedContactData()
                                                            {
                                                                ContactId = dataReader.GetGuid("ContactsId"),
                                                                Role      = dataReader.GetString("Description"),
                                                                IsPrimary = dataReader.GetBoolean("IsDefault")
                                                            });
                        }
                    }
                }
            }
            return assignedContacts;
		}

        /// <summary>
        /// Fills the given profile in place instead of returning a value, and leaves both phone
        /// properties unset when the procedure returns no rows.
        /// </summary>
        private void GetPhoneNumbersForCompany(Database db, CompanyProfileData companyProfileData)
        {
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetPhoneNumberByReferenceIdStoredProcedure, true))
            {
                // Add command parameters...
                dbCommand.AddCommandParameter("@ReferenceId", DbType.Guid, companyProfileData.Id);

                using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, dbCommand), false))
                {
                    while (dataReader.Read())
                    {
                        Guid phoneTypeId = dataReader.GetGuid("SelectionListsID");

                        PhoneNumberData phoneNumberData =
                            new PhoneNumberData()
                                        {
                                            AreaCode    = dataReader.GetString("AreaCode"),
                                            PhoneNumber = dataReader.GetString("Number"),
                                            Extension   = dataReader.GetString("Extension")
                                        };

                        //Add it to proper property....
                        if (phoneTypeId == CompanyPhoneNumberType_BusinessId)
                        {
                            // If several rows share a type, the last one read overwrites the
                            // earlier ones, so only one business number and one fax number
                            // survive.
                            companyProfileData.BusinessPhoneNumber = phoneNumberData;
                        }
                        else if (phoneTypeId == CompanyPhoneNumberType_BusinessFaxId)
                        {
                            companyProfileData.BusinessFaxNumber = phoneNumberData;
                        }
                    }
                }
            }
        }

        #region Contacts

        /// <summary>
        /// Builds the contacts of one company profile, each with its optional address, one phone
        /// number and, in block mode, a main-contact flag.
        /// </summary>
        private IEnumerable<ContactData> GetContactsForCompany(Database db, Guid? blockId, Guid companyProfileId)
        {
            List<ContactData> contacts = new List<ContactData>();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetContactDataByCompanyProfileIdStoredProcedure, true))
            {
                // Add command parameters...
                dbCommand.AddCommandParameter("@BlocksId", DbType.Guid, blockId);
                dbCommand.AddCommandParameter("@CompanyProfileId", DbType.Guid, companyProfileId);

                using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, dbCommand), false))
                {
                    while (dataReader.Read())
                    {
                        Guid contactId = dataReader.GetGuid("ContactsID");
                        // The same de-duplication rule as for profiles applies here: without a
                        // block id only the first row per ContactsID is kept, while with one every
                        // row, repeats included, becomes a contact.
                        if (blockId.HasValue || !contacts.Any(c => c.Id == contactId))
                        {
                            ContactData contact
                                = new ContactData()
                                {
                                    Id               = contactId,
                                    FirstName        = dataReader.GetString("FirstName"),
                                    MiddleName       = dataReader.GetString("MiddleName"),
                                    LastName         = dataReader.GetString("LastName"),
                                    Suffix           = dataReader.GetString("Suffix"),
                                    ContactName      = dataReader.GetString("ContactName"),
                                    Alias            = dataReader.GetString("Alias"),
                                    TitleId          = dataReader.GetNullableGuid("TitleId"),
                                    JobTitle         = dataReader.GetString("JobTitle"),
                                    BusinessEmailAddress = dataReader.GetString("EmailAddress")
                                };

                            string contactNote = dataReader.GetString("Note");
                            if (!string.IsNullOrWhiteSpace(contactNote))
                            {
                                // Notes are reduced from rich text to plain text, and a blank or
                                // whitespace-only note leaves Notes unset.
                                contact.Notes = FlowDocumentXmlHandler.ParsePlainTextFromRichText(contactNote);
                            }

                            #region Business Address
                            string street1 = dataReader.GetString("Street");
                            string street2 = dataReader.GetString("Street2");
                            string city = dataReader.GetString("City");
                            string postalState = dataReader.GetString("PostalState");
                            string postalCode = dataReader.GetString("PostalCode");
                            // As with company addresses, an address is made if any part is
                            // non-null, even when all parts are empty strings.
                            if (street1 != null || street2 != null || city != null || postalState != null || postalCode != null)
                            {
                                contact.BusinessPostalAddress = new PostalAddressData()
                                {
                                    Street1 = street1,
                                    Street2 = street2,
                                    City = city,
                                    State = postalState,
                                    PostalCode = postalCode
                                };
                            }
                            #endregion

                            #region Phone
                            // Phone Number and Type...
                            string areaCode = dataReader.GetString("areaCode");
                            string number = dataReader.GetString("Number");
                            string extension = dataReader.GetString("Extension");
                            Guid? phoneTypeId = dataReader.GetNullableGuid("PhoneTypeId");
                            // A phone is kept only when the row has a phone type and at least one
                            // non-null part. Its type then picks office or mobile, and any other
                            // type drops it.
                            if (phoneTypeId.HasValue)
                            {
                                if (areaCode != null || number != null || extension != null)
                                {
                                    PhoneNumberData phoneNumberData =
                                        new PhoneNumberData()
                                        {
                                            AreaCode    = areaCode,
                                            PhoneNumber = number,
                                            Extension   = extension
                                        };

                                    //Put it to proper property....
                                    if (phoneTypeId == PersonPhoneNumberType_OfficeId)
                                    {
                                        contact.OfficePhoneNumber = phoneNumberData;
                                    }
                                    else if (phoneTypeId == PersonPhoneNumberType_MobileId)
                                    {
                                        contact.MobilePhoneNumber = phoneNumberData;
                                    }
                                }
                            }
                            #endregion
                            #region Is Main contact
                            // Is main contact...
                            if (blockId.HasValue)
                            {
                                // The flag is set only when a block id was given and the row's
                                // MainContactId is non-null. Otherwise IsMainContact keeps its
                                // default value.
                                if (dataReader.GetNullableGuid("MainContactId").HasValue)
                                {
                                    contact.IsMainContact = true;
                                }
                            }
                            #endregion
                            // Each contact takes only the phone from its first kept row. In block
                            // mode a repeated contact row becomes a separate contact carrying its
                            // own phone.
                            contacts.Add(contact);
                        }
                    }
                }
            }
            return contacts;
        }

        #endregion
        #endregion
        #endregion
    }
}
