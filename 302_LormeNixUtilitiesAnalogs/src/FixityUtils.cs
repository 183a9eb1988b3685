/*
 * Converts between a truss analysis member's end springs and boundary conditions and an
 * AnalogFixity record, which states end stiffness as a percentage of the member's own stiffness
 * over its panel length. GetMemberEndFixity reads one member end into an AnalogFixity and captures
 * the joint location and the panel and member midpoints. GetNearestJoint, GetNearestPanel and
 * GetNearestMember compute midpoints the same way, so those points can locate the joint, panel and
 * member again. SetMemberEndFixity writes a record back and switches the member between
 * tension-only and truss-member types. Efficiency and SpringStiff invert each other, and
 * GetEndConnection and GetBoundaryCondition map the two connection enums onto each other.
 */
using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Modifications;
using LormeNix.Truss;

namespace LormeNix.Utilities.Analogs
{
    public static class FixityUtils
    {
        /// <summary>
        /// Spring value treated as effectively infinite. SetMemberEndFixity also compares the
        /// opposite end's springs against it to decide whether a tension-only member can revert, so
        /// changing it affects members that already hold the old value.
        /// </summary>
        public static float FLX_EFFECTIVELY_RIGID = 1e20f;

        /// <summary>
        /// Rotational spring written for a pinned end of a tension-only member. SetMemberEndFixity
        /// reads it back as a marker to restore PINNED when the member reverts.
        /// </summary>
        public static float FLX_EFFECTIVELY_PINNED = 1f;

        public static AnalogFixity GetMemberEndFixity(EngrJoint jnt, EngrPanel pnl, EngrMember mbr)
        {
            AnalogFixity analogFixity = new AnalogFixity();
            // Ends are matched by iID here. Any joint that is not the start, including one on
            // neither end, is read as the end side.
            if (mbr.jpStart.iID == jnt.iID)
            {
                // Tension-only members report CABLE whatever iRigidZ holds, because
                // SetMemberEndFixity sets the cable end's iRigidZ to RIGID.
                analogFixity.EndConn = ((mbr.iType != ElemType.ELEM_TENSION_ONLY) ? GetEndConnection(mbr.bcStart.iRigidZ) : AnalogFixity.EndConnection.CABLE);
                analogFixity.AxialStiff = mbr.bcStart.fStiffX;
                analogFixity.RotationalStiff = mbr.bcStart.fStiffZ;
            }
            else
            {
                analogFixity.EndConn = ((mbr.iType != ElemType.ELEM_TENSION_ONLY) ? GetEndConnection(mbr.bcEnd.iRigidZ) : AnalogFixity.EndConnection.CABLE);
                analogFixity.AxialStiff = mbr.bcEnd.fStiffX;
                analogFixity.RotationalStiff = mbr.bcEnd.fStiffZ;
            }
            // Example: a panel stiffness of 2000 and a spring of 6000 give 100*6000/8000 = 75.
            analogFixity.AxialEfficiency = Efficiency(GetAxialPanelMemberStiffness(pnl, mbr), analogFixity.AxialStiff);
            analogFixity.RotationalEfficiency = Efficiency(GetRotationalPanelMemberStiffness(pnl, mbr), analogFixity.RotationalStiff);
            analogFixity.JointLoc = jnt.fpt;
            // These midpoints use the same CalcMidpoint calls as GetNearestPanel and
            // GetNearestMember, so passing them back finds the same panel and member.
            analogFixity.PanelMidPnt = Point2DUtils.CalcMidpoint(pnl.jpStart.fpt, pnl.jpEnd.fpt);
            analogFixity.EngrMbrMidPnt = Point2DUtils.CalcMidpoint(mbr.jpStart.fpt, mbr.jpEnd.fpt);
            return analogFixity;
        }

