/*
 * Defines five serializable label-settings classes that derive from LabelSettingsBase and
 * implement IPersist. They differ only in the default Template set by their parameterless
 * constructors. Each class has three constructors: a default one that lets the base initialize and
 * then overwrites Template, a copy constructor, and a private serialization constructor. The copy
 * and serialization constructors both hand all work to the base and never touch Template, so they
 * keep whatever value the base copies or reads back.
 */
using System;
using System.Runtime.Serialization;


namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
	public class RibbonLabelSettings : LabelSettingsBase, Daldaren.Interfaces.IPersist
	{
		#region constructor

		/// <summary>
		///	Initializing constructor
		/// </summary>
		public RibbonLabelSettings()
			: base()
		{
			// Runs after base() finishes, so this "RB" prefix plus the incremental sequence
			// constant replaces any template the base constructor assigned.
			base.Template =	"RB"	+ InternalLabelingConstants.IncrementalSequence;
		}

        /// <summary>
        /// Leaves Template unchanged, so a customized template on the source object carries over
        /// unless the base copy drops it.
        /// </summary>
        public RibbonLabelSettings(RibbonLabelSettings settings)
            : base(settings)
        { }

		#endregion

		#region seralizing constructor
		/// <summary>
		/// Serializing constructor.  
		/// </summary>
		/// <param name="info">Serialization Instance</param>
		/// <param name="context">The object stream Instance</param>
		private RibbonLabelSettings( SerializationInfo info, StreamingContext context)
			: base( info, context)
		{
		}
		#endregion
	}

    /// <summary>
    /// Differs from RibbonLabelSettings only in its template prefix and in which sequence constant
    /// it appends.
    /// </summary>
    [Serializable]
    public class RibbonBlockLabelSettings : LabelSettingsBase, Daldaren.Interfaces.IPersist
    {
        #region constructor

        /// <summary>
        ///	Initializing constructor
        /// </summary>
        public RibbonBlockLabelSettings()
            : base()
        {
            // Of the five classes here, only this one appends ConsolidatedSequence; the other four
            // use IncrementalSequence.
            base.Template = "RBL" + InternalLabelingConstants.ConsolidatedSequence;
        }

        /// <summary>
        /// Delegates fully to the base copy constructor and does not reapply the "RBL" default.
        /// </summary>
        public RibbonBlockLabelSettings(RibbonBlockLabelSettings settings)
            : base(settings)
        { }
        
        #endregion

        #region seralizing constructor
        /// <summary>
        /// Serializing constructor.  
        /// </summary>
        /// <param name="info">Serialization Instance</param>
        /// <param name="context">The object stream Instance</param>
        private RibbonBlockLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    [Serializable]
    public class StrongBracingLabelSettings : LabelSettingsBase, Daldaren.Interfaces.IPersist
	{
		#region constructor

		/// <summary>
		///	Initializing constructor
		/// </summary>
		public StrongBracingLabelSettings()
			: base()
		{
            // Set after the base constructor, so new instances start with the "ST" prefix.
            base.Template =	"ST"	+ InternalLabelingConstants.IncrementalSequence;
		}

        /// <summary>
        /// Copies through the base and keeps the source's template rather than resetting it to the
        /// "ST" default.
        /// </summary>
        public StrongBracingLabelSettings(StrongBracingLabelSettings settings)
            : base(settings)
        { }

		#endregion

		#region seralizing constructor
		/// <summary>
		/// Serializing constructor.  
		/// </summary>
		/// <param name="info">Serialization Instance</param>
		/// <param name="context">The object stream Instance</param>
		private StrongBracingLabelSettings( SerializationInfo info, StreamingContext context)
			: base( info, context)
		{
		}
		#endregion
	}

    [Serializable]
    public class StrongbackBracingSpliceLabelSettings : LabelSettingsBase, Daldaren.Interfaces.IPersist
    {
        #region constructor

        /// <summary>
        ///	Initializing constructor
        /// </summary>
        public StrongbackBracingSpliceLabelSettings()
            : base()
        {
            // "SS" is followed by the same incremental sequence constant that the ribbon and
            // strong-bracing classes use.
            base.Template = "SS" + InternalLabelingConstants.IncrementalSequence;
        }

        public StrongbackBracingSpliceLabelSettings(StrongbackBracingSpliceLabelSettings settings)
            : base(settings)
        { }

        #endregion

        #region seralizing constructor
        /// <summary>
        /// Serializing constructor.  
        /// </summary>
        /// <param name="info">Serialization Instance</param>
        /// <param name="context">The object stream Instance</param>
        private StrongbackBracingSpliceLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    [Serializable]
    public class RimBeamLabelSettings : LabelSettingsBase, Daldaren.Interfaces.IPersist
    {
        #region constructor

        /// <summary>
        ///	Initializing constructor
        /// </summary>
        public RimBeamLabelSettings()
            : base()
        {
            // This is the only three-letter prefix paired with the incremental sequence; "RBL"
            // uses the consolidated one.
            base.Template = "RMB" + InternalLabelingConstants.IncrementalSequence;
        }

        /// <summary>
        /// Like the other copy constructors, it relies on the base to copy Template and every other
        /// setting.
        /// </summary>
        public RimBeamLabelSettings(RimBeamLabelSettings settings)
            : base(settings)
        { }

        #endregion

        #region seralizing constructor
        /// <summary>
        /// Serializing constructor.  
        /// </summary>
        /// <param name="info">Serialization Instance</param>
        /// <param name="context">The object stream Instance</param>
        private RimBeamLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
