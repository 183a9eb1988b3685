using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Labeling;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// The job's label manager (ILabelManager, part 323), which no part holds: written from its callers,
// the concrete manager (MakeConcrete's label, its relabel) and parts 024's and 088's label
// generators and framing managers, with only the members they call. The job portal installs one with
// each job (Managers.LabelManager).
namespace Daldaren.LabelingServices
{
    /// <summary>
    /// Makes the labels of a job's entities (204's Label) and their texts from the label templates:
    /// the sequence token (and the consolidated sequence token, since nothing is consolidated) takes the
    /// lowest number that no other label of the same kind and template shows, the entity's manager puts
    /// in its own tokens.
    /// </summary>
    public class LabelManager : EntityManagerBase, ILabelManager
    {
        private readonly List<Labeler> labelers = new List<Labeler>();

        public LabelManager(IJobPortalEx jobPortal)
            : base(jobPortal)
        {
            labelers.Add(new BasicTrussLabeler(this));
        }

        /// <summary>The labelling services this manager holds: the basic truss labeler.</summary>
        public IEnumerable<Labeler> Labelers => labelers;

        public override bool IsMyEntity(IEntity entity)
        {
            return entity is Label;
        }

        public ILabel NewInstance(IEntityLabel entity)
        {
            return NewInstance(JobPortal.Job.CreatePropertiesFromType(entity.LabelSettingsType) as ILabelSettings, entity);
        }

        public ILabel NewInstance(DisplayLabelSettingsBase labelSettings, IEntityLabel entity)
        {
            return NewInstance((ILabelSettings)labelSettings, entity);
        }

        /// <summary>
        /// A new label of the entity in the job, with no text yet; the caller sets its text and
        /// places it (its settings are the job's for the entity's kind, read when it is drawn).
        /// </summary>
        public ILabel NewInstance(ILabelSettings labelSettings, IEntityLabel entity)
        {
            return new Label(null, entity, JobPortal.Job);
        }

        /// <summary>
        /// The label text the template gives the entity: the sequence token becomes the lowest
        /// number from 1 that no other label of the entity's kind made from the same template
        /// shows (given back as the index; -1 when the template has none), after the kind token
        /// became the entity's kind; then the entity's manager puts in its own tokens (and the text it gives
        /// for no template).
        /// </summary>
        public string ParseLabel(IEntityLabel entity, string internalTemplate, out int index)
        {
            index = -1;
            string text = internalTemplate;
            if (text != null)
            {
                text = text.Replace(InternalLabelingConstants.EntityLabel, entity.EntityLabelType);
                // With no consolidation each entity is its own group: its number is its sequence.
                text = text.Replace(InternalLabelingConstants.ConsolidatedSequence, InternalLabelingConstants.IncrementalSequence);
                if (text.Contains(InternalLabelingConstants.IncrementalSequence))
                {
                    index = NextSequence(entity, text);
                    text = text.Replace(InternalLabelingConstants.IncrementalSequence, index.ToString());
                }
            }
            foreach (EntityManagerBase manager in JobPortal.Managers.OfType<EntityManagerBase>().Where(m => m.IsMyEntity(entity)))
            {
                text = manager.ParseManagerSpecificLabelTokens(entity, text);
            }
            return text;
        }

        /// <summary>
        /// Sets the text of the entity's label (the index is the sequence number the text holds,
        /// -1 for none: the numbers in use are read back from the texts).
        /// </summary>
        public void SetLabelText(IEntityLabel entity, string text, int index)
        {
            if (entity.Label != null)
                entity.Label.Text = text;
        }

        public void ParseAndSetLabel(IEntityLabel entity, string internalTemplate)
        {
            int index;
            string text = ParseLabel(entity, internalTemplate, out index);
            SetLabelText(entity, text, index);
        }

        /// <summary>
        /// The lowest number from 1 that no other labelled entity of the job with the same label
        /// settings shows where the template puts its sequence.
        /// </summary>
        private int NextSequence(IEntityLabel entity, string template)
        {
            string[] around = template.Split(new[] { InternalLabelingConstants.IncrementalSequence }, 2, StringSplitOptions.None);
            var pattern = new Regex("^" + Regex.Escape(around[0]) + "([0-9]+)" + Regex.Escape(around[1]) + "$");
            var used = new HashSet<int>();
            foreach (IEntityLabel other in JobPortal.Job.Entities.GetAllEntitiesOfType(typeof(IEntityLabel), true).OfType<IEntityLabel>())
            {
                if (other == entity || other.Label == null || other.LabelSettingsType != entity.LabelSettingsType)
                    continue;
                Match match = pattern.Match(other.Label.Text ?? string.Empty);
                if (match.Success)
                    used.Add(int.Parse(match.Groups[1].Value));
            }
            int next = 1;
            while (used.Contains(next))
                next++;
            return next;
        }
    }
}
