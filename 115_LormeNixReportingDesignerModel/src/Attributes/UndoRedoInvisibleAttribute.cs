using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Indicates that the a property is not subject to undo/redo changes
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UndoRedoInvisibleAttribute : Attribute
    { }
}
