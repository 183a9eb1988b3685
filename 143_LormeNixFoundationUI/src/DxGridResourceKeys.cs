/*
 * Supplies ComponentResourceKey objects that name grid-related styles and templates for XAML
 * resource lookup. Each getter creates its key on first read and caches it in a static field, with
 * the owner type fixed to DxGridResourceKeys and the ResourceId equal to the property name.
 * ComponentResourceKey compares by owner type and id, so a resource declared under an equal key is
 * found whichever instance is used; the cache only avoids a new object per read.
 */
namespace LormeNix.Foundation.UI
{
    using System.Windows;

    public static class DxGridResourceKeys
    {
        /// <summary>
        /// One backing field per key, null until its property is first read; there is no locking,
        /// so two threads reading at once may each build a key, and the two keys compare equal.
        /// </summary>
        private static ComponentResourceKey _StandardGridStyleKey;
        private static ComponentResourceKey _StandardTreeListStyleKey;
        private static ComponentResourceKey _SimpleAutoTableViewStyle;
        private static ComponentResourceKey _SortOnlyTableViewStyle;
        private static ComponentResourceKey _NormalColumnHeaderTemplate;
        private static ComponentResourceKey _RequiredColumnHeaderTemplate;
        private static ComponentResourceKey _NormalColumnCellStyle;
        private static ComponentResourceKey _RequiredColumnCellStyle;
        private static ComponentResourceKey _StandardGridColumnStyle;
        private static ComponentResourceKey _EmptyCellBorderStyle;
        private static ComponentResourceKey _EmptyCellTemplate;
        private static ComponentResourceKey _NormalTextBoxCellStyle;
        private static ComponentResourceKey _ValidatingTextBoxCellStyle;
        private static ComponentResourceKey _RequiredTextBoxCellStyle;
        private static ComponentResourceKey _NormalTextBlockCellStyle;
        private static ComponentResourceKey _NormalComboBoxCellStyle;
        private static ComponentResourceKey _ValidatingComboBoxCellStyle;
        private static ComponentResourceKey _RequiredComboBoxCellStyle;
        private static ComponentResourceKey _NormalDatePickerCellStyle;
        private static ComponentResourceKey _ValidatingDatePickerCellStyle;
        private static ComponentResourceKey _NormalTextEditCellStyle;
        private static ComponentResourceKey _ValidatingTextEditCellStyle;
        private static ComponentResourceKey _NormalCheckBoxCellStyle;
        private static ComponentResourceKey _ValidatingCheckBoxCellStyle;
        private static ComponentResourceKey _RequiredCheckBoxCellStyle;

        /// <summary>
        /// ResourceId "StandardGridStyleKey"; one of two ids here ending in Key, and the resource
        /// must be declared with that exact string, suffix included.
        /// </summary>
        public static ResourceKey StandardGridStyleKey
        {
            get
            {
                if (_StandardGridStyleKey == null)
                {
                    _StandardGridStyleKey = new ComponentResourceKey(typeof(DxGridResourceKeys), "StandardGridStyleKey");
                }

                return _StandardGridStyleKey;
            }
        }

        /// <summary>
        /// ResourceId "StandardTreeListStyleKey"; as with the grid key above, the Key suffix is
        /// part of the id that XAML must match.
        /// </summary>
        public static ResourceKey StandardTreeListStyleKey
        {
            get
            {
                if (_StandardTreeListStyleKey == null)
                {
                    _StandardTreeListStyleKey = new ComponentResourceKey(typeof(DxGridResourceKeys), "StandardTreeListStyleKey");
                }

                return _StandardTreeListStyleKey;
            }
        }

        /// <summary>
        /// ResourceId "SimpleAutoTableViewStyle"; the key is returned as ResourceKey, so callers
        /// see only the base type unless they cast.
        /// </summary>
        public static ResourceKey SimpleAutoTableViewStyle
        {
            get
            {
                if (_SimpleAutoTableViewStyle == null)
                {
                    _SimpleAutoTableViewStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "SimpleAutoTableViewStyle");
                }

                return _SimpleAutoTableViewStyle;
            }
        }

