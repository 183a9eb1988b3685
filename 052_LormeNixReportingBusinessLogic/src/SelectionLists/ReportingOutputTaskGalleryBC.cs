/*
 * Business-logic class for ReportingOutputTaskGallery entities, covering validation,
 * custom-function dispatch and gallery lookups by user, scheme or report. Every display-name
 * uniqueness check passes the gallery's UsersId along with the name and the id, so the DAC
 * receives the owning user each time. Update validation hands SecurityContext its own ignore set
 * of sequence and active-flag fields instead of SecurityContext.VisibilityFields. Delete adds
 * SecurityContext rules to the base ones. The typed ExecuteCustomFunction overload is public, so
 * callers holding a CustomFunction value reach it without the enum-type check of the override.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.DataAccess.SelectionLists;

namespace LormeNix.Reporting.BusinessLogic.SelectionLists
{
    /// <summary>
    /// This is a concrete business class for the entity ReportingOutputTaskGallery
    /// </summary>
    public class ReportingOutputTaskGalleryBC : RootEntityBC<ReportingOutputTaskGallery>
    {
        private const string ReportingOutputTaskGalleryDisplayNameNotUniqueDescriptionId = "ReportingSelectionLists_DisplayName_NotUnique";
        private const string DisplayNamePropertyName = "DisplayName";

        /// <summary>
        /// GetIdByUser expects a nullable Guid argument; the two gallery lookups expect a plain
        /// Guid.
        /// </summary>
        public enum CustomFunction
        {
            IsDisplayNameKeyUnique,
            GetIdByUser,
            GetGalleryIdBySchemeId,
            GetGalleryIdByReportId
        }

        #region Fields

        /// <summary>
        /// Field names handed to SecurityContext.ValidateUpdate for galleries; the set is shared by
        /// all instances and the code here never modifies it.
        /// </summary>
        private static readonly HashSet<string> _ignoreFields = new HashSet<string>() { "_sequence", "_isActive" };

        #endregion

        /// <summary>
        /// A gallery counts as private only when UsersId holds a value other than Guid.Empty. A
        /// null gallery, a null UsersId and Guid.Empty all give false.
        /// </summary>
        public static bool IsPrivateGallery(ReportingOutputTaskGallery gallery)
        {
            return gallery != null && gallery.UsersId.HasValue && gallery.UsersId.Value != Guid.Empty;
        }

        private ReportingOutputTaskGalleryDAC MyDAC
        {
            get
            {
                return (ReportingOutputTaskGalleryDAC)this.DAC;
            }
        }
        #region RootEntityBC Not Implementation
        /// <summary>
        /// Only the display name is checked here; one BrokenRule is added when the DAC reports a
        /// clash for this name, id and user.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            var output = new List<BrokenRule>();

            var gallery = entity as ReportingOutputTaskGallery;

            if (!MyDAC.IsDisplayNameKeyUnique(gallery.DisplayName, gallery.Id, gallery.UsersId))
            {
                output.Add(new BrokenRule(gallery, DisplayNamePropertyName, ReportingOutputTaskGalleryDisplayNameNotUniqueDescriptionId));
            }

            return output;
        }

        /// <summary>
        /// Called to check whether the update for the object is valid
        /// </summary>
        /// <param name="entity">BaseEntity object require checking</param>
        /// <returns>List of BrokenRule</returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // The SecurityContext list becomes the output, so its rules come before any uniqueness
            // failure added below.
            var output = SecurityContext.Instance.ValidateUpdate(entity, (entity as ReportingOutputTaskGallery).DisplayName, _ignoreFields);

            var gallery = entity as ReportingOutputTaskGallery;

            if (!MyDAC.IsDisplayNameKeyUnique(gallery.DisplayName, gallery.Id, gallery.UsersId))
            {
                output.Add(new BrokenRule(gallery, DisplayNamePropertyName, ReportingOutputTaskGalleryDisplayNameNotUniqueDescriptionId));
            }

            return output;
        }

        /// <summary>
        /// Called to check whether the delete for the object is valid
        /// </summary>
        /// <param name="entity">BaseEntity object require checking</param>
        /// <returns>List of BrokenRule</returns>
        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            var output = base.ValidateForDatabaseDelete(entity);

            var content = (entity as ReportingOutputTaskGallery).DisplayName;
            output.AddRange(SecurityContext.Instance.ValidateDelete(entity, content));

            return output;
        }

        #endregion

        #region Custom functions

        /// <summary>
        /// Execute custom functions implemented for this content type
        /// </summary>
        /// <param name="customFunction">enum for CustomFunction</param>
        /// <param name="parameters">array of parameter</param>
        /// <returns>result value</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Also reachable through the GetGalleryIdBySchemeId custom function; both paths return the
        /// DAC's id array unchanged.
        /// </summary>
        public Guid[] GetGalleriesUsingScheme(Guid schemeId)
        {
            return this.MyDAC.GetGalleriesUsingScheme(schemeId);
        }

        public Guid[] GetGalleriesUsingReport(Guid reportId)
        {
            return this.MyDAC.GetGalleriesUsingReport(reportId);
        }

        /// <summary>
        /// Each case calls VerifyParameters with the expected argument type before unboxing
        /// parameters[0]; result stays null on the default branch.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            switch (customFunction)
            {
                case CustomFunction.IsDisplayNameKeyUnique:
                    VerifyParameters<ReportingOutputTaskGallery>(customFunction, parameters);
                    result = this.IsDisplayNameKeyUnique((ReportingOutputTaskGallery)parameters[0]);
                    break;
                case CustomFunction.GetIdByUser:
                    VerifyParameters<Guid?>(customFunction, parameters);
                    // The argument is unboxed as Guid?, so a null element is accepted here. In the
                    // Guid cases below, unboxing a null element throws.
                    result = this.GetIdsByUser((Guid?)parameters[0]);
                    break;
                case CustomFunction.GetGalleryIdBySchemeId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = this.GetGalleriesUsingScheme((Guid)parameters[0]);
                    break;
                case CustomFunction.GetGalleryIdByReportId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = this.GetGalleriesUsingReport((Guid)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Passes DisplayNameKey, Id and UsersId to the DAC; a null entity throws before the DAC is
        /// reached.
        /// </summary>
        private bool IsDisplayNameKeyUnique(ReportingOutputTaskGallery entity)
        {
            return this.MyDAC.IsDisplayNameKeyUnique(entity.DisplayNameKey, entity.Id, entity.UsersId);
        }

        /// <summary>
        /// Returns the DAC's Guid-keyed dictionary as is.
        /// </summary>
        private IDictionary<Guid, SqlBinary> GetIdsByUser(Guid? userId)
        {
            return this.MyDAC.GetIdsByUser(userId);
        }
    }
}
