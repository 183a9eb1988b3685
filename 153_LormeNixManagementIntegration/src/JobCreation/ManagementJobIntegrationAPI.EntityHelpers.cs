/*
 * Keeps entities in step with incoming integration data and checks that data before use. It syncs
 * an employee's skills to a given list, builds or updates a company contact with its business
 * address, phones and email, and maps tracking point and user defined field levels to business
 * object types. It also validates attachment input, resolves the attachment folder, and strips or
 * collects shortcut items across a nested attachment tree. CheckAttachmentData runs
 * GetAttachmentPath only after every input check passes. The shortcut helpers compare each item
 * against _shortcutTypeDescription and recurse into directory children.
 */
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.CutListManagement;
using LormeNix.Common.BusinessEntities.CutListManagement.ItemFeatures;
using LormeNix.Common.BusinessEntities.CutListManagement.Visualizer;
using LormeNix.Common.BusinessEntities.DeliveryManagement;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.LocationSystems;
using LormeNix.Common.BusinessEntities.MaterialSourceManagement;
using LormeNix.Common.BusinessEntities.ProductionFloorManagement;
using LormeNix.Common.BusinessEntities.ProductionManagement;
using LormeNix.Common.BusinessEntities.SortEngine;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.ToolList;
using LormeNix.Common.BusinessEntities.UnitsOfMeasurement;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessEntities.UserInformation;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Common.BusinessManagers.CutListManagement.ItemFeatures;
using LormeNix.Common.BusinessManagers.CutListManagement.Visualizer;
using LormeNix.Common.BusinessManagers.DeliveryManagement;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.LocationSystems;
using LormeNix.Common.BusinessManagers.MaterialSourceManagement;
using LormeNix.Common.BusinessManagers.ProductionFloorManagement;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UnitsOfMeasurement;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserInformation;
using LormeNix.Common.SyncService.Export;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Collections.Generic;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Utility;
// The tracking point levels of the facility's definitions (TrackingPointManagerBC.GetActiveTrackingPointDefinitionsForLevel).
using BusinessObjectType = LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Workflow;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Attachments;
using LormeNix.ManagementApp.Interfaces.Auditing;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.Management.Integration.JobCreation.DataProviders;
using LormeNix.Management.Diagnostics;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProductionIntegration.JobConversionAPI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.LaborManagement;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.Integration;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.LaborManagement;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Projects;
using LormeNix.TrussBase.Interfaces;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using IWshRuntimeLibrary;
using CompanyProfile = LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders.CompanyProfile;
using CountryManagerBC = LormeNix.Common.BusinessManagers.ContactInformation.CountryManagerBC;
using OrderTransactionManagerBC = LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.OrderTransactionManagerBC;
using PostalAddress = LormeNix.Common.BusinessEntities.ContactInformation.PostalAddress;
using PostalAddressType = LormeNix.Common.BusinessEntities.ContactInformation.PostalAddressType;
using WshShell = IWshRuntimeLibrary.WshShell;

namespace LormeNix.Management.Integration.JobCreation
{
    public sealed partial class ManagementJobIntegrationAPI : BaseManagementAPI, IManagementJobIntegrationAPI
    {
        #region Employee Methods

        /// <summary>
        /// Makes the employee's skills match the list by Id. It first adds every listed skill
        /// through EmployeeBC, then removes each current skill whose Skill.Id is absent from the
        /// list. An empty list therefore removes every skill the employee has.
        /// </summary>
        private void SetEmployeeSkills(Employee employee, List<ApplicationSelectionListItem> skills)
        {
            EmployeeBC.AddEmployeeSkill(employee, skills);

            // Removals are collected during the scan and applied in one call afterwards, so the
            // collection being enumerated is not changed mid-loop.
            List<EmployeeSkill> skillsToRemove = new List<EmployeeSkill>();
            foreach (EmployeeSkill employeeSkill in employee.GetEmployeeSkills())
            {
                bool skillFound = false;
                foreach (ApplicationSelectionListItem item in skills)
                {
                    if (employeeSkill.Skill.Id == item.Id)
                    {
                        skillFound = true;
                        break;
                    }
                }

                if (!skillFound)
                {
                    skillsToRemove.Add(employeeSkill);
                }
            }

            // EmployeeBC.RemoveEmployeeSkill is called only when at least one skill is missing
            // from the list.
            if (skillsToRemove.Any())
            {
                EmployeeBC.RemoveEmployeeSkill(employee, skillsToRemove);
            }
        }

