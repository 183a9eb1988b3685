namespace LormeNix.Serialization.Truss
{
    //	COMPARRSTRUCT CompArrStruct in jig.h
    //	JIG_OPERATION jigOp in jigpk.h
    //	memberaddSF::membadd() lMode
    //	membaddsf::membadd lMode code now uses
    //	girder::layoutLoads lMode for top chords
    //	trussaddsf::trussadd integer loadType

    public enum IncomingTrussMode
    {
        // This NONE_LOAD enum is restored to 0 as there is code in
        // teksData that sends us this enum as 0, and we want to have
        // these teksData calls work. That change got into the solchg.004 patchout.
        // The only reference I could find during the Patchin is member.cpp
        // ~line 8830. In addition that ARPMEMBERLOADING::LoadTypeEnum.chm
        // says that zero is the value of NONE_LOD.  I don't know what changed it
        // but changing it back is the right thing to do.
        NONE_LOAD = 0, CONC_LOAD = 1, TC_LEFT_CONC_LOAD, TC_RIGHT_CONC_LOAD, BC_LEFT_CONC_LOAD, BC_RIGHT_CONC_LOAD, UNIFORM_LOAD,
        /// <summary>
        /// Counts on from UNIFORM_LOAD 6, so BC_LEFT_CONV_LOAD is 7; the explicit 8 on the next
        /// name matches the count and checks it.
        /// </summary>
        BC_LEFT_CONV_LOAD, BC_RIGHT_CONV_LOAD = 8, TC_END_JACK_LOAD, BC_END_JACK_LOAD, TC_TRAP_CORNER_LOAD,
        /// <summary>
        /// TRAP_LOAD=15 and TRUSS_LOAD=16 repeat what the count gives; the Middle East loads after
        /// them run 17 to 30, ahead of END_LOAD 31.
        /// </summary>
        BC_TRAP_CORNER_LOAD, BACK_TC_TRAP_CORNER_LOAD, BACK_BC_TRAP_CORNER_LOAD, TRAP_LOAD = 15, TRUSS_LOAD = 16,
        // Middle East Loads
        FRONT_CONC_LOAD = 17, FRONT_UNIFORM_LOAD = 18, FRONT_TRAP_LOAD = 19, BACK_CONC_LOAD, BACK_UNIFORM_LOAD, BACK_TRAP_LOAD,
        // Middle East Corner Loads
        FRONT_TC_TRAP_CORNER_LOAD1, FRONT_BC_TRAP_CORNER_LOAD1, BACK_TC_TRAP_CORNER_LOAD1, BACK_BC_TRAP_CORNER_LOAD1, FRONT_TC_TRAP_CORNER_LOAD2, FRONT_BC_TRAP_CORNER_LOAD2, BACK_TC_TRAP_CORNER_LOAD2, BACK_BC_TRAP_CORNER_LOAD2,
        //(Atrium) End Loads
        //		MS SQL - selecting Mode "Load Applied as End Load" in CP causes SPTK to crash
        //		Problem - Fortran needs to be sent the new Load Mode
        //		Changes - Add a "End Load" type.  Due to Fortran's foresight, new entries have to be append to the end, so added to the end.
        //		Result - Loads mode updated properly and SPTK does not crash
        END_LOAD= 31
        //NOTE: When adding items in the future you may need to add cases statements in J_Layout_Core\program.cs->UIDocument->SetMemberLoadProperties_NormalCEB.  This is used in MemberUiElement.cs.
    }
}
