namespace LormeNix.Foundation.UI.Controls.RichText
{
    using System.Diagnostics.CodeAnalysis;
    using ActiproSoftware.Windows.Controls.Ribbon;
    using ActiproSoftware.Windows.Controls.Ribbon.Input;

    public static class RichTextEditRibbonCommands
    {
        /// <summary>
        /// Each command is created on the first read of its property and then kept in its field, so
        /// every later read returns the same instance. Bindings and handlers registered against one
        /// read therefore match the command seen by another.
        /// </summary>
        private static RibbonCommand _fontFamilyChanged;
        private static RibbonCommand _fontSizeChanged;
        private static RibbonCommand _applyBackground;
        private static RibbonCommand _applyDefaultBackground;
        private static RibbonCommand _applyForeground;
        private static RibbonCommand _applyDefaultForeground;
        private static RibbonCommand _clearFormatting;
        
        /// <summary>
        /// Gets a <see cref="RibbonCommand"/> that, when executed, indicates font family was changed.
        /// </summary>
        /// <value>A <see cref="RibbonCommand"/> instance that, when executed, indicates font family was changed.</value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Consistency with existing Input namespace classes.")]
        public static RibbonCommand FontFamilyChanged
        {
            // The getter never returns null once the constructor call has succeeded. If the
            // constructor throws, the field stays null and the next read tries again.
            get
            {
                // This null check is not synchronized. Two threads reading the property for the
                // first time at once could each create a command, and the second would overwrite
                // the first. The instance stays shared only while all reads happen on one thread,
                // such as the UI thread.
                if (_fontFamilyChanged == null)
                {
                    // These two font commands use the literal names "FontFamily" and "FontSize"
                    // rather than nameof of their properties. Renaming either property therefore
                    // leaves the command name unchanged.
                    _fontFamilyChanged = new RibbonCommand(
                        "FontFamily",
                        typeof(Ribbon),
                        Properties.Resources.RichTextEditUC_RibbonCommand_FontFamily);
                }

                return _fontFamilyChanged;
            }
        }

        /// <summary>
        /// Gets a <see cref="RibbonCommand"/> that, when executed, indicates font size was changed.
        /// </summary>
        /// <value>A <see cref="RibbonCommand"/> instance that, when executed, indicates font size was changed.</value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Consistency with existing Input namespace classes.")]
        public static RibbonCommand FontSizeChanged
        {
            get
            {
                if (_fontSizeChanged == null)
                {
                    _fontSizeChanged = new RibbonCommand(
                        "FontSize",
                        typeof(Ribbon),
                        Properties.Resources.RichTextEditUC_RibbonCommand_FontSize);
                }

                return _fontSizeChanged;
            }
        }

        /// <summary>
        /// Gets a <see cref="RibbonCommand"/> that, when executed, indicates background color has been chosen.
        /// </summary>
        /// <value>A <see cref="RibbonCommand"/> instance that, when executed, indicates background color has been chosen.</value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Consistency with existing Input namespace classes.")]
        public static RibbonCommand ApplyBackground
        {
            get
            {
                if (_applyBackground == null)
                {
                    // The null argument sits between the label and the image URI. The URI uses the
                    // pack syntax, so it resolves against the LormeNix.Foundation.UI assembly
                    // resources; moving or renaming the image file breaks it.
                    _applyBackground = new RibbonCommand(
                        nameof(ApplyBackground),
                        typeof(Ribbon),
                        Properties.Resources.RichTextEditUC_RibbonCommand_ApplyBackground,
                        null,
                        @"pack://application:,,,/LormeNix.Foundation.UI;component/Resources/16/TextHighlightColor16.png");
                }

                return _applyBackground;
            }
        }

        /// <summary>
        /// Gets a <see cref="RibbonCommand"/> that, when executed, indicates default background color has been chosen.
        /// </summary>
        /// <value>A <see cref="RibbonCommand"/> instance that, when executed, indicates default background color has been chosen.</value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Consistency with existing Input namespace classes.")]
        public static RibbonCommand ApplyDefaultBackground
        {
            get
            {
                if (_applyDefaultBackground == null)
                {
                    // This command reuses the label resource and the image URI of ApplyBackground.
                    // In a ribbon the two are therefore told apart by their command names, not by
                    // what is shown.
                    _applyDefaultBackground = new RibbonCommand(
                        nameof(ApplyDefaultBackground),
                        typeof(Ribbon),
                        Properties.Resources.RichTextEditUC_RibbonCommand_ApplyBackground,
                        null,
                        @"pack://application:,,,/LormeNix.Foundation.UI;component/Resources/16/TextHighlightColor16.png");
                }

                return _applyDefaultBackground;
            }
        }

        /// <summary>
        /// Gets a <see cref="RibbonCommand"/> that, when executed, indicates default foreground color has been chosen.
        /// </summary>
        /// <value>A <see cref="RibbonCommand"/> instance that, when executed, indicates default foreground color has been chosen.</value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Consistency with existing Input namespace classes.")]
        public static RibbonCommand ApplyDefaultForeground
        {
            get
            {
                if (_applyDefaultForeground == null)
                {
                    // This command has an image, while ApplyForeground below has none; the
                    // background pair gives an image to both. It shares its label resource with
                    // ApplyForeground.
                    _applyDefaultForeground = new RibbonCommand(
                        nameof(ApplyDefaultForeground),
                        typeof(Ribbon),
                        Properties.Resources.RichTextEditUC_RibbonCommand_FontColor,
                        null,
                        @"pack://application:,,,/LormeNix.Foundation.UI;component/Resources/16/FontColor16.png");
                }

                return _applyDefaultForeground;
            }
        }
        
        /// <summary>
        /// Gets a <see cref="RibbonCommand"/> that, when executed, indicates foreground color has been chosen.
        /// </summary>
        /// <value>A <see cref="RibbonCommand"/> instance that, when executed, indicates foreground color has been chosen.</value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Consistency with existing Input namespace classes.")]
        public static RibbonCommand ApplyForeground
        {
            get
            {
                if (_applyForeground == null)
                {
                    // This call passes only the name, owner and label, so no image or tooltip is
                    // set.
                    _applyForeground = new RibbonCommand(
                        nameof(ApplyForeground),
                        typeof(Ribbon),
                        Properties.Resources.RichTextEditUC_RibbonCommand_FontColor);
                }

                return _applyForeground;
            }
        }

        /// <summary>
        /// Gets a <see cref="RibbonCommand"/> that, when executed, indicates that formatting has been cleared.
        /// </summary>
        /// <value>A <see cref="RibbonCommand"/> instance that, when executed, indicates that formatting has been cleared.</value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Consistency with existing Input namespace classes.")]
        public static RibbonCommand ClearFormatting
        {
            get
            {
                if (_clearFormatting == null)
                {
                    // This is the only command here that also passes a tooltip, as the argument
                    // after the image URI.
                    _clearFormatting = new RibbonCommand(
                        nameof(ClearFormatting),
                        typeof(Ribbon),
                        Properties.Resources.RichTextEditUC_RibbonCommand_ClearFormatting,
                        null,
                        @"pack://application:,,,/LormeNix.Foundation.UI;component/Resources/16/ClearFormatting16.png",
                        Properties.Resources.RichTextEditUC_RibbonCommand_ClearFormattingToolTip);
                }

                return _clearFormatting;
            }
        }
    }
}
