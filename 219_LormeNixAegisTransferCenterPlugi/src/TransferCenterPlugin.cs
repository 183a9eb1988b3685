using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.Aegis.TransferCenterPlugin.Helpers;
using LormeNix.Aegis.TransferCenterPlugin.Properties;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using LormeNix.TransferCenter.SharedTypes;
using System.Collections.Generic;
using System;
using System.IO.Compression;

namespace LormeNix.Aegis.TransferCenterPlugin
{
    // This class encapsulates the logic required
    // to get the submittal type attribute of an enumeration value.
    public static class AegisJobSubmittalTypeExtensions
    {
        public static SubmittalTypeAttribute GetAttribute(this AegisJobSubmittalType submittalType)
        {
            // Fails fast when an enumeration value lacks the attribute, so a missing mapping
            // surfaces here rather than as a null reference in either factory.
            return ReflectionHelper.GetAttribute<SubmittalTypeAttribute>(submittalType)
                ?? throw new NotImplementedException(string.Format("The submittal type '{0}' has not been decorated with the '{1}' attribute.", submittalType, nameof(SubmittalTypeAttribute)));
        }
    }

    internal abstract class JobPackage
    {
        private readonly SubmittalPackageRequest _request;

        public JobPackage(SubmittalPackageRequest request)
        {
            // Null is rejected here so that derived packages can use Request without checking it.
            _request = request ?? throw new ArgumentNullException(nameof(request));
        }

        protected SubmittalPackageRequest Request
        {
            get { return _request; }
        }

        // Uses the information contained in the submittal package request to return an instance of
        // the appropriate job package.
        public static JobPackage Create(SubmittalPackageRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // SubmittalTypeId must hold an integer string; a non-numeric value throws
            // FormatException. A number with no declared enumeration member still casts, and then
            // GetAttribute throws.
            var attribute = ((AegisJobSubmittalType)int.Parse(request.Scheme.SubmittalTypeId)).GetAttribute();
            // The package type must expose a public constructor taking a SubmittalPackageRequest,
            // or CreateInstance throws. The attribute constructor guarantees the type derives from
            // JobPackage, so the cast yields an instance.
            return Activator.CreateInstance(attribute.JobPackageType, request) as JobPackage;
        }

        public abstract void UpdateJobSummary(JobSummary jobSummary);

        /// <summary>
        /// Packages with no files to attach keep this default, which leaves the archive unchanged.
        /// </summary>
        public virtual void AttachFiles(ZipArchive zipArchive)
        {
            // ***INTENTIONALLY LEFT BLANK***
        }
    }

    internal abstract class PropertyManager
    {
        protected PropertyManager()
        {
        }

        /// <summary>
        /// The default does nothing, so only managers that override this react to updates.
        /// </summary>
        public virtual void UpdateProperties(JobInfo jobInfo, Scheme scheme, SchemeFactors schemeFactors, bool refresh)
        {
            // ***INTENTIONALLY LEFT BLANK***
        }

        public static PropertyManager Create(AegisJobSubmittalType submittalType)
        {
            var attribute = submittalType.GetAttribute();
            // The property manager type needs a public parameterless constructor for
            // CreateInstance to succeed.
            return Activator.CreateInstance(attribute.PropertyManagerType) as PropertyManager;
        }

        // This method  encapsulates the logic to convert a submittal package's
        // scheme and schemeFactors into a collection of properties.
        public abstract List<IProperty> CreateProperties(Scheme scheme, SchemeFactors schemeFactors);
    }
}
