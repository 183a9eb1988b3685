using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using LormeNix.Pieces;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Parts
{
    /// <summary>
    /// CutEnd contains all the information necessary to describe a single end cut.
    /// </summary>
    [Serializable]
    public class CutEnd : ICloneable, ICutEnd, ISerializable
    {
        
        #region Properties

        /// <summary>
        /// Lazy instantiation of BevelInfo and properties
        /// </summary>
        public Bevel BevelInfo
        {
            get
            {
                if (_bevelInfo == null)
                {
                    _bevelInfo = new Bevel();

                }
                return _bevelInfo;
            }
            set
            {
                _bevelInfo = value;
            }
        }
        /// <summary>
        /// End Cuts which exist at the same location as this end cut.
        /// </summary>
        public ExtendedList<MLine> EndCuts
        {
            get
            {
                return _endCuts;
            }
            set
            {
                _endCuts = value;
            }
        }
        /// <summary>
        /// Lazy instantiation of TurboWeb and properties
        /// </summary>
        public TurbOWeb TurbOWeb
        {
            get
            {
                if (_turboWeb == null)
                {
                    _turboWeb = new TurbOWeb();
                }
                return _turboWeb;
            }
            set
            {
                _turboWeb = value;
            }
        }
        /// <summary>
        /// Indicate if the End cut is a TurboWeb cut
        /// </summary>
        public bool IsTurboWebCut
        {
            // Reading or writing this flag goes through the TurbOWeb property, which creates a
            // TurbOWeb on demand, so it never throws on a null field.
            get { return TurbOWeb.IsTurboWebCut; }
            set { TurbOWeb.IsTurboWebCut = value; }
        }

        #endregion //Properties
		
		#region variables

        /// <summary>
        /// Bevel.
        /// </summary>
        private Bevel _bevelInfo = null;
        /// <summary>
        /// End Cuts which exist at the same location as this end cut.
        /// </summary>
        private ExtendedList<MLine> _endCuts = null;
        /// <summary>
        /// Describes the shape of a TurbOWeb end cut.
        /// </summary>
        private TurbOWeb _turboWeb = null;

        #endregion variables
        
		#region Initialize
		/// <summary>
		/// Construction
		/// </summary>
		public CutEnd()
		{
			Initialize();
		}
		
		
        /// <summary>
        /// Initialize the data members
        /// </summary>
        public virtual void Initialize()
        {
			BevelInfo = new Bevel();
			EndCuts = new ExtendedList<MLine>();
			// A new end cut always starts with three placeholder lines.
			for(int i = 0; i < 3; i++)
			{
				EndCuts.Add(new MLine());
			}
			TurbOWeb = new TurbOWeb();
		}

        /// <summary>
        /// Instantiate using the serialization object provided.
        /// This illustrates how to create objects from versioned serialization data.
        /// You can create non-serializable fields in this method also, such as chunks of non-serialized data.
        /// Or, you may choose to design your methods so these chunks are created via "Lazy Instantation" upon calls into those methods.
        /// </summary>
        /// <param name="info">SerializationInfo the serialization data to initialize from</param>
        /// <param name="context">StreamingContext the serialization context from the caller</param>
        public CutEnd(SerializationInfo info, StreamingContext context)
        {
            // Unlike the default constructor, Initialize is not called here, so any field absent
            // from the data stays null until the lazy getters for BevelInfo and TurbOWeb create
            // it.
            SerializationHelper.SetFields(this, info, context);
        }
        #endregion
		
        /// <summary>
        /// Remove endcuts which are on the same plane as the removed member.
        /// </summary>
        /// <param name="RemovedMember">Member to match.</param>
        public void RemoveEndCut(Member RemovedMember)
        {
            // Remove end cut of removed member
            if (EndCuts == null) return;
            for (int i = EndCuts.Count - 1; i >= 0; i--)
            {
                if (EndCuts[i].member == RemovedMember)
                {
                    EndCuts.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Create a clone of this CutEnd
        /// </summary>
        /// <returns>A clone of this CutEnd</returns>
        public virtual object Clone()
        {
            CutEnd clone = (CutEnd)MemberwiseClone();
            // The getters create BevelInfo and TurbOWeb on demand, so these null checks never see
            // null for them; EndCuts can still be null.
            clone.BevelInfo = (BevelInfo == null ? null : (Bevel)BevelInfo.Clone());
            clone.EndCuts = (EndCuts == null ? null : (ExtendedList<MLine>)EndCuts.Clone());
            clone.TurbOWeb = (TurbOWeb == null ? null : (TurbOWeb)TurbOWeb.Clone());

            return clone;
        }
        
        /// <summary>
        /// Copy the source into this CutEnd.
        /// </summary>
        /// <param name="from">CutEnd to copy.</param>
        public virtual void Copy(CutEnd from)
        {
            if (from == null) return;
            if (this == from) return;
            // The existing Bevel and list are reused and filled in place rather than replaced, and
            // are set to null only when the source has none.
            BevelInfo = (from.BevelInfo == null ? null : (BevelInfo == null ? new Bevel() : BevelInfo));
            if (BevelInfo != null)
                BevelInfo.Copy(from.BevelInfo);
            EndCuts = (from.EndCuts == null ? null : (EndCuts == null ? new ExtendedList<MLine>() : EndCuts));
            if (EndCuts != null)
                EndCuts.Copy(from.EndCuts);
            // TurbOWeb is replaced with a clone instead of copied in place.
            TurbOWeb = (from.TurbOWeb == null ? null : (TurbOWeb)from.TurbOWeb.Clone());
        }

        #region ISerializable Members

        /// <summary>
        /// Assist the Serialization as to which version all data are given
        /// </summary>
        /// <param name="info">SerializationInfo which is converted to a CutEnd</param>
        /// <param name="context">StreamingContext</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // don't save an empty end cut list
            if (_endCuts != null && _endCuts.Count == 0)
            {
                _endCuts = null;
            }
            // Make sure TurboWeb is not marked if it is not really cut
            if (_turboWeb != null && !_turboWeb.IsTurboWebCut)
            {
                _turboWeb = null;
            }
            // don't save an empty cut
            if (_bevelInfo != null && _bevelInfo.BevelType == LormeNix.FabricatedItems.BevelType.None)
            {
                _bevelInfo = null;
            }

            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
    }
}
