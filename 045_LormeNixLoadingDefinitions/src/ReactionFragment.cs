/*
 * Holds the reactions at one node: its location in feet and two lazily created lists of reaction
 * values, exposed for XML output with two-decimal formats. Equality is by value: equal list
 * lengths, equal values in order, and the same location.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.LoadingDefinitions
{
    [XmlRepresentable]
    public class ReactionFragment : IReactionFragment
    {
        private float nodeLocation;
        private List<float> qRReactions;
        private List<float> qprimeRReactions;

        public float NodeLocation
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} ft")]
            get { return nodeLocation; }
        }

        public List<float> QrReactions
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} lbs")]
            get
            {
                // Created on first read, so callers add to the returned list directly and the
                // getter never returns null.
                if (qRReactions == null)
                {
                    qRReactions = new List<float>();
                }
                return qRReactions;
            }
        }

        public List<float> QprimeRReactions
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} lbs")]
            get
            {
                if (qprimeRReactions == null)
                {
                    qprimeRReactions = new List<float>();
                }
                return qprimeRReactions;
            }
        }

        public ReactionFragment(float location)
        {
            this.nodeLocation = location;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ReactionFragment))
            {
                return false;
            }
            ReactionFragment other = obj as ReactionFragment;
            // Reading the properties on both objects creates any missing lists, so a null list
            // compares as empty.
            if (other.QprimeRReactions.Count != this.QprimeRReactions.Count || other.QrReactions.Count != this.QrReactions.Count)
            {
                return false;
            }
            for (int i = 0; i < this.QrReactions.Count; i++)
            {
                float otherReaction = other.QrReactions[i];
                float reaction = this.QrReactions[i];
                // Exact float comparison, element by element in list order.
                if (otherReaction != reaction)
                {
                    return false;
                }
            }
            for (int i = 0; i < this.QprimeRReactions.Count; i++)
            {
                float otherReaction = other.QprimeRReactions[i];
                float reaction = this.QprimeRReactions[i];
                if (otherReaction != reaction)
                {
                    return false;
                }
            }
            // Single.Epsilon is the smallest positive float, so adding it to a location of normal
            // size gives back the same value and this range amounts to exact equality.
            float lowerTolerance = this.NodeLocation - Single.Epsilon;
            float upperTolerance = this.NodeLocation + Single.Epsilon;
            return other.NodeLocation >= lowerTolerance && other.NodeLocation <= upperTolerance;
        }

        public override int GetHashCode()
        {
            // The cast applies before the multiply and truncates: 3.7 ft with two QrReactions and
            // one QprimeRReactions gives 300 + 26 + 17 = 343. Null lists count as 0, matching
            // Equals, where they read as empty.
            return (int)nodeLocation * 100 + (qRReactions != null ? qRReactions.Count * 13 : 0) + (qprimeRReactions != null ? qprimeRReactions.Count * 17 : 0);
        }
    }
}
