using System;

namespace LormeNix.Libraries.BusinessEntities
{
    /// <summary>The kind of object a truss library field describes.</summary>
    public enum ContextTypes
    {
        Truss
    }

    /// <summary>The data type of a truss library field's values, which are stored as text.</summary>
    public enum PropertyTypes
    {
        String,
        Integer,
        Long,
        Short,
        Single,
        Double,
        Bool,
        DateTime,
        GUID,
        GenericFloatList
    }

    /// <summary>
    /// A field of the truss library: a named property of one context type, whose values the
    /// library keeps for each truss.
    /// </summary>
    public class TrussLibraryField
    {
        public TrussLibraryField(Guid trussLibraryFieldsId, ContextTypes contextType, string propertyName, PropertyTypes propertyDataType, bool isActive, bool isUserDefined)
        {
            TrussLibraryFieldsId = trussLibraryFieldsId;
            ContextType = contextType;
            PropertyName = propertyName;
            PropertyDataType = propertyDataType;
            IsActive = isActive;
            IsUserDefined = isUserDefined;
        }

        public Guid TrussLibraryFieldsId { get; }

        public ContextTypes ContextType { get; }

        public string PropertyName { get; }

        public PropertyTypes PropertyDataType { get; }

        public bool IsActive { get; }

        public bool IsUserDefined { get; }
    }
}
