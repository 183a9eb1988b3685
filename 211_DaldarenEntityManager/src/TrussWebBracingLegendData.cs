using System;
using System.Runtime.Serialization;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// [SER1]
    ///  NOTE: Do NOT put virtual members or implement interfaces with members on this class.
    ///  The logic in that serializes it uses FieldInfo to look for serializable fields in
    ///  this exact class only.
    /// </summary>

    [Serializable()]
    internal class TrussWebBracingLegendData : ITrussWebBracingLegendData, IMaxRowListData, IPersist, ISerializable
    {
        #region Fields
        string _planLabel;
        string _description;
        #endregion

        /// <summary>
        /// Both fields start empty rather than null so a new entry reads as blank text.
        /// </summary>
        public TrussWebBracingLegendData()
        {
            _planLabel = string.Empty;
            _description = string.Empty;
        }
        #region constructors
        /// <summary>
        /// Copies both strings from any implementation of the interface; Copy relies on this
        /// constructor.
        /// </summary>
        public TrussWebBracingLegendData(ITrussWebBracingLegendData data)
        {
            _planLabel = data.PlanLabel;
            _description = data.Description;
        }
        public TrussWebBracingLegendData(string label, string description)
        {
            _planLabel = label;
            _description = description;
        }
        #endregion
        /// <summary>
        /// Return plan label
        /// </summary>
        public string PlanLabel
        {
            get
            {
                return _planLabel;
            }
        }
        /// <summary>
        /// Return description
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }

        #region ITrussWebBracingLegendData Members
        /// <summary>
        /// Copy the legend data
        /// </summary>
        /// <returns></returns>
        public ITrussWebBracingLegendData Copy()
        {
            return new TrussWebBracingLegendData(this);
        }
        #endregion

        #region Serialization support.
        public TrussWebBracingLegendData(
          SerializationInfo info, StreamingContext context)
        {
            // Fields are read back by reflection over this class's own fields, so renaming
            // _planLabel or _description changes what stored data maps to.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Writes the same fields that the serialization constructor reads; the two must stay
        /// paired.
        /// </summary>
        public void GetObjectData(SerializationInfo info,
                                  StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion
    }


}
