using System;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// Attribute to be used to required a specific feature license.
    /// </summary>
    public class RequiresAlmedexLicenseAttribute : RequirementAttribute
    {
        /// <summary>
        /// Feature license Id
        /// </summary>
        private readonly int _featureId;

        /// <summary>
        /// Application for which the requirement is check against.
        /// Value can be null which would check for feature id only.
        /// Independent - checks for Independent application license.
        /// ALMEDEX Connect - checks for Almedex Connect application license.
        /// PaneliT - checks for PaneliT application license.
        /// </summary>
        private readonly string _appName;

        /// <summary>
        /// Initializes a new instance of the <see cref="RequiresAlmedexLicenseAttribute"/> class.
        /// </summary>
        /// <param name="featureId">Product Id</param>
        public RequiresAlmedexLicenseAttribute(int featureId) :this(featureId, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequiresAlmedexLicenseAttribute"/> class.
        /// </summary>
        /// <param name="featureId">Product Id</param>
        /// <param name="appName">Application name</param>
        public RequiresAlmedexLicenseAttribute(int featureId, string appName)
        {
            _featureId = featureId;
            _appName = appName;
        }

        /// <summary>
        /// Gets the feature id.
        /// </summary>
        /// <value>
        /// The feature id.
        /// </value>
        public int FeatureId
        {
            get { return _featureId; }
        }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>
        /// The name of the application.
        /// </value>
        public string AppName
        {
            get { return _appName; }
        }
    }
}
