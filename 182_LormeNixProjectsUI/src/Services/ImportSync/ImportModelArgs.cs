/*
 * Carries the inputs for importing a model into a structure. The order transaction, structure,
 * pricing engine and shell id go to the SyncModelArgs base, while the import pattern, its XML
 * form, the model name and the copy and move flags are kept here. All values are set once in the
 * constructor and are only read afterwards.
 */
using System;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public class ImportModelArgs : SyncModelArgs
    {
        private readonly bool _copyModelFilesOnly;
        private readonly bool _moveModel;
        private readonly string _fullModelName;
        /// <summary>
        /// The pattern object and its XML text in _importPatternXML are stored side by side exactly
        /// as given, and nothing here checks that the two agree.
        /// </summary>
        private readonly MgmtScheme _importPattern;
        private readonly string _importPatternXML;

        public ImportModelArgs(
                OrderTransaction orderTransaction, 
                Structure structure, 
                MgmtScheme importPattern,
                IPricingEngine pricingEngine,
                bool copyModelFilesOnly, 
                bool moveModel, 
                string fullModelName, 
				string importPatternXML, Guid shellId)
            : base(orderTransaction, structure, pricingEngine, shellId)
        {
            _importPattern = importPattern;
            _copyModelFilesOnly = copyModelFilesOnly;
            _moveModel = moveModel;
            _fullModelName = fullModelName;
            _importPatternXML = importPatternXML;
        }

        public string ImportPatternXML { get { return _importPatternXML; } }
        public MgmtScheme ImportPattern { get { return _importPattern; } }
        public bool CopyModelFilesOnly { get { return _copyModelFilesOnly; } }
        public bool MoveModel { get { return _moveModel; } }
        public string FullModelName { get { return _fullModelName; } }
    }
}
