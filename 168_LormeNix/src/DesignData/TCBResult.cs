using LormeNix.Foundation.Units;
using LormeNix.Analogs.Analysis;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
namespace LormeNix.DesignData
{
	/// <summary>
	/// Based on a TPI code check run on the tab and analog data for a truss
	///  the class effectively cast a TCBPacker with corresponding jntmmember data
    /// into a TCB struct.
    /// </summary>
    public class TCBResult : ITopChordReacLimitQueryResult
	{
		private EngrJoint jPtr;
        private float fReacLmt;
        private float fTPltLmt;
        private float fNoTiePlateLimit;

        /// <summary>
        /// The limit without a tie plate starts equal to the reaction limit with one, since this
        /// constructor takes only one reaction limit.
        /// </summary>
        public TCBResult(EngrJoint jointPtr, float reactLimt, float plateLimit)
        {
            jPtr = jointPtr;
            fReacLmt = reactLimt;
            fTPltLmt = plateLimit;
            fNoTiePlateLimit = reactLimt;
        } 

        public TCBResult(EngrJoint jnt, ITopChordReacLimitQueryResult result)
        {
            jPtr = jnt;
            fReacLmt = result.ReactionLimitWithTiePlate; 
            fTPltLmt = result.TPlateReactionLimit;
            fNoTiePlateLimit = result.ReactionLimitWithoutTiePlate;  
        }


		// Returns an exception safe TCB struct.
		public TCBResult()
		{
			init();
        }

		private void init()
		{
			jPtr = null;
			// The limit without a tie plate is not reset here and keeps its default of zero.
			fReacLmt = fTPltLmt = 0.0f;
        }


        public float ReactionLimitWithTiePlate
		{
			get { return fReacLmt; }
        }

        public float TPlateReactionLimit
		{
			get { return fTPltLmt; }
        }

        public float ReactionLimitWithoutTiePlate
        {
            get { return fNoTiePlateLimit; }
        }

        public EngrJoint JointPtr
		{
			get { return jPtr; }
		}
    }
}
