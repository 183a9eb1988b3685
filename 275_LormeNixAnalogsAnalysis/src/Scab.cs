/*
 * Keeps seven lists of float moment and force values and one list of CSI items alongside the
 * AlmedexScab base state, and lets them be reset, copied, cloned and serialized. Initialize gives
 * every list an empty instance. Copy depends on this, because it clears and refills this scab's
 * lists in place rather than creating them. Clone instead assigns the copy lists produced by
 * ShallowClone, and serialization hands the whole object to SerializationHelper.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Defaults;

namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// scab for Almedex.
	/// </summary>
	[Serializable]
	public class Scab : AlmedexScab, ISerializable
    {
        /// <summary>
        /// All eight lists start null under the public constructor; Initialize is what creates
        /// them, so Copy on a freshly constructed scab needs Initialize first.
        /// </summary>
        private List<float>	_midMoment;
        private List<float>	_startMoment;
        private List<float>	_endMoment;
        private List<float>	_midForce;
        private List<float>	_startForce;
        private List<float>	_endForce;
        private List<float>	_shearForce;
        private List<CSI>	_csi;

        #region properties

        public List<float> fMidMoment
        {
            get { return _midMoment; }
            set { _midMoment = value; }
        }

        public List<float> fStartMoment
        {
            get { return _startMoment; }
            set { _startMoment = value; }
        }

        public List<float> fEndMoment
        {
            get { return _endMoment; }
            set { _endMoment = value; }
        }

        public List<float> fMidForce
        {
            get { return _midForce; }
            set { _midForce = value; }
        }

        public List<float> fStartForce
        {
            get { return _startForce; }
            set { _startForce = value; }
        }

        public List<float> fEndForce
        {
            get { return _endForce; }
            set { _endForce = value; }
        }

        public List<float> fShearForce
        {
            get { return _shearForce; }
            set { _shearForce = value; }
        }

		public List<CSI> csi
        {
            get { return _csi; }
            set { _csi = value; }
        }
		#endregion properties

		public	Scab() { }

		/// <summary>
		/// The base reset runs first. Each list is then created only when it is null and is
		/// otherwise cleared, so a list object that was already handed out stays the same object
		/// and its holders see it empty.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

            if (fMidMoment == null)
            {
                fMidMoment = new List<float>();
            }
            else
            {
                fMidMoment.Clear();
            }

            if (fStartMoment == null)
            {
                fStartMoment = new List<float>();
            }
            else
            {
                fStartMoment.Clear();
            }

            if (fEndMoment == null)
            {
                fEndMoment = new List<float>();
            }
            else
            {
                fEndMoment.Clear();
            }

            if (fMidForce == null)
            {
                fMidForce = new List<float>();
            }
            else
            {
                fMidForce.Clear();
            }

            if (fStartForce == null)
            {
                fStartForce = new List<float>();
            }
            else
            {
                fStartForce.Clear();
            }

            if (fEndForce == null)
            {
                fEndForce = new List<float>();
            }
            else
            {
                fEndForce.Clear();
            }

            if (fShearForce == null)
            {
                fShearForce = new List<float>();
            }
            else
            {
                fShearForce.Clear();
            }

            if (csi == null)
            {
                csi = new List<CSI>();
            }
            else
            {
                csi.Clear();
            }
        }

		public override void Copy(AlmedexScab from)
		{
			// The self check matters: copying a scab onto itself would clear each list and then
			// add from that same, now empty list, losing all values.
			if (from == null || this == from) return;

			base.Copy(from);

            Scab fScab = from as Scab;

            // When the source is only a AlmedexScab, just the base fields are copied and this scab's
            // result lists stay as they were.
            if (fScab != null)
            {
                // Each target list must already exist, since Clear on a null list throws
                // NullReferenceException. Each source list must be non-null, because
                // AddRange(null) throws ArgumentNullException.
                fMidMoment.Clear();
                fMidMoment.AddRange(fScab.fMidMoment);

                fStartMoment.Clear();
                fStartMoment.AddRange(fScab.fStartMoment);

                fEndMoment.Clear();
                fEndMoment.AddRange(fScab.fEndMoment);

                fMidForce.Clear();
                fMidForce.AddRange(fScab.fMidForce);

                fStartForce.Clear();
                fStartForce.AddRange(fScab.fStartForce);

                fEndForce.Clear();
                fEndForce.AddRange(fScab.fEndForce);

                fShearForce.Clear();
                fShearForce.AddRange(fScab.fShearForce);

                // The CSI entries are added as they are, with no per-item copying.
                csi.Clear();
                csi.AddRange(fScab.csi);
            }
		}

		public override object Clone()
		{
			// The cast assumes base.Clone returns a Scab; if it returned any other type, this line
			// would throw InvalidCastException.
			Scab fScab = (Scab)base.Clone();

            // Every list field is reassigned from this scab's own list, replacing whatever
            // base.Clone left in it: a null list stays null in the clone, and a non-null one
            // becomes ShallowClone's result.
            fScab.fMidMoment = this.fMidMoment == null ? null : this.fMidMoment.ShallowClone();
            fScab.fStartMoment = this.fStartMoment == null ? null : this.fStartMoment.ShallowClone();
            fScab.fEndMoment = this.fEndMoment == null ? null : this.fEndMoment.ShallowClone();
            fScab.fMidForce = this.fMidForce == null ? null : this.fMidForce.ShallowClone();
            fScab.fStartForce = this.fStartForce == null ? null : this.fStartForce.ShallowClone();
            fScab.fEndForce = this.fEndForce == null ? null : this.fEndForce.ShallowClone();
            fScab.fShearForce = this.fShearForce == null ? null : this.fShearForce.ShallowClone();
            fScab.csi = this.csi == null ? null : this.csi.ShallowClone();

            return fScab;
		}
		
		#region object serialization interface

        /// <summary>
        /// Serialization constructor
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Serialization context</param>
        protected Scab(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// GetObjectData - Serialization support
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Serialization context</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Which fields get written, and whether the eight lists are among them, is decided
            // inside GetFieldData; nothing in this method names a field.
            LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }
}
