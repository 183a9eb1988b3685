using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Administration.BusinessManagers.CommonFunctions;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.Resources;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.CommonFunctions;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.CommonFunctions;
using LormeNix.Common.BusinessLogic.ContactInformation;
using LormeNix.Common.BusinessManagers.CommonFunctions;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Items;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Items;
using LormeNix.ProjectManagement.BusinessManagers.PostOrderProcessing;
using Prism;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.Integration.JobCreation
{
    // Implementation of IManagementJobIntegrationAPI to create midstream jobs from Fusion.
    public sealed partial class ManagementJobIntegrationAPI : BaseManagementAPI, IManagementJobIntegrationAPI
    {
        #region Public Methods

        /// <summary>
        /// Adds, updates, or deletes job notes for multiple entities within one order transaction. All of the selected IDs in the NoteData collection 
        /// must be from the same order transaction.
        /// <para />Any entity without a note or notes will create a new one.
        /// <para />Any entity with a note does the following:<br />
        /// <br />ReplaceExistingNote = true
        /// <br />---Notes are replaced with the new notes.
        /// <br />---If some entities don't have existing notes, then new notes are created.
        /// <br />ReplaceExistingNote = false and Note is empty and NoteType = general
        /// <br />---Nothing happens to the note.
        /// <br />ReplaceExistingNote = false and Note is empty and NoteType = special instructions
        /// <br />---Note is deleted.
        /// <br />ReplaceExistingNote = false and Note is not empty and NoteType = general
        /// <br />---Note is appended to the existing note.
        /// <br />ReplaceExistingNote = false and Note is not empty and NoteType = special instructions
        /// <br />---Note is replaced by the new note.
        /// </summary>
        /// <param name="notes">A NoteData collection to be modified. Duplicate entries are ignored. Only one order transaction can be used.</param>
        /// <returns>If the collection is null, then an error is returned, otherwise an empty collection.</returns>
        public IEnumerable<Result> ModifyNotes(IEnumerable<NoteData> notes)
        {
            // Entries are logged before any validation, and a null collection is skipped here. The
            // null case is reported after the login check.
            if (notes != null)
            {
                foreach (NoteData note in notes)
                {
                    ResultHelper.WriteSuiteLoggerInfo(note);
                }
            }

            // The list stays empty when every transaction saves without broken rules.
            List<Result> ret = new List<Result>();

            // Automatically log in.
            if (!IsLoginSuccessful())
            {
                return ResultHelper.CreateErrorMessageList(Resource.CreateJobPrototype_Error_ValidateUser);
            }

            // A null or empty collection is rejected only after a successful login, so a login
            // failure takes precedence.
            if (notes == null || !notes.Any())
            {
                return ResultHelper.CreateErrorMessageList(Resource.CreateJobPrototype_Error_NoteData);
            }

            // A single entry with NoteType None rejects the whole batch before any lookup.
            if (notes.Where(x => x.NoteType == LormeNix.ManagementApp.Interfaces.JobCreation.NoteType.Unknown).Any())
            {
                return ResultHelper.CreateErrorMessageList(Resource.CreateJobPrototype_Error_NoteDataNoteType);
            }

            // A single entry with OwnerType None rejects the whole batch before any lookup.
            if (notes.Where(x => x.OwnerType == LormeNix.ManagementApp.Interfaces.JobCreation.NoteOwnerType.Unknown).Any())
            {
                return ResultHelper.CreateErrorMessageList(Resource.CreateJobPrototype_Error_NoteDataOwnerType);
            }

            Dictionary<long, List<long>> structureMappings = new Dictionary<long, List<long>>();
            Dictionary<long, Guid> structureIDToOrderTransactionIDMappings = new Dictionary<long, Guid>();
            foreach (long dbID in notes.Where(x => x.OwnerType == LormeNix.ManagementApp.Interfaces.JobCreation.NoteOwnerType.Structure).Select(x => x.OwnerDbId).Distinct())
            {
                KeyValuePair<Guid, long>? orderTransactionParentIDAndID = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(dbID, typeof(Structure).Name);

                if (orderTransactionParentIDAndID == null)
                {
                    // One unknown structure ID fails the whole request before anything is loaded.
                    return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_NoteStructureOwnerDbId, dbID));
                }
                else
                {
                    // Structure IDs are grouped under the database ID of their owning order
                    // transaction. This lets each transaction be loaded once and all of its
                    // structures be handled in that pass.
                    if (structureMappings.ContainsKey(orderTransactionParentIDAndID.Value.Value))
                    {
                        structureMappings[orderTransactionParentIDAndID.Value.Value].Add(dbID);
                    }
                    else
                    {
                        structureMappings[orderTransactionParentIDAndID.Value.Value] = new List<long>(new long[] { dbID });
                    }

                    // Despite its name, this dictionary is keyed by the order transaction database
                    // ID and holds that transaction's Guid. The lock check and the load below both
                    // read it.
                    structureIDToOrderTransactionIDMappings[orderTransactionParentIDAndID.Value.Value] = orderTransactionParentIDAndID.Value.Key;
                }
            }

            // Determine all the DBIDs of the owning OT.
            List<long> orderTransactionDBIDs = notes.Where(x => x.OwnerType == LormeNix.ManagementApp.Interfaces.JobCreation.NoteOwnerType.OrderTransaction).Select(x => x.OwnerDbId).Distinct().ToList();

            // Find the IDs of the owning OT.
            foreach (long orderTransactionDBID in orderTransactionDBIDs)
            {
                KeyValuePair<Guid, long>? orderTransactionIDAndID = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(orderTransactionDBID, nameof(OrderTransaction));

                if (orderTransactionIDAndID == null)
                {
                    // One unknown order transaction ID fails the whole request before anything is
                    // loaded.
                    return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_NoteOTOwnerDbId, orderTransactionDBID));
                }
                else
                {
                    // Transactions named directly go into the same map. This is why every ID in
                    // orderTransactionDBIDs can be looked up below.
                    structureIDToOrderTransactionIDMappings[orderTransactionIDAndID.Value.Value] = orderTransactionIDAndID.Value.Key;
                }
            }

            // Consolidate distinct DBIDs.
            orderTransactionDBIDs.AddRange(structureMappings.Keys);
            // Distinct means a transaction named both directly and through a structure is locked,
            // loaded and saved only once.
            orderTransactionDBIDs = orderTransactionDBIDs.Distinct().ToList();

            // Load all of the DBIDs as ORs.
            List<OrderTransaction> clonedOrderTransactions = new List<OrderTransaction>();
            var sm = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            foreach (long orderTransactionDBID in orderTransactionDBIDs)
            {
                // Check for locks.
                EntityLock entityLock = LockHelper.GetEntityLock(new Guid[] { structureIDToOrderTransactionIDMappings[orderTransactionDBID] });
                // All lock checks finish in this loop before any note is changed or saved. A
                // single locked transaction therefore rejects the whole batch with nothing
                // written.
                if (entityLock != null)
                {
                    return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_OrderTransactionLocked, orderTransactionDBID, entityLock.LockOwnerLoginName));
                }

                // Load the OR.
                var output = sm.Get(structureIDToOrderTransactionIDMappings[orderTransactionDBID], orderTransactionDBID, false).Clone();
                clonedOrderTransactions.Add(output as OrderTransaction);
            }

            // Modify the notes.
            var applicationSelectionListItemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
            foreach (OrderTransaction clonedOT in clonedOrderTransactions)
            {
                // Duplicate entries for the same owner run one after another on the same clone. In
                // append mode, the same text would be appended again for each duplicate.
                foreach (NoteData noteData in notes.Where(x => x.OwnerType == LormeNix.ManagementApp.Interfaces.JobCreation.NoteOwnerType.OrderTransaction && x.OwnerDbId == clonedOT.DatabaseId))
                {
                    // Get the applicationselectionlistItemId
                    ApplicationSelectionListItemType noteListType = noteData.NoteType == LormeNix.ManagementApp.Interfaces.JobCreation.NoteType.Summary ? ApplicationSelectionListItemType.OrderNoteTypeSummary : ApplicationSelectionListItemType.OrderNoteTypeDelivery;
                    var applicationSelectionListItem = applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(noteListType);

                    // A null result from the conversion becomes an empty string, so a new note
                    // never stores null.
                    string noteXaml = FlowDocumentXmlHandler.StringToFlowDocumentXaml(noteData.Note) ?? String.Empty;

                    // Set the notes for each order transaction.  Create a new note if it doesn't exist.
                    ProjectNote projectNote = clonedOT.ProjectNotes.FirstOrDefault(note => note.NoteType == applicationSelectionListItem);
                    // A note is matched by its list item type. This gives each owner at most one
                    // general note and one special note to update here.
                    if (projectNote == null)
                    {
                        clonedOT.GetProjectNotes().Add(new ProjectNote()
                        {
                            OwnerId = clonedOT.Id,
                            OwnerDbId = clonedOT.DatabaseId.Value,
                            OwnerType = CommonBusinessObjectType.OrderTransaction,
                            NoteType = applicationSelectionListItem,
                            Note = noteXaml
                        });
                    }
                    else
                    {
                        // Modify note accordingly.

                        // Parse note so that all of the HTML-related codes are removed.
                        string currentNote = FlowDocumentXmlHandler.ParsePlainTextFromRichText(projectNote.Note);

                        // Both note types follow the same rule here. The new text overwrites the
                        // note when ReplaceExistingNote is set or when the stored note has no
                        // visible text. In that case an empty or null Note blanks the stored note,
                        // since noteXaml is then an empty string.
                        if (noteData.ReplaceExistingNote || String.IsNullOrWhiteSpace(currentNote))
                        {
                            // The first scenario is to replace the existing note or create a new one if none exists.  Replace it or set it as we would if it didn't exist.
                            projectNote.Note = noteXaml;
                        }
                        else if (!String.IsNullOrWhiteSpace(noteData.Note))
                        {
                            // The second scenario is to append the new note to the existing note.
                            projectNote.Note = FlowDocumentXmlHandler.StringToFlowDocumentXaml(currentNote + "\n" + noteData.Note);
                        }
                    }
                }

                // Modify notes for structures.
                if (structureMappings.ContainsKey(clonedOT.DatabaseId.Value))
                {
                    foreach (long structureDBID in structureMappings[clonedOT.DatabaseId.Value])
                    {
                        // First throws when the structure is not among the loaded transaction's
                        // structures. The mapping above only tells which transaction the structure
                        // belongs to.
                        Structure structure = clonedOT.Structures.First(st => st.DatabaseId == structureDBID);
                        foreach (NoteData noteData in notes.Where(x => x.OwnerType == LormeNix.ManagementApp.Interfaces.JobCreation.NoteOwnerType.Structure && x.OwnerDbId == structureDBID))
                        {
                            // Get the applicationselectionlistItemId
                            ApplicationSelectionListItemType noteListType = noteData.NoteType == LormeNix.ManagementApp.Interfaces.JobCreation.NoteType.Summary ? ApplicationSelectionListItemType.StructureNoteTypeSummary : ApplicationSelectionListItemType.StructureNoteTypeDelivery;
                            var applicationSelectionListItem = applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(noteListType);

                            string noteXaml = FlowDocumentXmlHandler.StringToFlowDocumentXaml(noteData.Note) ?? String.Empty;

                            // Set the notes for each structure.  Create a new note if it doesn't exist.
                            ProjectNote projectNote = structure.ProjectNotes.FirstOrDefault(note => note.NoteType == applicationSelectionListItem);
                            if (projectNote == null)
                            {
                                structure.GetProjectNotes().Add(new ProjectNote()
                                {
                                    OwnerId = structure.Id,
                                    OwnerDbId = structure.DatabaseId.Value,
                                    OwnerType = CommonBusinessObjectType.Structure,
                                    NoteType = applicationSelectionListItem,
                                    Note = noteXaml
                                });
                            }
                            else
                            {
                                // Modify note accordingly.

                                // Parse note so that all of the HTML-related codes are removed.
                                string currentNote = FlowDocumentXmlHandler.ParsePlainTextFromRichText(projectNote.Note);

                                // This is the same overwrite rule as for order transaction notes.
                                // It applies when replacing is requested or the stored structure
                                // note has no visible text, and an empty Note then blanks the
                                // note.
                                if (noteData.ReplaceExistingNote || String.IsNullOrWhiteSpace(currentNote))
                                {
                                    // The first scenario is to replace the existing note or create a new one if none exists.  Replace it or set it as we would if it didn't exist.
                                    projectNote.Note = noteXaml;
                                }
                                else if (!String.IsNullOrWhiteSpace(noteData.Note))
                                {
                                    // The second scenario is to append the new note to the existing note.
                                    projectNote.Note = FlowDocumentXmlHandler.StringToFlowDocumentXaml(currentNote + "\n" + noteData.Note);
                                }
                            }
                        }
                    }
                }

                // Update.
                var messages = sm.Update(clonedOT);
                // Order transactions are saved one at a time. When one reports broken rules, the
                // method returns right away. Transactions already saved in earlier passes stay
                // saved, and later ones are not touched.
                if (messages != null && messages.Any())
                {
                    foreach (BrokenRule message in messages)
                    {
                        ret.Add(ResultHelper.CreateErrorMessage(string.Format("{0} - {1}", clonedOT.Reference, message.ErrorMessage)));
                    }
                    return ret;
                }
                else
                {
                    // The saved transaction is dropped from the manager's cache so that the next
                    // read does not see the pre-update copy.
                    sm.RemoveOTFromCache(clonedOT);
                }
            }
            return ret;
        }

        #region Regions

        #region Authentification Helper Functions

        #region IsLoginSuccessful

        /// <summary>
        /// Logs in using the current credentials.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        private bool IsLoginSuccessful()
        {
            // The lock makes sure concurrent calls attempt logon one at a time rather than each
            // starting its own.
            lock (_syncLogin)
            {
                //Automatically log in.
                if (LogonAPI.Instance.CurrentlyLoggedInUserId == Guid.Empty)
                {
                    LogonAPI.Instance.LogonToSystem();
                }
            }
            // The user ID is checked again after logon, so a failed logon returns false rather
            // than throwing here.
            return LogonAPI.Instance.CurrentlyLoggedInUserId != Guid.Empty;
        }

        #endregion IsLoginSuccessful

        #endregion Authentification Helper Functions

        #region Cache Update Helpers

        #region GetApplicationSelectionListCategories

        /// <summary>
        /// Gathers and sorts all of the application selection list categories in the system.
        /// </summary>
        private IList<ApplicationSelectionListCategory> GetApplicationSelectionListCategories()
        {
            // Categories are returned sorted by name. Only those not predefined are refreshed
            // through the sync manager.
            IList<ApplicationSelectionListCategory> allApplicationSelectionListCategories = ((ApplicationSelectionListCategoryManagerBC)ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>()).GetAllItems()
                                                                                            .Cast<ApplicationSelectionListCategory>().OrderBy(ap => ap.CategoryName).ToList();
            foreach (ApplicationSelectionListCategory applicationSelectionListCategory in allApplicationSelectionListCategories)
            {
                // Null entries and predefined categories are skipped, but both stay in the
                // returned list.
                if (applicationSelectionListCategory != null && !applicationSelectionListCategory.IsPredefined)
                {
                    _syncManager.AdminRefreshEntityEx(applicationSelectionListCategory, null);
                }
            }

            return allApplicationSelectionListCategories;
        }

        #endregion GetApplicationSelectionListCategories

        #region RefreshCompanyProfile

        /// <summary>
        /// Refreshes the cached company profile and its block details, then copies them into the given entities.
        /// </summary>
        private void RefreshCompanyProfile(CompanyProfile companyProfile, CompanyProfileBlockRelation companyProfileBlockRelation)
        {
            // Configuration block and organization models are passed as types the refresh should
            // skip.
            Type[] modelsToSkipProcessing = new Type[]
            {
                typeof(IConfigurationBlock),
                typeof(IOrganization)
            };

            CompanyProfile cachedCompanyProfile = EntityCacheFactory.Instance.GetCache<CompanyProfile>().GetValue(companyProfile.Id);
            // When the profile is not cached, the given entity is left unchanged.
            if (cachedCompanyProfile != null)
            {
                _syncManager.AdminRefreshEntityEx(cachedCompanyProfile, false, modelsToSkipProcessing, null);
                // Types is cleared before the associations are realized again, so they are rebuilt
                // rather than added on top of the old list.
                cachedCompanyProfile.Types.Clear();
                ManyToManyRelationManagerBC.RealizeAssociateChildrenInEntity(cachedCompanyProfile, cachedCompanyProfile.Types);
                // After the cached entity is refreshed, its values are copied into the caller's
                // entity.
                ManagerBCHelper.DeepCopy(cachedCompanyProfile, companyProfile, (EntityCache)EntityCacheFactory.Instance.GetCache<CompanyProfile>());
            }

            #region Company Profile Block Details

            // CompanyProfileBlockDetails must not be null, since its Id is read to find the cached
            // copy.
            CompanyProfileBlockDetails cachedCompanyProfileBlockDetails = EntityCacheFactory.Instance.GetCache<CompanyProfileBlockDetails>().GetValue(companyProfileBlockRelation.CompanyProfileBlockDetails.Id);
            if (cachedCompanyProfileBlockDetails != null)
            {
                _syncManager.AdminRefreshEntityEx(cachedCompanyProfileBlockDetails, false, modelsToSkipProcessing, null);
                ManagerBCHelper.DeepCopy(cachedCompanyProfileBlockDetails, companyProfileBlockRelation.CompanyProfileBlockDetails, (EntityCache)EntityCacheFactory.Instance.GetCache<CompanyProfileBlockDetails>());
            }

            #endregion Company Profile Block Details
        }

        #endregion RefreshCompanyProfile

        #region RefreshModels

        /// <summary>
        /// Reloads the models in their respective caches.
        /// </summary>
        private void RefreshModels(IEnumerable<BaseEntity> modelsToRefresh)
        {
            Type[] modelsToSkipProcessing = new Type[]
            {
                typeof(IConfigurationBlock),
                typeof(IOrganization)
            };

            // Models with no cached entry are left as they were.
            foreach (BaseEntity model in modelsToRefresh)
            {
                EntityCache cache = EntityCacheFactory.Instance.GetCache(model.GetType());
                BaseEntity cachedEntity = cache.GetValue(model.Id);
                if (cachedEntity != null)
                {
                    _syncManager.AdminRefreshEntityEx(cachedEntity, false, modelsToSkipProcessing, null);
                    ManagerBCHelper.DeepCopy(cachedEntity, model, cache);
                }
            }
        }

        #endregion RefreshModels

        #endregion Cache Update Helpers

        #region Helpers

        /// <summary>
        /// Copies data from one project to an order transaction.
        /// </summary>
        private void CopyProjectAddressToOT(Project project, OrderTransaction orderTransaction)
        {
            // Only the site name, the site ID and five address fields are copied. JobSiteInfo and
            // both PostalAddress objects must already exist.
            JobSiteInfo jobSiteInfo = orderTransaction.JobSiteInfo;
            jobSiteInfo.SiteName = project.SiteName;
            jobSiteInfo.SiteDbId = project.SiteDbId;
            jobSiteInfo.PostalAddress.Street = project.PostalAddress.Street;
            jobSiteInfo.PostalAddress.Street2 = project.PostalAddress.Street2;
            jobSiteInfo.PostalAddress.City = project.PostalAddress.City;
            jobSiteInfo.PostalAddress.State = project.PostalAddress.State;
            jobSiteInfo.PostalAddress.PostalCode = project.PostalAddress.PostalCode;
        }

        #region Create Or Update Methods

        /// <summary>
        /// Gets a postal address from the collection or creates a new postal address then updates it with the values of the given postal address data.
        /// </summary>
        private PostalAddress CreateOrUpdatePostalAddress(IEnumerable<PostalAddress> postalAddresses, PostalAddressData postalAddressData,
                                                          Guid ownerId, PostalAddressType ownerType, ApplicationSelectionListItem addressType,
                                                          Country country, bool isDefault)
        {
            // An existing address is matched by owner and address type and updated in place. A new
            // address is not added to the collection, so the caller has to attach it.
            PostalAddress postalAddress = postalAddresses.FirstOrDefault(p => p.OwnerId == ownerId && p.AddressType == addressType);
            if (postalAddress == null)
            {
                postalAddress = new PostalAddress();
            }

            postalAddress.AddressType = addressType;
            postalAddress.Street = postalAddressData.Street1;
            postalAddress.Street2 = postalAddressData.Street2;
            postalAddress.City = postalAddressData.City;
            postalAddress.State = postalAddressData.State;
            postalAddress.PostalCode = postalAddressData.PostalCode;
            postalAddress.Country = country;
            postalAddress.OwnerId = ownerId;
            postalAddress.OwnerType = ownerType;
            // The display string is formatted last so that it reflects every field set above.
            postalAddress.IsDefault = isDefault;

            // Update the display string.
            PostalAddressHelper.FormatPostalAddressDisplay(postalAddress);
            return postalAddress;
        }

        /// <summary>
        /// Gets a phone number from the collection or ccreates a new phone number then updates it with the values of the given phone number data.
        /// </summary>
        private PhoneNumber CreateOrUpdatePhoneNumber(IEnumerable<PhoneNumber> phoneNumbers, PhoneNumberData phoneNumberData, Guid ownerId,
                                                      ApplicationSelectionListItem phoneType, Country country, bool isDefault)
        {
            // A phone is matched by owner and phone type. A newly created phone is not added to
            // the collection.
            PhoneNumber phoneNumber = phoneNumbers.FirstOrDefault(p => p.OwnerId == ownerId && p.PhoneType == phoneType);
            if (phoneNumber == null)
            {
                phoneNumber = new PhoneNumber();
            }

            phoneNumber.PhoneType = phoneType;
            // Area code, number and extension are standardized to at most 5, 12 and 10 characters.
            // A null value stays null instead of being standardized.
            phoneNumber.AreaCode = phoneNumberData.AreaCode == null ? null : StringHelper.StandardizeString(phoneNumberData.AreaCode, 5);
            phoneNumber.Number = phoneNumberData.PhoneNumber == null ? null : StringHelper.StandardizeString(phoneNumberData.PhoneNumber, 12);
            phoneNumber.Extension = phoneNumberData.Extension == null ? null : StringHelper.StandardizeString(phoneNumberData.Extension, 10);
            phoneNumber.Country = country;
            phoneNumber.OwnerId = ownerId;
            // Every phone written here is marked as displayed.
            phoneNumber.IsDisplayed = true;
            phoneNumber.IsDefault = isDefault;

            // Update the display string.
            PhoneNumberHelper.FormatPhoneNumberDisplay(phoneNumber);
            return phoneNumber;
        }

        /// <summary>
        /// Gets an email address from the collection or creates a new email address then updates it with the value of the given email address data.
        /// </summary>
        private EmailAddress CreateOrUpdateEmailAddress(IEnumerable<EmailAddress> emails, string emailAddress, Guid ownerId,
                                                        ApplicationSelectionListItem emailType, bool isDefault)
        {
            // An email is matched by owner and email type. A newly created email is not added to
            // the collection.
            EmailAddress email = emails.FirstOrDefault(em => em.OwnerId == ownerId && em.EmailType == emailType);
            if (email == null)
            {
                email = new EmailAddress();
            }

            email.EmailType = emailType;
            // Description is reset to empty on both new and existing emails.
            email.Description = string.Empty;
            email.Email = emailAddress;
            email.OwnerId = ownerId;
            email.IsDefault = isDefault;

            return email;
        }

        #endregion Create Or Update Methods

        #region Validate Methods

        /// <summary>
        /// Performs a validation's on an email address to check length and valid formatting before it is added to the system.
        /// </summary>
        /// <param name="address">A string containing an email address.</param>
        /// <param name="method">The method being called.</param>
        /// <param name="field1">The model being added.</param>
        /// <param name="field2">The property name of the model that is being added.</param>
        private Result ValidateEmailAddress(string address, string method, string field1, string field2)
        {
            // Address must not be null, because Length is read first. Anything over 100 characters
            // fails before the format check runs.
            if (address.Length > 100)
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_ValueOutOfLength, method, field1, field2, address));
            }

            // IsValidFormat returns a non-null value when the format is rejected.
            if (EmailAddressBC.IsValidFormat(new EmailAddress() { Email = address }) != null)
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidFormat, method, field1, field2, address));
            }

            // A null result means the address passed both checks.
            return null;
        }

        #endregion Validate Methods

        #endregion Helpers

        #endregion Regions
        #endregion Public Methods
    }
}
