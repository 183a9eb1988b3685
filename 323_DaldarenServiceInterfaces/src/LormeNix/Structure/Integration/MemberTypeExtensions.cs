/*
 * Translates a Daldaren.Member.MemberType into the LormeNix EntityTypeMember used by the entity
 * layer, through one switch with a fixed target for each case. Several source types share a
 * target, so the mapping cannot be reversed to recover the original MemberType. Types that
 * describe text, such as Description, TitleText, EtText, JusaTop, Action, Atext and XpartNo, map
 * to sng_mbr_text_* entries, and the rest map to sng_mbr_line_* entries. Error and any unlisted
 * value both give None.
 */
using System;

namespace LormeNix.Structure.Integration
{
	public static class MemberTypeExtensions
	{
		/// <summary>
		/// Pure lookup with no state. Targets are not derived from the source names: for example,
		/// GableStuds maps to sng_mbr_line_line_supp while ClippedGableVertBrace maps to
		/// sng_mbr_line_gable_studs. Check the case itself before relying on a mapping.
		/// </summary>
		public static LormeNix.EntityTypes.EntityTypeMember ToEntityTypeMember(this Daldaren.Member.MemberType value)
		{
			switch (value)
			{
				case Daldaren.Member.MemberType.BalloonWebExtension:
					return EntityTypes.EntityTypeMember.sng_mbr_line_slope_extension;
				case Daldaren.Member.MemberType.CornerBevel:
					return EntityTypes.EntityTypeMember.sng_mbr_line_slope_edge_cut;
				case Daldaren.Member.MemberType.EndJack:
					return EntityTypes.EntityTypeMember.sng_mbr_line_ijack;
				case Daldaren.Member.MemberType.FaIjackAboveDiag:
					return EntityTypes.EntityTypeMember.sng_mbr_line_fa_ijack_above_diag;
				case Daldaren.Member.MemberType.SlopedEdge:
					// SlopedEdge, EfVeeBottomChord and MiddlePanel all produce
					// sng_mbr_line_sloped_edge, so code that reads the result cannot tell them
					// apart.
					return EntityTypes.EntityTypeMember.sng_mbr_line_sloped_edge;
				case Daldaren.Member.MemberType.EfVeeBottomChord:
					return EntityTypes.EntityTypeMember.sng_mbr_line_sloped_edge;
				case Daldaren.Member.MemberType.EfVeeTopChord:
					// EfVeeTopChord and InvertedVeeTopChord share sng_mbr_line_ef_chord_up, but
					// their bottom chords differ: EfVeeBottomChord maps to sloped_edge and
					// InvertedVeeBottomChord maps to ef_chord_down.
					return EntityTypes.EntityTypeMember.sng_mbr_line_ef_chord_up;
				case Daldaren.Member.MemberType.Description:
					return EntityTypes.EntityTypeMember.sng_mbr_text_desc;
				case Daldaren.Member.MemberType.FaRctoaboveMushsushjack:
					return EntityTypes.EntityTypeMember.sng_mbr_line_fa_rctoa_above_mushsushjack;
				case Daldaren.Member.MemberType.RafterDrag:
					return EntityTypes.EntityTypeMember.sng_mbr_line_rfg_drag;
				case Daldaren.Member.MemberType.ClippedRafterDrag:
					// sng_mbr_line_rfg_scissors is also the target of RafterScissors, EjackBevel
					// and MidBevel.
					return EntityTypes.EntityTypeMember.sng_mbr_line_rfg_scissors;
				case Daldaren.Member.MemberType.GableVertBrace:
					// EjackScissors maps to the same gable_web entry.
					return EntityTypes.EntityTypeMember.sng_mbr_line_gable_web;
				case Daldaren.Member.MemberType.InvertedVeeBottomChord:
					return EntityTypes.EntityTypeMember.sng_mbr_line_ef_chord_down;
				case Daldaren.Member.MemberType.IjackFromJusa:
					return EntityTypes.EntityTypeMember.sng_mbr_line_jack_from_ijack;
				case Daldaren.Member.MemberType.RstpIjackServicedBy:
					return EntityTypes.EntityTypeMember.sng_mbr_line_fa_ijack_above_area;
				case Daldaren.Member.MemberType.Notch:
					return EntityTypes.EntityTypeMember.sng_mbr_line_fullstiffcut;
				case Daldaren.Member.MemberType.TitleText:
					return EntityTypes.EntityTypeMember.sng_mbr_text_title;
				case Daldaren.Member.MemberType.TopChord:
					return EntityTypes.EntityTypeMember.sng_mbr_line_uc;
				case Daldaren.Member.MemberType.MiddlePanel:
					return EntityTypes.EntityTypeMember.sng_mbr_line_sloped_edge;
				case Daldaren.Member.MemberType.MidVertWeb:
					// MidVertWeb shares sng_mbr_line_rlo_sup_toprtng with RloSupplementalToprtng.
					return EntityTypes.EntityTypeMember.sng_mbr_line_rlo_sup_toprtng;
				case Daldaren.Member.MemberType.JackToBoardToTop:
					return EntityTypes.EntityTypeMember.sng_mbr_line_conpl_at_begin;
				case Daldaren.Member.MemberType.EtText:
					return EntityTypes.EntityTypeMember.sng_mbr_text_extra_text;
				case Daldaren.Member.MemberType.MainVertWeb:
					return EntityTypes.EntityTypeMember.sng_mbr_line_lc_web;
				case Daldaren.Member.MemberType.MatWithEffAxis:
					return EntityTypes.EntityTypeMember.sng_mbr_line_member_with_eff_axis;
				case Daldaren.Member.MemberType.Web:
					return EntityTypes.EntityTypeMember.sng_mbr_line_web;
				case Daldaren.Member.MemberType.DiagonalWeb:
					return EntityTypes.EntityTypeMember.sng_mbr_line_straight;
				case Daldaren.Member.MemberType.MidDblAngleVert:
					return EntityTypes.EntityTypeMember.sng_mbr_line_nominal;
				case Daldaren.Member.MemberType.DiagonalWebPi:
				// Two MemberTypes map to one entry here through stacked case labels; both produce
				// sng_mbr_line_pfc.
				case Daldaren.Member.MemberType.VerticalWebPi:
					return EntityTypes.EntityTypeMember.sng_mbr_line_pfc;
				case Daldaren.Member.MemberType.JusaTop:
					return EntityTypes.EntityTypeMember.sng_mbr_text_jtp;
				case Daldaren.Member.MemberType.GrainDirection:
					return EntityTypes.EntityTypeMember.sng_mbr_line_laminate_grain_direction;
				case Daldaren.Member.MemberType.EfMainChord:
					return EntityTypes.EntityTypeMember.sng_mbr_line_ef_chord_main;
				case Daldaren.Member.MemberType.RafterScissors:
					return EntityTypes.EntityTypeMember.sng_mbr_line_rfg_scissors;
				case Daldaren.Member.MemberType.RofAbove:
					return EntityTypes.EntityTypeMember.sng_mbr_line_fa_rof_above;
				case Daldaren.Member.MemberType.BottomChord:
					return EntityTypes.EntityTypeMember.sng_mbr_line_bottom_chord_line;
				case Daldaren.Member.MemberType.Bottompchord:
					return EntityTypes.EntityTypeMember.sng_mbr_line_center_line;
				case Daldaren.Member.MemberType.ClippedGableVertBrace:
					return EntityTypes.EntityTypeMember.sng_mbr_line_gable_studs;
				case Daldaren.Member.MemberType.VerticalWeb:
					return EntityTypes.EntityTypeMember.sng_mbr_line_frv;
				case Daldaren.Member.MemberType.EjackScissors:
					return EntityTypes.EntityTypeMember.sng_mbr_line_gable_web;
				case Daldaren.Member.MemberType.RloSupplementalToprtng:
					return EntityTypes.EntityTypeMember.sng_mbr_line_rlo_sup_toprtng;
				case Daldaren.Member.MemberType.CamberProfile:
					return EntityTypes.EntityTypeMember.sng_mbr_line_camber;
				case Daldaren.Member.MemberType.Action:
					return EntityTypes.EntityTypeMember.sng_mbr_text_action;
				case Daldaren.Member.MemberType.FaRstpExtMember:
					return EntityTypes.EntityTypeMember.sng_mbr_line_fa_rstp_ext;
				case Daldaren.Member.MemberType.StackChord:
					return EntityTypes.EntityTypeMember.sng_mbr_line_sup_stk_chord;
				case Daldaren.Member.MemberType.StackChordMiddle:
					return EntityTypes.EntityTypeMember.sng_mbr_line_jigline;
				case Daldaren.Member.MemberType.Atext:
					return EntityTypes.EntityTypeMember.sng_mbr_text_atext;
				case Daldaren.Member.MemberType.StraightPurlin:
					return EntityTypes.EntityTypeMember.sng_mbr_line_terminator_straight_purlin;
				case Daldaren.Member.MemberType.PsXbracing:
					return EntityTypes.EntityTypeMember.sng_mbr_line_ps_xbracing;
				case Daldaren.Member.MemberType.XpartNo:
					return EntityTypes.EntityTypeMember.sng_mbr_text_ps;
				case Daldaren.Member.MemberType.FaInflatbottomchord:
					return EntityTypes.EntityTypeMember.sng_mbr_line_fa_infl_atbottom_chord;
				case Daldaren.Member.MemberType.FaRstpToCsl:
					return EntityTypes.EntityTypeMember.sng_mbr_line_fa_toCsl;
				case Daldaren.Member.MemberType.EjackBevel:
				case Daldaren.Member.MemberType.MidBevel:
					return EntityTypes.EntityTypeMember.sng_mbr_line_rfg_scissors;
				case Daldaren.Member.MemberType.SeatCushion:
					return EntityTypes.EntityTypeMember.sng_mbr_line_seat_cushion;
				case Daldaren.Member.MemberType.RloAbove:
					return EntityTypes.EntityTypeMember.sng_mbr_line_rlo_above;
				case Daldaren.Member.MemberType.ExchangeLineAndNumber:
					return EntityTypes.EntityTypeMember.sng_mbr_line_exchange_line_number;
				case Daldaren.Member.MemberType.RsupplementalBottomchord:
					return EntityTypes.EntityTypeMember.sng_mbr_line_rlo_sup_bottomrtng;
				case Daldaren.Member.MemberType.FaIleftbottomchord:
					// FaIleftbottomchord goes to sng_mbr_line_user_defined, the same target as the
					// group of Fa* members handled further down.
					return EntityTypes.EntityTypeMember.sng_mbr_line_user_defined;
				case Daldaren.Member.MemberType.CopySourceLayout:
					return EntityTypes.EntityTypeMember.sng_mbr_line_copy_source_layout;
				case Daldaren.Member.MemberType.BaseTrussMask:
					return EntityTypes.EntityTypeMember.sng_mbr_line_base_truss_mask;
				case Daldaren.Member.MemberType.TopZoomLineOrLift:
					return EntityTypes.EntityTypeMember.sng_mbr_line_top_zoom_line_lift;
				case Daldaren.Member.MemberType.Abcd:
					return EntityTypes.EntityTypeMember.sng_mbr_line_abcd_nailing;
				case Daldaren.Member.MemberType.TwLine:
					return EntityTypes.EntityTypeMember.sng_mbr_line_top_chord_line;
				case Daldaren.Member.MemberType.FullPanelSplits:
					return EntityTypes.EntityTypeMember.sng_mbr_line_full_panel_splits;
				case Daldaren.Member.MemberType.RandomLine:
					return EntityTypes.EntityTypeMember.sng_mbr_line_random;
				case Daldaren.Member.MemberType.HorRigLineDrag:
					return EntityTypes.EntityTypeMember.sng_mbr_line_hor_rig;
				case Daldaren.Member.MemberType.GableStuds:
					return EntityTypes.EntityTypeMember.sng_mbr_line_line_supp;
				case Daldaren.Member.MemberType.PsNailerAngularCut:
					return EntityTypes.EntityTypeMember.sng_mbr_line_line_ps_nailer_angular_cut;
				case Daldaren.Member.MemberType.RloRspRop:
					return EntityTypes.EntityTypeMember.sng_mbr_line_rlo_rsp_rop;
				case Daldaren.Member.MemberType.LineExtension:
					return EntityTypes.EntityTypeMember.sng_mbr_line_extension;
				case Daldaren.Member.MemberType.Width:
					return EntityTypes.EntityTypeMember.sng_mbr_line_width;
				case Daldaren.Member.MemberType.Error:
					// Error maps to None, which is also the default result, so a caller cannot
					// tell an Error member from a MemberType this switch does not handle.
					return EntityTypes.EntityTypeMember.None;
				case Daldaren.Member.MemberType.FaLeftTopChord:
				case Daldaren.Member.MemberType.FaRightTopChord:
				case Daldaren.Member.MemberType.FaExtendedBcVert:
				case Daldaren.Member.MemberType.FaExtendedBcDiag:
				case Daldaren.Member.MemberType.FaLfsSplDiag:
				case Daldaren.Member.MemberType.FaLfsSplVert:
				case Daldaren.Member.MemberType.FaRfsSplWebs:
				case Daldaren.Member.MemberType.FaCornerBaseChord:
					// Eight Fa* member types collapse into the single user_defined entry.
					return EntityTypes.EntityTypeMember.sng_mbr_line_user_defined;
				case Daldaren.Member.MemberType.InvertedVeeTopChord:
					return EntityTypes.EntityTypeMember.sng_mbr_line_ef_chord_up;
				case Daldaren.Member.MemberType.VentilationVert:
					return EntityTypes.EntityTypeMember.sng_mbr_line_ventilation;
				case Daldaren.Member.MemberType.SawKerfLines:
					return EntityTypes.EntityTypeMember.sng_mbr_line_sawkerf;
				// Any MemberType without a case, including values added to the enum later,
				// silently becomes None rather than throwing, so new types must be added here to
				// be mapped.
				default:
					return EntityTypes.EntityTypeMember.None;
			}
		}
	}
}
