using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.ExpressionParsing;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// What a framing template's entity makes.
    /// </summary>
    public enum FramingTemplateEntityType
    {
        Truss,
        Fascia,
        Ledger,
        WorkLine,
        WorkPoint,
        HipInfill,
        Beam
    }

    /// <summary>
    /// How a framing template entity's start or end is found: on its own, by its constraints, from the
    /// edge data, or where the roof chords meet.
    /// </summary>
    public enum EndpointCalculationType
    {
        Auto,
        Constraints,
        EdgeData,
        RoofChordIntersection
    }

    /// <summary>
    /// An entity of a framing template (part 088's auto-frame fabricates one run of trusses, a fascia, a
    /// ledger, a beam, a hip infill, a work line or a work point from each): its properties, the rules that
    /// must hold for it to be made, and its top chord set-downs. A copy has its own properties, rules and
    /// set-downs.
    /// </summary>
    [Serializable]
    public partial class FramingTemplateEntity
    {
        public FramingTemplateEntity()
        {
        }

        public FramingTemplateEntity(FramingTemplateEntity source)
        {
            Properties = new FramingTemplateEntityProperties(source.Properties);
            Position = source.Position;
            EntityRules = new CommonRuleCollection(source.EntityRules);
            foreach (SetDown setDown in source.SetDowns)
            {
                SetDowns.Add(new SetDown(setDown));
            }
        }

        public FramingTemplateEntityProperties Properties { get; set; } = new FramingTemplateEntityProperties();

        public CommonRuleCollection EntityRules { get; set; } = new CommonRuleCollection();

        public List<SetDown> SetDowns { get; } = new List<SetDown>();
    }

    /// <summary>
    /// A framing template entity's name (its name in the template's expressions), kind and whether what it
    /// makes is shown in the model only (an expression).
    /// </summary>
    [Serializable]
    public partial class FramingTemplateEntityProperties
    {
        public FramingTemplateEntityProperties()
        {
        }

        public FramingTemplateEntityProperties(FramingTemplateEntityProperties source)
        {
            Name = source.Name;
            Type = source.Type;
            ModelOnlyText = source.ModelOnlyText;
            CopySettings(source);
        }

        public string Name { get; set; }

        public FramingTemplateEntityType Type { get; set; }

        public string ModelOnlyText { get; set; }

        /// <summary>
        /// Whether what the entity makes is shown in the model only: an expression of the template, as
        /// its other settings are (part 088 reads its value as a yes/no).
        /// </summary>
        public SimpleExpression ModelOnly
        {
            get { return ExpressionParser.CreateExpression(ModelOnlyText); }
        }
    }

    /// <summary>
    /// Where a set-down of a template truss's top chord is taken: a step, or at the lowest truss of its kind.
    /// </summary>
    public enum SetDownType
    {
        Step,
        AtLowest
    }

    /// <summary>
    /// A set-down of a template truss's top chord.
    /// </summary>
    [Serializable]
    public class SetDown
    {
        public SetDown()
        {
        }

        public SetDown(SetDown source)
        {
            Properties = new SetDownProperties(source.Properties);
        }

        public SetDownProperties Properties { get; set; } = new SetDownProperties();
    }

    /// <summary>
    /// A set-down's settings, expressions of the template as its entities' settings are: the plane it sets
    /// the top chord down in, the lines its extension is cut along at its start and end (and a second pair
    /// for a two-edge cut), the kind of extension and its end cut, the set-down distance, the step (every
    /// how many trusses a new set-down starts) and the template entities whose trusses the lowest truss
    /// is sought among.
    /// </summary>
    [Serializable]
    public class SetDownProperties
    {
        public SetDownProperties()
        {
        }

        public SetDownProperties(SetDownProperties source)
        {
            SetDown = source.SetDown;
            PlaneText = source.PlaneText;
            StartText = source.StartText;
            EndText = source.EndText;
            AltStartText = source.AltStartText;
            AltEndText = source.AltEndText;
            TwoEdgeEndCut = source.TwoEdgeEndCut;
            ExtensionTypeExpressionText = source.ExtensionTypeExpressionText;
            ChordEndCut = source.ChordEndCut;
            DistanceSetdownValueText = source.DistanceSetdownValueText;
            SetdownStepIntervalText = source.SetdownStepIntervalText;
            MatchingEntitiesText.AddRange(source.MatchingEntitiesText);
            Dimension = source.Dimension;
        }

        public SetDownType SetDown { get; set; }

        public string PlaneText { get; set; }

        public SimpleExpression Plane
        {
            get { return ExpressionParser.CreateExpression(PlaneText); }
        }

        public string StartText { get; set; }

        public SimpleExpression Start
        {
            get { return ExpressionParser.CreateExpression(StartText); }
        }

        public string EndText { get; set; }

        public SimpleExpression End
        {
            get { return ExpressionParser.CreateExpression(EndText); }
        }

        public string AltStartText { get; set; }

        public SimpleExpression AltStart
        {
            get { return ExpressionParser.CreateExpression(AltStartText); }
        }

        public string AltEndText { get; set; }

        public SimpleExpression AltEnd
        {
            get { return ExpressionParser.CreateExpression(AltEndText); }
        }

        /// <summary>
        /// Whether the extension is cut along two edges (the second pair of lines).
        /// </summary>
        public bool TwoEdgeEndCut { get; set; }

        public string ExtensionTypeExpressionText { get; set; }

        public SimpleExpression ExtensionTypeExpression
        {
            get { return ExpressionParser.CreateExpression(ExtensionTypeExpressionText); }
        }

        /// <summary>
        /// The end cut of the chords at the set-down (the truss default takes the job's extension end type).
        /// </summary>
        public Daldaren.Shared.DisplayProperties.TrussProperties.TrussEndCut ChordEndCut { get; set; }

        public string DistanceSetdownValueText { get; set; }

        public SimpleExpression DistanceSetdownValue
        {
            get { return ExpressionParser.CreateExpression(DistanceSetdownValueText); }
        }

        public string SetdownStepIntervalText { get; set; }

        public SimpleExpression SetdownStepInterval
        {
            get { return ExpressionParser.CreateExpression(SetdownStepIntervalText); }
        }

        /// <summary>
        /// The texts of the template entities (or their trusses) matched: one expression each.
        /// </summary>
        public List<string> MatchingEntitiesText { get; } = new List<string>();

        public SimpleExpressionCollection MatchingEntitesList
        {
            get
            {
                SimpleExpressionCollection expressions = new SimpleExpressionCollection();
                foreach (string text in MatchingEntitiesText)
                {
                    SimpleExpression expression = ExpressionParser.CreateExpression(text);
                    if (expression != null)
                    {
                        expressions.Add(expression);
                    }
                }
                return expressions;
            }
        }

        /// <summary>
        /// Where the set-down distance is measured: square to the chord at the bearing, or plumb
        /// at the cut (part 088 picks the truss plane's set-down method by it).
        /// </summary>
        public DimensionType Dimension { get; set; }
    }

    /// <summary>
    /// A rule of a template or recognizer (its text, such as "v1.end=h1.start").
    /// </summary>
    [Serializable]
    public class CommonRule
    {
        public CommonRule()
        {
        }

        public CommonRule(CommonRule source)
        {
            Properties = new CommonRuleProperties { Text = source.Properties.Text };
        }

        public CommonRuleProperties Properties { get; set; } = new CommonRuleProperties();
    }

    [Serializable]
    public class CommonRuleProperties
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// The rules of a template entity or recognizer; a copy holds copies.
    /// </summary>
    [Serializable]
    public class CommonRuleCollection : CollectionBase
    {
        public CommonRuleCollection()
        {
        }

        public CommonRuleCollection(CommonRuleCollection source)
        {
            foreach (CommonRule rule in source)
            {
                Add(new CommonRule(rule));
            }
        }

        public CommonRule this[int index]
        {
            get { return (CommonRule)List[index]; }
        }

        public int Add(CommonRule rule)
        {
            return List.Add(rule);
        }
    }

    /// <summary>
    /// A framing template entity as the template's expressions name it (its name, as "ridge" in
    /// "ridge.FirstTruss"): the entity and what was made from it, the trusses among them.
    /// </summary>
    public class FramingTemplateEntityEntity : BaseEntity
    {
        public FramingTemplateEntityEntity(string name, FramingTemplateEntity framingTemplateEntity)
            : base(name)
        {
            FramingTemplateEntity = framingTemplateEntity;
        }

        public FramingTemplateEntity FramingTemplateEntity { get; }

        public EntityCollection Entities { get; } = new EntityCollection();

        /// <summary>
        /// The trusses made from the entity, in the order made.
        /// </summary>
        public EntityCollection Trusses
        {
            get
            {
                EntityCollection trusses = new EntityCollection();
                foreach (IEntity entity in Entities)
                {
                    if (entity is ITruss)
                    {
                        trusses.Add(entity);
                    }
                }
                return trusses;
            }
        }
    }
}
