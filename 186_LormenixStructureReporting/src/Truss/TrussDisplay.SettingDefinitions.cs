/*
 * Builds this TrussDisplay's list of setting definitions and seeds its default setting values from
 * that list. CreateSettingDefinitions replaces _settingDefinitions with a new list of 76
 * CriSettingDefinition entries. Each entry is built from localized strings fetched through Text, a
 * SettingValueType and a default string. The method then walks the finished list and adds one pair
 * per definition to _defaultSettingValues, keyed by the definition's Name, holding whether its
 * default string equals bool.TrueString. _defaultSettingValues is not created here, so it must
 * already exist before the method runs. System.Linq is imported only for the ToList call that
 * builds one of the option lists.
 */
using System.Linq;

namespace LormeNix.Structure.Reporting.Truss
{
    public partial class TrussDisplay : LormeNix.Structure.Reporting.Panel.CRIUtil.BaseCRI, LormeNix.Reporting.ReportEngine.CustomReportItems.ICriSettingsManager, LormeNix.Reporting.ReportEngine.CustomReportItems.IUsesUnitsConversion
    {

		#region "Settings"

        /// <summary>
        /// Turns a numeric string ID into localized text by casting it to the ReportStrings.ID enum
        /// and passing it to ReportStrings.Text, so every call below can use plain integers such as
        /// 4952. The cast to the enum does not check that the number is a defined ID member;
        /// whatever ReportStrings.Text returns for the number is used unchanged as label,
        /// description, option or default text.
        /// </summary>
        private static string Text(int id)
        {
            // Every piece of display text in the definitions below comes through this one lookup,
            // so a change to how text is resolved affects all 76 entries at once.
            return LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.Text((LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)id);
        }

