using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Daldaren.ServiceInterfaces;
using LormeNix.Common.TalmeRaAPIAccess;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;
using LormeNix.Persistence.Utilities;

namespace LormeNix.TalmeRa.WebIntegration
{
    /// <summary>
    /// The program's jobs on TalmeRa (part 020's TalmeRa and file commands) over part 029's
    /// client: the local upload root, material lists, access, and the builders, projects and
    /// tickets the job property dialog makes.
    /// </summary>
    public partial class BCCIntegration
    {
        /// <summary>
        /// What a job's material list file adds to the job file's name.
        /// </summary>
        public const string MaterialListFileSuffix = "_MaterialList";

        /// <summary>
        /// %TEMP%\BRAVERIA\: the projects' folders are under it.
        /// </summary>
        public string UploadRoot
        {
            get { return Path.Combine(Path.GetTempPath(), "BRAVERIA") + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// The user's location of the name (any case); where several have it, the one with the
        /// project.
        /// </summary>
        public virtual bool GetLocationID(string locationName, int projectId, out int locationId)
        {
            List<ILocationData> named = ListLocations()
                .Where(l => string.Equals(l.Name, locationName, StringComparison.OrdinalIgnoreCase))
                .ToList();
            ILocationData location = named.Count > 1
                ? named.FirstOrDefault(l => ListActiveProjectIds(l.LocationId).Contains(projectId)) ?? named[0]
                : named.FirstOrDefault();
            locationId = location != null ? location.LocationId : TalmeRaHelper.BCCDefaultID.NullId;
            return location != null;
        }

        /// <summary>
        /// The material list file of a job file: beside it, its name with the suffix.
        /// </summary>
        public static string MaterialListFile(string jobFile)
        {
            return Path.Combine(Path.GetDirectoryName(jobFile) ?? string.Empty,
                Path.GetFileNameWithoutExtension(jobFile) + MaterialListFileSuffix + Path.GetExtension(jobFile));
        }

        /// <summary>
        /// Writes the job as it stands (the production copy the service keeps as the material
        /// list) beside its file; nothing for a job with no file.
        /// </summary>
        public void CreateMaterialList(object job)
        {
            IJobPortalEx jobPortal = job as IJobPortalEx;
            if (jobPortal == null || string.IsNullOrEmpty(jobPortal.FullName))
            {
                return;
            }
            File.WriteAllBytes(MaterialListFile(jobPortal.FullName), jobPortal.CreateJobByteArray(JobSaveType.Manual));
        }

        /// <summary>
        /// Attaches the job's uploaded material list (its TalmeRa section's attachment) to its
        /// design service ticket; false when the job has no list or ticket on the service, or the
        /// service did not take it.
        /// </summary>
        public virtual bool AssociateMaterialList(object job)
        {
            IBCCModelData data = (job as IJobPortalEx)?.Job?.TemplateInstance?.BCCData;
            int attachmentId;
            if (data == null || data.BCC_DesignServiceTicket == 0 ||
                !int.TryParse(data.MaterialListAttachmentID, NumberStyles.Integer, CultureInfo.InvariantCulture, out attachmentId))
            {
                return false;
            }
            return _requester.PostAttachmentToDesignServiceTicketAssociation(data.BCC_Organization, data.BCC_Project, attachmentId,
                data.BCC_DesignServiceTicket, _serviceLocation, _log);
        }

        /// <summary>
        /// The organization is one of the user's locations and still has the project active.
        /// </summary>
        public virtual bool HaveAccessTo(int organizationId, int builderId, int projectId)
        {
            return ListLocations().Any(l => l.LocationId == organizationId) &&
                ListActiveProjectIds(organizationId).Contains(projectId);
        }

        /// <summary>
        /// Writes the answer to the service's log.
        /// </summary>
        public void LocalCopyResult(string dialogName, string result, bool asyncUpload, string jobLocation)
        {
            if (_log != null)
            {
                _log.WriteLine("{0} {1} (asynchronous upload: {2}) {3}", dialogName, result, asyncUpload, jobLocation);
            }
        }

        public IBuilderData NewBuilder()
        {
            return new BuilderData();
        }

        public IDealerData NewDealer()
        {
            return new DealerData();
        }

        /// <summary>
        /// The service answers with the organization's builders; the posted one is the one of its
        /// name.
        /// </summary>
        public virtual IBuilderData PostBuilder(IBuilderData builder)
        {
            IEnumerable<IBuilderDTO> builders = _requester.PostBuilder(_serviceLocation, BuilderData.From(builder), _log);
            IBuilderDTO posted = builders?.LastOrDefault(b => string.Equals(b.Name, builder.Name, StringComparison.Ordinal));
            return posted == null ? null : BuilderData.From(posted);
        }

        public virtual IProjectData PostProject(IProjectData project)
        {
            IProjectDTO posted = _requester.PostProject(_serviceLocation, ProjectData.From(project), _log);
            return posted == null ? null : ProjectData.From(posted);
        }

        public virtual IDesignServiceTicketData PostDesignServiceTicketAdditionalPropsUpdate(int locationId, int designServiceTicketId, IDesignServiceTicketData ticket)
        {
            IDesignServiceTicketDTO posted = _requester.PostDesignServiceTicketAdditionalPropsUpdate(locationId, designServiceTicketId,
                DesignServiceTicketData.From(ticket), _serviceLocation, _log);
            return posted == null ? null : DesignServiceTicketData.From(posted);
        }

        public virtual IEnumerable<string> DesignServiceStatusTypes
        {
            get { return _requester.ListTypes(TalmeRaEndPoints.DesignServiceStatusTypesEndPoint, _serviceLocation, _log); }
        }
    }
}
