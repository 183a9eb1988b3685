/*
 * Merges dtItemObject rows that share a MatchKey into single rows of dtConsolidatedItemObject, in
 * the same DataSet. Rows are sorted by SortKey and then grouped. For each group, the plies of its
 * RectPrismObject items are added up, and one row is written that holds a copy of the group's last
 * prism carrying that total. A group with no prism, or a ply total of zero or less, adds no row.
 */
namespace LormeNix.Plugin.MaterialExportBase
{
    using LormeNix.Production.Output.ProductionItemObjects;
    using Daldaren.Shared;
    using System;
    using System.Data;
    using System.Linq;

    public static class MaterialExporterHelpers
    {
        public static void GenerateConsolidatededItemObjectCollection(DataSet dataset)
        {

            // Sorting before grouping keeps each group's rows in SortKey order, so "first" and
            // "last" below are by SortKey.
            var assembled = from r in dataset.Tables["dtItemObject"].AsEnumerable()
                            orderby r.Field<string>("SortKey")
                            group r by r.Field<string>("MatchKey");

            foreach (var mg in assembled)
            {
                // Both start as Guid.Empty; id is replaced from the first row, but designId is
                // written out empty.
                var id = new Guid();
                var designId = new Guid();
                var matchkey = string.Empty;
                var plies = 0;
                var familyMember = string.Empty;
                var ipo = new RectPrismObject();

                foreach (var m in mg)
                {
                    // Id and MatchKey come from the first row that gives a non-empty key.
                    if (string.IsNullOrEmpty(matchkey))
                    {
                        id = (Guid)m["Id"];
                        matchkey = m["MatchKey"].ToString();
                    }
                    if (string.IsNullOrEmpty(familyMember))
                    {
                        familyMember = m["FamilyMember"].ToString();
                    }
                    // The check is on the exact runtime type name, so any other item type is
                    // skipped and adds no plies.
                    if (m["Item"].GetType().Name == "RectPrismObject")
                    {
                        // The last prism object in the group is kept; the group's row gets a copy
                        // of it with the total plies (2 and 3 give 5), and the items in
                        // dtItemObject keep their own.
                        ipo = (RectPrismObject)m["Item"];
                        plies += ipo.Plies;
                    }
                }
                if (plies > 0)
                {
                    var source = ipo;
                    ipo = new RectPrismObject();
                    // Every public property is copied by reflection, so reference-typed values are
                    // shared with the source prism.
                    foreach (var property in typeof(RectPrismObject).GetProperties())
                        property.SetValue(ipo, property.GetValue(source));
                    ipo.Plies = plies;
                    var combinedIpo = dataset.Tables["dtConsolidatedItemObject"].NewRow();
                    combinedIpo["Id"] = id;
                    combinedIpo["DesignId"] = designId;
                    combinedIpo["MatchKey"] = matchkey;
                    combinedIpo["Item"] = ipo;
                    combinedIpo["FamilyMember"] = familyMember;
                    dataset.Tables["dtConsolidatedItemObject"].Rows.Add(combinedIpo);
                }
            }
        }
    }
}
