using System;
using System.Collections.Generic;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// One column's value of an entity's row in an entity list (an entity manager puts a
    /// TextFieldCollection in a group primitive's PrimitiveInfo for the truss synchronisation
    /// list): the column's header, the text shown, the number it sorts by when UseSortHint is set,
    /// and an icon drawn beside the text.
    /// </summary>
    [Serializable]
    public partial class TextField
    {
        public TextField(string header, string text)
        {
            Header = header ?? string.Empty;
            Text = text ?? string.Empty;
            AdditionalIconName = string.Empty;
        }

        public TextField(string header, string text, float sortHint)
            : this(header, text)
        {
            SortHint = sortHint;
            UseSortHint = true;
        }

        public string Header { get; set; }

        public string Text { get; set; }

        public float SortHint { get; set; }

        public bool UseSortHint { get; set; }

        /// <summary>The name of the icon shown beside the text; empty for none.</summary>
        public string AdditionalIconName { get; set; }

        /// <summary>Whether the field shows an icon.</summary>
        public bool ContainsIconName
        {
            get { return !string.IsNullOrEmpty(AdditionalIconName); }
        }
    }

    /// <summary>
    /// An entity's row of an entity list: its fields in column order.
    /// </summary>
    [Serializable]
    public class TextFieldCollection : List<TextField>
    {
    }
}