        /// <summary>
        /// Rebuilds the whole definition list from scratch on each call and appends to
        /// _defaultSettingValues without clearing it first. Calling it twice on one instance
        /// therefore adds the same names a second time to _defaultSettingValues. Call it once per
        /// instance, or make sure that collection is empty beforehand.
        /// </summary>
        private void CreateSettingDefinitions()
        {
            // A fresh list is assigned rather than cleared, so any reference taken to the previous
            // list keeps its old contents. The list keeps insertion order, so readers of
            // _settingDefinitions see the sequence written below, not the numeric order of the
            // IDs.
            _settingDefinitions = new System.Collections.Generic.List<LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition>();

            // Every entry takes six constructor arguments in the same pattern: three looked-up
            // texts, a SettingValueType, an option list (null for Boolean entries) and a default
            // string. The first text is always either Text(4952) or Text(4953), so the entries
            // fall into two sets by that argument: 21 use 4952 and 55 use 4953. Boolean entries
            // pass bool.TrueString ("True") or bool.FalseString ("False") as the default, which
            // the loop at the end compares against.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4955), Text(4957), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4956), Text(4957), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4958), Text(4959), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4962), Text(4963), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4964), Text(4965), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4966), Text(4967), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4968), Text(4969), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4970), Text(4971), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4972), Text(4973), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            // One of the few 4952 entries that defaults to bool.FalseString. The loop at the end
            // stores false for it, because "False" == "True" is false. The other 4952 Boolean
            // entries with a "False" default use IDs 4982/4983 and 5145/5146.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4974), Text(4975), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4976), Text(4977), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            // This entry uses Text(4953) as its first argument even though it sits among the 4952
            // entries. Its place in the list is therefore inside the 4952 run, while its first
            // argument matches the 4953 set.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5071), Text(5072), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4980), Text(4981), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4982), Text(4983), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            // The ID pairs here and in the following entries are not in ascending order (4960
            // comes after 4983, and 5137–5144 follow). Each pair of second and third texts is
            // chosen per entry, not by a running counter, so inserting an entry means picking its
            // IDs explicitly.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(4960), Text(4961), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(5137), Text(5141), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(5138), Text(5142), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(5139), Text(5143), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(5140), Text(5144), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(5145), Text(5146), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            // First Multiple-type entry. Its fifth argument is a five-item option list built from
            // Text(5151) to Text(5155), and its default is Text(5153), the third option. The
            // default is passed as looked-up text rather than as an index, so it only matches an
            // option if both lookups return the same string.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(5147), Text(5148), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Multiple, new System.Collections.Generic.List<string>() { Text(5151), Text(5152), Text(5153), Text(5154), Text(5155) }, Text(5153)));
            // Uses the same five options as the previous entry but a separate list instance, with
            // Text(5154), the fourth option, as its default. The two entries therefore differ only
            // in their own texts and in which option is preselected.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4952), Text(5149), Text(5150), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Multiple, new System.Collections.Generic.List<string>() { Text(5151), Text(5152), Text(5153), Text(5154), Text(5155) }, Text(5154)));
            // From here to the end every entry uses Text(4953) as its first argument, 54 entries
            // in a row.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5025), Text(5026), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5048), Text(5049), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5050), Text(5051), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5052), Text(5053), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5054), Text(5055), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5056), Text(5058), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            // Passes Text(5057) as both the second and the third argument, so both of those values
            // hold the same text for this entry. Every other entry uses two different IDs for
            // those positions.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5057), Text(5057), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5059), Text(5060), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5061), Text(5062), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5063), Text(5064), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5067), Text(5068), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5069), Text(5070), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5073), Text(5074), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            // ID 5133/5134 sits between 5073 and 5075 in the list, so list order here follows
            // neither group nor numbering but the sequence written.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5133), Text(5134), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5075), Text(5076), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5077), Text(5078), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5079), Text(5080), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5081), Text(5082), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5083), Text(5084), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5085), Text(5086), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5087), Text(5088), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5089), Text(5090), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5091), Text(5092), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5093), Text(5094), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            // These two entries (5095/5096 and 5097/5098) default to bool.FalseString, so the loop
            // stores false for both. The entries around them default to true.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5095), Text(5096), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5097), Text(5098), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5166), Text(5167), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5172), Text(5173), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5099), Text(5100), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5101), Text(5102), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5033), Text(5034), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            // Multiple-type entry whose options are listed as Text(5037), 5039, 5040, 5038, 5041,
            // not in numeric order, and whose default is Text(5037), the first option. The listed
            // order is the order the options keep in the List<string>.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5035), Text(5036), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Multiple, new System.Collections.Generic.List<string>() { Text(5037), Text(5039), Text(5040), Text(5038), Text(5041) }, Text(5037)));
            // Only entry whose options are built from a string array with ToList, which is why
            // System.Linq is imported. It offers two options, Text(5044) and Text(5045), and
            // defaults to the first.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5042), Text(5043), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Multiple, new string[] { Text(5044), Text(5045) }.ToList(), Text(5044)));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5027), Text(5028), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5029), Text(5030), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5031), Text(5032), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5046), Text(5047), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5103), Text(5104), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5111), Text(5112), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5113), Text(5114), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5117), Text(5118), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5115), Text(5116), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5119), Text(5120), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5121), Text(5122), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5131), Text(5132), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            // This entry and the five after it (5123 through 5130, then 5162 through 5165) all
            // default to bool.FalseString. Together they form the longest run of false defaults in
            // the list.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5123), Text(5124), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5125), Text(5126), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5127), Text(5128), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5129), Text(5130), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5162), Text(5163), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5164), Text(5165), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));
            // The last three entries default to True, True and False in that order. Appending a
            // new definition after them puts it at the end of both _settingDefinitions and the
            // order in which the loop adds names.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5105), Text(5106), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5107), Text(5108), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.TrueString));
            // Last definition. It defaults to bool.FalseString. In all, 72 entries are Boolean (58
            // default "True", 14 default "False") and 4 are Multiple.
            _settingDefinitions.Add(new LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition(Text(4953), Text(5109), Text(5110), LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, bool.FalseString));

            // update default setting values with the ones from the settings definitions
            foreach (LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition thisDefn in _settingDefinitions)
            {
                // Stores a bool, not the default string: the result is true only when DefaultValue
                // is exactly "True" under ordinal string equality. For the entry with IDs
                // 4952/4955 the default is bool.TrueString, so "True" == "True" gives true. For
                // the entry with IDs 4974/4975 it is "False", giving false. For a Multiple entry
                // such as the one defaulting to Text(5153), the stored value is true only if that
                // looked-up text equals "True". The key comes from Name, so two definitions that
                // resolve to the same Name would meet as duplicate keys here.
                _defaultSettingValues.Add(thisDefn.Name, thisDefn.DefaultValue == bool.TrueString);
            }

        }

		#endregion
    }
}
