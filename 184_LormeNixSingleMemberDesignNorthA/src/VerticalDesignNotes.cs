/*
 * Design notes for vertical members: a fixed warning that tension design is unsupported, and a
 * failure note built on each call that reports two pressures in the current unit scheme's small
 * pressure unit.
 */
using LormeNix.Foundation.Units;

using ResEnum = Lormenix.Design.Resources.MemberDesignStrings;
using Note = Lormenix.Design.Note;


namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal static class VerticalDesignNotes
    {
        internal static readonly Note TensionDesignUnsupported = Note.NewInstance(Infrastructure.Resources.Strings.Strings.Text(ResEnum.TensionDesignUnsupported),
            true, true, Lormenix.Design.DesignNoteMessageType.Warning);

        static readonly string columnTensionFailure = Infrastructure.Resources.Strings.Strings.Text(ResEnum.ColumnTensionFailure);
        /// <summary>
        /// Each value is read as PressureUnit, converted to internal and then to the external small
        /// unit before formatting; design fills the format's first slot and control the second.
        /// </summary>
        internal static Note ColumnTensionFailure(double design, double control)
        {
            var externalUnitInNote = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<PressureMeasurementUnit>("Small");
            var designExternal = UnitsAPI.ConvertToExternal(UnitsAPI.ConvertToInternal(design, UnitsAPI.PressureUnit), externalUnitInNote);
            var controlExternal = UnitsAPI.ConvertToExternal(UnitsAPI.ConvertToInternal(control, UnitsAPI.PressureUnit), externalUnitInNote);

            return Note.NewInstance(string.Format(columnTensionFailure, designExternal, controlExternal), true, true, Lormenix.Design.DesignNoteMessageType.Failure);
        }
    }
}
