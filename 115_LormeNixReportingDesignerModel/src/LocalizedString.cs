namespace LormeNix.Reporting.DesignerModel
{
    /// <summary>
    /// The resource keys of the designer's category, description and property names, for the
    /// attributes that take a key.
    /// </summary>
    public static class LocalizedString
    {
        public static class CategoryName
        {
            public const string BackgroundImage = "DesignerModel_CategoryName_BackgroundImage";
            public const string Layout = "DesignerModel_CategoryName_Layout";
        }

        public static class DescriptionName
        {
            public const string DesignStyleBackgroundImageDescriptionBackgroundRepeat = "DesignerModel_DesignStyleBackgroundImage_Description_BackgroundRepeat";
            public const string DesignStyleBackgroundImageDescriptionDisplayWholeTiles = "DesignerModel_DesignStyleBackgroundImage_Description_DisplayWholeTiles";
            public const string DesignStyleBackgroundImageDescriptionImageAlignment = "DesignerModel_DesignStyleBackgroundImage_Description_ImageAlignment";
            public const string DesignStyleBackgroundImageDescriptionMIMEType = "DesignerModel_DesignStyleBackgroundImage_Description_MIMEType";
            public const string DesignStyleBackgroundImageDescriptionSource = "DesignerModel_DesignStyleBackgroundImage_Description_Source";
            public const string DesignStyleBackgroundImageDescriptionValue = "DesignerModel_DesignStyleBackgroundImage_Description_Value";
        }

        public static class PropertyName
        {
            public const string BorderBottomColour = "DesignerModel_PropertyName_BorderBottomColour";
            public const string BorderBottomStyle = "DesignerModel_PropertyName_BorderBottomStyle";
            public const string BorderDefaultColour = "DesignerModel_PropertyName_BorderDefaultColour";
            public const string BorderDefaultStyle = "DesignerModel_PropertyName_BorderDefaultStyle";
            public const string BorderLeftColour = "DesignerModel_PropertyName_BorderLeftColour";
            public const string BorderLeftStyle = "DesignerModel_PropertyName_BorderLeftStyle";
            public const string BorderRightColour = "DesignerModel_PropertyName_BorderRightColour";
            public const string BorderRightStyle = "DesignerModel_PropertyName_BorderRightStyle";
            public const string BorderTopColour = "DesignerModel_PropertyName_BorderTopColour";
            public const string BorderTopStyle = "DesignerModel_PropertyName_BorderTopStyle";
        }
    }

    /// <summary>
    /// Texts of the code-analysis suppressions.
    /// </summary>
    internal static class ExceptionMessage
    {
        internal const string JustificationMessageForInheritance = "A design item couples to the classes of the report definition it wraps.";
    }
}