        public static bool SetMemberEndFixity(EngrJoint jnt, EngrPanel pnl, EngrMember mbr, AnalogFixity fixityIn)
        {
            bool result = true;
            // Joints are compared by reference here, not by iID. A joint on neither end changes
            // nothing and returns false.
            if (jnt == mbr.jpStart || jnt == mbr.jpEnd)
            {
                if (jnt == mbr.jpStart)
                {
                    if (fixityIn.EndConn == AnalogFixity.EndConnection.CABLE)
                    {
                        if (fixityIn.AxialChoice == AnalogFixity.UserSel.DO_EFFICIENCY)
                        {
                            // SpringStiff inverts Efficiency. A panel stiffness of 2000 at 75
                            // percent gives 2000*75/25 = 6000.
                            mbr.bcStart.fStiffX = SpringStiff(GetAxialPanelMemberStiffness(pnl, mbr), fixityIn.AxialEfficiency);
                        }
                        else
                        {
                            mbr.bcStart.fStiffX = fixityIn.AxialStiff;
                        }

                        if (fixityIn.RotationalChoice == AnalogFixity.UserSel.DO_EFFICIENCY)
                        {
                            mbr.bcStart.fStiffZ = SpringStiff(GetRotationalPanelMemberStiffness(pnl, mbr), fixityIn.RotationalEfficiency);
                        }
                        else
                        {
                            mbr.bcStart.fStiffZ = fixityIn.RotationalStiff;
                        }

                        mbr.bcStart.iRigidZ = BoundaryCondition.RIGID;
                        // On first conversion to tension-only, the other end gets an effectively
                        // rigid axial spring and a rotational spring that encodes its current
                        // condition: 1 for PINNED, 1e20 otherwise. The revert branch below reads
                        // these values back.
                        if (mbr.iType != ElemType.ELEM_TENSION_ONLY)
                        {
                            mbr.iType = ElemType.ELEM_TENSION_ONLY;
                            mbr.bcEnd.fStiffX = FLX_EFFECTIVELY_RIGID;
                            if (mbr.bcEnd.iRigidZ == BoundaryCondition.PINNED)
                            {
                                mbr.bcEnd.fStiffZ = FLX_EFFECTIVELY_PINNED;
                            }
                            else
                            {
                                mbr.bcEnd.fStiffZ = FLX_EFFECTIVELY_RIGID;
                            }
                        }
                    }
                    else if (mbr.iType == ElemType.ELEM_TENSION_ONLY)
                    {
                        bool flag = Tolerance.IsNearEqual(mbr.bcEnd.fStiffZ, FLX_EFFECTIVELY_PINNED);
                        bool flag2 = Tolerance.IsNearEqual(mbr.bcEnd.fStiffZ, FLX_EFFECTIVELY_RIGID);
                        // Example: bcEnd with axial 1e20 and rotational 1 passes the test and is
                        // restored to PINNED. An axial spring edited to 5000 fails it, so the
                        // member stays tension-only.
                        if (Tolerance.IsNearEqual(mbr.bcEnd.fStiffX, FLX_EFFECTIVELY_RIGID) && (flag2 || flag))
                        {
                            mbr.iType = ElemType.ELEM_TRUSSMEMBER;
                            // Both rotational springs are reset to rigid whichever condition is
                            // restored, so the pinned marker value of 1 does not stay on a truss
                            // member.
                            mbr.bcStart.fStiffZ = FLX_EFFECTIVELY_RIGID;
                            mbr.bcEnd.fStiffZ = FLX_EFFECTIVELY_RIGID;
                            if (flag2)
                            {
                                mbr.bcEnd.iRigidZ = BoundaryCondition.RIGID;
                            }
                            else
                            {
                                mbr.bcEnd.iRigidZ = BoundaryCondition.PINNED;
                            }

                            mbr.bcStart.iRigidZ = GetBoundaryCondition(fixityIn.EndConn);
                        }
                        else if (fixityIn.EndConn == AnalogFixity.EndConnection.PINNED)
                        {
                            mbr.bcStart.fStiffZ = FLX_EFFECTIVELY_PINNED;
                        }
                        else
                        {
                            // Every connection other than PINNED, including RIGID, gets the
                            // effectively rigid spring.
                            mbr.bcStart.fStiffZ = FLX_EFFECTIVELY_RIGID;
                        }
                    }
                    else
                    {
                        // For a member that is not tension-only, only the boundary condition
                        // changes and existing spring values stay as they are.
                        mbr.bcStart.iRigidZ = GetBoundaryCondition(fixityIn.EndConn);
                    }
                }
                else if (jnt == mbr.jpEnd)
                {
                    // Like the start end, the end side honours AxialChoice and RotationalChoice.
                    if (fixityIn.EndConn == AnalogFixity.EndConnection.CABLE)
                    {
                        if (fixityIn.AxialChoice == AnalogFixity.UserSel.DO_EFFICIENCY)
                        {
                            mbr.bcEnd.fStiffX = SpringStiff(GetAxialPanelMemberStiffness(pnl, mbr), fixityIn.AxialEfficiency);
                        }
                        else
                        {
                            mbr.bcEnd.fStiffX = fixityIn.AxialStiff;
                        }

                        if (fixityIn.RotationalChoice == AnalogFixity.UserSel.DO_EFFICIENCY)
                        {
                            mbr.bcEnd.fStiffZ = SpringStiff(GetRotationalPanelMemberStiffness(pnl, mbr), fixityIn.RotationalEfficiency);
                        }
                        else
                        {
                            mbr.bcEnd.fStiffZ = fixityIn.RotationalStiff;
                        }

                        mbr.bcEnd.iRigidZ = BoundaryCondition.RIGID;
                        // This mirrors the start side with the roles swapped, so bcStart receives
                        // the marker springs.
                        if (mbr.iType != ElemType.ELEM_TENSION_ONLY)
                        {
                            mbr.iType = ElemType.ELEM_TENSION_ONLY;
                            mbr.bcStart.fStiffX = FLX_EFFECTIVELY_RIGID;
                            if (mbr.bcStart.iRigidZ == BoundaryCondition.PINNED)
                            {
                                mbr.bcStart.fStiffZ = FLX_EFFECTIVELY_PINNED;
                            }
                            else
                            {
                                mbr.bcStart.fStiffZ = FLX_EFFECTIVELY_RIGID;
                            }
                        }
                    }
                    else if (mbr.iType == ElemType.ELEM_TENSION_ONLY)
                    {
                        // Checks bcStart for the marker values, the same test the start side
                        // applies to bcEnd.
                        bool flag3 = Tolerance.IsNearEqual(mbr.bcStart.fStiffZ, FLX_EFFECTIVELY_PINNED);
                        bool flag4 = Tolerance.IsNearEqual(mbr.bcStart.fStiffZ, FLX_EFFECTIVELY_RIGID);
                        if (Tolerance.IsNearEqual(mbr.bcStart.fStiffX, FLX_EFFECTIVELY_RIGID) && (flag4 || flag3))
                        {
                            mbr.iType = ElemType.ELEM_TRUSSMEMBER;
                            mbr.bcStart.fStiffZ = FLX_EFFECTIVELY_RIGID;
                            mbr.bcEnd.fStiffZ = FLX_EFFECTIVELY_RIGID;
                            if (flag4)
                            {
                                mbr.bcStart.iRigidZ = BoundaryCondition.RIGID;
                            }
                            else
                            {
                                mbr.bcStart.iRigidZ = BoundaryCondition.PINNED;
                            }

                            mbr.bcEnd.iRigidZ = GetBoundaryCondition(fixityIn.EndConn);
                        }
                        else if (fixityIn.EndConn == AnalogFixity.EndConnection.PINNED)
                        {
                            mbr.bcEnd.fStiffZ = FLX_EFFECTIVELY_PINNED;
                        }
                        else
                        {
                            mbr.bcEnd.fStiffZ = FLX_EFFECTIVELY_RIGID;
                        }
                    }
                    else
                    {
                        mbr.bcEnd.iRigidZ = GetBoundaryCondition(fixityIn.EndConn);
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        public static float GetAxialPanelMemberStiffness(EngrPanel pnl, EngrMember mbr)
        {
            // A zero-length panel returns float.MaxValue, so Efficiency treats the member as
            // effectively infinite and yields a value near 0 instead of dividing by zero.
            if (Tolerance.IsNearZero(pnl.ActualLength))
            {
                return float.MaxValue;
            }

            // Axial stiffness E*A/L uses the panel length, not the member's own length.
            return mbr.matlProp.rElMod * mbr.geomProp.rArea / pnl.ActualLength;
        }

        public static float GetRotationalPanelMemberStiffness(EngrPanel pnl, EngrMember mbr)
        {
            if (Tolerance.IsNearZero(pnl.ActualLength))
            {
                return float.MaxValue;
            }

            // 4*E*I/L is the standard rotational stiffness of a beam end whose far end is fixed,
            // again taken over the panel length.
            return 4f * mbr.matlProp.rElModBend * mbr.geomProp.rMomOfIner / pnl.ActualLength;
        }

        public static float Efficiency(float pnlMbrStiff, float springStiff)
        {
            // Gives the spring's share of the summed stiffness as a percentage. No spring gives 0,
            // a spring equal to the panel stiffness gives 50, and 1e20 against 2000 rounds to 100
            // in float.
            float num = 100f * (springStiff / (pnlMbrStiff + springStiff));
            // If both stiffnesses are zero, the 0/0 NaN is reported as float.MaxValue.
            if (float.IsInfinity(num) || float.IsNaN(num))
            {
                num = float.MaxValue;
            }

            return num;
        }

        public static float SpringStiff(float pnlMbrStiff, float efficiency)
        {
            // Inverse of Efficiency: 50 returns the panel stiffness itself and 80 returns four
            // times it.
            float num = pnlMbrStiff * (efficiency / (100f - efficiency));
            // An efficiency of exactly 100 divides by zero, and the resulting infinity becomes the
            // effectively rigid value.
            if (float.IsInfinity(num) || float.IsNaN(num))
            {
                num = FLX_EFFECTIVELY_RIGID;
            }

            return num;
        }

        public static EngrJoint? GetNearestJoint(Truss.Truss truss, Point2D jntLoc)
        {
            float num = float.MaxValue;
            EngrJoint engrJoint = null;
            // Only bearing, physical or splice joints are candidates. The strict comparison keeps
            // the first of equally distant joints, and the result is null when no joint qualifies.
            foreach (EngrJoint joint in truss.AnalysisModel.Joints)
            {
                if (joint.iType.IsBearing || joint.iType.IsPhysical || joint.iType.IsSplice)
                {
                    float distPointPoint = Point2DUtils.GetDistPointPoint(joint.fpt, jntLoc);
                    if (distPointPoint < num)
                    {
                        num = distPointPoint;
                        engrJoint = joint;
                    }
                }
            }

            return engrJoint;
        }

        public static EngrPanel? GetNearestPanel(Truss.Truss truss, EngrJoint pJnt, Point2D panelMidPoint)
        {
            float num = float.MaxValue;
            EngrPanel engrPanel = null;
            foreach (EngrChord chord in truss.AnalysisModel.Chords)
            {
                foreach (EngrPanel panel in chord.Panels)
                {
                    Point2D point2D = Point2DUtils.CalcMidpoint(panel.jpStart.fpt, panel.jpEnd.fpt);
                    float distPointPoint = Point2DUtils.GetDistPointPoint(panelMidPoint, point2D);
                    // A panel qualifies if it touches pJnt, if pJnt is a splice (then any panel
                    // qualifies), or if its midpoint coincides with the given point. Among
                    // qualifying panels, the nearest midpoint wins.
                    if ((panel.jpStart == pJnt || panel.jpEnd == pJnt || pJnt.iType.IsSplice || Tolerance.IsNearZero(distPointPoint)) && distPointPoint < num)
                    {
                        num = distPointPoint;
                        engrPanel = panel;
                        // A coincident midpoint cannot be beaten, so the search stops here. The
                        // outer check repeats the test so the chord loop is left too.
                        if (Tolerance.IsNearZero(num))
                        {
                            break;
                        }
                    }
                }

                if (Tolerance.IsNearZero(num))
                {
                    break;
                }
            }

            return engrPanel;
        }

        public static EngrMember? GetNearestMember(EngrPanel? pnl, EngrJoint pJnt, Point2D engrMbrMidPoint)
        {
            float num = float.MaxValue;
            EngrMember engrMember = null;
            // A null panel, which GetNearestPanel can return, yields null instead of an exception.
            if (pnl != null)
            {
                foreach (EngrMember member in pnl.Members)
                {
                    // Only members attached to pJnt by reference are compared, so members of the
                    // panel on other joints are never chosen.
                    if (member.jpStart == pJnt || member.jpEnd == pJnt)
                    {
                        Point2D point2D = Point2DUtils.CalcMidpoint(member.jpStart.fpt, member.jpEnd.fpt);
                        float distPointPoint = Point2DUtils.GetDistPointPoint(engrMbrMidPoint, point2D);
                        if (distPointPoint < num)
                        {
                            num = distPointPoint;
                            engrMember = member;
                        }
                    }
                }
            }

            return engrMember;
        }

        public static AnalogFixity.EndConnection GetEndConnection(BoundaryCondition boundaryCondition)
        {
            // An input that matches none of the three cases falls through to -1 cast to the enum.
            // Free maps to CABLE, the reverse of GetBoundaryCondition.
            AnalogFixity.EndConnection result = (AnalogFixity.EndConnection)(-1);
            if (boundaryCondition == BoundaryCondition.RIGID)
            {
                result = AnalogFixity.EndConnection.RIGID;
            }
            else if (boundaryCondition == BoundaryCondition.PINNED)
            {
                result = AnalogFixity.EndConnection.PINNED;
            }
            else if (boundaryCondition == BoundaryCondition.Free)
            {
                result = AnalogFixity.EndConnection.CABLE;
            }

            return result;
        }

        public static BoundaryCondition GetBoundaryCondition(AnalogFixity.EndConnection endConnection)
        {
            // Inverse of GetEndConnection for the three known values. Any other value yields -1
            // cast to BoundaryCondition.
            BoundaryCondition result = (BoundaryCondition)(-1);
            if (endConnection == AnalogFixity.EndConnection.RIGID)
            {
                result = BoundaryCondition.RIGID;
            }
            else if (endConnection == AnalogFixity.EndConnection.PINNED)
            {
                result = BoundaryCondition.PINNED;
            }
            else if (endConnection == AnalogFixity.EndConnection.CABLE)
            {
                result = BoundaryCondition.Free;
            }

            return result;
        }
    }
}
