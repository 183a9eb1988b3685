using System;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Events
{
    /// <summary>
    /// Import payload holding the structure id, its order transaction, the save time and the
    /// pattern used to place it.
    /// </summary>
    public sealed class StructureImportedModelEventArgs : StructureModelOperationBaseEventArgs
    {
        private readonly OrderTransaction _orderTransaction;
        private readonly string _basedOnPatternName;
        private readonly string _importedPatternXML;
        private readonly DateTime _modelSavedDateTime;

        /// <summary>
        /// Argument order differs from field order: the pattern name comes before the pattern XML,
        /// so do not swap the two strings.
        /// </summary>
        public StructureImportedModelEventArgs(OrderTransaction orderTransaction, Guid structureId, DateTime modelSavedDateTime, string basedOnPatternName, string importedPatternXML)
            :base(structureId)
        {
            _orderTransaction = orderTransaction;
            _modelSavedDateTime = modelSavedDateTime;
            _basedOnPatternName = basedOnPatternName;
            _importedPatternXML = importedPatternXML;
        }

        public OrderTransaction OrderTransaction
        {
            get { return _orderTransaction; }
        }

        public DateTime ModelSavedDateTime
        {
            get { return _modelSavedDateTime; }
        }
        /// <summary>
        /// The name of the pattern that places the structure on a truss match
        /// </summary>
        public string BasedOnPatternName
        {
            get { return _basedOnPatternName; }
        }
        /// <summary>
        /// The XML of the pattern that is used to place the structure on a truss match
        /// </summary>
        public string ImportedPatternXML
        {
            get { return _importedPatternXML; }
        }

    }
}
