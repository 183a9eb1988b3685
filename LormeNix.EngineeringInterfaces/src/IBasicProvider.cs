using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// A provider of the design values of one class of materials, for the design standard it is set
    /// to. Plug-ins declare the standards they serve with SupportsDesignStandardsAttribute.
    /// </summary>
    public interface IBasicProvider
    {
        /// <summary>
        /// True: values read once are kept until <see cref="RefreshSnapShot"/>; false: every request
        /// reads the database.
        /// </summary>
        bool UsingSnapShotMode { get; set; }

        DesignStandard DesignCode { get; set; }

        bool ApplyLumberTreatmentFactors { get; set; }

        void RefreshSnapShot();

        IDesignValues GetProperties(IMaterial mat);
    }
}
