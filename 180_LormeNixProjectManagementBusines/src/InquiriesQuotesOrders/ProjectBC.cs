/*
 * Business component for Project root entities. It builds new projects with facility defaults,
 * validates and saves them, and sends named custom functions to ProjectDAC queries. A successful
 * Insert or Update then creates the project's attachment folder tree on disk, and after a database
 * insert the project's reference is registered with the numbering system. Before a project may go
 * inactive, validation checks its transaction status block details through
 * TransactionStatusBlockDetailBC. Static helpers compare job site data, push it into the order
 * transactions that follow the project site address, and add transactions to a project without
 * duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Resources;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.Rules;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Querying;
using LormeNix.Management.Diagnostics;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Resources.EntityFields;
using LormeNix.Infrastructure.Attributes;

using ENTITY						= LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project;
using ORDERTRANSACTION_ENTITY		= LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction;
using FACILITY_ENTITY				= LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;
using JOBSITE_INFO_ENTITY			= LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.JobSiteInfo;
using FACILITY_ATTACHMENTSUBFOLDER_ENTITY    = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.AttachmentSubfolder;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
	public class ProjectBC
		: RootEntityBC<ENTITY>
    {
        #region CustomFunction Enumeration

        /// <summary>
        /// Values are positional from 0 and arrive at ExecuteCustomFunction as System.Enum.
        /// </summary>
        public enum CustomFunction
        {
            GenerateReference = 0,
            GetIdsByFacilityId,
            GetTransactionSummaryGrid,
            GetSequenceNumberFromReference,
            GetChildIdsThatCanBeLocked,
            SaveProjectSortAndViewOptions,
            GetProjectCategoryId,
            GetOwnerFacilityId,
            GetProjectId,
        }

		#endregion

		#region Child Entities



		#endregion

		#region Constants

		/// <summary>
		/// Resource keys handed to BrokenRule; ValidateForDatabaseUpdate reports the
		/// inactive-with-incomplete-transactions key.
		/// </summary>
		private const string ProjectCannotDeleteActiveProject		= @"Project_Active_CannotDelete";
		private const string ProjectCannotDeleteInCompletedOT		= @"Project_CannotDelete_IncompleteOT";
		private const string ProjectCannotSetInactiveIncompleteOT	= @"Project_CannotSetInactive_IncompleteOT";
		#endregion

		#region Root Entity Overrides

		/// <summary>
		/// Builds an unsaved project. The first JOB_CATEGORY selection list item, if any, becomes
		/// its category, and a non-null facility supplies FacilityId and the default tree sort
		/// type. One postal address is owned by the new project and added through PostalAddressBC;
		/// it has a blank description and street, the given address type, and the facility's
		/// default country, which is null when facility is null.
		/// </summary>
		public static ENTITY CreateEntityWithFacilityDefault( FACILITY_ENTITY facility, LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem addressType )
		{
			ENTITY entity = new ENTITY( );
			IEnumerable<LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem> selectedLists = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory( LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListCategoryType.JOB_CATEGORY, false );

			if ( selectedLists != null && selectedLists.Any( ) )
			{
				entity.Category = selectedLists.First( );
			}

			if ( facility != null )
			{
				entity.Facility = facility;
				entity.FacilityId = facility.Id;
				entity.ProjectTreeSortType = facility.ProjectDefaultProjectTreeSortType;
			}

			PostalAddress AddressEntity = new PostalAddress( entity );
			AddressEntity.AddressType = addressType;
			AddressEntity.Description = "";
			AddressEntity.Street = "";
			AddressEntity.Country = facility?.DefaultCountry;
			AddressEntity.OwnerId = entity.Id;
			AddressEntity.OwnerType = PostalAddressType.Project;
			LormeNix.Administration.BusinessLogic.CommonFunctions.PostalAddressBC.AddPostalAddress( entity.PostalAddressesCollection( ), AddressEntity );

			return entity;
		}

		/// <summary>
		/// True only when the project has order transactions and at least one transaction status
		/// block detail fetched for the project's database id is not completed. A project with no
		/// transactions returns false without querying, so DatabaseId is read only when
		/// transactions exist.
		/// </summary>
		private bool DoesProjectHaveIncompletedTransactions(ENTITY project)
		{
			bool tranStatusBlockDetailNotCompleted = false;
			if ( project.OrderTransactions.Any( ) )
			{
				// The block detail component is looked up through BCMapper by the entity type's
				// simple name and then cast.
				var tranStatusBlockDetails = ( ( TransactionStatusBlockDetailBC )BCMapper.Instance.GetBC( this.DataContext, typeof( LormeNix.Administration.BusinessEntities.SystemConfiguration.TransactionStatusBlockDetail ).Name ) ).GetTransactionStatusBlockDetailsByProject( project.DatabaseId.Value );
				if ( tranStatusBlockDetails.Any( x => x.IsCompleted == false ) )
					tranStatusBlockDetailNotCompleted = true;
			}
			return tranStatusBlockDetailNotCompleted;
		}

		#region Update/Insert/Delete

		/// <summary>
		/// Returns null, not an empty list, when the entity is not a Project. Only projects being
		/// set inactive are checked, and the entity itself is changed, so the caller's object comes
		/// back active alongside the broken rule.
		/// </summary>
		public override List<BrokenRule> ValidateForDatabaseUpdate( BaseEntity entity )
		{
			ENTITY project = entity as ENTITY;
			if ( project == null ) return null;
			
			List<BrokenRule> rules = new List<BrokenRule>();

			// We need to set this back to active if the project has incomplete transactions.
			// However we will send a validation message that we cannot set Inactive before all transaction status blocks are complete.
			if ( project.IsActive == false )
			{
				if ( this.DoesProjectHaveIncompletedTransactions(project) )
				{
					project.IsActive = true;
					rules.Add( new BrokenRule( ProjectCannotSetInactiveIncompleteOT ) );
				}
			}
			return rules;
		}

		/// <summary>
		/// Passes the enum through VerifyCustomFunction for ProjectBC.CustomFunction, then casts it
		/// and hands off to the typed overload below.
		/// </summary>
		public override object ExecuteCustomFunction( System.Enum customFunction, object[] parameters )
		{
			VerifyCustomFunction<ProjectBC.CustomFunction>( customFunction );

			return ExecuteCustomFunction( ( ProjectBC.CustomFunction )customFunction, parameters );
		}

		/// <summary>
		/// Each case checks the parameter array with VerifyParameters against the expected types,
		/// unboxes the values in that order and calls the matching method. The result comes back as
		/// object, or null when the default branch runs without throwing.
		/// </summary>
		public object ExecuteCustomFunction( ProjectBC.CustomFunction customFunction, object[] parameters )
		{
			object returnValue = null;

			switch ( ( ProjectBC.CustomFunction )customFunction )
			{
				case ProjectBC.CustomFunction.GetIdsByFacilityId:
					{
						VerifyParameters<Guid>( customFunction, parameters );
						returnValue = GetIdsByFacilityId( ( Guid )parameters[ 0 ] );
						break;
					}

				case ProjectBC.CustomFunction.GetTransactionSummaryGrid:
					{
						// Order matters: the project database id comes first, then the
						// organization Guid.
						VerifyParameters<long, Guid>( customFunction, parameters );
						returnValue = this.GetTransactionSummaryGrid( ( long )parameters[ 0 ], ( Guid )parameters[ 1 ] );
						break;
					}

				case ProjectBC.CustomFunction.GetChildIdsThatCanBeLocked:
					{
						VerifyParameters<long>( customFunction, parameters );
						returnValue = GetChildIdsThatCanBeLocked( ( long )parameters[ 0 ] );
						break;
					}                
				case ProjectBC.CustomFunction.SaveProjectSortAndViewOptions:
					{
						VerifyParameters<ENTITY>( customFunction, parameters );
						returnValue = SaveProjectSortAndViewOptions( ( ENTITY )parameters[ 0 ] );
						break;
					}
				case ProjectBC.CustomFunction.GetProjectCategoryId:
					{
						VerifyParameters<long>( customFunction, parameters );
						returnValue = GetProjectCategoryId( ( long )parameters[ 0 ] );
						break;
					}
				case ProjectBC.CustomFunction.GetOwnerFacilityId:
					{
						VerifyParameters<long>( customFunction, parameters );
						// Checked as long but unboxed as long?, which C# permits for a boxed long.
						returnValue = GetOwnerFacilityId( ( long? )parameters[ 0 ] );
						break;
					}
				case ProjectBC.CustomFunction.GetProjectId:
					{
						VerifyParameters<long>( customFunction, parameters );
						returnValue = GetProjectId( ( long )parameters[ 0 ] );
						break;
					}
				// GenerateReference and GetSequenceNumberFromReference have no case above and land
				// here, along with any other unhandled value.
				default:
					VerifyNotImplementedFunction( customFunction );
					break;
			}

			return returnValue;
		}

        /// <summary>
        /// Folders are created only after base.Insert reports no broken rules, so a rejected insert
        /// leaves the disk untouched.
        /// </summary>
        public override List<BrokenRule> Insert(BaseEntity entity)
        {
			var brokenRules = base.Insert(entity);

			if (brokenRules.Any() == false)
			{
				CreatePathAndAttachmentFolder((LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project)entity);
			}

			return brokenRules;
		}

		/// <summary>
		/// Same rule as Insert: after every clean update the folder tree is checked again and
		/// created if the path does not exist, which also covers a changed AttachmentPath.
		/// </summary>
		public override List<BrokenRule> Update(BaseEntity entity)
		{
			var brokenRules = base.Update(entity);

			if (brokenRules.Any() == false)
			{
				CreatePathAndAttachmentFolder((LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project)entity);
			}

			return brokenRules;
		}

		/// <summary>
		/// Does nothing when the path is blank or the project folder already exists, so missing
		/// subfolders under an existing project folder are not added. Otherwise it creates the
		/// folder, then one subfolder for each RelativePath among the facility's ProjectAttachments
		/// subfolders, joined with a backslash. Exceptions from directory creation are swallowed:
		/// the save result is unaffected, and one failure stops the remaining subfolders.
		/// </summary>
		private void CreatePathAndAttachmentFolder(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project entity)
		{
			// AttachmentPath is dereferenced directly, so it must be set on every project saved
			// through Insert or Update.
			var projectPath = entity.AttachmentPath.FullPath;  
			if (string.IsNullOrWhiteSpace(projectPath) == false && FileSystemLogger.Directory.Exists(projectPath, nameof(CreatePathAndAttachmentFolder)) == false)
			{
				//create the job path which may not exist(for Iso environemnt attachment folder destination is user drive UserId folder may not be existing for new users)
				var attachmentSubfolders = BCHelper.GetBC<FacilityBC, Facility>(this.DataContext).GetAttachmentSubfoldersByFacilityIdAndFolderType(entity.FacilityId, FolderType.ProjectAttachments);

				try
				{
					FileSystemLogger.Directory.CreateDirectory(projectPath, nameof(CreatePathAndAttachmentFolder));
					var innerFolderStrings = attachmentSubfolders.Select(p => p.RelativePath);
					foreach (var innerFolderName in innerFolderStrings)
					{
						FileSystemLogger.Directory.CreateDirectory(projectPath + "\\" + innerFolderName, nameof(CreatePathAndAttachmentFolder));
                    }
				}
				catch (Exception)
				{
				}
			}
		}

        /// <summary>
        /// Reads entity.DatabaseId.Value and tells the numbering system that this project, keyed by
        /// facility and project id, owns its Reference. Any failure, including one raised by the
        /// database, becomes a single broken rule carrying the exception text instead of
        /// propagating.
        /// </summary>
        protected override IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
        {
            IList<BrokenRule> rules = new List<BrokenRule>();

            ENTITY project = entity as ENTITY;

            try
            {
                NumberingSystemBC numberingSystemBC = BCMapper.Instance.GetBC(DataContext, typeof(LormeNix.Administration.BusinessEntities.SystemConfiguration.NumberingSystem).Name) as NumberingSystemBC;
                numberingSystemBC.UpdateReferenceOwner(LormeNix.Fusion.Model.ApplicationModel.NumberingSystems, entity.DatabaseId.Value, LormeNix.Administration.BusinessEntities.SystemConfiguration.CategoryType.Project, project.Reference, null, project.FacilityId, project.Id, Guid.Empty, Guid.Empty);
            }
            catch (Exception e)
            {
                rules.Add(new BrokenRule(e.Message));	// cant be a resource string as the exception can be thrown from the database 
            }

            return rules;
        }
        #endregion
        #region Custom Functions

        /// <summary>
        /// This and the wrappers below cast this.DAC to ProjectDAC and return its result unchanged;
        /// a DAC of another type throws InvalidCastException.
        /// </summary>
        internal KeyValuePair<Guid, long>[] GetIdsByFacilityId(Guid facilityId )
		{
			return ( ( LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders.ProjectDAC )this.DAC ).GetIdsByFacilityId( facilityId );
		}

		internal Guid[] GetChildIdsThatCanBeLocked( long projectDbId )
		{
			return ( ( LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders.ProjectDAC )this.DAC ).GetChildIdsThatCanBeLocked( projectDbId );
		}

		internal bool SaveProjectSortAndViewOptions( ENTITY project )
		{
			return ( ( LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders.ProjectDAC )this.DAC ).SaveProjectSortAndViewOptions( project );
		}

		internal Guid GetProjectCategoryId( long projectDbId )
		{
			return ( ( LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders.ProjectDAC )this.DAC ).GetProjectCategoryId( projectDbId );
		}

		internal Guid GetProjectId( long projectDbId )
		{
			return ( ( LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders.ProjectDAC )this.DAC ).GetProjectId( projectDbId );
		}

		internal Guid GetOwnerFacilityId( long? projectDbId )
		{
			return ( ( LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders.ProjectDAC )this.DAC ).GetOwnerFacilityId( projectDbId );
		}


		/// <summary>
		/// False when either project is null or the original has no postal address. Otherwise it
		/// returns true as soon as any one of site name, site db id, street, street2, city, state,
		/// postal code or country differs; for example, a city change alone returns true.
		/// </summary>
		public static bool HasUpdatedJobSiteInfo( ENTITY updatedProject, ENTITY originalProject )
		{
			if ( updatedProject == null || originalProject == null )
			{
				return false;
			}

			if ( originalProject.PostalAddress == null )
			{
				return false;
			}

			if ( originalProject.SiteName == updatedProject.SiteName &&
				originalProject.SiteDbId == updatedProject.SiteDbId &&
				originalProject.PostalAddress.Street == updatedProject.PostalAddress.Street &&
				originalProject.PostalAddress.Street2 == updatedProject.PostalAddress.Street2 &&
				originalProject.PostalAddress.City == updatedProject.PostalAddress.City &&
				originalProject.PostalAddress.State == updatedProject.PostalAddress.State &&
				originalProject.PostalAddress.PostalCode == updatedProject.PostalAddress.PostalCode &&
				originalProject.PostalAddress.Country == updatedProject.PostalAddress.Country
				)
			{
				return false;
			}

			return true;
		}

		// This should be called when the Project has been updated in the database.
		public static void UpdateJobSiteInfo( ENTITY updatedProject )
		{
			// Projects with null or empty OrderTransactions are skipped. One JobSiteInfo is filled
			// from the project's site and address fields, and the same instance is passed to each
			// transaction with IsSameAsProjectSiteAddress set; the other transactions keep their
			// own site data.
			if ( updatedProject != null && updatedProject.OrderTransactions != null && updatedProject.OrderTransactions.Count > 0 )
			{
				JOBSITE_INFO_ENTITY jobSiteInfo = JobSiteInfoBC.CreateEntity( null, null );

				jobSiteInfo.SiteName = updatedProject.SiteName;
				jobSiteInfo.SiteDbId = updatedProject.SiteDbId;
				jobSiteInfo.PostalAddress.Street = updatedProject.PostalAddress.Street;
				jobSiteInfo.PostalAddress.Street2 = updatedProject.PostalAddress.Street2;
				jobSiteInfo.PostalAddress.City = updatedProject.PostalAddress.City;
				jobSiteInfo.PostalAddress.State = updatedProject.PostalAddress.State;
				jobSiteInfo.PostalAddress.PostalCode = updatedProject.PostalAddress.PostalCode;
				jobSiteInfo.PostalAddress.Country = updatedProject.PostalAddress.Country;

				// Loop through all OTs and if OT has isSameAsJobSiteAddress checked add a "jobSiteInfoChange"
				foreach ( ORDERTRANSACTION_ENTITY orderTransation in updatedProject.OrderTransactions )
				{
					if ( orderTransation.IsSameAsProjectSiteAddress )
					{
						OrderTransactionBC.UpdateJobSiteInfo( orderTransation, jobSiteInfo );
					}
				}
			}
		}

		/// <summary>
		/// Skips null arguments and any transaction that Contains already finds in the list, so
		/// repeated calls add a transaction once.
		/// </summary>
		public static void AddOrderTransaction(ENTITY project, ORDERTRANSACTION_ENTITY orderTransaction )
		{
			if ( project == null || orderTransaction == null || project.GetOrderTransactions( ).Contains( orderTransaction ) )
			{
				return;
			}

			project.GetOrderTransactions( ).Add( orderTransaction );
		}

		/// <summary>
		/// Returns the DAC's DataTable as it comes for the given project database id and
		/// organization.
		/// </summary>
		internal DataTable GetTransactionSummaryGrid( long projectDbId, Guid organizationId )
        {
            return ((( LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders.ProjectDAC )this.DAC ).GetTransactionSummaryGrid( projectDbId, organizationId ) );
        }

        #endregion
		#endregion
	}
}
