using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ModeledTruss;
using LormeNix.Truss;
using LormeNix.Geometry.Utilities;
using LormeNix.Geometry;
using LormeNix.TrussDesignEngine.Commands;

namespace LormeNix.Truss
{
    [Serializable()]
    public class WallOpeningData : IWallOpeningData
    {
        #region Fields (3)

        private bool _includeOpeningMembers;
        private List<IPointToPointMemberInputParameters> _openingMembers;
        private bool _isComponentWallOpening;

        #endregion Fields

        #region Constructors (2)

         /// <summary>
        /// Initializes a new instance of the <see cref="WallOpeningData"/> class.
        /// </summary>
        public WallOpeningData()
        {
            initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WallOpeningData"/> class.
        /// </summary>
        /// <param name="wallOpeningData">The wall opening data.</param>
        public WallOpeningData(IWallOpeningData wallOpeningData)
        {
            _isComponentWallOpening = wallOpeningData.IsComponentWallOpening;
            _includeOpeningMembers = wallOpeningData.IncludeAdditionalOpeningMembers;
            // Goes through the setter so the members are copied into
            // StructurePointToPointMemberParameters and not shared with the source. A null list
            // throws.
            this.OpeningMembers = wallOpeningData.OpeningMembers;
        }

        #endregion Constructors

        #region Properties (3)

        /// <summary>
        /// Gets or sets a value indicating whether [include additional opening members].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [include additional opening members]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeAdditionalOpeningMembers
        {
            get { return _includeOpeningMembers; }
            set { _includeOpeningMembers = value; }
        }

        /// <summary>
        /// Gets or sets the opening members.
        /// </summary>
        /// <value>
        /// The opening members.
        /// </value>
        public List<IPointToPointMemberInputParameters> OpeningMembers
        {
            get { return _openingMembers; }
            set
            {
                _openingMembers = copyParameters(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not this wall opening is a component's wall opening (not a sturecture's)
        /// </summary>
        public bool IsComponentWallOpening 
        {
            get { return _isComponentWallOpening; }
            set { _isComponentWallOpening = value; }
        }

        #endregion Properties

        #region Methods (4)

        /// <summary>
        /// Throws if parameters is null. Each item is converted to
        /// StructurePointToPointMemberParameters.
        /// </summary>
        private List<IPointToPointMemberInputParameters> copyParameters(IEnumerable<IPointToPointMemberInputParameters> parameters)
        {
            List<IPointToPointMemberInputParameters> parms = new List<IPointToPointMemberInputParameters>();
            foreach (IPointToPointMemberInputParameters parameter in parameters)
                parms.Add(new StructurePointToPointMemberParameters(parameter));
            return parms;
        }

        /// <summary>
        /// Ares the same.
        /// </summary>
        /// <param name="compare">The compare.</param>
        /// <returns></returns>
        public bool AreSame(WallOpeningData compare)
        {
            if (this._isComponentWallOpening != compare._isComponentWallOpening)
                return false;

            if (this._includeOpeningMembers != compare._includeOpeningMembers)
                return false;

            // The member lists are compared only when opening members are included; otherwise any
            // differences in them are ignored.
            if (this._includeOpeningMembers)
            {
                //sort them to make sure they are in the same order
                //for now just sort by the start location, at some point
                //it might be nice to get the order correct too.
                if (this._openingMembers.Count != compare._openingMembers.Count)
                {
                    return false;
                }
                // Sorts both lists by squared distance of the start point from the origin so the
                // order of entry doesn't matter. For example, (3, 4) gives 25. Members with equal
                // keys keep their list order, so ties may still pair up differently.
                List<IPointToPointMemberInputParameters> sortedMembers = this._openingMembers.OrderBy(m => m.Start.X * m.Start.X + m.Start.Y * m.Start.Y).ToList();
                List<IPointToPointMemberInputParameters> sortedCompareMembers = compare._openingMembers.OrderBy(m => m.Start.X * m.Start.X + m.Start.Y * m.Start.Y).ToList();
                for (int i = 0; i < sortedMembers.Count; i++)
                {
                    IPointToPointMemberInputParameters pm1 = sortedMembers[i];
                    IPointToPointMemberInputParameters pm2 = sortedCompareMembers[i];
                    // Materials are compared with ==, which is reference equality unless the
                    // material type defines otherwise.
                    if (pm1.Material == pm2.Material && pm1.PlatingGroup == pm2.PlatingGroup)
                    {
                        if (Tolerance.IsNearEqual(pm1.Start.X, pm2.Start.X))
                        {
                            if (Tolerance.IsNearEqual(pm1.Start.Y, pm2.Start.Y))
                            {
                                if (Tolerance.IsNearEqual(pm1.End.X, pm2.End.X))
                                {
                                    if (Tolerance.IsNearEqual(pm1.End.Y, pm2.End.Y))
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// Copies the specified from.
        /// </summary>
        /// <param name="from">From.</param>
        public void Copy(WallOpeningData from)
        {
            if (from == null || this == from)
                return;

            this._isComponentWallOpening = from._isComponentWallOpening;
            this._includeOpeningMembers = from._includeOpeningMembers;
            // Members are copied only when included; otherwise the list is emptied, so excluded
            // members are dropped and not kept.
            if (this._includeOpeningMembers)
            {
                this._openingMembers = copyParameters(from._openingMembers);
            }
            else
            {
                if (this._openingMembers != null)
                {
                    this._openingMembers.Clear();
                }
                else
                {
                    this._openingMembers = new List<IPointToPointMemberInputParameters>();
                }
            }
        }

         /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void initialize()
        {
            _isComponentWallOpening = false;
            _includeOpeningMembers = false;
            _openingMembers = new List<IPointToPointMemberInputParameters>();
        }

        #endregion Methods
    }
}
