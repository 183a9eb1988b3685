using System;
using System.ComponentModel;
using System.Linq;
using Daldaren.Security;
using Daldaren.Shared;

// The bases and column attributes of the search-and-view rows of structural items and additional
// products (src/SearchAndView/ModelDataAssembly.cs and ModelDataFastener.cs derive from them and
// mark their columns), and the job details their update reads. Written from those files; no part
// declares them.
namespace Daldaren.ServiceInterfaces.SearchAndView
{
    public partial class ModelData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The group whose grid lists the row: the group whose model data type the row is.</summary>
        [Browsable(false)]
        public virtual ModelDataGroup GroupType
        {
            get { return SearchAndViewPresenter.GetModelDataGroup(GetType()); }
        }

        /// <summary>Tells a bound grid that a column of the row changed.</summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Fills what every row takes from the entity it shows: the entity's ID.</summary>
        internal virtual void UpdateCommonProperties(IModelDataProvider provider, JobDetails jobSettings)
        {
            ID = provider.ID;
        }
    }

    /// <summary>A row of a structural item (a connector assembly).</summary>
    public abstract class ModelDataStructural : ModelData
    {
        protected ModelDataStructural(Guid id)
        {
            ID = id;
        }

        protected ModelDataStructural(IModelDataProvider data, Guid id)
            : this(id)
        {
        }
    }

    /// <summary>A row of an additional product that an entity carries (a fastener).</summary>
    public abstract class ModelDataAdditionalProduct : ModelData
    {
        protected ModelDataAdditionalProduct(Guid id)
        {
            ID = id;
        }

        protected ModelDataAdditionalProduct(IModelDataProvider data, Guid id)
            : this(id)
        {
        }
    }

    /// <summary>The settings of the job whose rows are filled: the facility its part codes are read for.</summary>
    public class JobDetails
    {
        public LormeNix.Utilities.IFacilityAccessor FacilityAccessor { get; set; }
    }

    /// <summary>The place a column takes among its group's columns.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnOrderHintAttribute : Attribute
    {
        public ColumnOrderHintAttribute(int hint)
        {
            Hint = hint;
        }

        public int Hint { get; }
    }

    /// <summary>The display format of a column's values (e.g. "c2": currency).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FormatStringAttribute : Attribute
    {
        public FormatStringAttribute(string format)
        {
            Format = format;
        }

        public string Format { get; }
    }

    /// <summary>A column shown only while the licence holds the option.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ModelDataLicenseAttribute : Attribute
    {
        public ModelDataLicenseAttribute(LicenseCategory category)
        {
            Category = category;
        }

        public LicenseCategory Category { get; }

        public bool IsLicensed
        {
            get { return SecurityChecker.IsOptionSelected(Category); }
        }
    }

    public partial class SearchAndViewPresenter
    {
        /// <summary>The group whose rows are of the model data type (the first such group).</summary>
        public static ModelDataGroup GetModelDataGroup(Type dataType)
        {
            return _groupDataTypes.FirstOrDefault(g => g.Value == dataType).Key;
        }
    }
}
