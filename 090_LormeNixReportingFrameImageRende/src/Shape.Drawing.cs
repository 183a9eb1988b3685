/*
 * Draws a truss-like shape's members onto an output context, plus the geometry queries that
 * support that drawing. The main Draw makes five passes over four member collections: pretend
 * members, pretend posi members, posi members on layer -1, regular members, then posi members on
 * layers 0 and 1. Within each pass a fixed chord-first ordering is applied, and either every part
 * or a single part is drawn. Regular members also get notches drawn and can be hatch-filled. Posi
 * members on layer 0 can be hatched too. The remaining methods look up joints and members by id,
 * find extreme and bottom-left points, and build a rough exterior outline from the chords.
 */
using LormeNix.Reporting.FrameImageHelper.CFGBase;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.CAM;
using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.FrameImageHelper.CFGOperation;
using LormeNix.Reporting.FrameImageHelper.CFGHandler;
using LormeNix.Reporting.FrameImageHelper.CFGHandler.InterfaceAbstract;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer {
    internal partial class Shape : ILoggable {

        #region draw

        /// <summary>
        /// Returns how many distinct part ids had at least one member drawn. A partId of 0 draws
        /// every part from 1 up to the highest part id present, one part at a time. Any other value
        /// draws only members whose PartId equals it, so the result is then 0 or 1. The five passes
        /// below run in a fixed order, and that order sets the sequence in which members reach the
        /// output. drawBlankPolygon selects DrawBlank instead of Draw, and drawOutlineOnly is
        /// passed through to Draw.
        /// </summary>
        public int Draw(OutputContext output, int partId, bool drawBlankPolygon, bool drawOutlineOnly = false) {
            // A set, so a part drawn by several members or several passes is counted once in the
            // return value.
            HashSet<int> drawnPartIdSet = new HashSet<int>();

            // Shared by every pass below; each sub-pass overwrites it before the member loop reads
            // it, so its starting value is never used for filtering.
            CutMemberType memberType = CutMemberType.cmrOther;

            // First pass: pretend members on layer 0. The obsolete DrawBlank overload is called
            // here with the compiler warning suppressed around the call.
            if (_pretendMembers.Count > 0) {
                // Starting at -1 means that if every member has PartId 0 or less, the part loop
                // below never runs and nothing from this list is drawn.
                int maxPartId = -1;

                // Part 0 means all parts, drawn part by part in ascending id order.
                if (partId == 0) {
                    foreach (Member member in _pretendMembers) {
                        if (member.PartId > maxPartId) { maxPartId = member.PartId; }
                    }    //Find max part id.

                    // For example, with members in parts 1 and 3 the loop visits 1, 2 and 3. Part
                    // 2 draws nothing and adds nothing to the set. Members with PartId 0 or
                    // negative are skipped in this mode.
                    for (int currentPartId = 1; currentPartId <= maxPartId; currentPartId++) {
                        // Four sub-passes per part: 0 draws non-vertical top chords, 1 draws
                        // bottom chords, 2 draws vertical top chords, and 3 draws every member
                        // that is neither a top nor a bottom chord. Each qualifying member
                        // therefore lands in exactly one sub-pass.
                        for (int memberTypeIndex = 0; memberTypeIndex < 4; memberTypeIndex++) {
                            bool extraCheck = false;

                            if (memberTypeIndex == 0) {
                                memberType = CutMemberType.cmrTopChord;
                            } else if (memberTypeIndex == 1) {
                                memberType = CutMemberType.cmrBottomChord;
                            } else if (memberTypeIndex == 2) {
                                // Top chord again, but extraCheck flips the IsVertical test below
                                // so that vertical top chords come after bottom chords instead of
                                // with the other top chords.
                                memberType = CutMemberType.cmrTopChord;
                                extraCheck = true;
                            } else if (memberTypeIndex == 3) {
                                // cmrOther members match directly in the type test below; other
                                // non-chord types are caught by the else branch, which only fires
                                // on this last sub-pass.
                                memberType = CutMemberType.cmrOther;
                            }

                            foreach (Member member in _pretendMembers) {
                                bool drawMyMember = false;

                                // Only layer 0 pretend members take part; other layers are left to
                                // the layer-based Draw overload.
                                if (member.LayerId == 0) {
                                    if (member.MemberType == memberType) {
                                        if (memberType == CutMemberType.cmrTopChord) {
                                            if (extraCheck) {
                                                if (member.IsVertical(false)) { drawMyMember = true; }
                                            } else {
                                                if (!member.IsVertical(false)) { drawMyMember = true; }
                                            }
                                        } else {    //Deduct if the member is not vertical or horizontal such as diagonal will be vertical.
                                            drawMyMember = true;
                                        }
                                    } else {
                                        // Catch-all for sub-pass 3: any type except the two chord
                                        // types, such as bracing or strongbacks, is drawn here,
                                        // and only here.
                                        if (memberTypeIndex == 3 && member.MemberType != CutMemberType.cmrTopChord && member.MemberType != CutMemberType.cmrBottomChord) {
                                            drawMyMember = true;
                                        }
                                    }
                                }

                                // Strongback members pass the type filter like any other, but are
                                // dropped here unless _drawStrongbackBlocks is set.
                                if (drawMyMember == true) {
                                    drawMyMember = !(member.MemberType == CutMemberType.cmrStrongback) || _drawStrongbackBlocks;
                                }

                                if (drawMyMember == true) {
                                    // The type and layer filter is checked before the part, so the
                                    // same member list is rescanned once per part and sub-pass,
                                    // which is four scans per part id.
                                    if (member.PartId == currentPartId) {
                                        drawnPartIdSet.Add(member.PartId);
                                        // DrawBlank and Draw are alternatives; only one of them
                                        // runs for a member.
                                        if (drawBlankPolygon) {
#pragma warning disable CS0612 // Type or member is obsolete
                                            member.DrawBlank(output);
#pragma warning restore CS0612 // Type or member is obsolete
                                        } else {
                                            member.Draw(output, drawOutlineOnly);
                                        }
                                    }
                                }
                            }
                        }
                    }
                } else {
                    // Single-part branch: the same four sub-passes as above, without the outer
                    // part loop and without computing maxPartId.
                    for (int memberTypeIndex = 0; memberTypeIndex < 4; memberTypeIndex++) {
                        bool extraCheck = false;

                        if (memberTypeIndex == 0) {
                            memberType = CutMemberType.cmrTopChord;
                        } else if (memberTypeIndex == 1) {
                            memberType = CutMemberType.cmrBottomChord;
                        } else if (memberTypeIndex == 2) {
                            memberType = CutMemberType.cmrTopChord;
                            extraCheck = true;
                        } else if (memberTypeIndex == 3) {
                            memberType = CutMemberType.cmrOther;
                        }

                        foreach (Member member in _pretendMembers) {
                            bool drawMyMember = false;

                            if (member.LayerId == 0) {
                                if (member.MemberType == memberType) {
                                    if (memberType == CutMemberType.cmrTopChord) {
                                        if (extraCheck) {
                                            if (member.IsVertical(false)) { drawMyMember = true; }
                                        } else {
                                            if (!member.IsVertical(false)) { drawMyMember = true; }
                                        }
                                    } else {    //Deduct if the member is not vertical or horizontal such as diagonal will be vertical.
                                        drawMyMember = true;
                                    }
                                } else {
                                    if (memberTypeIndex == 3 && member.MemberType != CutMemberType.cmrTopChord && member.MemberType != CutMemberType.cmrBottomChord) {
                                        drawMyMember = true;
                                    }
                                }
                            }

                            if (drawMyMember == true) {
                                drawMyMember = !(member.MemberType == CutMemberType.cmrStrongback) || _drawStrongbackBlocks;
                            }

                            if (drawMyMember == true) {
                                // Exact match only, so a negative partId draws nothing and the
                                // method returns 0 for this pass.
                                if (member.PartId == partId) {
                                    drawnPartIdSet.Add(member.PartId);
                                    if (drawBlankPolygon) {
#pragma warning disable CS0612 // Type or member is obsolete
                                        member.DrawBlank(output);
#pragma warning restore CS0612 // Type or member is obsolete
                                    } else {
                                        member.Draw(output, drawOutlineOnly);
                                    }
                                }
                            }
                        }
                    }
                }
            }   //Draw obsolete  pretend member.

            // Second pass: pretend posi members on layer 0, using the same ordering, filters and
            // obsolete DrawBlank call as the first pass.
            if (_pretendPosiMembers.Count > 0) {
                int maxPartId = -1;

                if (partId == 0) {
                    foreach (Member member in _pretendPosiMembers) {
                        // Same maximum search as the first pass, written with Math.Max; an empty
                        // list is already excluded by the Count check.
                        maxPartId = Math.Max(member.PartId, maxPartId);
                    }    //Find max part id.

                    for (int currentPartId = 1; currentPartId <= maxPartId; currentPartId++) {
                        for (int memberTypeIndex = 0; memberTypeIndex < 4; memberTypeIndex++) {
                            bool extraCheck = false;

                            if (memberTypeIndex == 0) {
                                memberType = CutMemberType.cmrTopChord;
                            } else if (memberTypeIndex == 1) {
                                memberType = CutMemberType.cmrBottomChord;
                            } else if (memberTypeIndex == 2) {
                                memberType = CutMemberType.cmrTopChord;
                                extraCheck = true;
                            } else if (memberTypeIndex == 3) {
                                memberType = CutMemberType.cmrOther;
                            }

                            foreach (Member member in _pretendPosiMembers) {
                                bool drawMyMember = false;

                                if (member.LayerId == 0) {
                                    if (member.MemberType == memberType) {
                                        if (memberType == CutMemberType.cmrTopChord) {
                                            if (extraCheck) {
                                                if (member.IsVertical(false)) { drawMyMember = true; }
                                            } else {
                                                if (!member.IsVertical(false)) { drawMyMember = true; }
                                            }
                                        } else {    //Deduct if the member is not vertical or horizontal such as diagonal will be vertical.
                                            drawMyMember = true;
                                        }
                                    } else {
                                        if (memberTypeIndex == 3 && member.MemberType != CutMemberType.cmrTopChord && member.MemberType != CutMemberType.cmrBottomChord) {
                                            drawMyMember = true;
                                        }
                                    }
                                }

                                if (drawMyMember == true) {
                                    drawMyMember = !(member.MemberType == CutMemberType.cmrStrongback) || _drawStrongbackBlocks;
                                }

                                if (drawMyMember == true) {
                                    if (member.PartId == currentPartId) {
                                        drawnPartIdSet.Add(member.PartId);
                                        if (drawBlankPolygon) {
#pragma warning disable CS0612 // Type or member is obsolete
                                            member.DrawBlank(output);
#pragma warning restore CS0612 // Type or member is obsolete
                                        } else {
                                            member.Draw(output, drawOutlineOnly);
                                        }
                                    }
                                }
                            }
                        }
                    }
                } else {
                    for (int memberTypeIndex = 0; memberTypeIndex < 4; memberTypeIndex++) {
                        bool extraCheck = false;

                        if (memberTypeIndex == 0) {
                            memberType = CutMemberType.cmrTopChord;
                        } else if (memberTypeIndex == 1) {
                            memberType = CutMemberType.cmrBottomChord;
                        } else if (memberTypeIndex == 2) {
                            memberType = CutMemberType.cmrTopChord;
                            extraCheck = true;
                        } else if (memberTypeIndex == 3) {
                            memberType = CutMemberType.cmrOther;
                        }

                        foreach (Member member in _pretendPosiMembers) {
                            bool drawMyMember = false;

                            if (member.LayerId == 0) {
                                if (member.MemberType == memberType) {
                                    if (memberType == CutMemberType.cmrTopChord) {
                                        if (extraCheck) {
                                            if (member.IsVertical(false)) { drawMyMember = true; }
                                        } else {
                                            if (!member.IsVertical(false)) { drawMyMember = true; }
                                        }
                                    } else {    //Deduct if the member is not vertical or horizontal such as diagonal will be vertical.
                                        drawMyMember = true;
                                    }
                                } else {
                                    if (memberTypeIndex == 3 && member.MemberType != CutMemberType.cmrTopChord && member.MemberType != CutMemberType.cmrBottomChord) {
                                        drawMyMember = true;
                                    }
                                }
                            }

                            if (drawMyMember == true) {
                                drawMyMember = !(member.MemberType == CutMemberType.cmrStrongback) || _drawStrongbackBlocks;
                            }

                            if (drawMyMember == true) {
                                if (member.PartId == partId) {
                                    drawnPartIdSet.Add(member.PartId);
                                    if (drawBlankPolygon) {
#pragma warning disable CS0612 // Type or member is obsolete
                                        member.DrawBlank(output);
#pragma warning restore CS0612 // Type or member is obsolete
                                    } else {
                                        member.Draw(output, drawOutlineOnly);
                                    }
                                }
                            }
                        }
                    }
                }
            }   //Draw obsolete pretend posi member.

            // Third pass: posi members on layer -1. They are drawn before the regular members,
            // while posi members on layers 0 and 1 are drawn in the last pass.
            if (_posiMembers.Count > 0) {
                int maxPartId = -1;

                if (partId == 0) {
                    foreach (Member member in _posiMembers) {
                        maxPartId = Math.Max(maxPartId, member.PartId);
                    }    //Find max part id.

                    for (int currentPartId = 1; currentPartId <= maxPartId; currentPartId++) {
                        for (int memberTypeIndex = 0; memberTypeIndex < 4; memberTypeIndex++) {
                            bool extraCheck = false;

                            if (memberTypeIndex == 0) {
                                memberType = CutMemberType.cmrTopChord;
                            } else if (memberTypeIndex == 1) {
                                memberType = CutMemberType.cmrBottomChord;
                            } else if (memberTypeIndex == 2) {
                                memberType = CutMemberType.cmrTopChord;
                                extraCheck = true;
                            } else if (memberTypeIndex == 3) {
                                memberType = CutMemberType.cmrOther;
                            }

                            foreach (Member member in _posiMembers) {
                                bool drawMyMember = false;

                                // Layer -1 here, unlike every other pass in this method; this
                                // filter and the layer 0/1 filter of the last pass do not overlap,
                                // so no posi member is drawn twice.
                                if (member.LayerId == -1) {
                                    if (member.MemberType == memberType) {
                                        if (memberType == CutMemberType.cmrTopChord) {
                                            if (extraCheck) {
                                                if (member.IsVertical(false)) { drawMyMember = true; }
                                            } else {
                                                if (!member.IsVertical(false)) { drawMyMember = true; }
                                            }
                                        } else {    //Deduct if the member is not vertical or horizontal such as diagonal will be vertical.
                                            drawMyMember = true;
                                        }
                                    } else {
                                        if (memberTypeIndex == 3 && member.MemberType != CutMemberType.cmrTopChord && member.MemberType != CutMemberType.cmrBottomChord) {
                                            drawMyMember = true;
                                        }
                                    }
                                }

                                if (drawMyMember == true) {
                                    drawMyMember = !(member.MemberType == CutMemberType.cmrStrongback) || _drawStrongbackBlocks;
                                }

                                if (drawMyMember == true) {
                                    if (member.PartId == currentPartId) {
                                        drawnPartIdSet.Add(member.PartId);
                                        if (drawBlankPolygon) {
#pragma warning disable CS0612 // Type or member is obsolete
                                            member.DrawBlank(output);
#pragma warning restore CS0612 // Type or member is obsolete
                                        } else {
                                            member.Draw(output, drawOutlineOnly);
                                        }
                                    }
                                }
                            }
                        }
                    }
                } else {
                    for (int memberTypeIndex = 0; memberTypeIndex < 4; memberTypeIndex++) {
                        bool extraCheck = false;

                        if (memberTypeIndex == 0) {
                            memberType = CutMemberType.cmrTopChord;
                        } else if (memberTypeIndex == 1) {
                            memberType = CutMemberType.cmrBottomChord;
                        } else if (memberTypeIndex == 2) {
                            memberType = CutMemberType.cmrTopChord;
                            extraCheck = true;
                        } else if (memberTypeIndex == 3) {
                            memberType = CutMemberType.cmrOther;
                        }

                        foreach (Member member in _posiMembers) {
                            bool drawMyMember = false;

                            if (member.LayerId == -1) {
                                if (member.MemberType == memberType) {
                                    if (memberType == CutMemberType.cmrTopChord) {
                                        if (extraCheck) {
                                            if (member.IsVertical(false)) { drawMyMember = true; }
                                        } else {
                                            if (!member.IsVertical(false)) { drawMyMember = true; }
                                        }
                                    } else {    //Deduct if the member is not vertical or horizontal such as diagonal will be vertical.
                                        drawMyMember = true;
                                    }
                                } else {
                                    if (memberTypeIndex == 3 && member.MemberType != CutMemberType.cmrTopChord && member.MemberType != CutMemberType.cmrBottomChord) {
                                        drawMyMember = true;
                                    }
                                }
                            }

                            if (drawMyMember == true) {
                                drawMyMember = !(member.MemberType == CutMemberType.cmrStrongback) || _drawStrongbackBlocks;
                            }

                            if (drawMyMember == true) {
                                if (member.PartId == partId) {
                                    drawnPartIdSet.Add(member.PartId);
                                    if (drawBlankPolygon) {
#pragma warning disable CS0612 // Type or member is obsolete
                                        member.DrawBlank(output);
#pragma warning restore CS0612 // Type or member is obsolete
                                    } else {
                                        member.Draw(output, drawOutlineOnly);
                                    }
                                }
                            }
                        }
                    }
                }
            }   //Draw posi member.

            // Fourth pass: regular members on layer 0. This is the only pass that draws notches
            // and applies per-type hatch filling.
            if (_members.Count > 0) {
                int maxPartId = -1;

                if (partId == 0) {
                    foreach (Member member in _members) {
                        maxPartId = Math.Max(member.PartId, maxPartId);
                    }    //Find max part id.

                    for (int currentPartId = 1; currentPartId <= maxPartId; currentPartId++) {
                        for (int memberTypeIndex = 0; memberTypeIndex < 4; memberTypeIndex++) {
                            bool extraCheck = false;

                            if (memberTypeIndex == 0) {
                                memberType = CutMemberType.cmrTopChord;
                            } else if (memberTypeIndex == 1) {
                                memberType = CutMemberType.cmrBottomChord;
                            } else if (memberTypeIndex == 2) {
                                memberType = CutMemberType.cmrTopChord;
                                extraCheck = true;
                            } else if (memberTypeIndex == 3) {
                                memberType = CutMemberType.cmrOther;
                            }

                            foreach (Member member in _members) {
                                bool drawMyMember = false;

                                if (member.LayerId == 0) {
                                    if (member.MemberType == memberType) {
                                        if (memberType == CutMemberType.cmrTopChord) {
                                            if (extraCheck) {
                                                if (member.IsVertical(false)) { drawMyMember = true; }
                                            } else {
                                                if (!member.IsVertical(false)) { drawMyMember = true; }
                                            }
                                        } else {    //Deduct if the member is not vertical or horizontal such as diagonal will be vertical.
                                            drawMyMember = true;
                                        }
                                    } else {
                                        if (memberTypeIndex == 3 && member.MemberType != CutMemberType.cmrTopChord && member.MemberType != CutMemberType.cmrBottomChord) {
                                            drawMyMember = true;
                                        }
                                    }
                                }

                                if (drawMyMember == true) {
                                    drawMyMember = !(member.MemberType == CutMemberType.cmrStrongback) || _drawStrongbackBlocks;
                                }

                                if (drawMyMember == true) {
                                    if (member.PartId == currentPartId) {
                                        drawnPartIdSet.Add(member.PartId);
                                        if (drawBlankPolygon) {
                                            // The non-obsolete DrawBlank call; unlike the pretend
                                            // passes, no warning suppression is needed.
                                            member.DrawBlank(output);
                                        } else {
                                            // Hatch filling is decided per member from the options
                                            // and the member type; see
                                            // IsMemberHatchingFillingRequired.
                                            bool hatchAndFillRequired = IsMemberHatchingFillingRequired(member);
                                            member.Draw(output, drawOutlineOnly, hatchAndFillRequired);
                                        }
                                        // Notches are drawn after the member whether it was drawn
                                        // blank or normally, looked up by the member's Id.
                                        DrawNotches(output, member.Id);
                                    }
                                }
                            }
                        }
                    }
                } else {
                    for (int memberTypeIndex = 0; memberTypeIndex < 4; memberTypeIndex++) {
                        bool extraCheck = false;

                        if (memberTypeIndex == 0) {
                            memberType = CutMemberType.cmrTopChord;
                        } else if (memberTypeIndex == 1) {
                            memberType = CutMemberType.cmrBottomChord;
                        } else if (memberTypeIndex == 2) {
                            memberType = CutMemberType.cmrTopChord;
                            extraCheck = true;
                        } else if (memberTypeIndex == 3) {
                            memberType = CutMemberType.cmrOther;
                        }

                        foreach (Member member in _members) {
                            bool drawMyMember = false;

                            if (member.LayerId == 0) {
                                if (member.MemberType == memberType) {
                                    if (memberType == CutMemberType.cmrTopChord) {
                                        if (extraCheck) {
                                            if (member.IsVertical(false)) { drawMyMember = true; }
                                        } else {
                                            if (!member.IsVertical(false)) { drawMyMember = true; }
                                        }
                                    } else {    //Deduct if the member is not vertical or horizontal such as diagonal will be vertical.
                                        drawMyMember = true;
                                    }
                                } else {
                                    if (memberTypeIndex == 3 && member.MemberType != CutMemberType.cmrTopChord && member.MemberType != CutMemberType.cmrBottomChord) {
                                        drawMyMember = true;
                                    }
                                }
                            }

                            if (drawMyMember == true) {
                                drawMyMember = !(member.MemberType == CutMemberType.cmrStrongback) || _drawStrongbackBlocks;
                            }

                            if (drawMyMember == true) {
                                if (member.PartId == partId) {
                                    drawnPartIdSet.Add(member.PartId);
                                    if (drawBlankPolygon) {
                                        member.DrawBlank(output);
                                    } else {
                                        bool hatchAndFillRequired = IsMemberHatchingFillingRequired(member);
                                        member.Draw(output, drawOutlineOnly, hatchAndFillRequired);
                                    }
                                    // Runs after either drawing call, matching the all-parts
                                    // branch so single-part output carries the same notches.
                                    DrawNotches(output, member.Id);
                                }
                            }
                        }
                    }
                }
            }

            // Fifth pass: posi members on layers 0 and 1, drawn after the regular members.
            if (_posiMembers.Count > 0) {
                int maxPartId = -1;

                if (partId == 0) {
                    foreach (Member member in _posiMembers) {
                        maxPartId = Math.Max(member.PartId, maxPartId);
                    }    //Find max part id.

                    for (int currentPartId = 1; currentPartId <= maxPartId; currentPartId++) {
                        for (int memberTypeIndex = 0; memberTypeIndex < 4; memberTypeIndex++) {
                            bool extraCheck = false;

                            if (memberTypeIndex == 0) {
                                memberType = CutMemberType.cmrTopChord;
                            } else if (memberTypeIndex == 1) {
                                memberType = CutMemberType.cmrBottomChord;
                            } else if (memberTypeIndex == 2) {
                                memberType = CutMemberType.cmrTopChord;
                                extraCheck = true;
                            } else if (memberTypeIndex == 3) {
                                memberType = CutMemberType.cmrOther;
                            }

                            foreach (Member member in _posiMembers) {
                                bool drawMyMember = false;

                                // Two layers are accepted here, unlike the single-layer filters of
                                // the other passes.
                                if ((member.LayerId == 0) || (member.LayerId == 1)) {
                                    if (member.MemberType == memberType) {
                                        if (memberType == CutMemberType.cmrTopChord) {
                                            if (extraCheck) {
                                                if (member.IsVertical(false)) { drawMyMember = true; }
                                            } else {
                                                if (!member.IsVertical(false)) { drawMyMember = true; }
                                            }
                                        } else {    //Deduct if the member is not vertical or horizontal such as diagonal will be vertical.
                                            drawMyMember = true;
                                        }
                                    } else {
                                        if (memberTypeIndex == 3 && member.MemberType != CutMemberType.cmrTopChord && member.MemberType != CutMemberType.cmrBottomChord) {
                                            drawMyMember = true;
                                        }
                                    }
                                }

                                if (drawMyMember == true) {
                                    drawMyMember = !(member.MemberType == CutMemberType.cmrStrongback) || _drawStrongbackBlocks;
                                }

                                if (drawMyMember == true) {
                                    if (member.PartId == currentPartId) {
                                        drawnPartIdSet.Add(member.PartId);
                                        if (drawBlankPolygon) {
                                            member.DrawBlank(output);
                                        } else {
                                            member.Draw(output, drawOutlineOnly);
                                            // Hatching of matching posi struts is applied to
                                            // layer 0 struts, and the single-part branch below
                                            // does the same, so a per-part image matches the
                                            // full image.
                                            if (_options.HatchFillMatchingPosiStruts && member.LayerId == 0) {
                                                FillPolygonWithHatching(output, member);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                } else {
                    for (int memberTypeIndex = 0; memberTypeIndex < 4; memberTypeIndex++) {
                        bool extraCheck = false;

                        if (memberTypeIndex == 0) {
                            memberType = CutMemberType.cmrTopChord;
                        } else if (memberTypeIndex == 1) {
                            memberType = CutMemberType.cmrBottomChord;
                        } else if (memberTypeIndex == 2) {
                            memberType = CutMemberType.cmrTopChord;
                            extraCheck = true;
                        } else if (memberTypeIndex == 3) {
                            memberType = CutMemberType.cmrOther;
                        }

                        foreach (Member member in _posiMembers) {
                            bool drawMyMember = false;

                            if ((member.LayerId == 0) || (member.LayerId == 1)) {
                                if (member.MemberType == memberType) {
                                    if (memberType == CutMemberType.cmrTopChord) {
                                        if (extraCheck) {
                                            if (member.IsVertical(false)) { drawMyMember = true; }
                                        } else {
                                            if (!member.IsVertical(false)) { drawMyMember = true; }
                                        }
                                    } else {    //Deduct if the member is not vertical or horizontal such as diagonal will be vertical.
                                        drawMyMember = true;
                                    }
                                } else {
                                    if (memberTypeIndex == 3 && member.MemberType != CutMemberType.cmrTopChord && member.MemberType != CutMemberType.cmrBottomChord) {
                                        drawMyMember = true;
                                    }
                                }
                            }

                            if (drawMyMember == true) {
                                drawMyMember = !(member.MemberType == CutMemberType.cmrStrongback) || _drawStrongbackBlocks;
                            }

                            if (drawMyMember == true) {
                                if (member.PartId == partId) {
                                    drawnPartIdSet.Add(member.PartId);
                                    if (drawBlankPolygon) {
                                        member.DrawBlank(output);
                                    } else {
                                        member.Draw(output, drawOutlineOnly);
                                        // The same layer 0 hatching rule as the all-parts branch.
                                        // Layer 1 posi members are never hatched, and no hatching
                                        // is applied when drawing blank.
                                        if (_options.HatchFillMatchingPosiStruts && member.LayerId == 0) {
                                            FillPolygonWithHatching(output, member);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Counts distinct part ids across all five passes. A part drawn only by pretend
            // members still counts.
            return drawnPartIdSet.Count;
        }   //Draw member.

        /// <summary>
        /// True when the options ask for hatch filling of T-stiffener braces and the member is one,
        /// or ask for it for I-stiffener braces and the member is one.
        /// </summary>
        public bool IsMemberHatchingFillingRequired(Member member) {
            // && binds tighter than ||, so each option is paired only with its own member type.
            return _options.HatchFillTStiffenerMemberBracing && member.MemberType == CutMemberType.cmrTStiffenerBrace ||
                _options.HatchFillIStiffenerMemberBracing && member.MemberType == CutMemberType.cmrIStiffenerBrace;
        }   //IsMemberHatchingFillingRequired.

        /// <summary>
        /// Cross-hatches the member's polygon using its line colour, then restores the pen that was
        /// active before, so later drawing is unaffected.
        /// </summary>
        public void FillPolygonWithHatching(OutputContext output, Member member) {
            // The spacing is 2 points converted to world units and then doubled, so it stays at a
            // fixed on-page distance whatever the drawing scale.
            double gap = output.ConvertPointsToWorldUnits(2) * 2;
            // Two hatch directions at right angles produce a diamond cross-hatch.
            double[] angles = { 45, -45 };
            // Saved so the pen selected just below for the hatching does not leak into whatever is
            // drawn next.
            Graphics.Pen saveLineSettings = output.CurrentPen;
            // Selects the main pen in the member's colour so the hatching matches the member
            // outline.
            output.SelectPen(PenList.Main, member.LineColour);
            output.FillHatchedWorldPolygon(member.Points, angles, gap);
            output.CurrentPen = saveLineSettings;
        }   //FillPolygonWithHatching.

        /// <summary>
        /// Asks the first joint with a matching id whether it is a slider. Returns false when no
        /// joint has that id.
        /// </summary>
        public bool IsSlider(int jointId) {
            // Linear search in _joints order; if ids repeat, only the first match is consulted.
            foreach (Joint joint in _joints) {
                if (joint.Id == jointId) {
                    return joint.IsSlider();
                }
            }

            return (false);
        }   //IsSlider.

        /// <summary>
        /// Delegates to Joint.IsOfType on the first joint with the given id. Returns false when the
        /// id is not found.
        /// </summary>
        public bool IsJointOfType(int jointId, CutMemberType memberType, bool checkMemberReference) {
            foreach (Joint joint in _joints) {
                if (joint.Id == jointId) {
                    return joint.IsOfType(memberType, checkMemberReference);
                }
            }

            return false;
        }   //IsJointOfType.

        /// <summary>
        /// Finds the first regular member whose Id matches, ignoring case, and compares its type.
        /// Returns false when no member matches. Pretend and posi members are not searched.
        /// </summary>
        public bool IsMemberOfType(string memberId, CutMemberType memberType) {
            foreach (Member member in _members) {
                // string.Compare with ignoreCase true, so ids that differ only in letter case are
                // treated as the same member.
                if (string.Compare(member.Id, memberId, true) == 0) {
                    return memberType == member.MemberType;
                }
            }

            return false;
        }   //IsMemberOfType.

        /// <summary>
        /// True when any regular member has this type; pretend, posi and plywood items are not
        /// considered.
        /// </summary>
        internal bool HasMemberOfType(CutMemberType memberType) {
            foreach (Member member in _members) {
                if (memberType == member.MemberType) { return true; }
            }

            return false;
        }   //HasMemberOfType.

        #endregion

        #region Draw joint

        /// <summary>
        /// Draws every member on one layer in the order pretend, regular, posi, with no chord
        /// ordering and no strongback filter. A partId of 0 draws all parts, including members
        /// whose PartId is 0, which the other Draw skips. Nothing is counted or returned.
        /// </summary>
        public void Draw(OutputContext output, int layerId, int partId, bool forJointDrawing = false) {
            foreach (Member member in _pretendMembers) {
                if (member.LayerId == layerId) {
                    // Unlike the other Draw overload, part 0 here is a plain wildcard tested per
                    // member rather than a loop over part ids.
                    if (member.PartId == partId || partId == 0) {
                        member.Draw(output, false);
                    }
                }
            }

            foreach (Member member in _members) {
                if (member.LayerId == layerId) {
                    if (member.PartId == partId || partId == 0) {
                        // When forJointDrawing is set, the layer id is passed as the last
                        // argument; otherwise 0 is passed. Hatch filling is always off here.
                        member.Draw(output, false, false, forJointDrawing ? layerId : 0);
                        // Notches are drawn only for regular members, as in the main Draw.
                        DrawNotches(output, member.Id);
                    }
                }
            }

            // Posi members are drawn last, so they follow the regular members and notches in
            // output order.
            foreach (Member member in _posiMembers) {
                if (member.LayerId == layerId) {
                    if (member.PartId == partId || partId == 0) {
                        member.Draw(output, false);
                    }
                }
            }
        }   //Draw.

        #endregion

        public bool IsEmpty() {
            // Pretend members are not counted. A null _plywoodSheets counts as zero sheets through
            // the ?. and ?? chain.
            return _members.Count == 0 && _posiMembers.Count == 0 && (_plywoodSheets?.Count ?? 0) == 0;
        }   //IsEmpty.

        /// <summary>
        /// Walks the regular members and keeps a candidate from each that reports a bottom-left
        /// point. Returns Vector2.Origin when no member reports one.
        /// </summary>
        public Vector2 CalculateBottomLeft() {
            // Returned unchanged if no member yields a point.
            Vector2 bottomLeft = Vector2.Origin;
            bool first = true;

            foreach (Member member in _members) {
                if (member.TryFindBottomLeft(out Vector2 point)) {
                    if (first) {
                        first = false;
                        bottomLeft = point;
                    } else {
                        // A candidate replaces the current point only if it has a strictly larger
                        // Y and an X no larger. For example, with current (5,2), the point (4,3)
                        // replaces it, while (6,3) and (4,1) do not. Because each step only
                        // compares with the latest winner, the result can depend on member order.
                        if (point.Y > bottomLeft.Y && point.X <= bottomLeft.X) {
                            bottomLeft = point;
                        }
                    }
                }
            }

            return bottomLeft;
        }   //CalculateBottomLeft.

        /// <summary>
        /// Fills four slots in a fixed order: leftmost, rightmost, topmost, bottommost. Callers
        /// index the collection by that order.
        /// </summary>
        public void GetExtremePoint(out Vector2Collection extremePoints) {
            extremePoints = new Vector2Collection(4);
            extremePoints.Add(FindExtremity(ExtremityType.Leftmost));
            extremePoints.Add(FindExtremity(ExtremityType.Rightmost));
            extremePoints.Add(FindExtremity(ExtremityType.Topmost));
            extremePoints.Add(FindExtremity(ExtremityType.Bottommost));
        }   //GetExtremePoint.

        /// <summary>
        /// Finds the member point that ranks highest under a two-level ordering, among members of
        /// the given type, where cmrNone means any type. highestFirst chooses whether Y or X is the
        /// primary key, and the other key breaks ties. Returns false, with the point at the origin
        /// and a null member, when no matching member has any points.
        /// </summary>
        public bool TryFindExtremeMemberPoint(CutMemberType memberType, bool isHighest, bool isLeftMost, bool highestFirst, out Vector2 extremePoint, out Member extremeMember) {
            extremePoint = Vector2.Origin;
            extremeMember = null;

            IComparer<Vector2> comparer1;
            IComparer<Vector2> comparer2;

            // The isHighest and isLeftMost flags pick ascending or descending comparers for Y and
            // X, and highestFirst decides which comparer is consulted first.
            if (highestFirst) {
                comparer1 = isHighest ? Vector2.CompareDescendingY : Vector2.CompareAscendingY;
                comparer2 = isLeftMost ? Vector2.CompareDescendingX : Vector2.CompareAscendingX;
            } else {
                comparer1 = isLeftMost ? Vector2.CompareDescendingX : Vector2.CompareAscendingX;
                comparer2 = isHighest ? Vector2.CompareDescendingY : Vector2.CompareAscendingY;
            }

            foreach (Member member in _members) {
                // cmrNone acts as a wildcard that matches every member type.
                if (memberType == CutMemberType.cmrNone || memberType == member.MemberType) {
                    // Seeds with the first point of the first matching member that has points, so
                    // later comparisons never run against the origin placeholder.
                    if (extremeMember == null && member.Points.Count > 0) {
                        extremeMember = member;
                        extremePoint = member.Points[0];
                    }

                    foreach (Vector2 point in member.Points) {
                        // Points within 1e-4 of the current best are treated as the same point and
                        // skipped, so a coincident point on another member does not take over the
                        // result.
                        if (point.Distance(extremePoint) > 1.0E-4D) {
                            int compareReturn = comparer1.Compare(point, extremePoint);
                            if (compareReturn == 0) {
                                compareReturn = comparer2.Compare(point, extremePoint);
                            }
                            // Strictly greater, so on a full tie under both comparers the earlier
                            // member and point are kept.
                            if (compareReturn > 0) {
                                extremeMember = member;
                                extremePoint = point;
                            }
                        }
                    }
                }
            }

            // The point can be on any matching member; extremeMember names the one that owns it.
            return (extremeMember != null);
        }   //TryFindExtremeMemberPoint.

        /// <summary>
        /// Finds the requested extremity over all regular members, then widens it with any plywood
        /// sheets. The first member seeds the value and later ones go through UpdateExtremity.
        /// Returns Vector2.Origin when there are no members and no sheets.
        /// </summary>
        public Vector2 FindExtremity(ExtremityType extremityType) {
            bool first = true;
            Vector2 extremity = Vector2.Origin;

            foreach (Member member in _members) {
                // The second argument is passed as true for every member.
                Vector2 point = member.GetExtremity(extremityType, true);

                if (first) {
                    extremity = point;
                    first = false;
                } else {
                    UpdateExtremity(extremityType, point, ref extremity);
                }
            }

            // Sheets never seed the value. Each one is merged into whatever the members produced,
            // which is Vector2.Origin when _members is empty.
            if (_plywoodSheets != null) {
                foreach (Plywood sheet in _plywoodSheets) {
                    Vector2 point = sheet.FindExtremity(extremityType);
                    UpdateExtremity(extremityType, point, ref extremity);
                }
            }

            return extremity;
        }   //FindExtremity.

        /// <summary>
        /// Returns the ids of every regular member whose OverlapPoint accepts the point, in
        /// _members order. The list is empty when none does.
        /// </summary>
        public List<string> FindPointMembers(Vector2 point) {
            List<string> memberIds = new List<string>();

            foreach (Member member in _members) {
                if (member.OverlapPoint(point)) { memberIds.Add(member.Id); }
            }

            return memberIds;
        }   //FindPointMembers.

        /// <summary>
        /// Returns the ids of regular members whose ContainPoint accepts the stored _apex point, in
        /// _members order. The list is empty when none does.
        /// </summary>
        public List<string> FindApexMembers() {
            List<string> memberIds = new List<string>();

            foreach (Member member in _members) {
                if (member.ContainPoint(_apex)) { memberIds.Add(member.Id); }
            }

            return memberIds;
        }   //FindApexMembers.

        /// <summary>
        /// Finds a joint that holds memberId and has the given point. The first search uses the end
        /// type reported by the joint. If that finds nothing, a second search passes end type 3
        /// instead. On success, endType holds the joint's reported value, not 3. On failure it
        /// returns -1 with both out values set to -1.
        /// </summary>
        public int JointFromPoint(Vector2 point, string memberId, out int endType, out int pointIndex) {
            int jointId = -1;

            foreach (Joint joint in _joints) {
                // ContainsJoint gives the member's index within the joint, negative when absent,
                // and sets endType. Only a positive endType is used.
                int memberIndex = joint.ContainsJoint(memberId, out endType);

                if (memberIndex >= 0) {
                    if (endType > 0) {
                        if (joint.IsPointPresent(point, endType, memberIndex, out pointIndex)) {
                            return joint.Id;
                        }
                    }
                }
            }

            // Fallback search: the same joints and filters, but the point test is made with end
            // type 3.
            if (jointId == -1) {
                foreach (Joint joint in _joints) {
                    int memberIndex = joint.ContainsJoint(memberId, out endType);

                    if (memberIndex >= 0) {
                        if (endType > 0) {
                            if (joint.IsPointPresent(point, 3, memberIndex, out pointIndex)) {
                                return joint.Id;
                            }
                        }
                    }
                }
            }

            // Both out values are reset so a caller sees -1 rather than whatever the last joint in
            // the searches left behind.
            endType = -1;
            pointIndex = -1;

            return jointId;
        }   //JointFromPoint.

        /// <summary>
        /// Rebuilds _exteriorPolygon and _exteriorDescription from the line ends of every
        /// non-vertical top and bottom chord. Returns true if at least one chord was added.
        /// </summary>
        public bool CalculateQuickExterior() {
            bool success = false;

            // Both lists are cleared together and filled in step, so entry i of the description is
            // the member id for point i.
            _exteriorPolygon.Clear();
            _exteriorDescription.Clear();

            foreach (Member member in _members) {
                // Only regular members are used, and vertical chords are skipped through
                // IsVertical(false).
                if (member.MemberType == CutMemberType.cmrTopChord || member.MemberType == CutMemberType.cmrBottomChord) {
                    if (!member.IsVertical(false)) {
                        bool useOriginalLength = true;

                        success = true;
                        // Bottom chords use their original length for the line ends, while top
                        // chords do not.
                        if (member.MemberType == CutMemberType.cmrTopChord) { useOriginalLength = false; }

                        Vector2 point = member.FindLineEnd(0, useOriginalLength);
                        Vector2 point2 = member.FindLineEnd(1, useOriginalLength);

                        // Each chord adds its two ends in order, end 0 then end 1. The points
                        // follow _members order pair by pair and are not sorted into a ring.
                        _exteriorPolygon.Add(point);
                        _exteriorDescription.Add(member.Id);
                        _exteriorPolygon.Add(point2);
                        _exteriorDescription.Add(member.Id);
                    }
                }
            }

            // False leaves both lists empty after the clear above.
            return success;
        }   //CalculateQuickExterior.
    }   //Shape.
}
