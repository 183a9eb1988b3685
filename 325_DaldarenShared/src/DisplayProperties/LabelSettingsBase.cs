using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The kind of objects a label setting labels, which picks its default symbol and font.
    /// </summary>
    public enum LabelSettingCategory
    {
        General,
        Truss,
        Repair,
        TrussElevation,
        PanelElevation,
        Wall,
        WallComponent,
        WOOD_WALL_EDGE_SHEATHING,
        Joist,
        CeilingJoist,
        AppliedAfterOtherMarksAndLabels,
        Fascia,
        Generic,
        Outlookers,
        // Read by the concrete label settings (part 309).
        Default,
        // The holdown labels' category (part 310).
        Entity,
        // The multi-family beam labels' category (part 307).
        MultiFamilyBeamLabels,
        // The plane labels' category (part 313).
        Plane,
        // Read by the truss display properties (part 318) under these names.
        OnTruss,
        // Part 204's: the dimensions' labels, the holdback labels, and the top plate blocking
        // blocks' dimensions.
        Dimensions,
        Holdback,
        TopPlateBlockingBlockDim,
    }

    /// <summary>
    /// The symbol drawn around a label.
    /// </summary>
    public enum LabelSymbol
    {
        None,
        Off,
        Square,
        DIAMOND,
        Cross,
        EdgeSheathing,
        BracedBracketed,
        StudNumberFsfFroFsm,
        // The concrete label's symbol (part 309).
        Centerline,
        // The holdown label's symbol (part 310).
        Triangle,
        // The portal and column labels' symbols (part 330).
        Number,
        Letter
    }

    /// <summary>
    /// The end of a leader line.
    /// </summary>
    public enum EndStyles
    {
        NarrowArrow,
        // Part 196: a dimension's end markers.
        Open,
        Solid,
        ClosedSolid,
        ClosedNotSolid,
        Dot,
        Circle,
        Tick
    }

    /// <summary>
    /// The defaults of the label setting categories.
    /// </summary>
    public static class LabelSettingCategoryUtilities
    {
        /// <summary>
        /// No symbol: a label of any category shows its text alone until the user picks one.
        /// </summary>
        public static LabelSymbol GetDefaultSymbol(LabelSettingCategory category)
        {
            return LabelSymbol.None;
        }

        /// <summary>
        /// Arial, six inches high (the labels' usual height) in internal units.
        /// </summary>
        public static OptiFont GetDefaultFont(LabelSettingCategory category)
        {
            return new OptiFont("Arial", Units.TolSixInchToInternal);
        }
    }

    /// <summary>
    /// The tokens a label template holds, as stored: each is replaced by its value when a label is
    /// made.
    /// </summary>
    public static partial class InternalLabelingConstants
    {
        public const string ConsolidatedSequence = "%ConsolidatedSequence%";
        public const string GroupQuantity = "%GroupQuantity%";
        public const string EntityLabel = "%EntityLabel%";
        public const string Depth = "%Depth%";
        public const string ActualDepth = "%ActualDepth%";
        public const string Width = "%Width%";
        public const string ActualWidth = "%ActualWidth%";
        public const string Grade = "%Grade%";
        public const string Condition = "%Condition%";
        public const string Species = "%Species%";
        public const string Treatment = "%Treatment%";
        public const string Material = "%Material%";
        public const string RoundedLength = "%RoundedLength%";
        public const string ExactLength = "%ExactLength%";
        public const string MaterialPlank = "%MaterialPlank%";
        public const string MaterialSeries = "%MaterialSeries%";
        public const string Thinned = "%Thinned%";
        public const string MemberLabel = "%MemberLabel%";
        public const string Size = "%Size%";
        public const string MemberName = "%MemberName%";
        public const string Quantity = "%Quantity%";
        public const string QuantityPrefix = "%QuantityPrefix%";
        public const string QuantitySuffix = "%QuantitySuffix%";
        public const string Ply = "%Ply%";
        public const string IncrementalSequence = "%IncrementalSequence%";
    }

    /// <summary>
    /// Finds the stored tokens (%Name%) in a label template.
    /// </summary>
    public static partial class InternalTokenHelper
    {
        /// <summary>
        /// The tokens in the text, in order, each as written (with its percent signs).
        /// </summary>
        public static List<string> GetNewInternalTokensInString(string text)
        {
            List<string> tokens = new List<string>();
            foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(text ?? string.Empty, "%[A-Za-z0-9_]+%"))
            {
                tokens.Add(match.Value);
            }
            return tokens;
        }
    }

    /// <summary>
    /// The tokens as the user reads and types them in a label template.
    /// </summary>
    public static partial class ExternalLabelingConstants
    {
        public const string GroupQuantity = "<GroupQuantity>";
        public const string EntityLabel = "<EntityLabel>";
    }

    /// <summary>
    /// A token the user can put in a label template: its text and its caption. Tokens are equal
    /// when their text is.
    /// </summary>
    [Serializable]
    public class LabelTemplateToken
    {
        public LabelTemplateToken(string token, string caption)
        {
            Token = token;
            Caption = caption;
        }

        public string Token { get; }

        public string Caption { get; }

        public override bool Equals(object obj)
        {
            LabelTemplateToken other = obj as LabelTemplateToken;
            return other != null && other.Token == Token;
        }

        public override int GetHashCode()
        {
            return Token == null ? 0 : Token.GetHashCode();
        }

        public override string ToString()
        {
            return Token;
        }
    }

    /// <summary>
    /// The tokens of a label setting, each with the internal constant it stands for; converts a
    /// template between the stored and the user's form.
    /// </summary>
    public class LabelTemplateTokenCollection
    {
        private readonly Dictionary<LabelTemplateToken, string> _tokenMap;

        public LabelTemplateTokenCollection(Dictionary<LabelTemplateToken, string> tokenMap)
        {
            _tokenMap = tokenMap ?? new Dictionary<LabelTemplateToken, string>();
        }

        public IEnumerable<LabelTemplateToken> Tokens
        {
            get { return _tokenMap.Keys; }
        }

        /// <summary>
        /// The template with each token the user typed replaced by its internal constant.
        /// </summary>
        public string ConvertToInternal(string externalTemplate)
        {
            return Replace(externalTemplate, _tokenMap.Select(pair => new KeyValuePair<string, string>(pair.Key.Token, pair.Value)));
        }

        /// <summary>
        /// The template with each internal constant replaced by the token the user reads.
        /// </summary>
        public string ConvertToExternal(string internalTemplate)
        {
            return Replace(internalTemplate, _tokenMap.Select(pair => new KeyValuePair<string, string>(pair.Value, pair.Key.Token)));
        }

        private static string Replace(string template, IEnumerable<KeyValuePair<string, string>> replacements)
        {
            if (string.IsNullOrEmpty(template))
                return template ?? string.Empty;
            foreach (KeyValuePair<string, string> replacement in replacements.OrderByDescending(r => r.Key.Length))
            {
                if (!string.IsNullOrEmpty(replacement.Key))
                    template = template.Replace(replacement.Key, replacement.Value);
            }
            return template;
        }
    }

    public static class LabelTemplateTokenCollectionFactory
    {
        /// <summary>
        /// The tokens of the label setting's external token map.
        /// </summary>
        public static LabelTemplateTokenCollection NewInstance(DisplayLabelSettingsBase settings)
        {
            return new LabelTemplateTokenCollection(settings.ExternalTokenMap);
        }
    }

    /// <summary>
    /// A label template in the property grid: the template in the user's form (its tokens as typed)
    /// and the tokens that can go in it.
    /// </summary>
    [Serializable]
    public class DisplayLabelTemplateBuilder
    {
        [NonSerialized]
        private readonly LabelTemplateTokenCollection _tokens;

        public DisplayLabelTemplateBuilder(string internalTemplate, LabelTemplateTokenCollection tokens)
        {
            _tokens = tokens;
            Template = tokens.ConvertToExternal(internalTemplate);
        }

        /// <summary>
        /// The template as the user reads and edits it.
        /// </summary>
        public string Template { get; set; }

        public LabelTemplateTokenCollection Tokens
        {
            get { return _tokens; }
        }

        public override string ToString()
        {
            return Template;
        }
    }

    /// <summary>
    /// The settings of a kind of label: its template, symbol, font, leaders and whether labels
    /// show at all.
    /// </summary>
    [Serializable]
    public abstract partial class LabelSettingsBase : PropertiesBase, IPersist, ISerializable
    {
        /// <summary>
        /// As other settings, the defaults are applied after construction (InitializeDefaultValues).
        /// </summary>
        protected LabelSettingsBase()
        {
        }

        protected LabelSettingsBase(LabelSettingsBase settings)
        {
            Template = settings.Template;
            Symbol = settings.Symbol;
            Font = settings.Font == null ? null : new OptiFont(settings.Font);
            SuppressLabels = settings.SuppressLabels;
            SuppressLeaders = settings.SuppressLeaders;
            IsPinned = settings.IsPinned;
            LeaderEndStyle = settings.LeaderEndStyle;
            LabelLocationAlongMember = settings.LabelLocationAlongMember;
        }

        protected LabelSettingsBase(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        protected string tmpt;

        /// <summary>
        /// The label's text, with internal tokens (InternalLabelingConstants) for its values.
        /// </summary>
        public string Template
        {
            get { return tmpt; }
            set { tmpt = value; }
        }

        public LabelSymbol Symbol { get; set; }

        public OptiFont Font { get; set; }

        public bool SuppressLabels { get; set; }

        public bool SuppressLeaders { get; set; }

        /// <summary>
        /// Whether labels stay where the user put them.
        /// </summary>
        public bool IsPinned { get; set; }

        public EndStyles LeaderEndStyle { get; set; }

        public override void InitializeDefaultValues()
        {
            Template = InternalLabelingConstants.ConsolidatedSequence;
            Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.General);
            Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.General);
            SuppressLabels = false;
            SuppressLeaders = false;
            IsPinned = false;
            LeaderEndStyle = EndStyles.NarrowArrow;
        }
    }

    /// <summary>
    /// A label setting in the property grid: its category, template builder and tokens.
    /// </summary>
    [Serializable]
    public abstract partial class DisplayLabelSettingsBase : DisplayPropertiesBase
    {
        [Browsable(false)]
        public LabelSettingsBase ContainedProps { get; set; }

        /// <summary>
        /// The category that gives the label's default symbol and font; a setting of no category
        /// of its own is General.
        /// </summary>
        [Browsable(false)]
        public virtual LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.General; }
        }

        /// <summary>
        /// The tokens the template may hold, each with its internal constant; a new map on each
        /// read, which derived settings add to. None here.
        /// </summary>
        [Browsable(false)]
        public virtual Dictionary<LabelTemplateToken, string> ExternalTokenMap
        {
            get { return new Dictionary<LabelTemplateToken, string>(); }
        }

        public virtual DisplayLabelTemplateBuilder DisplayTemplate
        {
            get { return new DisplayLabelTemplateBuilder(ContainedProps.Template, LabelTemplateTokenCollectionFactory.NewInstance(this)); }
            set { ContainedProps.Template = LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template); }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }
    }

    /// <summary>
    /// The label settings of grouped objects: a second template for the group.
    /// </summary>
    [Serializable]
    public abstract class GroupLabelSettingsBase : LabelSettingsBase
    {
        protected GroupLabelSettingsBase()
        {
        }

        protected GroupLabelSettingsBase(GroupLabelSettingsBase settings) : base(settings)
        {
            Template2 = settings.Template2;
        }

        protected GroupLabelSettingsBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string Template2 { get; set; }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            Template2 = string.Empty;
        }
    }

    [Serializable]
    public abstract class DisplayGroupLabelSettingsBase : DisplayLabelSettingsBase
    {
        [Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.General; }
        }

        /// <summary>
        /// What the grouping allowance of these labels means.
        /// </summary>
        [Browsable(false)]
        public abstract string GroupingAllowanceDesc { get; }

        public virtual DisplayLabelTemplateBuilder DisplayTemplate2
        {
            get { return new DisplayLabelTemplateBuilder(((GroupLabelSettingsBase)ContainedProps).Template2, LabelTemplateTokenCollectionFactory.NewInstance(this)); }
            set { ((GroupLabelSettingsBase)ContainedProps).Template2 = LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template); }
        }
    }

    /// <summary>
    /// The label settings of general linear framing groups.
    /// </summary>
    [Serializable]
    public class GeneralLinearFramingGroupLabelSettings : GroupLabelSettingsBase
    {
        public GeneralLinearFramingGroupLabelSettings()
        {
        }

        public GeneralLinearFramingGroupLabelSettings(GeneralLinearFramingGroupLabelSettings settings) : base(settings)
        {
        }

        protected GeneralLinearFramingGroupLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The label settings of a category in a group of label settings.
    /// </summary>
    [Serializable]
    public class LabelSettingsGroupInfo
    {
        public LabelSettingsGroupInfo(LabelSettingCategory category)
        {
            Category = category;
        }

        public LabelSettingCategory Category { get; }
    }

    /// <summary>
    /// The bases of the elevation dimensions' label settings (annotation, dimension, offset, tick).
    /// </summary>
    [Serializable]
    public abstract class DimensionElevationLabelSettings : LabelSettingsBase
    {
        protected DimensionElevationLabelSettings()
        {
        }

        protected DimensionElevationLabelSettings(DimensionElevationLabelSettings settings) : base(settings)
        {
        }

        protected DimensionElevationLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public abstract class DimensionAnnotationElevationLabelSettings : LabelSettingsBase
    {
        protected DimensionAnnotationElevationLabelSettings()
        {
        }

        protected DimensionAnnotationElevationLabelSettings(DimensionAnnotationElevationLabelSettings settings) : base(settings)
        {
        }

        protected DimensionAnnotationElevationLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public abstract class DimensionOffsetElevationLabelSettings : LabelSettingsBase
    {
        protected DimensionOffsetElevationLabelSettings()
        {
        }

        protected DimensionOffsetElevationLabelSettings(DimensionOffsetElevationLabelSettings settings) : base(settings)
        {
        }

        protected DimensionOffsetElevationLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public abstract class DimensionTickElevationLabelSettings : LabelSettingsBase
    {
        protected DimensionTickElevationLabelSettings()
        {
        }

        protected DimensionTickElevationLabelSettings(DimensionTickElevationLabelSettings settings) : base(settings)
        {
        }

        protected DimensionTickElevationLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
