/*
 * Defines the inputs of a bracing layout form and reads the user's choices back out of them.
 * CreateProperties builds a label, a truss number text field and four radio groups, each with its
 * first option checked by default, all keyed by integer ids from PropertyIds. The static getters
 * later look those ids up in a filled PropertyCollection and turn the checked option into a schema
 * enum value. UpdateProperties flags the truss number as required when it is empty.
 */
using LormeNix.Aegis.TransferCenterPlugin.Properties;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace LormeNix.Aegis.TransferCenterPlugin.PropertyManagers
{
    sealed class BracingLayoutPropertyManager : PropertyManager
    {
        /// <summary>
        /// Ids are implicit and positional, so Invalid is 0, NoneSelected 1, TrussNumber 2 and so
        /// on up to NumOfTrusses_GreaterThanFifteen at 18; inserting or reordering members shifts
        /// every later id and breaks the match between the created properties and the lookups that
        /// use them.
        /// </summary>
        public enum PropertyIds
        {
            Invalid = 0,

            /// <summary>
            /// No property is selected Id.
            /// </summary>
            NoneSelected,

            /// <summary>
            /// Truss number Id.
            /// </summary>
            TrussNumber,

            /// <summary>
            /// Top chord bracing group Id.
            /// </summary>
            TopChordBracing,

            /// <summary>
            /// Bottom chord and web bracing group Id.
            /// </summary>
            BottomChordAndWebBracing,

            /// <summary>
            /// Valley truss attachment group Id.
            /// </summary>
            ValleyTrussAttachment,

            /// <summary>
            /// Number of trusses group Id.
            /// </summary>
            NumberOfTrusses,

            /// <summary>
            /// Top chord sheathed Id.
            /// </summary>
            TopChord_Sheathed,

            /// <summary>
            /// Top chord 7/8" hat channel Id.
            /// </summary>
            TopChord_SevenEighthsInchHatChannel,

            /// <summary>
            /// Top chord 1 1/2" hat channel Id.
            /// </summary>
            TopChord_OneAndOneHalfInchHatChannel,

            /// <summary>
            /// Bottom chord sheathed Id.
            /// </summary>
            BottomChord_Sheathed,

            /// <summary>
            /// Bottom chord USA brace Id.
            /// </summary>
            BottomChord_USABrace,

            /// <summary>
            /// Bottom chord 7/8" hat channel Id.
            /// </summary>
            BottomChord_SevenEighthsInchHatChannel,

            /// <summary>
            /// Bottom chord 1 1/2" hat channel Id.
            /// </summary>
            BottomChord_OneAndOneHalfInchHatChannel,

            /// <summary>
            /// Valley truss attachment to base trusses Id.
            /// </summary>
            ValleyTruss_ToBaseTrusses,
            
            /// <summary>
            /// Valley truss attachment to sheathing Id.
            /// </summary>
            ValleyTruss_ToSheathing,
            
            /// <summary>
            /// Valley truss attachment not applicable Id.
            /// </summary>
            ValleyTruss_NotApplicable,

            /// <summary>
            /// Number of trusses less than or equal to fifteen Id.
            /// </summary>
            NumOfTrusses_LessThanOrEqualToFifteen,

            /// <summary>
            /// Number of trusses greater than fifteen Id.
            /// </summary>
            NumOfTrusses_GreaterThanFifteen
        }

        /// <summary>
        /// Gets the trussnumber from the given property collection
        /// </summary>
        public static string GetTrussNumber(PropertyCollection properties)
        {
            // Convert.ToInt32 turns the enum member into its number, here 2, which is the id given
            // to the text field in CreateProperties. The as cast yields null when the id is
            // missing or holds another property type, and the method then returns null rather than
            // throwing.
            TextProperty<string> trussNumberProperty = properties.Find(Convert.ToInt32(PropertyIds.TrussNumber)) as TextProperty<string>;
            return trussNumberProperty?.Value;
        }

        public static TopChordBracing GetTopChordBracing(PropertyCollection properties)
        {
            // Options are tested in the order they are shown, and the first checked one wins; a
            // missing option, or one of another type, counts as unchecked through the as cast and
            // the ?? false fallback.
            BooleanProperty topBracingIsNeededProperty = properties.Find(Convert.ToInt32(PropertyIds.TopChord_Sheathed)) as BooleanProperty;
            if (topBracingIsNeededProperty?.Value ?? false)
            {
                return TopChordBracing.Sheathed;
            }

            BooleanProperty eighthHatControlChannelSelectedProperty = properties.Find(Convert.ToInt32(PropertyIds.TopChord_SevenEighthsInchHatChannel)) as BooleanProperty;
            if (eighthHatControlChannelSelectedProperty?.Value ?? false)
            {
                return TopChordBracing.SevenEighthsInchHatChannel;
            }

            BooleanProperty oneAndHalfHatControlChannelSelectedProperty = properties.Find(Convert.ToInt32(PropertyIds.TopChord_OneAndOneHalfInchHatChannel)) as BooleanProperty;
            if (oneAndHalfHatControlChannelSelectedProperty?.Value ?? false)
            {
                return TopChordBracing.OneAndOneHalfInchHatChannel;
            }

            // Reached when no option is found checked, including when the collection lacks these
            // ids altogether.
            return TopChordBracing.Invalid;
        }

        public static BottomChordAndWebBracing GetBottomChordAndWebBracing(PropertyCollection properties)
        {
            // Same first-checked-wins scan as the top chord, over four options; with Sheathed
            // checked, the later options are never read.
            BooleanProperty sheathingIsNeededProperty = properties.Find(Convert.ToInt32(PropertyIds.BottomChord_Sheathed)) as BooleanProperty;
            if (sheathingIsNeededProperty?.Value ?? false)
            {
                return BottomChordAndWebBracing.Sheathed;
            }

            BooleanProperty uSABraceIsNeededProperty = properties.Find(Convert.ToInt32(PropertyIds.BottomChord_USABrace)) as BooleanProperty;
            if (uSABraceIsNeededProperty?.Value ?? false)
            {
                return BottomChordAndWebBracing.USABrace;
            }

            BooleanProperty eighthHatControlChannelSelectedProperty = properties.Find(Convert.ToInt32(PropertyIds.BottomChord_SevenEighthsInchHatChannel)) as BooleanProperty;
            if (eighthHatControlChannelSelectedProperty?.Value ?? false)
            {
                return BottomChordAndWebBracing.SevenEighthsInchHatChannel;
            }

            BooleanProperty oneAndHalfHatControlChannelSelectedProperty = properties.Find(Convert.ToInt32(PropertyIds.BottomChord_OneAndOneHalfInchHatChannel)) as BooleanProperty;
            if (oneAndHalfHatControlChannelSelectedProperty?.Value ?? false)
            {
                return BottomChordAndWebBracing.OneAndOneHalfInchHatChannel;
            }

            return BottomChordAndWebBracing.Invalid;
        }

        public static ValleyTrussAttachment GetValleyTrussAttachment(PropertyCollection properties)
        {
            // Checks the three valley truss options in display order and returns the first one
            // whose value is true.
            BooleanProperty toBaseTrussesIsChecked = properties.Find(Convert.ToInt32(PropertyIds.ValleyTruss_ToBaseTrusses)) as BooleanProperty;
            if (toBaseTrussesIsChecked?.Value ?? false)
            {
                return ValleyTrussAttachment.ToBaseTrusses;
            }

            BooleanProperty toSheathingIsChecked = properties.Find(Convert.ToInt32(PropertyIds.ValleyTruss_ToSheathing)) as BooleanProperty;
            if (toSheathingIsChecked?.Value ?? false)
            {
                return ValleyTrussAttachment.ToSheathing;
            }

            BooleanProperty notApplicableIsChecked = properties.Find(Convert.ToInt32(PropertyIds.ValleyTruss_NotApplicable)) as BooleanProperty;
            if (notApplicableIsChecked?.Value ?? false)
            {
                return ValleyTrussAttachment.NotApplicable;
            }

            return ValleyTrussAttachment.Invalid;
        }

        public static NumberOfTrusses GetNumberOfTrusses(PropertyCollection properties)
        {
            // Only two options here; when neither is checked the result is NoneSelected rather
            // than an Invalid value, unlike the other getters.
            BooleanProperty lessThanOrEqualToFifteen = properties.Find(Convert.ToInt32(PropertyIds.NumOfTrusses_LessThanOrEqualToFifteen)) as BooleanProperty;
            if (lessThanOrEqualToFifteen?.Value ?? false)
            {
                return NumberOfTrusses.LessThanOrEqualToFifteen;
            }

            BooleanProperty greaterThanFifteen = properties.Find(Convert.ToInt32(PropertyIds.NumOfTrusses_GreaterThanFifteen)) as BooleanProperty;
            if (greaterThanFifteen?.Value ?? false)
            {
                return NumberOfTrusses.GreaterThanFifteen;
            }

            // NoneSelected here is the NumberOfTrusses type's own member, not
            // PropertyIds.NoneSelected.
            return NumberOfTrusses.NoneSelected;
        }

        /// <summary>
        /// Builds a fresh list on each call, so the returned properties start at their defaults: an
        /// empty truss number and the first option of each radio group checked. The scheme and
        /// schemeFactors arguments are not read here.
        /// </summary>
        public override List<IProperty> CreateProperties(Scheme scheme, SchemeFactors schemeFactors)
        {
            List<IProperty> list = new List<IProperty>();

            // The label is created without an id, so none of the getters look it up.
            list.Add(new LabelProperty { Name = Resources.BracingLayout_AttachmentReminder });

            // The truss number sits inside a named group without an id; GetTrussNumber and
            // UpdateProperties look it up by its own id, 2, not by the group.
            list.Add(new PropertyGroup
            {
                Name = Resources.BracingLayout_TrussNumber_Group,
                Properties = new System.Collections.ObjectModel.ObservableCollection<IProperty>
                {
                    new TextProperty<string>(Convert.ToInt32(PropertyIds.TrussNumber)) { Name = Resources.BracingLayout_TrussNumber_Prop, Value = string.Empty }
                }
            });

            // The group itself takes the TopChordBracing id, 3, while each option has its own id
            // from 7 to 9; the getters read the option ids, never the group id.
            list.Add(new RadioButtonGroup(Convert.ToInt32(PropertyIds.TopChordBracing))
            {
                Name = Resources.TopChord_Group,
                Orientation = Orientation.Vertical,
                Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>
                {
                    new BooleanProperty(Convert.ToInt32(PropertyIds.TopChord_Sheathed)) { Name = Resources.Sheathed, Value = true },
                    new BooleanProperty(Convert.ToInt32(PropertyIds.TopChord_SevenEighthsInchHatChannel)) { Name = Resources.SevenEighthsHatChannel },
                    new BooleanProperty(Convert.ToInt32(PropertyIds.TopChord_OneAndOneHalfInchHatChannel)) { Name = Resources.OneAndOneHalfHatChannel }
                }
            });

            // Four options with ids 10 to 13; Sheathed is checked by default, matching the first
            // branch of GetBottomChordAndWebBracing.
            list.Add(new RadioButtonGroup(Convert.ToInt32(PropertyIds.BottomChordAndWebBracing))
            {
                Name = Resources.BottomChord_Group,
                Orientation = Orientation.Vertical,
                Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>
                {
                    new BooleanProperty(Convert.ToInt32(PropertyIds.BottomChord_Sheathed)) { Name = Resources.Sheathed, Value = true },
                    new BooleanProperty(Convert.ToInt32(PropertyIds.BottomChord_USABrace)) { Name = Resources.USABrace },
                    new BooleanProperty(Convert.ToInt32(PropertyIds.BottomChord_SevenEighthsInchHatChannel)) { Name = Resources.SevenEighthsHatChannel },
                    new BooleanProperty(Convert.ToInt32(PropertyIds.BottomChord_OneAndOneHalfInchHatChannel)) { Name = Resources.OneAndOneHalfHatChannel }
                }
            });

            // Options 14 to 16, with attachment to base trusses checked by default.
            list.Add(new RadioButtonGroup(Convert.ToInt32(PropertyIds.ValleyTrussAttachment))
            {
                Name = Resources.ValleyTruss_Group,
                Orientation = Orientation.Vertical,
                Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>
                {
                    new BooleanProperty(Convert.ToInt32(PropertyIds.ValleyTruss_ToBaseTrusses)) { Name = Resources.ToBaseTrusses, Value = true },
                    new BooleanProperty(Convert.ToInt32(PropertyIds.ValleyTruss_ToSheathing)) { Name = Resources.ToSheathing },
                    new BooleanProperty(Convert.ToInt32(PropertyIds.ValleyTruss_NotApplicable)) { Name = Resources.NotApplicable },
                }
            });

            // Options 17 and 18; the less-than-or-equal-to-fifteen choice starts checked, so
            // GetNumberOfTrusses returns NoneSelected only if both end up false.
            list.Add(new RadioButtonGroup(Convert.ToInt32(PropertyIds.NumberOfTrusses))
            {
                Name = Resources.BracingLayout_NumberOfTrusses_Group,
                Orientation = Orientation.Vertical,
                Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>
                {
                    new BooleanProperty(Convert.ToInt32(PropertyIds.NumOfTrusses_LessThanOrEqualToFifteen)) { Name = Resources.BracingLayout_NumberOfTrusses_LessThanOrEqualToFifteen, Value = true },
                    new BooleanProperty(Convert.ToInt32(PropertyIds.NumOfTrusses_GreaterThanFifteen)) { Name = Resources.BracingLayout_NumberOfTrusses_GreaterThanFifteen }
                }
            });

            return list;
        }

        /// <summary>
        /// Only the truss number is validated here, since each radio group starts with one option
        /// checked. The cast is direct, so a property under id 2 of another type throws
        /// InvalidCastException, and the property must be present in jobInfo.Properties.
        /// </summary>
        public override void UpdateProperties(JobInfo jobInfo, Scheme scheme, SchemeFactors schemeFactors, bool refresh)
        {
            TextProperty<string> trussNumberProperty = (TextProperty<string>)jobInfo.Properties.Find(Convert.ToInt32(PropertyIds.TrussNumber));
            // An empty or null value gets the required-field message; nothing here clears an
            // earlier error once a number is entered.
            if (string.IsNullOrEmpty(trussNumberProperty.Value))
            {
                trussNumberProperty.ValidationError = Resources.ValidationError_Required;
            }
        }
    }
}
