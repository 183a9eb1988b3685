using System.Collections.Generic;

namespace LormeNix.Management.Reporting.Entities.DataItems
{
    /// <summary>
    /// Class representing the widely ranging types of Package data that we may
    /// need to pull from SQL and View in reporting.
    /// </summary>
    public class PackageData : SetData
    {
        private string _packageName;
        private decimal _totalCost;
        private Dictionary<string, object> _packageValueDict = new Dictionary<string, object>();
        /// <summary>
        /// Built with a default id so that packaged items have a parent component to hang from.
        /// </summary>
        private ComponentItemData _packageCompItem = new ComponentItemData(default);

        public PackageData(long setId) : base(setId)
        {
            //Components, not part of the package will be missing several parent path attributes associated with setting path without some dummy data 
            _packageCompItem.ItemCommonData.ItemBaseData.Pricing = new PricingData();
            _packageCompItem.ItemCommonData.ItemBaseData.Note = new NoteData("");
            _packageCompItem.ItemCommonData.ItemBaseData.IsPackaged = true;
        }

        public string PackageName
        {
            get { return _packageName; }
            set { _packageName = value; }
        }

        public decimal TotalCost
        {
            get { return _totalCost; }
            set { _totalCost = value; }
        }

        public Dictionary<string, object> PackageValueDict
        {
            get { return _packageValueDict; }
        }

        public ComponentItemData PackageCompItem
        {
            get { return _packageCompItem; }
        }

        /// <summary>
        /// Uses Dictionary.Add, so a second call throws on the duplicate "PackageName" key; call
        /// once per instance. Pricing and Note come from the base set and must be set before this
        /// runs.
        /// </summary>
        public void BuildPackageFieldValueDict()
        {
            PackageValueDict.Add("PackageName", PackageName);
            PackageValueDict.Add("PackageType", Type);
            PackageValueDict.Add("PackageTotalCost", TotalCost);
            PackageValueDict.Add("PackageSellingPrice", Pricing.UnitSellingPrice);
            PackageValueDict.Add("PackageContractPrice", Pricing.ContractPrice);
            PackageValueDict.Add("PackageNote", Note.FormattedNote);
        }
    }
}
