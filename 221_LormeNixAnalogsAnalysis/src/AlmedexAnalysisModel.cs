/*
 * Generic base for an analysis model that holds typed lists of chords and joints. Subclasses fix
 * the chord and joint types. Chords and Joints expose the same lists as base-interface sequences
 * through lazy Cast views, so enumerating them reflects later changes to the lists. The
 * constructor calls the virtual Initialize, which replaces both lists with new empty ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Pieces;
using LormeNix.Defaults;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public abstract class AlmedexAnalysisModel<TEngrChord, TEngrJoint> : IAnalysisModel where TEngrChord : IEngrChord where TEngrJoint : IAlmedexEngrJoint
    {
        private List<TEngrChord> _chords;
        private List<TEngrJoint> _joints;

        public List<TEngrChord> chords
        {
            get
            {
                return _chords;
            }
            set
            {
                _chords = value;
            }
        }

        public List<TEngrJoint> joints
        {
            get
            {
                return _joints;
            }
            set
            {
                _joints = value;
            }
        }

        public IEnumerable<IEngrChord> Chords
        {
            get
            {
                // Cast is valid because TEngrChord is constrained to IEngrChord. It is
                // re-evaluated on each enumeration, so it always reads the list currently stored
                // in chords.
                return chords.Cast<IEngrChord>();
            }
        }

        public IEnumerable<IEngrJoint> Joints
        {
            get
            {
                return joints.Cast<IEngrJoint>();
            }
        }

        public AlmedexAnalysisModel()
        {
            this.Initialize();
        }

        /// <summary>
        /// Runs from the base constructor, so an override executes before the derived class's
        /// constructor body has run.
        /// </summary>
        public virtual void Initialize()
        {
            this.chords = new List<TEngrChord>();
            this.joints = new List<TEngrJoint>();
        }
    }
}
