/*
 * Holds eight floating-point reaction, load and length limits as one design-values record. Every
 * setter goes through the base Set helper instead of assigning the field directly. Equality is
 * defined by a static EqualityBuilder that compares all eight fields, so two instances with the
 * same eight numbers compare equal. The serializer-facing constructor passes true to the base
 * class.
 */
using System;
using LormeNix.EngineeringInterfaces;
using System.Linq.Expressions;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// North american maximum reaction and load values
    /// </summary>
    [Serializable, PersistentlySerializable]
    public sealed class MaxReactionsAndLoadValues : DesignValuesBase<MaxReactionsAndLoadValues>, IMaxReactionsAndLoadValues
    {
        #region member variables

        /// <summary>
        /// This builder is created once and shared by every instance. Each With adds one field to
        /// the comparison, so a new field left out here is ignored by equality even though it can
        /// be set.
        /// </summary>
        private static readonly EqualityBuilder<MaxReactionsAndLoadValues> _equalityBuilder =
            new EqualityBuilder<MaxReactionsAndLoadValues>()
                .With(c => c._ml)
                .With(c => c._al)
                .With(c => c._irlbnws)
                .With(c => c._erlbnws)
                .With(c => c._ersbnws)
                .With(c => c._ersbw)
                .With(c => c._erlbw)
                .With(c => c._maxl);

        #region Fields

        private float _ml; // Max loading
        private float _al; // Accessory loading
        private float _irlbnws; // Intermediate Reaction Long Bearing No Web Stiff
        private float _erlbnws; // End Reaction Long Bearing No Web Stiff
        private float _ersbnws; // End Reaction Short Bearing No Web Stiff
        private float _ersbw;   // End Reaction Short Bearing Width
        private float _erlbw;   // End Reaction Long Bearing Width
        private float _maxl; // Max Length

        #endregion

        #endregion

        #region constructor

        /// <summary>
        /// Default constructor used by serializer
        /// </summary>
        public MaxReactionsAndLoadValues(): base(true){}

        #endregion

        /// <summary>
        /// Getters return the raw field. No constructor here assigns any field, so an unset value
        /// reads as the float default of 0.
        /// </summary>
        public float MaxLoading
        {
            get { return _ml; }
            set { Set(ref _ml , value); }
        }

        public float AccessoryLoading
        {
            get { return _al; }
            set { Set(ref _al , value); }
        }
        public float IntermediateReactionLongBearingNoWebStiff
        {
            get { return _irlbnws; }
            set { Set(ref _irlbnws, value); }
        }
        public float EndReactionLongBearingNoWebStiff
        {
            get { return _erlbnws; }
            set { Set(ref _erlbnws, value); }
        }
        public float EndReactionShortBearingNoWebStiff
        {
            get { return _ersbnws; }
            set { Set(ref _ersbnws, value); }
        }
        public float EndReactionShortBearingWidth
        {
            get { return _ersbw; }
            set { Set(ref _ersbw, value); }
        }
        public float EndReactionLongBearingWidth
        {
            get { return _erlbw; }
            set { Set(ref _erlbw, value); }
        }
        public float MaxLength
        {
            get { return _maxl; }
            set { Set(ref _maxl, value); }
        }

        #region EqualityBuilder

        /// <summary>
        /// Excluded from JSON and XML output, so the comparison rules are not written out as data
        /// next to the eight values.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        protected override EqualityBuilder<MaxReactionsAndLoadValues> EqualityBuilder => _equalityBuilder;

        #endregion
    }
}