        /// <summary>
        /// ResourceId "SortOnlyTableViewStyle"; ids compare as case-sensitive strings, so an entry
        /// keyed with different casing is not found.
        /// </summary>
        public static ResourceKey SortOnlyTableViewStyle
        {
            get
            {
                if (_SortOnlyTableViewStyle == null)
                {
                    _SortOnlyTableViewStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "SortOnlyTableViewStyle");
                }

                return _SortOnlyTableViewStyle;
            }
        }

        /// <summary>
        /// ResourceId "NormalColumnHeaderTemplate"; paired with a required-column header key, each
        /// naming its own separate resource.
        /// </summary>
        public static ResourceKey NormalColumnHeaderTemplate
        {
            get
            {
                if (_NormalColumnHeaderTemplate == null)
                {
                    _NormalColumnHeaderTemplate = new ComponentResourceKey(typeof(DxGridResourceKeys), "NormalColumnHeaderTemplate");
                }

                return _NormalColumnHeaderTemplate;
            }
        }

        /// <summary>
        /// ResourceId "RequiredColumnHeaderTemplate"; distinct from the normal header key, so
        /// choosing one or the other picks a different dictionary entry.
        /// </summary>
        public static ResourceKey RequiredColumnHeaderTemplate
        {
            get
            {
                if (_RequiredColumnHeaderTemplate == null)
                {
                    _RequiredColumnHeaderTemplate = new ComponentResourceKey(typeof(DxGridResourceKeys), "RequiredColumnHeaderTemplate");
                }

                return _RequiredColumnHeaderTemplate;
            }
        }

        /// <summary>
        /// ResourceId "NormalColumnCellStyle"; the first read allocates the key and later reads
        /// return the cached field.
        /// </summary>
        public static ResourceKey NormalColumnCellStyle
        {
            get
            {
                if (_NormalColumnCellStyle == null)
                {
                    _NormalColumnCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "NormalColumnCellStyle");
                }

                return _NormalColumnCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "RequiredColumnCellStyle"; separate from the normal cell key, with the same
        /// owner type as every key here.
        /// </summary>
        public static ResourceKey RequiredColumnCellStyle
        {
            get
            {
                if (_RequiredColumnCellStyle == null)
                {
                    _RequiredColumnCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "RequiredColumnCellStyle");
                }

                return _RequiredColumnCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "StandardGridColumnStyle"; the owner type decides which assembly's theme
        /// dictionary WPF searches, here the one holding DxGridResourceKeys.
        /// </summary>
        public static ResourceKey StandardGridColumnStyle
        {
            get
            {
                if (_StandardGridColumnStyle == null)
                {
                    _StandardGridColumnStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "StandardGridColumnStyle");
                }

                return _StandardGridColumnStyle;
            }
        }

        /// <summary>
        /// ResourceId "EmptyCellBorderStyle"; the getter does no lookup itself, so a missing
        /// resource surfaces only when XAML resolves the key.
        /// </summary>
        public static ResourceKey EmptyCellBorderStyle
        {
            get
            {
                if (_EmptyCellBorderStyle == null)
                {
                    _EmptyCellBorderStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "EmptyCellBorderStyle");
                }

                return _EmptyCellBorderStyle;
            }
        }

        /// <summary>
        /// ResourceId "EmptyCellTemplate"; a key is only a lookup name, and the resource declared
        /// under it decides whether it is a template or a style.
        /// </summary>
        public static ResourceKey EmptyCellTemplate
        {
            get
            {
                if (_EmptyCellTemplate == null)
                {
                    _EmptyCellTemplate = new ComponentResourceKey(typeof(DxGridResourceKeys), "EmptyCellTemplate");
                }

                return _EmptyCellTemplate;
            }
        }

        /// <summary>
        /// ResourceId "NormalTextBoxCellStyle"; text box cells have normal, validating and required
        /// keys, three separate entries.
        /// </summary>
        public static ResourceKey NormalTextBoxCellStyle
        {
            get
            {
                if (_NormalTextBoxCellStyle == null)
                {
                    _NormalTextBoxCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "NormalTextBoxCellStyle");
                }

                return _NormalTextBoxCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "ValidatingTextBoxCellStyle"; the validating variant is just another id, and
        /// this class holds no validation logic.
        /// </summary>
        public static ResourceKey ValidatingTextBoxCellStyle
        {
            get
            {
                if (_ValidatingTextBoxCellStyle == null)
                {
                    _ValidatingTextBoxCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "ValidatingTextBoxCellStyle");
                }

                return _ValidatingTextBoxCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "RequiredTextBoxCellStyle"; third of the text box keys, built and cached the
        /// same lazy way.
        /// </summary>
        public static ResourceKey RequiredTextBoxCellStyle
        {
            get
            {
                if (_RequiredTextBoxCellStyle == null)
                {
                    _RequiredTextBoxCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "RequiredTextBoxCellStyle");
                }

                return _RequiredTextBoxCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "NormalTextBlockCellStyle"; text block cells have only this normal key here,
        /// with no validating or required variant.
        /// </summary>
        public static ResourceKey NormalTextBlockCellStyle
        {
            get
            {
                if (_NormalTextBlockCellStyle == null)
                {
                    _NormalTextBlockCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "NormalTextBlockCellStyle");
                }

                return _NormalTextBlockCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "NormalComboBoxCellStyle"; combo box cells, like text box and check box
        /// cells, have normal, validating and required keys.
        /// </summary>
        public static ResourceKey NormalComboBoxCellStyle
        {
            get
            {
                if (_NormalComboBoxCellStyle == null)
                {
                    _NormalComboBoxCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "NormalComboBoxCellStyle");
                }

                return _NormalComboBoxCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "ValidatingComboBoxCellStyle"; once created it is cached, so repeated reads
        /// return the same object reference.
        /// </summary>
        public static ResourceKey ValidatingComboBoxCellStyle
        {
            get
            {
                if (_ValidatingComboBoxCellStyle == null)
                {
                    _ValidatingComboBoxCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "ValidatingComboBoxCellStyle");
                }

                return _ValidatingComboBoxCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "RequiredComboBoxCellStyle"; changing this string means changing every
        /// resource declared under it as well.
        /// </summary>
        public static ResourceKey RequiredComboBoxCellStyle
        {
            get
            {
                if (_RequiredComboBoxCellStyle == null)
                {
                    _RequiredComboBoxCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "RequiredComboBoxCellStyle");
                }

                return _RequiredComboBoxCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "NormalDatePickerCellStyle"; date picker cells have normal and validating
        /// keys here but no required key.
        /// </summary>
        public static ResourceKey NormalDatePickerCellStyle
        {
            get
            {
                if (_NormalDatePickerCellStyle == null)
                {
                    _NormalDatePickerCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "NormalDatePickerCellStyle");
                }

                return _NormalDatePickerCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "ValidatingDatePickerCellStyle"; second and last of the date picker keys.
        /// </summary>
        public static ResourceKey ValidatingDatePickerCellStyle
        {
            get
            {
                if (_ValidatingDatePickerCellStyle == null)
                {
                    _ValidatingDatePickerCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "ValidatingDatePickerCellStyle");
                }

                return _ValidatingDatePickerCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "NormalTextEditCellStyle"; text edit cells are separate from text box cells
        /// and get their own ids.
        /// </summary>
        public static ResourceKey NormalTextEditCellStyle
        {
            get
            {
                if (_NormalTextEditCellStyle == null)
                {
                    _NormalTextEditCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "NormalTextEditCellStyle");
                }

                return _NormalTextEditCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "ValidatingTextEditCellStyle"; like date pickers, text edit cells have no
        /// required key here.
        /// </summary>
        public static ResourceKey ValidatingTextEditCellStyle
        {
            get
            {
                if (_ValidatingTextEditCellStyle == null)
                {
                    _ValidatingTextEditCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "ValidatingTextEditCellStyle");
                }

                return _ValidatingTextEditCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "NormalCheckBoxCellStyle"; the getter never returns null, since an empty
        /// field is filled before the return.
        /// </summary>
        public static ResourceKey NormalCheckBoxCellStyle
        {
            get
            {
                if (_NormalCheckBoxCellStyle == null)
                {
                    _NormalCheckBoxCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "NormalCheckBoxCellStyle");
                }

                return _NormalCheckBoxCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "ValidatingCheckBoxCellStyle"; equal to any other ComponentResourceKey built
        /// with this owner type and id string.
        /// </summary>
        public static ResourceKey ValidatingCheckBoxCellStyle
        {
            get
            {
                if (_ValidatingCheckBoxCellStyle == null)
                {
                    _ValidatingCheckBoxCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "ValidatingCheckBoxCellStyle");
                }

                return _ValidatingCheckBoxCellStyle;
            }
        }

        /// <summary>
        /// ResourceId "RequiredCheckBoxCellStyle"; last of the 25 keys, following the same
        /// create-once pattern as the rest.
        /// </summary>
        public static ResourceKey RequiredCheckBoxCellStyle
        {
            get
            {
                if (_RequiredCheckBoxCellStyle == null)
                {
                    _RequiredCheckBoxCellStyle = new ComponentResourceKey(typeof(DxGridResourceKeys), "RequiredCheckBoxCellStyle");
                }

                return _RequiredCheckBoxCellStyle;
            }
        }
    }
}
