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
    public class FramingTemplateEntity
    {
        public FramingTemplateEntity()
        {
        }

        public FramingTemplateEntity(FramingTemplateEntity source)
        {
            Properties = new FramingTemplateEntityProperties(source.Properties);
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
    /// makes is shown in the model only.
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
            ModelOnly = source.ModelOnly;
            CopySettings(source);
        }

        public string Name { get; set; }

        public FramingTemplateEntityType Type { get; set; }

        public bool ModelOnly { get; set; }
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
            Properties = new SetDownProperties { SetDown = source.Properties.SetDown };
        }

        public SetDownProperties Properties { get; set; } = new SetDownProperties();
    }

    [Serializable]
    public class SetDownProperties
    {
        public SetDownType SetDown { get; set; }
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
