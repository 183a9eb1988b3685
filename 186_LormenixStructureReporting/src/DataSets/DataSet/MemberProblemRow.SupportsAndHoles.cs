/*
 * Presents one member-report row's values as typed properties, each a thin accessor over the
 * shared containedFields collection, reached by a string key written to match the property's own
 * name. A getter reads the entry's Value and casts it to the declared type. A setter writes the
 * value back into the same entry, boxing floats, ints and bools. No accessor here validates,
 * converts or derives anything, and no setter touches any other entry. The RowContains flags, the
 * formatting strings and the data they sit beside therefore agree only when the code that fills
 * the row assigns each of them.
 */
using System.Data;


using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public partial class MemberProblemRow : BaseReportingRow
    {
        /// <summary>
        /// The float accessors share one pattern. The getter unboxes Value with (float), which
        /// succeeds only when the entry holds a boxed float. A boxed double or int, such as 2.0
        /// stored as double, throws InvalidCastException, and a null Value throws
        /// NullReferenceException rather than yielding 0. A setter boxes its argument as float, so
        /// setting 12.5f and then reading returns 12.5f.
        /// </summary>
        public float LoadFloorLiveNegativeEnd
        {
            get
            {
                // The key string is written separately from the property name. Renaming the
                // property leaves the lookup unchanged, while editing the string makes the
                // accessor read and write a different entry.
                return (float)containedFields["LoadFloorLiveNegativeEnd"].Value;
            }
            set
            {
                // The value is written straight into the entry with no sign or range check, so any
                // float, including negative values and zero, is stored exactly as given.
                containedFields["LoadFloorLiveNegativeEnd"].Value = value;
            }
        }
        /// <summary>
        /// This is the roof live counterpart of LoadFloorLiveNegativeEnd. The two entries are
        /// independent, so setting one leaves the other's stored value as it was.
        /// </summary>
        public float LoadRoofLiveNegativeEnd
        {
            get
            {
                return (float)containedFields["LoadRoofLiveNegativeEnd"].Value;
            }
            set
            {
                containedFields["LoadRoofLiveNegativeEnd"].Value = value;
            }
        }
        /// <summary>
        /// Snow has its own NegativeEnd entry, and nothing sums or compares it with the dead or
        /// live entries.
        /// </summary>
        public float LoadSnowNegativeEnd
        {
            get
            {
                return (float)containedFields["LoadSnowNegativeEnd"].Value;
            }
            set
            {
                containedFields["LoadSnowNegativeEnd"].Value = value;
            }
        }
        /// <summary>
        /// LoadDeadEnd, LoadFloorLiveEnd, LoadRoofLiveEnd and LoadSnowEnd mirror the NegativeEnd
        /// group under separate keys. No End value is derived from its NegativeEnd partner, so code
        /// that fills the row must assign both.
        /// </summary>
        public float LoadDeadEnd
        {
            get
            {
                return (float)containedFields["LoadDeadEnd"].Value;
            }
            set
            {
                // As with the other load setters, assigning here does not touch DeadFormatting or
                // DeadTaperingSetting, even though they share the Dead prefix.
                containedFields["LoadDeadEnd"].Value = value;
            }
        }
        public float LoadFloorLiveEnd
        {
            get
            {
                return (float)containedFields["LoadFloorLiveEnd"].Value;
            }
            set
            {
                containedFields["LoadFloorLiveEnd"].Value = value;
            }
        }
        public float LoadRoofLiveEnd
        {
            get
            {
                return (float)containedFields["LoadRoofLiveEnd"].Value;
            }
            set
            {
                containedFields["LoadRoofLiveEnd"].Value = value;
            }
        }
        public float LoadSnowEnd
        {
            get
            {
                return (float)containedFields["LoadSnowEnd"].Value;
            }
            set
            {
                containedFields["LoadSnowEnd"].Value = value;
            }
        }
        /// <summary>
        /// The formatting entries are strings. A (string) cast of a null Value returns null instead
        /// of throwing, unlike the float and bool accessors, so callers must be ready for null. A
        /// Value holding a non-string object, such as a boxed number, still throws
        /// InvalidCastException.
        /// </summary>
        public string DeadFormatting
        {
            get
            {
                return (string)containedFields["DeadFormatting"].Value;
            }
            set
            {
                containedFields["DeadFormatting"].Value = value;
            }
        }
        /// <summary>
        /// FloorLiveFormatting, RoofLiveFormatting and SnowFormatting pair by name with the load
        /// values above but live in their own entries. Changing a load never changes its formatting
        /// string.
        /// </summary>
        public string FloorLiveFormatting
        {
            get
            {
                return (string)containedFields["FloorLiveFormatting"].Value;
            }
            set
            {
                containedFields["FloorLiveFormatting"].Value = value;
            }
        }
        public string RoofLiveFormatting
        {
            get
            {
                return (string)containedFields["RoofLiveFormatting"].Value;
            }
            set
            {
                containedFields["RoofLiveFormatting"].Value = value;
            }
        }
        public string SnowFormatting
        {
            get
            {
                return (string)containedFields["SnowFormatting"].Value;
            }
            set
            {
                containedFields["SnowFormatting"].Value = value;
            }
        }
        /// <summary>
        /// The tapering flags unbox with (bool). A null Value throws NullReferenceException, and a
        /// non-bool such as the int 1 or the string "true" throws InvalidCastException. An entry
        /// meant to read as false must actually contain false.
        /// </summary>
        public bool DeadTaperingSetting
        {
            get
            {
                return (bool)containedFields["DeadTaperingSetting"].Value;
            }
            set
            {
                containedFields["DeadTaperingSetting"].Value = value;
            }
        }
        public bool FloorLiveTaperingSetting
        {
            get
            {
                return (bool)containedFields["FloorLiveTaperingSetting"].Value;
            }
            set
            {
                containedFields["FloorLiveTaperingSetting"].Value = value;
            }
        }
        public bool RoofLiveTaperingSetting
        {
            get
            {
                return (bool)containedFields["RoofLiveTaperingSetting"].Value;
            }
            set
            {
                containedFields["RoofLiveTaperingSetting"].Value = value;
            }
        }
        public bool SnowTaperingSetting
        {
            get
            {
                return (bool)containedFields["SnowTaperingSetting"].Value;
            }
            set
            {
                containedFields["SnowTaperingSetting"].Value = value;
            }
        }
        /// <summary>
        /// ForceUnits is plain text with no link to the float loads. Setting it converts nothing,
        /// so the numbers stay in whatever units they were stored in.
        /// </summary>
        public string ForceUnits
        {
            get
            {
                return (string)containedFields["ForceUnits"].Value;
            }
            set
            {
                containedFields["ForceUnits"].Value = value;
            }
        }
        /// <summary>
        /// RowContainsWarnings is stored on its own. No note or result setter here updates it, so
        /// it reads true only if code filling the row assigned true.
        /// </summary>
        public bool RowContainsWarnings
        {
            get
            {
                return (bool)containedFields["RowContainsWarnings"].Value;
            }
            set
            {
                containedFields["RowContainsWarnings"].Value = value;
            }
        }
        /// <summary>
        /// Both L-over-deflection limits are held as strings rather than numbers. Any arithmetic or
        /// comparison on them needs parsing first.
        /// </summary>
        public string LiveLoadControlLOverDeflection
        {
            get
            {
                return (string)containedFields["LiveLoadControlLOverDeflection"].Value;
            }
            set
            {
                containedFields["LiveLoadControlLOverDeflection"].Value = value;
            }
        }
        public string TotalLoadControlLOverDeflection
        {
            get
            {
                return (string)containedFields["TotalLoadControlLOverDeflection"].Value;
            }
            set
            {
                containedFields["TotalLoadControlLOverDeflection"].Value = value;
            }
        }

        /// <summary>
        /// ImageData is the only accessor without a cast. It returns and stores whatever object the
        /// entry holds, so it never throws on type, and interpreting the content is left to whoever
        /// reads it.
        /// </summary>
        public object ImageData
        {
            get
            {
                // The object is handed back as is, with no copy made here, so the caller receives
                // whatever reference the entry holds.
                return containedFields["ImageData"].Value;
            }
            set
            {
                containedFields["ImageData"].Value = value;
            }
        }
        /// <summary>
        /// OpeningLetter and OpeningLabel are separate strings. Nothing checks their length or ties
        /// one to the other.
        /// </summary>
        public string OpeningLetter
        {
            get
            {
                return (string)containedFields["OpeningLetter"].Value;
            }
            set
            {
                containedFields["OpeningLetter"].Value = value;
            }
        }
        public string OpeningLabel
        {
            get
            {
                return (string)containedFields["OpeningLabel"].Value;
            }
            set
            {
                containedFields["OpeningLabel"].Value = value;
            }
        }
        /// <summary>
        /// OpeningWidth and OpeningDepth follow the float unboxing rule described above. A value of
        /// 0 is stored and returned as 0, with no special meaning applied here.
        /// </summary>
        public float OpeningWidth
        {
            get
            {
                return (float)containedFields["OpeningWidth"].Value;
            }
            set
            {
                containedFields["OpeningWidth"].Value = value;
            }
        }
        public float OpeningDepth
        {
            get
            {
                return (float)containedFields["OpeningDepth"].Value;
            }
            set
            {
                containedFields["OpeningDepth"].Value = value;
            }
        }
        /// <summary>
        /// RowContainsOpeningInfo is not computed from the opening fields. A row can report false
        /// while holding opening values, or true with none assigned, depending only on what was
        /// set.
        /// </summary>
        public bool RowContainsOpeningInfo
        {
            get
            {
                return (bool)containedFields["RowContainsOpeningInfo"].Value;
            }
            set
            {
                containedFields["RowContainsOpeningInfo"].Value = value;
            }
        }
        /// <summary>
        /// ShowHeader is a plain bool entry. Its getter throws if the entry's Value is null or not
        /// a bool.
        /// </summary>
        public bool ShowHeader
        {
            get
            {
                return (bool)containedFields["ShowHeader"].Value;
            }
            set
            {
                containedFields["ShowHeader"].Value = value;
            }
        }

        /// <summary>
        /// HoleID is free text. Nothing here enforces uniqueness or a format.
        /// </summary>
        public string HoleID
        {
            get
            {
                return (string)containedFields["HoleID"].Value;
            }
            set
            {
                containedFields["HoleID"].Value = value;
            }
        }

        /// <summary>
        /// HoleLocation, HoleWidth and HoleHeight are floats under the same unboxing rule.
        /// </summary>
        public float HoleLocation
        {
            get
            {
                return (float)containedFields["HoleLocation"].Value;
            }
            set
            {
                containedFields["HoleLocation"].Value = value;
            }
        }

        /// <summary>
        /// HoleIsCircular does not make HoleHeight follow HoleWidth. For a circular hole both sizes
        /// are still stored separately, for example 3.0 and 3.0 only if both are assigned.
        /// </summary>
        public bool HoleIsCircular
        {
            get
            {
                return (bool)containedFields["HoleIsCircular"].Value;
            }
            set
            {
                containedFields["HoleIsCircular"].Value = value;
            }
        }

        public float HoleWidth
        {
            get
            {
                return (float)containedFields["HoleWidth"].Value;
            }
            set
            {
                containedFields["HoleWidth"].Value = value;
            }
        }

        public float HoleHeight
        {
            get
            {
                return (float)containedFields["HoleHeight"].Value;
            }
            set
            {
                containedFields["HoleHeight"].Value = value;
            }
        }
        /// <summary>
        /// RowContainsHoleInfo is set independently of the hole geometry. RowContainsHoleDesignInfo
        /// further down is a separate flag for the hole design values, so the two can disagree.
        /// </summary>
        public bool RowContainsHoleInfo
        {
            get
            {
                return (bool)containedFields["RowContainsHoleInfo"].Value;
            }
            set
            {
                containedFields["RowContainsHoleInfo"].Value = value;
            }
        }
        /// <summary>
        /// RowContainsCriticalReaction is independent of the CritReaction fields that follow.
        /// Assigning those fields does not set this flag.
        /// </summary>
        public bool RowContainsCriticalReaction
        {
            get
            {
                return (bool)containedFields["RowContainsCriticalReaction"].Value;
            }
            set
            {
                containedFields["RowContainsCriticalReaction"].Value = value;
            }
        }
        /// <summary>
        /// CritReactionBearingStress, CritReactionControl and CritReactionDesign are floats.
        /// Nothing here computes a ratio or a pass/fail from them.
        /// </summary>
        public float CritReactionBearingStress
        {
            get
            {
                return (float)containedFields["CritReactionBearingStress"].Value;
            }
            set
            {
                containedFields["CritReactionBearingStress"].Value = value;
            }
        }

        public float CritReactionControl
        {
            get
            {
                return (float)containedFields["CritReactionControl"].Value;
            }
            set
            {
                containedFields["CritReactionControl"].Value = value;
            }
        }
        public float CritReactionDesign
        {
            get
            {
                return (float)containedFields["CritReactionDesign"].Value;
            }
            set
            {
                containedFields["CritReactionDesign"].Value = value;
            }
        }
        /// <summary>
        /// CritReactionLComb and CritReactionLDF are strings, so any numeric content must be parsed
        /// by the reader. SupportDesignReactionNegLoadDurationFactor and its positive counterpart
        /// store their factor as float instead.
        /// </summary>
        public string CritReactionLComb
        {
            get
            {
                return (string)containedFields["CritReactionLComb"].Value;
            }
            set
            {
                containedFields["CritReactionLComb"].Value = value;
            }
        }

        public string CritReactionLDF
        {
            get
            {
                return (string)containedFields["CritReactionLDF"].Value;
            }
            set
            {
                containedFields["CritReactionLDF"].Value = value;
            }
        }
        /// <summary>
        /// CritReactionSupportID is text. No link to SupportType or the other support entries on
        /// the row is enforced.
        /// </summary>
        public string CritReactionSupportID
        {
            get
            {
                return (string)containedFields["CritReactionSupportID"].Value;
            }
            set
            {
                containedFields["CritReactionSupportID"].Value = value;
            }
        }
        

        /// <summary>
        /// CritReactionLocationStart and CritReactionLocationEnd are separate floats, and no check
        /// keeps Start at or below End.
        /// </summary>
        public float CritReactionLocationStart
        {
            get
            {
                return (float)containedFields["CritReactionLocationStart"].Value;
            }
            set
            {
                containedFields["CritReactionLocationStart"].Value = value;
            }
        }
        public float CritReactionLocationEnd
        {
            get
            {
                return (float)containedFields["CritReactionLocationEnd"].Value;
            }
            set
            {
                containedFields["CritReactionLocationEnd"].Value = value;
            }
        }
        /// <summary>
        /// CritReactionResult is stored text and is not derived from the design and control numbers
        /// above. A design of 0.8 against a control of 1.0 still reads back whatever string was
        /// assigned.
        /// </summary>
        public string CritReactionResult
        {
            get
            {
                return (string)containedFields["CritReactionResult"].Value;
            }
            set
            {
                containedFields["CritReactionResult"].Value = value;
            }
        }
        /// <summary>
        /// Like the other formatting strings, this may come back null without throwing.
        /// </summary>
        public string CritReactionFormatting
        {
            get
            {
                return (string)containedFields["CritReactionFormatting"].Value;
            }
            set
            {
                containedFields["CritReactionFormatting"].Value = value;
            }
        }
        /// <summary>
        /// Each note category pairs a text entry with its own RowContains flag. Writing the text
        /// never updates the flag, so the flag keeps its previous value unless it is assigned
        /// separately.
        /// </summary>
        public string ProductDesignNoteText
        {
            get
            {
                return (string)containedFields["ProductDesignNoteText"].Value;
            }
            set
            {
                containedFields["ProductDesignNoteText"].Value = value;
            }
        }


        /// <summary>
        /// ProductDesignNoteType is a free string, and no set of allowed values is enforced here.
        /// </summary>
        public string ProductDesignNoteType
        {
            get
            {
                return (string)containedFields["ProductDesignNoteType"].Value;
            }
            set
            {
                containedFields["ProductDesignNoteType"].Value = value;
            }
        }
        public bool RowContainsProductDesignNotes
        {
            get
            {
                return (bool)containedFields["RowContainsProductDesignNotes"].Value;
            }
            set
            {
                containedFields["RowContainsProductDesignNotes"].Value = value;
            }
        }

        /// <summary>
        /// Error notes keep text and flag under two keys, like the design notes. An empty or null
        /// text does not clear RowContainsProductErrorNotes.
        /// </summary>
        public string ProductErrorNoteText
        {
            get
            {
                return (string)containedFields["ProductErrorNoteText"].Value;
            }
            set
            {
                containedFields["ProductErrorNoteText"].Value = value;
            }
        }
        public bool RowContainsProductErrorNotes
        {
            get
            {
                return (bool)containedFields["RowContainsProductErrorNotes"].Value;
            }
            set
            {
                containedFields["RowContainsProductErrorNotes"].Value = value;
            }
        }

        /// <summary>
        /// Warning notes follow the same pattern, stored apart from RowContainsWarnings higher up,
        /// which is a different entry.
        /// </summary>
        public string ProductWarningNoteText
        {
            get
            {
                return (string)containedFields["ProductWarningNoteText"].Value;
            }
            set
            {
                containedFields["ProductWarningNoteText"].Value = value;
            }
        }
        public bool RowContainsProductWarningNotes
        {
            get
            {
                return (bool)containedFields["RowContainsProductWarningNotes"].Value;
            }
            set
            {
                containedFields["RowContainsProductWarningNotes"].Value = value;
            }
        }

        /// <summary>
        /// Informational notes follow the same pattern of a text entry plus a separate flag.
        /// </summary>
        public string ProductInformationalNoteText
        {
            get
            {
                return (string)containedFields["ProductInformationalNoteText"].Value;
            }
            set
            {
                containedFields["ProductInformationalNoteText"].Value = value;
            }
        }
        public bool RowContainsProductInformationalNotes
        {
            get
            {
                return (bool)containedFields["RowContainsProductInformationalNotes"].Value;
            }
            set
            {
                containedFields["RowContainsProductInformationalNotes"].Value = value;
            }
        }

        /// <summary>
        /// ProductErrorAndWarningNoteText is its own entry, separate from ProductErrorNoteText and
        /// ProductWarningNoteText. It is not built by joining them, so writing either of those
        /// leaves this text unchanged.
        /// </summary>
        public string ProductErrorAndWarningNoteText
        {
            get
            {
                return (string)containedFields["ProductErrorAndWarningNoteText"].Value;
            }
            set
            {
                containedFields["ProductErrorAndWarningNoteText"].Value = value;
            }
        }

        public string ProductErrorAndWarningNoteType
        {
            get
            {
                return (string)containedFields["ProductErrorAndWarningNoteType"].Value;
            }
            set
            {
                containedFields["ProductErrorAndWarningNoteType"].Value = value;
            }
        }
        /// <summary>
        /// This flag belongs only to the combined error-and-warning entries and is set apart from
        /// the separate error and warning flags.
        /// </summary>
        public bool RowContainsProductErrorAndWarningNotes
        {
            get
            {
                return (bool)containedFields["RowContainsProductErrorAndWarningNotes"].Value;
            }
            set
            {
                containedFields["RowContainsProductErrorAndWarningNotes"].Value = value;
            }
        }
        /// <summary>
        /// Reinforcement at start and at end each use three entries: a float length and two
        /// strings. The groups do not share storage, so setting ReinforcementAtStartLength to 24
        /// leaves ReinforcementAtEndLength as it was.
        /// </summary>
        public float ReinforcementAtStartLength
        {
            get
            {
                return (float)containedFields["ReinforcementAtStartLength"].Value;
            }
            set
            {
                containedFields["ReinforcementAtStartLength"].Value = value;
            }
        }
        public string ReinforcementAtStartName
        {
            get
            {
                return (string)containedFields["ReinforcementAtStartName"].Value;
            }
            set
            {
                containedFields["ReinforcementAtStartName"].Value = value;
            }
        }
        public string ReinforcementAtStartType
        {
            get
            {
                return (string)containedFields["ReinforcementAtStartType"].Value;
            }
            set
            {
                containedFields["ReinforcementAtStartType"].Value = value;
            }
        }
        public float ReinforcementAtEndLength
        {
            get
            {
                return (float)containedFields["ReinforcementAtEndLength"].Value;
            }
            set
            {
                containedFields["ReinforcementAtEndLength"].Value = value;
            }
        }
        public string ReinforcementAtEndName
        {
            get
            {
                return (string)containedFields["ReinforcementAtEndName"].Value;
            }
            set
            {
                containedFields["ReinforcementAtEndName"].Value = value;
            }
        }
        public string ReinforcementAtEndType
        {
            get
            {
                return (string)containedFields["ReinforcementAtEndType"].Value;
            }
            set
            {
                containedFields["ReinforcementAtEndType"].Value = value;
            }
        }
        /// <summary>
        /// CvcPercentage is a string, not a number, so any percent sign or rounding is whatever was
        /// stored. CvcSolutionResult is likewise independent text.
        /// </summary>
        public string CvcPercentage
        {
            get
            {
                return (string)containedFields["CvcPercentage"].Value;
            }
            set
            {
                containedFields["CvcPercentage"].Value = value;
            }
        }
        public string CvcSolutionResult
        {
            get
            {
                return (string)containedFields["CvcSolutionResult"].Value;
            }
            set
            {
                containedFields["CvcSolutionResult"].Value = value;
            }
        }


        /// <summary>
        /// ControllingCombinationName and ControllingCombinationDescription are separate strings,
        /// with no lookup from one to the other.
        /// </summary>
        public string ControllingCombinationName
        {
            get
            {
                return (string)containedFields["ControllingCombinationName"].Value;
            }
            set
            {
                containedFields["ControllingCombinationName"].Value = value;
            }
        }
        public string ControllingCombinationDescription
        {
            get
            {
                return (string)containedFields["ControllingCombinationDescription"].Value;
            }
            set
            {
                containedFields["ControllingCombinationDescription"].Value = value;
            }
        }
        /// <summary>
        /// RowContainsWebStiffener flags WebStiffenerName and WebStiffenerLocation only by naming.
        /// None of these setters updates the others.
        /// </summary>
        public bool RowContainsWebStiffener
        {
            get
            {
                return (bool)containedFields["RowContainsWebStiffener"].Value;
            }
            set
            {
                containedFields["RowContainsWebStiffener"].Value = value;
            }
        }
        public string WebStiffenerName
        {
            get
            {
                return (string)containedFields["WebStiffenerName"].Value;
            }
            set
            {
                containedFields["WebStiffenerName"].Value = value;
            }
        }

        public float WebStiffenerLocation
        {
            get
            {
                return (float)containedFields["WebStiffenerLocation"].Value;
            }
            set
            {
                containedFields["WebStiffenerLocation"].Value = value;
            }
        }

        /// <summary>
        /// HoleDesign and HoleControl are floats under the unboxing rule. HoleResult is separate
        /// text, and nothing here compares the two numbers to produce it.
        /// </summary>
        public float HoleDesign
        {
            get
            {
                return (float)containedFields["HoleDesign"].Value;
            }
            set
            {
                containedFields["HoleDesign"].Value = value;
            }
        }
        public float HoleControl
        {
            get
            {
                return (float)containedFields["HoleControl"].Value;
            }
            set
            {
                containedFields["HoleControl"].Value = value;
            }
        }
        public string HoleResult
        {
            get
            {
                return (string)containedFields["HoleResult"].Value;
            }
            set
            {
                containedFields["HoleResult"].Value = value;
            }
        }

        /// <summary>
        /// HoleLComb and HoleLGroup are strings stored independently of HoleMomentLoadCombination
        /// further down.
        /// </summary>
        public string HoleLComb
        {
            get
            {
                return (string)containedFields["HoleLComb"].Value;
            }
            set
            {
                containedFields["HoleLComb"].Value = value;
            }
        }

        public string HoleLGroup
        {
            get
            {
                return (string)containedFields["HoleLGroup"].Value;
            }
            set
            {
                containedFields["HoleLGroup"].Value = value;
            }
        }
        public bool RowContainsHoleDesignInfo
        {
            get
            {
                return (bool)containedFields["RowContainsHoleDesignInfo"].Value;
            }
            set
            {
                containedFields["RowContainsHoleDesignInfo"].Value = value;
            }
        }
        /// <summary>
        /// UsedDesignEngine is text, kept apart from DesignEngineKey near the end. Neither is
        /// derived from the other.
        /// </summary>
        public string UsedDesignEngine
        {
            get
            {
                return (string)containedFields["UsedDesignEngine"].Value;
            }
            set
            {
                containedFields["UsedDesignEngine"].Value = value;
            }
        }
        /// <summary>
        /// SupportType is free text, with no enumeration or check applied.
        /// </summary>
        public string SupportType
        {
            get
            {
                return (string)containedFields["SupportType"].Value;
            }
            set
            {
                containedFields["SupportType"].Value = value;
            }
        }
        /// <summary>
        /// HoleMomentDesign and HoleMomentControl follow the float rule. Their load combination is
        /// held as text in a separate entry.
        /// </summary>
        public float HoleMomentDesign
        {
            get
            {
                return (float)containedFields["HoleMomentDesign"].Value;
            }
            set
            {
                containedFields["HoleMomentDesign"].Value = value;
            }
        }

        public float HoleMomentControl
        {
            get
            {
                return (float)containedFields["HoleMomentControl"].Value;
            }
            set
            {
                containedFields["HoleMomentControl"].Value = value;
            }
        }

        public string HoleMomentLoadCombination
        {
            get
            {
                return (string)containedFields["HoleMomentLoadCombination"].Value;
            }
            set
            {
                containedFields["HoleMomentLoadCombination"].Value = value;
            }
        }
        /// <summary>
        /// SupportCapacity is a float, while SupportLength and SupportRequiredLength are strings.
        /// Comparing these lengths with the float bearing lengths further down requires parsing.
        /// </summary>
        public float SupportCapacity
        {
            get
            {
                return (float)containedFields["SupportCapacity"].Value;
            }
            set
            {
                containedFields["SupportCapacity"].Value = value;
            }
        }
        public string SupportLength
        {
            get
            {
                return (string)containedFields["SupportLength"].Value;
            }
            set
            {
                containedFields["SupportLength"].Value = value;
            }
        }
        public string SupportRequiredLength
        {
            get
            {
                return (string)containedFields["SupportRequiredLength"].Value;
            }
            set
            {
                containedFields["SupportRequiredLength"].Value = value;
            }
        }


        /// <summary>
        /// The System_ entries hold float loads under keys that include the underscore, so the key
        /// string must keep it exactly to reach the same entry.
        /// </summary>
        public float System_RoofPlaneDeadLoad
        {
            get
            {
                return (float)containedFields["System_RoofPlaneDeadLoad"].Value;
            }
            set
            {
                containedFields["System_RoofPlaneDeadLoad"].Value = value;
            }
        }

        public float System_RoofPlaneLiveLoad
        {
            get
            {
                return (float)containedFields["System_RoofPlaneLiveLoad"].Value;
            }
            set
            {
                containedFields["System_RoofPlaneLiveLoad"].Value = value;
            }
        }

        /// <summary>
        /// Ceiling plane dead and live loads are separate entries with no total computed here.
        /// </summary>
        public float System_CeilingPlaneDeadLoad
        {
            get
            {
                return (float)containedFields["System_CeilingPlaneDeadLoad"].Value;
            }
            set
            {
                containedFields["System_CeilingPlaneDeadLoad"].Value = value;
            }
        }
        
        
        public float System_CeilingPlaneLiveLoad
        {
            get
            {
                return (float)containedFields["System_CeilingPlaneLiveLoad"].Value;
            }
            set
            {
                containedFields["System_CeilingPlaneLiveLoad"].Value = value;
            }
        }


        public float System_FloorTopChordDeadLoad
        {
            get
            {
                return (float)containedFields["System_FloorTopChordDeadLoad"].Value;
            }
            set
            {
                containedFields["System_FloorTopChordDeadLoad"].Value = value;
            }
        }


        public float System_FloorTrussBottomChordDeadLoad
        {
            get
            {
                return (float)containedFields["System_FloorTrussBottomChordDeadLoad"].Value;
            }
            set
            {
                containedFields["System_FloorTrussBottomChordDeadLoad"].Value = value;
            }
        }


        /// <summary>
        /// System_FloorLiveLoad is stored independently of LoadFloorLiveEnd, and no value flows
        /// between them in these accessors.
        /// </summary>
        public float System_FloorLiveLoad
        {
            get
            {
                return (float)containedFields["System_FloorLiveLoad"].Value;
            }
            set
            {
                containedFields["System_FloorLiveLoad"].Value = value;
            }
        }

        public float System_AtticFloorLiveLoad
        {
            get
            {
                return (float)containedFields["System_AtticFloorLiveLoad"].Value;
            }
            set
            {
                containedFields["System_AtticFloorLiveLoad"].Value = value;
            }
        }

        public float System_AtticFloorDeadLoad
        {
            get
            {
                return (float)containedFields["System_AtticFloorDeadLoad"].Value;
            }
            set
            {
                containedFields["System_AtticFloorDeadLoad"].Value = value;
            }
        }

        public float System_AtticCeilingDeadLoad
        {
            get
            {
                return (float)containedFields["System_AtticCeilingDeadLoad"].Value;
            }
            set
            {
                containedFields["System_AtticCeilingDeadLoad"].Value = value;
            }
        }

        public float System_AtticWallDeadLoad
        {
            get
            {
                return (float)containedFields["System_AtticWallDeadLoad"].Value;
            }
            set
            {
                containedFields["System_AtticWallDeadLoad"].Value = value;
            }
        }

        /// <summary>
        /// System_GroundSnowLoad is stored apart from LoadSnowEnd and LoadSnowNegativeEnd, and no
        /// conversion between them happens here.
        /// </summary>
        public float System_GroundSnowLoad
        {
            get
            {
                return (float)containedFields["System_GroundSnowLoad"].Value;
            }
            set
            {
                containedFields["System_GroundSnowLoad"].Value = value;
            }
        }

        /// <summary>
        /// MomentId, ShearId, LiveLoadDeflectionId and TotalLoadDeflectionId are strings. Each is
        /// paired by name with a RowContains flag that is assigned separately.
        /// </summary>
        public string MomentId
        {
            get
            {
                return (string)containedFields["MomentId"].Value;
            }
            set
            {
                containedFields["MomentId"].Value = value;
            }
        }

        public bool RowContainsMomentInfo
        {
            get
            {
                return (bool)containedFields["RowContainsMomentInfo"].Value;
            }
            set
            {
                containedFields["RowContainsMomentInfo"].Value = value;
            }
        }
        public string ShearId
        {
            get
            {
                return (string)containedFields["ShearId"].Value;
            }
            set
            {
                containedFields["ShearId"].Value = value;
            }
        }
        public bool RowContainsShearInfo
        {
            get
            {
                return (bool)containedFields["RowContainsShearInfo"].Value;
            }
            set
            {
                containedFields["RowContainsShearInfo"].Value = value;
            }
        }
        public string LiveLoadDeflectionId
        {
            get
            {
                return (string)containedFields["LiveLoadDeflectionId"].Value;
            }
            set
            {
                containedFields["LiveLoadDeflectionId"].Value = value;
            }
        }

        /// <summary>
        /// The deflection flags are independent bools. RowContainsLiveLoadDeflectionInfo is not
        /// computed from its positive and negative variants, so a row can hold true for the
        /// positive variant and false for the general flag.
        /// </summary>
        public bool RowContainsCantileverDeflectionInfo
        {
            get
            {
                return (bool)containedFields["RowContainsCantileverDeflectionInfo"].Value;
            }
            set
            {
                containedFields["RowContainsCantileverDeflectionInfo"].Value = value;
            }
        }
        public bool RowContainsLiveLoadDeflectionInfo
        {
            get
            {
                return (bool)containedFields["RowContainsLiveLoadDeflectionInfo"].Value;
            }
            set
            {
                containedFields["RowContainsLiveLoadDeflectionInfo"].Value = value;
            }
        }
        public bool RowContainsPositiveLiveLoadDeflectionInfo
        {
            get
            {
                return (bool)containedFields["RowContainsPositiveLiveLoadDeflectionInfo"].Value;
            }
            set
            {
                containedFields["RowContainsPositiveLiveLoadDeflectionInfo"].Value = value;
            }
        }

        public bool RowContainsNegativeLiveLoadDeflectionInfo
        {
            get
            {
                return (bool)containedFields["RowContainsNegativeLiveLoadDeflectionInfo"].Value;
            }
            set
            {
                containedFields["RowContainsNegativeLiveLoadDeflectionInfo"].Value = value;
            }
        }
        public string TotalLoadDeflectionId
        {
            get
            {
                return (string)containedFields["TotalLoadDeflectionId"].Value;
            }
            set
            {
                containedFields["TotalLoadDeflectionId"].Value = value;
            }
        }
        public bool RowContainsTotalLoadDeflectionInfo
        {
            get
            {
                return (bool)containedFields["RowContainsTotalLoadDeflectionInfo"].Value;
            }
            set
            {
                containedFields["RowContainsTotalLoadDeflectionInfo"].Value = value;
            }
        }
        
        /// <summary>
        /// The bare joist flag is one more standalone bool. Like the others, it throws on read if
        /// its Value is null.
        /// </summary>
        public bool RowContainsBareJoistLoadDeflectionInfo
        {
            get
            {
                return (bool)containedFields["RowContainsBareJoistLoadDeflectionInfo"].Value;
            }
            set
            {
                containedFields["RowContainsBareJoistLoadDeflectionInfo"].Value = value;
            }
        }
        
        /// <summary>
        /// The positive and negative total-load flags are not tied to
        /// RowContainsTotalLoadDeflectionInfo or to each other.
        /// </summary>
        public bool RowContainsPositiveTotalLoadDeflectionInfo
        {
            get
            {
                return (bool)containedFields["RowContainsPositiveTotalLoadDeflectionInfo"].Value;
            }
            set
            {
                containedFields["RowContainsPositiveTotalLoadDeflectionInfo"].Value = value;
            }
        }

        public bool RowContainsNegativeTotalLoadDeflectionInfo
        {
            get
            {
                return (bool)containedFields["RowContainsNegativeTotalLoadDeflectionInfo"].Value;
            }
            set
            {
                containedFields["RowContainsNegativeTotalLoadDeflectionInfo"].Value = value;
            }
        }






        /// <summary>
        /// HoleDesignLocation is a separate float entry from HoleLocation, and the two are never
        /// synchronized here.
        /// </summary>
        public float HoleDesignLocation
        {
            get
            {
                return (float)containedFields["HoleDesignLocation"].Value;
            }
            set
            {
                containedFields["HoleDesignLocation"].Value = value;
            }
        }
        /// <summary>
        /// SupportRequiredLengthWithWebStiff is text. It pairs by name with SupportRequiredLength
        /// but is stored under its own key.
        /// </summary>
        public string SupportRequiredLengthWithWebStiff
        {
            get
            {
                return (string)containedFields["SupportRequiredLengthWithWebStiff"].Value;
            }
            set
            {
                containedFields["SupportRequiredLengthWithWebStiff"].Value = value;
            }
        }
        public string DesignEngineKey
        {
            get
            {
                return (string)containedFields["DesignEngineKey"].Value;
            }
            set
            {
                containedFields["DesignEngineKey"].Value = value;
            }
        }
        /// <summary>
        /// BuildNumber, ApplicationVersionNumber and ApplicationBuildNumber are strings, so leading
        /// zeros or dotted segments are kept exactly as written.
        /// </summary>
        public string BuildNumber
        {
            get
            {
                return (string)containedFields["BuildNumber"].Value;
            }
            set
            {
                containedFields["BuildNumber"].Value = value;
            }
        }
        public string ApplicationVersionNumber
        {
            get
            {
                return (string)containedFields["ApplicationVersionNumber"].Value;
            }
            set
            {
                containedFields["ApplicationVersionNumber"].Value = value;
            }
        }
        public string ApplicationBuildNumber
        {
            get
            {
                return (string)containedFields["ApplicationBuildNumber"].Value;
            }
            set
            {
                containedFields["ApplicationBuildNumber"].Value = value;
            }
        }
        /// <summary>
        /// WallMaterial is text. WallMaterialDeadLoad, WallMaterialRestraintSpacing and
        /// WallShippingWeight are floats under the unboxing rule, and none of them is derived from
        /// the material name.
        /// </summary>
        public string WallMaterial
        {
            get
            {
                return (string)containedFields["WallMaterial"].Value;
            }
            set
            {
                containedFields["WallMaterial"].Value = value;
            }
        }
        public float WallMaterialDeadLoad
        {
            get
            {
                return (float)containedFields["WallMaterialDeadLoad"].Value;
            }
            set
            {
                containedFields["WallMaterialDeadLoad"].Value = value;
            }
        }
        public float WallMaterialRestraintSpacing
        {
            get
            {
                return (float)containedFields["WallMaterialRestraintSpacing"].Value;
            }
            set
            {
                containedFields["WallMaterialRestraintSpacing"].Value = value;
            }
        }

        public float WallShippingWeight
        {
            get
            {
                return (float)containedFields["WallShippingWeight"].Value;
            }
            set
            {
                containedFields["WallShippingWeight"].Value = value;
            }
        }


        /// <summary>
        /// Decking and Ceiling each pair a string with a float thickness. A thickness is never
        /// looked up from the name.
        /// </summary>
        public string Decking
        {
            get
            {
                return (string)containedFields["Decking"].Value;
            }
            set
            {
                containedFields["Decking"].Value = value;
            }
        }
        public float DeckingThickness
        {
            get
            {
                return (float)containedFields["DeckingThickness"].Value;
            }
            set
            {
                containedFields["DeckingThickness"].Value = value;
            }
        }
        public string Ceiling
        {
            get
            {
                return (string)containedFields["Ceiling"].Value;
            }
            set
            {
                containedFields["Ceiling"].Value = value;
            }
        }
        public float CeilingThickness
        {
            get
            {
                return (float)containedFields["CeilingThickness"].Value;
            }
            set
            {
                containedFields["CeilingThickness"].Value = value;
            }
        }
        public string Blocking
        {
            get
            {
                return (string)containedFields["Blocking"].Value;
            }
            set
            {
                containedFields["Blocking"].Value = value;
            }
        }
        /// <summary>
        /// RowsOfBlocking unboxes with (int), which accepts only a boxed int. A stored long, short
        /// or float such as 2.0f throws InvalidCastException even though the number is whole. The
        /// setter boxes an int, so values written through it read back unchanged.
        /// </summary>
        public int RowsOfBlocking
        {
            get
            {
                return (int)containedFields["RowsOfBlocking"].Value;
            }
            set
            {
                containedFields["RowsOfBlocking"].Value = value;
            }
        }
        public string Strapping
        {
            get
            {
                return (string)containedFields["Strapping"].Value;
            }
            set
            {
                containedFields["Strapping"].Value = value;
            }
        }
        /// <summary>
        /// RowsOfStrapping follows the same int rule. A count of 0 is stored and returned as 0 and
        /// does not clear the Strapping text.
        /// </summary>
        public int RowsOfStrapping
        {
            get
            {
                return (int)containedFields["RowsOfStrapping"].Value;
            }
            set
            {
                containedFields["RowsOfStrapping"].Value = value;
            }
        }
        /// <summary>
        /// DeckingAttachment is free text, separate from Decking and DeckingThickness.
        /// </summary>
        public string DeckingAttachment
        {
            get
            {
                return (string)containedFields["DeckingAttachment"].Value;
            }
            set
            {
                containedFields["DeckingAttachment"].Value = value;
            }
        }
        /// <summary>
        /// The support bearing and crushing values are floats, and none is computed from another.
        /// Setting a required length of 3.5 leaves SupportControlBearingLength as it was.
        /// </summary>
        public float SupportBearingLengthRequired
        {
            get
            {
                return (float)containedFields["SupportBearingLengthRequired"].Value;
            }
            set
            {
                containedFields["SupportBearingLengthRequired"].Value = value;
            }
        }
        public float SupportControlBearingLength
        {
            get
            {
                return (float)containedFields["SupportControlBearingLength"].Value;
            }
            set
            {
                containedFields["SupportControlBearingLength"].Value = value;
            }
        }
        public float SupportControlCrushingStress
        {
            get
            {
                return (float)containedFields["SupportControlCrushingStress"].Value;
            }
            set
            {
                containedFields["SupportControlCrushingStress"].Value = value;
            }
        }
        /// <summary>
        /// Negative and positive controlling reactions are separate entries. No sign is applied or
        /// enforced, so each reads back exactly as it was stored.
        /// </summary>
        public float SupportControlReactionNeg
        {
            get
            {
                return (float)containedFields["SupportControlReactionNeg"].Value;
            }
            set
            {
                containedFields["SupportControlReactionNeg"].Value = value;
            }
        }
        public float SupportControlReactionPos
        {
            get
            {
                return (float)containedFields["SupportControlReactionPos"].Value;
            }
            set
            {
                containedFields["SupportControlReactionPos"].Value = value;
            }
        }
        /// <summary>
        /// The web stiffener reaction is its own float. It is not linked to RowContainsWebStiffener
        /// or to SupportRequiredLengthWithWebStiff.
        /// </summary>
        public float SupportControlReactionWebStiffener
        {
            get
            {
                return (float)containedFields["SupportControlReactionWebStiffener"].Value;
            }
            set
            {
                containedFields["SupportControlReactionWebStiffener"].Value = value;
            }
        }
        public float SupportDesignCrushingStress
        {
            get
            {
                return (float)containedFields["SupportDesignCrushingStress"].Value;
            }
            set
            {
                containedFields["SupportDesignCrushingStress"].Value = value;
            }
        }
        public float SupportDesignReactionNegative
        {
            get
            {
                return (float)containedFields["SupportDesignReactionNegative"].Value;
            }
            set
            {
                containedFields["SupportDesignReactionNegative"].Value = value;
            }
        }
        /// <summary>
        /// The negative-side controlling combination has a name entry and a Specific variant under
        /// a longer key. The two strings are not derived from each other, and each long key must
        /// match exactly.
        /// </summary>
        public string SupportDesignReactionNegControllingCombinationName
        {
            get
            {
                return (string)containedFields["SupportDesignReactionNegControllingCombinationName"].Value;
            }
            set
            {
                containedFields["SupportDesignReactionNegControllingCombinationName"].Value = value;
            }
        }



        public string SupportDesignReactionNegControllingCombinationNameSpecific
        {
            get
            {
                return (string)containedFields["SupportDesignReactionNegControllingCombinationNameSpecific"].Value;
            }
            set
            {
                containedFields["SupportDesignReactionNegControllingCombinationNameSpecific"].Value = value;
            }
        }
        /// <summary>
        /// This factor is a float, unlike the string CritReactionLDF, so its stored Value must be a
        /// boxed float for the getter to succeed.
        /// </summary>
        public float SupportDesignReactionNegLoadDurationFactor
        {
            get
            {
                return (float)containedFields["SupportDesignReactionNegLoadDurationFactor"].Value;
            }
            set
            {
                containedFields["SupportDesignReactionNegLoadDurationFactor"].Value = value;
            }
        }
        /// <summary>
        /// The positive side mirrors the negative group with its own reaction, combination name,
        /// Specific name and factor entries, none shared with the negative side.
        /// </summary>
        public float SupportDesignReactionPositive
        {
            get
            {
                return (float)containedFields["SupportDesignReactionPositive"].Value;
            }
            set
            {
                containedFields["SupportDesignReactionPositive"].Value = value;
            }
        }
        public string SupportDesignReactionPosControllingCombinationName
        {
            get
            {
                return (string)containedFields["SupportDesignReactionPosControllingCombinationName"].Value;
            }
            set
            {
                containedFields["SupportDesignReactionPosControllingCombinationName"].Value = value;
            }
        }



        public string SupportDesignReactionPosControllingCombinationNameSpecific
        {
            get
            {
                return (string)containedFields["SupportDesignReactionPosControllingCombinationNameSpecific"].Value;
            }
            set
            {
                containedFields["SupportDesignReactionPosControllingCombinationNameSpecific"].Value = value;
            }
        }
        public float SupportDesignReactionPosLoadDurationFactor
        {
            get
            {
                return (float)containedFields["SupportDesignReactionPosLoadDurationFactor"].Value;
            }
            set
            {
                containedFields["SupportDesignReactionPosLoadDurationFactor"].Value = value;
            }
        }
        /// <summary>
        /// SupportDesignReactionPosCombinationRoofLiveLoad has no negative-side counterpart among
        /// these accessors. It is a plain float entry under the same unboxing rule.
        /// </summary>
        public float SupportDesignReactionPosCombinationRoofLiveLoad
        {
            get
            {
                return (float)containedFields["SupportDesignReactionPosCombinationRoofLiveLoad"].Value;
            }
            set
            {
                containedFields["SupportDesignReactionPosCombinationRoofLiveLoad"].Value = value;
            }
        }
    }
}
