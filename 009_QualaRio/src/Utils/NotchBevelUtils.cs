/*
 * Computes end-notch and bevel geometry for a member resting on its supports, using slope values
 * as angles in radians and holding no state. ConvertFromSupport turns a support record into a
 * Notch. The other public methods read that notch together with the member payload. GetNotchLength
 * gives the horizontal extent of the cut, GetDesignDepth gives the depth left after cutting, and
 * GetBevelCutLength and GetBevelHeelDepth convert between bevel length and heel depth. Bevel depth
 * is solved by GetBevelExtend, which picks a birds-mouth or connector triangle solution from the
 * member's end cut.
 */
using QualaRio.Connections;
using QualaRio.Models;
using QualaRio.Product;
using BCCalcProductBasicProto;
using AlveRen;
using System;
using System.Linq;

namespace QualaRio.Utils
{
    public class NotchBevelUtils
    {
        public static AlveRen.Notch ConvertFromSupport(AlveRen.Support support)
        {
            // A support that starts exactly at 0 is taken as the left end; any other start value,
            // even a tiny nonzero one, becomes RIGHT.
            var isStart = support.start == 0f;
            // notchBevel is cast by numeric value, so the two enums must keep matching members.
            // Any location other than TOP maps to BOTTOM. heelDepth is filled from notchingHeight,
            // so later bevel math reads the notching height as the heel.
            AlveRen.Notch n = new AlveRen.Notch()
            {
                notchBevel = (AlveRen.Notch.EnumNotchBevel)support.notchBevel,
                position = (isStart) ? AlveRen.Notch.EnumNotchPosition.LEFT : AlveRen.Notch.EnumNotchPosition.RIGHT,
                notchLocation = (support.notchLocation == Support.SupportConfigurationTypeEnum.TOP) ? AlveRen.Notch.NotchConfigurationTypeEnum.TOP : AlveRen.Notch.NotchConfigurationTypeEnum.BOTTOM,
                notchingHeight = support.notchingHeight,
                bevelSlope = support.bevelSlope,
                heelDepth = support.notchingHeight,
                notchLength = support.notchLength
            };
            return n;
        }

        /// <summary>
        /// Returns the horizontal length the end cut occupies at the given end, or 0 for a type
        /// that is neither notch nor bevel. The left end reads the first support and the right end
        /// the last, so supportColl must not be empty or First/Last throws.
        /// </summary>
        public static double GetNotchLength(AlveRen.Notch notch, AlveRen.MemberPayload member, double productdepth, AlveRen.Notch.EnumNotchPosition position)
        {
            if (notch.notchBevel == AlveRen.Notch.EnumNotchBevel.NB_NOTCH)
            {
                AlveRen.Support hSupport = (position == Notch.EnumNotchPosition.LEFT) ? member.horizontalMemberPayload.supportColl.First() : member.horizontalMemberPayload.supportColl.Last();

                if (notch.notchLocation == Notch.NotchConfigurationTypeEnum.TOP)
                {
                    // A top notch spans its own length beyond the bearing; for example,
                    // notchLength 0.05 on a 0.09 bearing gives 0.14.
                    return notch.notchLength + hSupport.supportLength;
                }
                return hSupport.supportLength;
            }
            else if (notch.notchBevel == AlveRen.Notch.EnumNotchBevel.NB_BEVEL)
            {
                // Non-horizontal members are treated as flat (slope 0), though the horizontal
                // payload is still read below for supports and end cut.
                double memberslope = 0.0f;
                if (member.memberTypeEnum == AlveRen.MemberPayload.DesignEngineMemberTypeEnum.Horizontal)
                {
                    memberslope = member.horizontalMemberPayload.slope;
                }
                
                AlveRen.Support hSupport = (position == Notch.EnumNotchPosition.LEFT) ? member.horizontalMemberPayload.supportColl.First() : member.horizontalMemberPayload.supportColl.Last();

                double bearingLength = hSupport.supportLength;
                // When no end cut is recorded, a birds-mouth cut is assumed.
                bool isBirdsMouth = true;
                if (member.horizontalMemberPayload.endCut != null)
                {
                    isBirdsMouth = member.horizontalMemberPayload.endCut.BirdsMouthCut == AlveRen.HorizontalMemberPayloadDTO.EndCut.BirdsMouthCutEnum.BIRDS_MOUTH_CUT;
                }

                return GetBevelCutLength(memberslope, productdepth, bearingLength, notch.bevelSlope, isBirdsMouth, notch.heelDepth);
            }

            return 0f;
        }

