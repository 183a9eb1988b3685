/*
 * Describes one quick load: a load case code, an application point, the member it applies to, a
 * LoadAttrib, origin and face codes, an optional hanger connection, and four basic load
 * magnitudes. The class defines no equality of its own, so under Equals two instances with equal
 * fields still compare unequal.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class QuickLoad
    {
        /// <summary>
        /// LcCode, FaceCode and ComboLoadID are plain int? codes whose meaning is not given here;
        /// null marks an absent value.
        /// </summary>
        public int? LcCode { get; set; }
        public Point2D Pnt { get; set; }
        public QuickLoadApplyEnum? Member { get; set; }
        public string UserSelectedLoadCaseName { get; set; }
        public HangerConnectionInfo HangerConnectionInfo { get; set; }
        public bool? SplitLoad { get; set; }
        public Guid? Id { get; set; }
        public LoadAttrib Load { get; set; }
        public QuickLoadOriginEnum? Source { get; set; }
        public int? FaceCode { get; set; }
        public int? ComboLoadID { get; set; }
        /// <summary>
        /// The four basic loads are double?, unlike the float values used by Point2D and most other
        /// numbers here, so arithmetic that mixes them with those floats widens to double.
        /// </summary>
        public double? BasicConstrSnowLoad { get; set; }
        public double? BasicFloorLoad { get; set; }
        public double? BasicLiveLoad { get; set; }
        public double? BasicDeadLoad { get; set; }
        public bool? WallLoad { get; set; }

        public QuickLoad()
        {
        }

        /// <summary>
        /// Sixteen parameters in property order. basicConstrSnowLoad, basicFloorLoad, basicLiveLoad
        /// and basicDeadLoad are adjacent double? values, so a transposition compiles and only
        /// named arguments catch it.
        /// </summary>
        public QuickLoad(
            int? lcCode,
            Point2D pnt,
            QuickLoadApplyEnum? member,
            string userSelectedLoadCaseName,
            HangerConnectionInfo hangerConnectionInfo,
            bool? splitLoad,
            Guid? id,
            LoadAttrib load,
            QuickLoadOriginEnum? source,
            int? faceCode,
            int? comboLoadID,
            double? basicConstrSnowLoad,
            double? basicFloorLoad,
            double? basicLiveLoad,
            double? basicDeadLoad,
            bool? wallLoad)
        {
            this.LcCode = lcCode;
            this.Pnt = pnt;
            this.Member = member;
            this.UserSelectedLoadCaseName = userSelectedLoadCaseName;
            this.HangerConnectionInfo = hangerConnectionInfo;
            this.SplitLoad = splitLoad;
            this.Id = id;
            this.Load = load;
            this.Source = source;
            this.FaceCode = faceCode;
            this.ComboLoadID = comboLoadID;
            this.BasicConstrSnowLoad = basicConstrSnowLoad;
            this.BasicFloorLoad = basicFloorLoad;
            this.BasicLiveLoad = basicLiveLoad;
            this.BasicDeadLoad = basicDeadLoad;
            this.WallLoad = wallLoad;
        }
    }
}