        #endregion Employee Methods

        #region Contact Methods

        /// <summary>
        /// Calls PersonnelBC.GenerateAlias with the same name parts until it returns an alias not
        /// already in aliasList. The alias is then appended to the caller's list, so later calls
        /// sharing that list in the same batch cannot return it again.
        /// </summary>
        private string GenerateAlias(List<string> aliasList, ContactData contactData)
        {
            string alias;
            do
            {
                alias = PersonnelBC.GenerateAlias(contactData.FirstName, contactData.MiddleName, contactData.LastName);
            } while (aliasList.Contains(alias));

            aliasList.Add(alias);

            return alias;
        }

        /// <summary>
        /// Returns, in input order, the companyTypes item whose Id matches each incoming profile
        /// type, with duplicates kept. First throws InvalidOperationException if any incoming Id
        /// has no matching item.
        /// </summary>
        private List<ApplicationSelectionListItem> GetCompanyProfileTypes(ApplicationSelectionListData[] companyProfileTypes, IEnumerable<ApplicationSelectionListItem> companyTypes)
        {
            List<ApplicationSelectionListItem> profileTypes = new List<ApplicationSelectionListItem>();
            foreach (ApplicationSelectionListData companyProfileType in companyProfileTypes)
            {
                profileTypes.Add(companyTypes.First(t => t.Id == companyProfileType.Id));
            }

            return profileTypes;
        }

