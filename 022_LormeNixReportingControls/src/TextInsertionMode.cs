namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Method for handling text insertion.
    /// </summary>
    public enum TextInsertionMode
    {
        /// <summary>
        /// No text is deleted, and the inserted text is placed at the text cursor.  The cursor will then be set to the end of the inserted text.
        /// </summary>
        InsertAtCursorAndAdvance = 0,
        /// <summary>
        /// All selected text is deleted, and the inserted text is placed at the text cursor.  Failing that, all text in the editor is deleted and the text cursor is placed at the end of the open editor.  Entire inserted text will then be selected.
        /// </summary>
        OverwriteSelectionAndSelect = 1,
        /// <summary>
        /// If the editor is a <c>KeyConstrainedTextEditor</c>, only the relevant parameter is deleted and inserted text is placed at the text cursor.  Otherwise, all text in the editor is deleted and the cursor is placed at the end of the editor.  Entire inserted text will then be selected.
        /// </summary>
        OverwriteFieldAndSelect = 2
    }
}
