using System;
using System.Collections.Generic;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor
{
    public static class TableUtils
    {
        public static Column AddColumn(Table table, Unit width, ParagraphAlignment alignment)
        {
            Column col = table.AddColumn(width);
            col.Format.Alignment = alignment;
            return col;
        }

        /// <summary>
        /// HeadingFormat marks the row as a header row, which MigraDoc repeats at the top of each
        /// page. Bold 8 pt is applied to the whole row. With bFirstRow, cell 0 is raised to 11 pt
        /// and the row gets 0.5 cm of space before it. bForceHeaderSize gives cell 0 the same 11 pt
        /// without adding that spacing.
        /// </summary>
        public static void InitHeaderRow(Row row, bool bFirstRow = true, bool bBottomBorder = true, bool bForceAlignLeft = true, VerticalAlignment vAlign = VerticalAlignment.Top, bool bForceHeaderSize = false)
        {
            row.HeadingFormat = true;
            if (bForceAlignLeft)
                row.Format.Alignment = ParagraphAlignment.Left;
            row.Format.Font.Bold = true;
            row.Format.Font.Size = Unit.FromPoint(8);
            row.Format.SpaceAfter = 0;
            row.VerticalAlignment = vAlign;
            if (bFirstRow)
            {
                row.Cells[0].Format.Font.Size = Unit.FromPoint(11);
                row.Format.SpaceBefore = Unit.FromCentimeter(0.5);
            }

            if (bForceHeaderSize)
                row.Cells[0].Format.Font.Size = Unit.FromPoint(11);

            if (bBottomBorder)
                row.Borders.Bottom.Width = 1;
        }

        public static void InitTable(Table table)
        {
            table.Format.SpaceAfter = Unit.FromCentimeter(0.05);
        }

        /// <summary>
        /// Example: ("x", "1", "5") yields "x", then a subscripted "1", then " = 5".
        /// </summary>
        public static Paragraph InitParagraphAndDisplayVariableWithSubscriptText(string prefixVariableName, string subscriptText, string everythingAfterText)
        {
            Paragraph pSubscript = new Paragraph();
            FormattedText ftSubscript = new FormattedText();
            ftSubscript.AddFormattedText(subscriptText);
            ftSubscript.Subscript = true;
            pSubscript.AddText(prefixVariableName);
            pSubscript.Add(ftSubscript);
            pSubscript.AddText(" = " + everythingAfterText);

            return pSubscript;
        }

        /// <summary>
        /// Each element is written at most once. Text holding '⁶' is handled first and '⁴' only if
        /// no '⁶' is found. Either way the element's ScriptText and Type are ignored. Only elements
        /// with neither marker use the DEFAULT/SUBSCRIPT/SUPERSCRIPT path.
        /// </summary>
        public static Paragraph InitParagraphAndDisplayFormattedElements(List<ScriptElement> scriptElements)
        {
            Paragraph formattedParagraph = new Paragraph();
            foreach (ScriptElement scriptElement in scriptElements)
            {
                if (!InitParagraphAndDisplayFormattedElements(scriptElement, "6", formattedParagraph) &&
                    !InitParagraphAndDisplayFormattedElements(scriptElement, "4", formattedParagraph))
                {
                    formattedParagraph.AddText(scriptElement.Text);
                    // For DEFAULT, only Text is written and ScriptText is skipped.
                    if (scriptElement.Type != ScriptElement.FormattedTextType.DEFAULT)
                    {
                        FormattedText formattedScriptText = new FormattedText();
                        formattedScriptText.AddFormattedText(scriptElement.ScriptText);

                        if (scriptElement.Type == ScriptElement.FormattedTextType.SUPERSCRIPT)
                        {
                            formattedScriptText.Superscript = true;
                        }

                        if (scriptElement.Type == ScriptElement.FormattedTextType.SUBSCRIPT)
                        {
                            formattedScriptText.Subscript = true;
                        }

                        formattedParagraph.Add(formattedScriptText);
                    }
                }
            }

            return formattedParagraph;
        }
        /// <summary>
        /// Any separator other than "6" selects '⁴'. The Unicode superscript digit is replaced by
        /// the plain digit in a superscript run. Example: "m⁶ total" becomes "m", a superscripted
        /// "6", then " total". Only the parts before and after the first marker are written, so
        /// text following a second marker is not added. Returns false without touching the
        /// paragraph when the marker is absent.
        /// </summary>
        private static bool InitParagraphAndDisplayFormattedElements(ScriptElement scriptElement, string separator, Paragraph formattedParagraph)
        {
            string textToSearch = separator == "6" ? "⁶": "⁴";
            char sepText = separator == "6" ? '⁶' : '⁴';

            if (scriptElement.Text.Contains(textToSearch))
            {
                string[] splitText = scriptElement.Text.Split(sepText);

                formattedParagraph.AddText(splitText[0]);
                FormattedText formattedText = new FormattedText();
                formattedText.AddFormattedText(separator);
                formattedText.Superscript = true;
                formattedParagraph.Add(formattedText);
                if (splitText.Length > 1)
                    formattedParagraph.AddText(splitText[1]);

                return true;
            }

            return false;
        }

        public static Paragraph InitParagraphAndDisplayText(string text)
        {
            Paragraph formattedParagraph = new Paragraph();
            formattedParagraph.AddText(text);
            return formattedParagraph;
        }
    }

    /// <summary>
    /// One piece of paragraph input: Text is written as plain text, and ScriptText is appended as a
    /// subscript or superscript according to Type.
    /// </summary>
    public class ScriptElement
    {
        public string Text { get; set; }

        public string ScriptText { get; set; }

        public FormattedTextType Type { get; set; }

        public ScriptElement()
        {
        }

        public ScriptElement(string text, FormattedTextType type, string scriptText = "")
        {
            Type = type;
            Text = text;
            ScriptText = scriptText;
        }

        public enum FormattedTextType
        {
            DEFAULT,
            SUBSCRIPT,
            SUPERSCRIPT
        }
    }
}