        /// <summary>
        /// Finds the company's contact with the same Id, or creates one attached to the company and
        /// sets createNew to true. It then overwrites the contact's name, alias, title and note
        /// fields and rebuilds its address, phone and email collections from contactData.
        /// SingleOrDefault throws if the company holds two contacts with that Id.
        /// </summary>
        private Contact CreateOrUpdateContact(CompanyProfile company, ContactData contactData, out bool createNew)
        {
            createNew = false;
            Contact contact = company.GetContacts().SingleOrDefault(c => c.Id == contactData.Id);
            if (contact == null)
            {
                contact = ContactBC.CreateContactWithCompanyProfile(company);
                createNew = true;
            }

            contact.TitleId = contactData.TitleId;
            contact.FirstName = contactData.FirstName;
            contact.MiddleName = contactData.MiddleName;
            // A null last name is stored as an empty string, while the other name parts are copied
            // as they are.
            contact.LastName = contactData.LastName ?? string.Empty;
            contact.Suffix = contactData.Suffix;
            contact.Alias = contactData.Alias;
            contact.JobTitle = contactData.JobTitle;
            // Plain note text is stored as flow document XAML, not as raw text.
            contact.Note = FlowDocumentXmlHandler.StringToFlowDocumentXaml(contactData.Notes);

            // The type lists are fetched on every call, and the entries later matched by their Id
            // constants decide the type given to each new address, phone and email.
            var addressTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PostalAddressType, true);
            var phoneTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PhoneNumberType, true);
            var emailTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.EmailAddressType, true);

            // Uses the first country flagged IsDefault, or null if none is, for both the address
            // and the phone builders below.
            Country country = ((RootEntityManagerBC<Country, CountryManagerBC>)ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>()).GetList().Cast<Country>()
                .Where(country1 => country1.IsDefault).FirstOrDefault();

            // The contact is read through IPersonCollection to get its existing addresses, phones
            // and emails, which the CreateOrUpdate helpers match against.
            IPersonCollection person = contact;

            //Contact doesnt creates postaladdress, i need to create 
            var postalAddresses = new EntityCollection<PostalAddress>();
            // Only the business postal address is taken from contactData. The business address
            // type is looked up with First, so a missing type throws rather than being skipped,
            // unlike the phone types below.
            if (contactData.BusinessPostalAddress != null)
            {
                postalAddresses.Add(CreateOrUpdatePostalAddress(
                    person.GetPostalAddresses(),
                     contactData.BusinessPostalAddress,
                    contact.Id, PostalAddressType.Contact,
                    addressTypes.First(a => a.Id == PersonAddressType_BusinessId), country, true));
            }

            // The collection is filtered to non-blank addresses and passed to SetPostalAddresses
            // even when it is empty, which happens when no business address was supplied.
            ContactBC.SetPostalAddresses(contact, PostalAddressBC.GetNonBlankPostalAddresses(postalAddresses));

            var phoneNumbers = new EntityCollection<PhoneNumber>();
            // Phone types use FirstOrDefault, so a missing office or mobile type skips that number
            // instead of throwing.
            ApplicationSelectionListItem type = phoneTypes.FirstOrDefault(a => a.Id == PersonPhoneNumberType_OfficeId);
            if (contactData.OfficePhoneNumber != null && type != null)
            {
                phoneNumbers.Add(CreateOrUpdatePhoneNumber(person.GetPhoneNumbers(), contactData.OfficePhoneNumber, contact.Id, type, country, true));
            }


            // The final flag below is true only when no office number was added. With both numbers
            // present, office gets true and mobile gets false; with mobile alone, mobile gets
            // true.
            type = phoneTypes.FirstOrDefault(a => a.Id == PersonPhoneNumberType_MobileId);
            if (contactData.MobilePhoneNumber != null && type != null)
            {
                phoneNumbers.Add(CreateOrUpdatePhoneNumber(person.GetPhoneNumbers(), contactData.MobilePhoneNumber, contact.Id, type, country,
                    !phoneNumbers.Any()));
            }

            ContactBC.SetPhoneNumbers(contact, PhoneNumberBC.GetNonBlankPhoneNumbers(phoneNumbers));

            var emailAddresses = new EntityCollection<EmailAddress>();
            // Email is skipped when blank or whitespace, whereas the phone numbers above are
            // skipped only when null.
            if (!string.IsNullOrWhiteSpace(contactData.BusinessEmailAddress))
            {
                emailAddresses.Add(CreateOrUpdateEmailAddress(person.GetEmailAddresses(),
                    contactData.BusinessEmailAddress, contact.Id,
                    emailTypes.First(a => a.Id == PersonEmailAddressType_BusinessId), true));
            }

            ContactBC.SetEmailAddresses(contact, EmailAddressBC.GetNonBlankEmailAddresses(emailAddresses));

            return contact;
        }

        #endregion Contact Methods

        #region Structure Methods

        /// <summary>
        /// Resolves ownerDbId to the owner's Guid for the given level and returns an error Result
        /// when it cannot, or null when the owner exists, so callers treat null as success. An
        /// unsupported level is logged and leaves ownerId null, so it also produces the error. The
        /// message always names UpdateTrackingPoint as the failing method.
        /// </summary>
        private ManagementApp.Interfaces.Result CheckTrackingPointDataForOwner(TrackingPointLevel trackingPointLevel, long ownerDbId)
        {
            Guid? ownerId = null;
            switch (trackingPointLevel)
            {
                case TrackingPointLevel.OrderTransaction:
                    // The lookup returns a nullable pair whose Key is the owner's Guid; a null
                    // pair means no order transaction has that database id.
                    KeyValuePair<Guid, long>? keyPair = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(ownerDbId, typeof(OrderTransaction).Name);
                    if (keyPair != null)
                    {
                        ownerId = keyPair.Value.Key;
                    }

                    break;
                case TrackingPointLevel.Structure:
                    ownerId = _structureManagerBC.GetStructureIdFromDbId(ownerDbId);
                    break;
                default:
                    string message = $"unexpected tracking point level value: {trackingPointLevel}.";
                    Trace.TraceError(message);
                    SuiteLogger.Instance.WriteError(message, null);
                    break;
            }

            // Reached with no value both for an owner that is not found and for an unsupported
            // level that was logged in the default branch.
            if (!ownerId.HasValue)
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                    nameof(UpdateTrackingPoint), "TrackingPointData", "OwnerId",
                    ownerDbId));
            }

            return null;
        }

        #endregion Structure Methods

        #region Tracking Point

        /// <summary>
        /// Maps OrderTransaction and Structure to their business object types. Unknown returns null
        /// silently, while any other value is logged before null is returned, so callers must
        /// handle null.
        /// </summary>
        private BusinessObjectType? TrackingPointLevelToBusinessObjectType(TrackingPointLevel trackingPointLevel)
        {
            BusinessObjectType? businessObjectType = null;
            switch (trackingPointLevel)
            {
                case TrackingPointLevel.OrderTransaction:
                    businessObjectType = BusinessObjectType.OrderTransaction;
                    break;
                case TrackingPointLevel.Structure:
                    businessObjectType = BusinessObjectType.Structure;
                    break;
                case TrackingPointLevel.Unknown:
                    break;
                default:
                    string message = $"Unexpected tracking point level value: {trackingPointLevel}.";
                    Trace.TraceError(message);
                    SuiteLogger.Instance.WriteError(message, null);
                    break;
            }
            return businessObjectType;
        }

        #endregion Tracking Point

        #region User Defined Field

        /// <summary>
        /// Maps the field's level to a business object type: Project to BillOfMaterial, Order to
        /// OrderTransaction and Item to Structure. Any other level is logged and returns null.
        /// </summary>
        private BusinessObjectType? UserDefinedFieldLevelToBusinessObjectType(UserDefinedField udf)
        {
            BusinessObjectType? businessObjectType = null;
            switch (udf.BusinessObjectType)
            {
                case UserDefinedFieldLevel.Project:
                    businessObjectType = BusinessObjectType.BillOfMaterial;
                    break;
                case UserDefinedFieldLevel.Order:
                    businessObjectType = BusinessObjectType.OrderTransaction;
                    break;
                case UserDefinedFieldLevel.Item:
                    businessObjectType = BusinessObjectType.Structure;
                    break;
                default:
                    string message = $"Unexpected user defined field owner type value: {udf.BusinessObjectType}.";
                    Trace.TraceError(message);
                    SuiteLogger.Instance.WriteError(message, null);
                    break;
            }

            return businessObjectType;
        }

        /// <summary>
        /// Looks up the cached audit associate name by Id and returns an empty string, not null,
        /// when the Id is absent.
        /// </summary>
        private string ResolveUDFAssociateName(Guid associateId)
        {
            string associateName;
            if (_udfAuditAssociateNameDetails.TryGetValue(associateId, out associateName))
            {
                return associateName;
            }

            return string.Empty;
        }

        #endregion User Defined Field

        #region Attachment

        /// <summary>
        /// Validates attachment input and resolves the owner's attachment folder. It checks login,
        /// then null data, an OwnerDbId below 1, a blank FileName, empty Content (only when
        /// checkFileContent is true), then the name split, and finally the path. The out values
        /// start empty, so an early failure leaves them empty.
        /// </summary>
        private Result CheckAttachmentData(AttachmentData attachmentData, bool checkFileContent, out string fileName, out string extension, out string attachmentPath)
        {
            fileName = string.Empty;
            extension = string.Empty;
            attachmentPath = string.Empty;
            Result result = new Result();

            // Login is checked before null data, so an unauthenticated call with null data gets
            // the login error.
            if (!IsLoginSuccessful())
            {
                return ResultHelper.CreateErrorMessage(Resource.CreateJobPrototype_Error_ValidateUser);
            }

            // checkFileContent chooses the method name shown in error messages as well as whether
            // Content is required.
            string method = checkFileContent ? "CreateAttachment" : "CreateAttachmentLink";
            if (attachmentData == null)
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                    method, nameof(AttachmentData)));
            }

            if (attachmentData.OwnerDbId < 1)
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                    nameof(AttachmentData), nameof(attachmentData.OwnerDbId)));
            }

            if (string.IsNullOrWhiteSpace(attachmentData.FileName))
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                    nameof(AttachmentData), nameof(attachmentData.FileName)));
            }

            if (checkFileContent)
            {
                if (attachmentData.Content == null || attachmentData.Content.Length < 1)
                {
                    return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                        nameof(AttachmentData), nameof(attachmentData.Content)));
                }
            }

            // For "report.pdf" this gives "report" and ".pdf". ".pdf" yields an empty name and
            // "report" yields an empty extension, and both fail the check below.
            fileName = Path.GetFileNameWithoutExtension(attachmentData.FileName);
            extension = Path.GetExtension(attachmentData.FileName);
            if (string.IsNullOrWhiteSpace(fileName) || string.IsNullOrWhiteSpace(extension))
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                    method, nameof(AttachmentData), nameof(attachmentData.FileName), attachmentData.FileName));
            }

            // attachmentPath comes from GetAttachmentPath and may hold a path that failed its
            // existence check when the result is an error.
            result = GetAttachmentPath(method, attachmentData.OwnerType, attachmentData.OwnerDbId, out attachmentPath);

            return result;
        }

        /// <summary>
        /// Asks JobCreationBC for the root and sub path of the owner's attachment folder, checks
        /// them in order, and joins them with DirectoryPath. Both parts blank means the owner id is
        /// invalid. A blank or missing root, or a blank sub path, gives its own error. The joined
        /// folder must exist, and success returns an empty Result.
        /// </summary>
        private Result GetAttachmentPath(string method, AttachmentOwnerType ownerType, long ownerDbId, out string fullPath)
        {
            fullPath = string.Empty;
            Tuple<string, string> rootPaths = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Tuple<string, string>, JobCreationBC>(JobCreationBC.CustomFunction.GetAttachmentPathByOwnerId, ownerType, ownerDbId);
            if (string.IsNullOrWhiteSpace(rootPaths.Item1) && string.IsNullOrWhiteSpace(rootPaths.Item2))
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                    method, nameof(AttachmentData), "OwnerDbId", ownerDbId));
            }

            if (string.IsNullOrWhiteSpace(rootPaths.Item1) || !FileSystemLogger.Directory.Exists(rootPaths.Item1, nameof(GetAttachmentPath)))
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_RootPath, rootPaths.Item1));
            }

            if (string.IsNullOrWhiteSpace(rootPaths.Item2))
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_AttachmentPathNotSet,
                    ownerType.ToString()));
            }

            var directoryPath = new DirectoryPath(rootPaths.Item1, rootPaths.Item2, null, false);
            // fullPath is set before the existence check, so a failed check still hands the
            // missing path back to the caller.
            fullPath = directoryPath.FullPath;
            if (string.IsNullOrWhiteSpace(fullPath) || !FileSystemLogger.Directory.Exists(fullPath, nameof(GetAttachmentPath)))
            {
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_AttachmentPath,
                    fullPath));
            }

            return new Result();
        }

        /// <summary>
        /// Removes shortcut items at this level, then recurses into directories with children.
        /// Removal runs first, so removed shortcuts are never descended into. Children is an array,
        /// so each level is copied to a list, pruned, and written back as a new array.
        /// </summary>
        private void RemoveAllShortcuts(List<AttachmentItem> attachmentItems)
        {
            attachmentItems.RemoveAll(i => i.TypeDescription == _shortcutTypeDescription);
            foreach (AttachmentItem directItem in attachmentItems.Where(i => i.IsDirectory && i.Children != null))
            {
                List<AttachmentItem> newChildren = directItem.Children.ToList();
                RemoveAllShortcuts(newChildren);
                directItem.Children = newChildren.ToArray();
            }
        }

        /// <summary>
        /// Builds a link item for every shortcut at this level, then appends those found in
        /// directories with children, depth first. Each shortcut file is opened through the shared
        /// WshShell to read its TargetPath. A link is still returned when its target cannot be read
        /// or sized.
        /// </summary>
        private List<AttachmentLinkItem> GetAllShortcuts(List<AttachmentItem> attachmentItems, WshShell wsh)
        {
            List<AttachmentLinkItem> results = new List<AttachmentLinkItem>();
            foreach (AttachmentItem attachmentItem in attachmentItems.Where(i => i.TypeDescription == _shortcutTypeDescription))
            {
                AttachmentLinkItem newLink = new AttachmentLinkItem();
                newLink.Name = attachmentItem.Name;
                newLink.FullPath = attachmentItem.FullPath;
                newLink.TypeDescription = attachmentItem.TypeDescription;
                // CreateShortcut on an existing shortcut path loads that shortcut, which makes its
                // TargetPath readable here.
                IWshShortcut link = wsh.CreateShortcut(attachmentItem.FullPath) as IWshShortcut;
                if (link != null)
                {
                    newLink.TargetPath = link.TargetPath;
                    if (!string.IsNullOrWhiteSpace(newLink.TargetPath))
                    {
                        // Any failure while sizing the target leaves TargetSize at its default
                        // instead of aborting the collection.
                        try
                        {
                            FileInfo fileInfo = new FileInfo(newLink.TargetPath);
                            newLink.TargetSize = fileInfo.LengthLogged(nameof(GetAllShortcuts));
                        }
                        catch
                        {
                            // eating exceptions
                        }
                    }
                }

                results.Add(newLink);
            }

            // Results for this level come before nested ones, in directory order.
            foreach (AttachmentItem directItem in attachmentItems.Where(i => i.IsDirectory && i.Children != null))
            {
                results.AddRange(GetAllShortcuts(directItem.Children.ToList(), wsh));
            }

            return results;
        }
        
        
        #endregion Attachment
    }
}