        /// <summary>
        /// Solves for the horizontal bevel length. It takes the plumb depth c/cos(slope), subtracts
        /// the heel, and for a birds mouth also subtracts the rise b·tan(slope) across the bearing.
        /// That remainder is divided by how much the bevel drops per unit run relative to the
        /// member. Example: slope 0, depth 0.3, heel 0.1, tan(bevel) 0.5 and no birds mouth give
        /// 0.2 / 0.5 = 0.4. A bevel slope of 0 makes the divisor 0, so the double result is
        /// infinite or NaN.
        /// </summary>
        public static double GetBevelCutLength(double memberslope, double productdepth, double bearingLength, double bevelSlope, bool birdsMouth, double heelDepth)
        {
            double full = 0.0f;

            if (birdsMouth)
            {
                full = productdepth / Math.Cos(memberslope) - heelDepth - bearingLength * Math.Tan(memberslope);
            }
            else
            {
                full = productdepth / Math.Cos(memberslope) - heelDepth;
            }

            return full / (Math.Tan(memberslope + bevelSlope) - Math.Tan(memberslope));
        }

        /// <summary>
        /// Inverse of GetBevelCutLength: given cut length cl, it writes the heel depth that fits
        /// and returns whether that depth is positive. heelDepth is written even when false is
        /// returned. With the numbers above, cl 0.4 gives delta 0.2 and a heel of 0.1, so the
        /// result is true.
        /// </summary>
        public static bool GetBevelHeelDepth(double memberslope, double productdepth, double bearingLength, double bevelSlope, bool birdsMouth, double cl, ref double heelDepth)
        {
            double delta = cl * (Math.Tan(memberslope + bevelSlope) - Math.Tan(memberslope));

            if (birdsMouth)
            {
                heelDepth = productdepth / Math.Cos(memberslope) - delta - bearingLength * Math.Tan(memberslope);
            }
            else
            {
                heelDepth = productdepth / Math.Cos(memberslope) - delta;
            }

            return heelDepth > 0;
        }
        /// <summary>
        /// Returns the member depth left at the bearing after the end cut, or 0 for an unknown cut
        /// type; bearingLength is used only for bevels.
        /// </summary>
        public static double GetDesignDepth(AlveRen.Notch notch, AlveRen.MemberPayload member, double bearingLength, double productdepth)
        {
            double memberslope = 0.0f;
            if (member.memberTypeEnum == AlveRen.MemberPayload.DesignEngineMemberTypeEnum.Horizontal)
            {
                memberslope = member.horizontalMemberPayload.slope;
            }
            if(notch.notchBevel==AlveRen.Notch.EnumNotchBevel.NB_NOTCH)
            {
                if (notch.notchLocation == AlveRen.Notch.NotchConfigurationTypeEnum.TOP)
                {
                    // A top notch takes its height straight off the depth. A bottom notch height
                    // is scaled by 1/cos(slope) to match the plumb depth of a sloped member. At
                    // slope 0 both give depth minus height.
                    return productdepth - notch.notchingHeight;
                }
                else
                {
                    return productdepth - notch.notchingHeight / Math.Cos(memberslope);
                }
            }
            else if (notch.notchBevel == AlveRen.Notch.EnumNotchBevel.NB_BEVEL)
            {
                double dn = 0.0f;
                double extend = 0.0f;


                bool isBirdsMouth = true;
                if (member.horizontalMemberPayload.endCut != null)
                {
                    isBirdsMouth = member.horizontalMemberPayload.endCut.BirdsMouthCut == AlveRen.HorizontalMemberPayloadDTO.EndCut.BirdsMouthCutEnum.BIRDS_MOUTH_CUT;
                }

                // The notch's notchingHeight serves as the heel depth; only dn is used here and
                // extend is discarded.
                GetBevelExtend(notch.notchingHeight, notch.bevelSlope, isBirdsMouth, bearingLength, productdepth, memberslope, out dn, out extend);

                return dn;
            }

            return 0;
        }

        /// <summary>
        /// Chooses the triangle solution by end cut type; both fill dn (depth left) and extend
        /// (horizontal reach of the bevel).
        /// </summary>
        private static void GetBevelExtend(double heelDepth, double bevelSlope, bool birdsMouth, double bearingLength, double productdepth, double memberslope, out double dn, out double extend)
        {
            if (birdsMouth)
            {
                GetBevelExtendBirdsMouth(heelDepth, bevelSlope, bearingLength, productdepth, memberslope, out dn, out extend);
                return;
            }

            GetBevelExtendConnector(heelDepth, bevelSlope, bearingLength, productdepth, memberslope ,out dn, out extend);
        }

        /// <summary>
        /// Solves the bevel for a birds-mouth seat with law-of-sines and law-of-cosines steps. The
        /// triangles are formed by heel a, bearing b, member slope h and bevel angle s, all angles
        /// in radians.
        /// </summary>
        private static void GetBevelExtendBirdsMouth(double heelDepth, double bevelSlope, double bearingLength, double productdepth, double memberslope, out double dn, out double extend)
        {
            Double a = heelDepth;
            Double b = bearingLength;
            Double c = productdepth;
            Double h = memberslope;
            Double s = bevelSlope;

            // d is the angle of the heel-to-bearing diagonal; if it is steeper than the member's
            // plumb angle π/2 − h, the bevel has zero length.
            Double d = Math.Atan2(a,b);
            Double ee = Math.PI / 2f - h - s;
            Double z = b * Math.Tan(h);
            // ds is the plumb depth left once the heel and the bearing rise z are removed.
            Double ds = (c / Math.Cos(h)) - a - z;
            
            if (d > (Math.PI / 2) - h)
            {
                //zero length bevel
                dn = b / Math.Sin(h);
                Double x = (c - dn) * Math.Tan(h);
                Double y = ds * Math.Sin(ee) / Math.Sin(s);

                extend = x + y;

                // The zero-length result is the full depth c with no extend.
                dn = c;
                extend = 0;
                return;
            }

            Double hh = Math.PI / 2f - d;
            Double zz = Math.PI - s - ee;
            Double sd = Math.PI - ee - hh;
            // ls is the diagonal from heel to bearing end. h2 and ll2 come from the laws of sines
            // and cosines, and aa2 is recovered with Asin, which only returns angles in [−π/2,
            // π/2].
            Double ls = Math.Sqrt(b * b + a * a);
            Double h2 = ds * Math.Sin(zz) / Math.Sin(s);
            Double ll2 = Math.Sqrt(h2 * h2 + ls * ls - 2 * h2 * ls * Math.Cos(sd));
            Double aa2 = Math.Asin(h2 * Math.Sin(sd) / ll2);

            // When the diagonal angle plus aa2 passes the plumb angle, the bevel cuts into the
            // depth: dn = ls·sin(sd)/cos(s) and extend is the horizontal run (c − dn)/tan(s).
            // Otherwise the bevel has zero length.
            if (d + aa2 > Math.PI / 2 - h)
            {
                Double ls2 = Math.PI / 2 - s;
                dn = ls * Math.Sin(sd) / Math.Sin(ls2);

                extend = (c - dn) / Math.Tan(s);
            }
            else
            {
                //zero length bevel
                dn = c;
                extend = 0;
            }
        }

        /// <summary>
        /// Same solution for a connector seat, without the birds-mouth rise. Here the bearing is
        /// measured along the slope as e = b/cos(h) and meets the heel at angle d = π/2 − h.
        /// </summary>
        private static void GetBevelExtendConnector(double heelDepth, double bevelSlope, double bearingLength, double productdepth, double memberslope, out double dn, out double extend)
        {
            Double a = heelDepth;
            Double b = bearingLength;
            Double c = productdepth;
            Double h = memberslope;
            Double s = bevelSlope;

            Double d = Math.PI / 2f - h;
            Double e = b / Math.Cos(h);
            // f is the side opposite d by the law of cosines, g an adjacent angle by the law of
            // sines, and hh the third angle. At slope 0, d = π/2, f = √(b²+a²) and hh = π/2 −
            // asin(b/f), which is under π/2, so a flat member continues past the zero-length test.
            Double f = Math.Sqrt(e * e + a * a - 2 * e * a * Math.Cos(d));
            Double g = Math.Asin(e * Math.Sin(d) / f);
            Double hh = Math.PI - d - g;
            Double ii = Math.PI / 2f - s - h;
            Double j = c / Math.Cos(h) - a;
                       

            // An obtuse hh gives a zero-length bevel.
            if (hh > Math.PI / 2f)
            {
                //zero length bevel
                dn = b / Math.Sin(h);
                Double x = (c - dn) * Math.Tan(h);
                Double y = j * Math.Sin(ii) / Math.Sin(s);

                extend = x + y;

                dn = c;
                extend = 0;
                return;
            }

            Double aa = Math.PI - ii - g;
            Double bb = Math.PI - s - ii;
            Double cd = j * Math.Sin(bb) / Math.Sin(s);
            // lscd and L repeat the cosine and sine laws on the next triangle, which shares side
            // f.
            Double lscd = Math.Sqrt(cd * cd + f * f - 2 * cd * f * Math.Cos(aa));
            Double L = Math.Asin(cd * Math.Sin(aa) / lscd);

            // As in the birds-mouth case, when the combined angle passes a right angle, dn =
            // f·sin(aa)/cos(s) and extend = (c − dn)/tan(s).
            if (hh + L > Math.PI / 2f)
            {
                Double l = Math.PI / 2f - s;
                dn = f * Math.Sin(aa) / Math.Sin(l);

                extend = (c - dn) / Math.Tan(s);
            }
            else
            {
                //zero length bevel
                dn = c;
                extend = 0;
            }
        }
    }
}
