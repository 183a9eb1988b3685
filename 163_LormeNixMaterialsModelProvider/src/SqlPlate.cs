/*
 * Loads every plate material and turns each row into one of several plate model types, chosen by
 * the row's Kind value. Each plate is wrapped in a typed provider on the caller's connection.
 * Hinge, field hinge, side step, double hinge and T plates keep extra geometry in an XML Extension
 * column, which Select parses per kind with help from GetNailPositions and HingePlateExtension.
 * Regular plates and unlisted kinds ignore that column. Where shapes are parsed, the plate area is
 * recomputed from them rather than read from a column.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Xml;
using static LormeNix.Materials.Model.ModelEntity;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlPlate
    {
        /// <summary>
        /// The procedure takes no category parameter. appGroupMatCat only supplies the key's
        /// category id and the application group.
        /// </summary>
        private const string _sprocGetMaterials = "[LormeNix].[Get_Plates]";
        
        /// <summary>
        ///     Converts all the plate types from the given connection to the appropriate provider.
        /// </summary>
        public static List<TypedMaterialProvider<Materials.Model.Plate>> Select(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            // The caller owns the handle, so it is not disposed here. The list stays empty when
            // the procedure returns no rows.
            List<TypedMaterialProvider<Materials.Model.Plate>> platesList = new List<TypedMaterialProvider<Materials.Model.Plate>>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    while (reader.Read())
                    {
                        Guid matId = reader.GetGuid("MaterialsId");
                        reader.GetGuid("MaterialCategoriesId");
                        // Kind arrives as a string. Text that is not an integer, such as "" or
                        // "T", falls back to Regular. An integer that names no listed case, such
                        // as 99, is cast as is and ends in the default branch, with that value
                        // passed on.
                        PlateKinds kind = (int.TryParse(reader.GetString("Kind"), out int value)) ? (PlateKinds)value : PlateKinds.Regular;
                        string extension = reader.GetString("Extension");
                        string name = reader.GetString("MaterialName");
                        string desc = reader.GetString("Description");
                        string alias = reader.GetString("Alias");
                        Materials.Model.ApplicationGroup appGroup = appGroupMatCat.GetGroup(matId);
                        bool obsolete = reader.GetBoolean("IsObsolete");
                        Guid mfrId = reader.GetGuid("ManufacturersId");
                        float length = reader.GetFloat("Length");
                        float weight = reader.GetFloat("Weight");
                        string plateType = reader.GetString("PlateType");
                        // Name and weight are passed twice to each constructor, once as the
                        // material values and once as plateName and plateWeight.
                        string plateName = name;
                        float plateWeight = weight;
                        float width = reader.GetFloat("Width");
                        string coating = reader.GetString("Coating");
                        MaterialKey materialKey = new MaterialKey(appGroupMatCat.MatCatId, matId);
                        // Each case builds exactly one plate and ends with break, so every row
                        // adds exactly one provider.
                        switch (kind)
                        {
                            case PlateKinds.DoubleHingePlate:
                                // the extension is xml with sub-nodes
                                List<Materials.Model.PlatePiece> platePieces = new List<Materials.Model.PlatePiece>();
                                float perpOffset = .0f;
                                // the area is calculated from the pieces, the stored area is not correct
                                float area = .0f;
                                // LoadXml throws an XmlException on malformed text. That aborts
                                // the whole Select, and the using blocks dispose the reader and
                                // command.
                                if (!string.IsNullOrEmpty(extension))
                                {
                                    XmlDocument document = new XmlDocument();
                                    document.LoadXml(extension);
                                    XmlElement root = document.DocumentElement;
                                    // perpoffset is optional here. When present it is parsed with
                                    // the invariant culture, so "1.5" reads as 1.5 whatever the
                                    // machine locale.
                                    string perpStr = XmlUtil.GetAttribute(root, "perpoffset");
                                    if (!string.IsNullOrEmpty(perpStr))
                                    {
                                        perpOffset = float.Parse(perpStr, NumberFormatInfo.InvariantInfo);
                                    }

                                    // Only direct piece children of the root are read, in document
                                    // order, so the pieces array keeps the XML order.
                                    XmlNodeList pieceNodeList = root.SelectNodes("piece");
                                    List<Materials.Model.Hole> holes = new List<Materials.Model.Hole>();
                                    foreach (XmlNode pieceNode in pieceNodeList)
                                    {
                                        // perpStr is reused here to hold the piece's polygon text.
                                        perpStr = XmlUtil.GetAttribute(pieceNode, "polygon");
                                        Materials.Model.Shape shape = new Materials.Model.Shape(XmlUtil.GetPoints(perpStr, 4));
                                        // accumulate the piece area
                                        area += shape.Area();
                                        // The same hole list is reused for every piece. It is
                                        // cleared first, and ToArray below copies it, so each
                                        // piece gets only its own holes. For example, pieces with
                                        // 2 and 1 holes get arrays of length 2 and 1, not 2 and 3.
                                        holes.Clear();
                                        foreach (XmlNode holeNode in pieceNode.SelectNodes("hole"))
                                        {
                                            float holeRadius = To.Float(XmlUtil.GetAttribute(holeNode, "radius"));
                                            float holeOffsetX = To.Float(XmlUtil.GetAttribute(holeNode, "offsetx"));
                                            float holeOffsetY = To.Float(XmlUtil.GetAttribute(holeNode, "offsety"));
                                            Materials.Model.Hole hole = new Materials.Model.Hole(holeRadius, holeOffsetX, holeOffsetY);
                                            holes.Add(hole);
                                        }
                                        Materials.Model.PlatePiece platePiece = new Materials.Model.PlatePiece(shape, holes.ToArray());
                                        platePieces.Add(platePiece);
                                    }
                                }

                                // With an empty Extension the plate is still added, with zero
                                // area, zero perpOffset and no pieces.
                                platesList.Add(new TypedMaterialProvider<Materials.Model.Plate>(handle.Connection, new Materials.Model.DoubleHingePlate(
                                        materialKey, name, desc, alias, appGroup, obsolete, mfrId,
                                        area, length, weight, perpOffset, platePieces.ToArray(), plateType,
                                        plateName, plateWeight, width, coating)));
                                break;
                            case PlateKinds.FieldHingePlate:
                                // These are the defaults for an empty Extension: no nails, a shape
                                // with no points, and zero area, radii and offset.
                                Materials.Model.NailPosition[] fieldHingeNails = new Materials.Model.NailPosition[0];
                                Materials.Model.Shape fieldHingeBox = new Materials.Model.Shape(new Materials.Model.Shape.Point[0]);
                                float fieldHingeArea = .0f;
                                float fieldHingeInner = .0f;
                                float fieldHingeOuter = .0f;
                                float fieldHingePerpOffset = .0f;
                                if (!string.IsNullOrEmpty(extension))
                                {
                                    XmlDocument document = new XmlDocument();
                                    document.LoadXml(extension);
                                    XmlElement root = document.DocumentElement;
                                    // Nails are read from the direct nail children of the root.
                                    // The box, radii and offset come from the root's own
                                    // attributes.
                                    fieldHingeNails = GetNailPositions(root);
                                    HingePlateExtension(root, out fieldHingeBox, out fieldHingeInner, out fieldHingeOuter, out fieldHingePerpOffset);
                                    // the area is calculated from the polygon, the stored area is not correct
                                    fieldHingeArea = fieldHingeBox.Area() * 2;
                                }

                                // The plate gets twice the parsed box area, so a box of area 3.5
                                // gives 7. The box itself is passed on as parsed.
                                platesList.Add(new TypedMaterialProvider<Materials.Model.Plate>(handle.Connection, 
                                    new Materials.Model.FieldHingePlate(
                                        materialKey, name, desc, alias, appGroup, obsolete, mfrId, 
                                        fieldHingeArea, fieldHingeInner, length, weight, fieldHingeNails, fieldHingeOuter, 
                                        fieldHingePerpOffset, plateType, fieldHingeBox, plateName, plateWeight, width, coating)));
                                break;
                            case PlateKinds.HingePlate:
                                // Parsing follows the field hinge case, only without nails. The
                                // area is likewise twice the box area, and the same zero defaults
                                // apply when Extension is empty.
                                Materials.Model.Shape hingeBox = new Materials.Model.Shape(new Materials.Model.Shape.Point[0]);
                                float hingeArea = .0f;
                                float hingeInner = .0f;
                                float hingeOuter = .0f;
                                float hingePerpOffset = .0f;
                                if (!string.IsNullOrEmpty(extension))
                                {
                                    XmlDocument document = new XmlDocument();
                                    document.LoadXml(extension);
                                    XmlElement root = document.DocumentElement;
                                    HingePlateExtension(root, out hingeBox, out hingeInner, out hingeOuter, out hingePerpOffset);
                                    // the area is calculated from the polygon, the stored area is not correct
                                    hingeArea = hingeBox.Area() * 2;
                                }

                                platesList.Add(new TypedMaterialProvider<Materials.Model.Plate>(handle.Connection, 
                                    new Materials.Model.HingePlate(
                                        materialKey, name, desc, alias, appGroup, obsolete, mfrId,
                                        hingeArea, hingeInner, length, weight, hingeOuter, hingePerpOffset, plateType,
                                        hingeBox, plateName, plateWeight, width, coating)));
                                break;
                            case PlateKinds.SideStepHingePlate:
                                // Unlike the hinge kinds, the side step area is the polygon area
                                // itself, not doubled. Its perpoffset is optional and parsed with
                                // the invariant culture rather than read through To.Float.
                                Materials.Model.NailPosition[] ssNails = new Materials.Model.NailPosition[0];
                                Materials.Model.Shape ssShape = new Materials.Model.Shape(new Materials.Model.Shape.Point[0]);
                                float ssArea = .0f;
                                float ssPerpOffset = .0f;
                                if (!string.IsNullOrEmpty(extension))
                                {
                                    XmlDocument document = new XmlDocument();
                                    document.LoadXml(extension);
                                    XmlElement root = document.DocumentElement;
                                    string shapeStr = XmlUtil.GetAttribute(root, "polygon");
                                    ssShape = new Materials.Model.Shape(XmlUtil.GetPoints(shapeStr, 12));
                                    // the area is calculated from the polygon, the stored area is not correct
                                    ssArea = ssShape.Area();
                                    ssNails = GetNailPositions(root);
                                    // shapeStr is reused to hold the perpoffset text. A missing
                                    // attribute leaves the offset at 0.
                                    shapeStr = XmlUtil.GetAttribute(root, "perpoffset");
                                    if (!string.IsNullOrEmpty(shapeStr))
                                    {
                                        ssPerpOffset = float.Parse(shapeStr, NumberFormatInfo.InvariantInfo);
                                    }
                                }

                                platesList.Add(new TypedMaterialProvider<Materials.Model.Plate>(handle.Connection, new Materials.Model.SideStepPlate(
                                        materialKey, name, desc, alias, appGroup, obsolete, mfrId,
                                        ssArea, length, weight, ssNails, ssPerpOffset,
                                        plateType, ssShape, plateName, plateWeight, width, coating)));
                                break;
                            case PlateKinds.TPlate:
                                // All three values stay 0 when Extension is empty, so secondWidth
                                // is then 0 rather than the full width.
                                float secondWidth = 0;
                                float legWidth = 0;
                                float legLength = 0;
                                if (!string.IsNullOrEmpty(extension))
                                {
                                    XmlDocument document = new XmlDocument();
                                    document.LoadXml(extension);
                                    XmlElement root = document.DocumentElement;
                                    legWidth = To.Float(XmlUtil.GetAttribute(root, "width2"));
                                    // secondWidth is what remains of the plate width after the
                                    // leg: a width of 6 and a width2 of 2 give a secondWidth of 4.
                                    secondWidth = width - legWidth;
                                    legLength = To.Float(XmlUtil.GetAttribute(root, "length2"));
                                }

                                // The constructor order is width, secondWidth, legWidth, with
                                // legLength placed after length.
                                platesList.Add(new TypedMaterialProvider<Materials.Model.Plate>(handle.Connection, new Materials.Model.TPlate(
                                        materialKey, name, desc, alias, appGroup, obsolete, mfrId, length,
                                        legLength, weight, plateType, plateName, plateWeight, width,
                                        secondWidth, legWidth, coating)));
                                break;
                            default:
                                // Regular plates and any kind without its own case land here. The
                                // Extension column is not used, and kind is passed through
                                // unchanged.
                                platesList.Add(new TypedMaterialProvider<Materials.Model.Plate>(handle.Connection, new Materials.Model.RegularPlate(
                                        materialKey, name, desc, alias, appGroup, obsolete, mfrId, length,
                                        weight, plateType, plateName, plateWeight, width, kind, coating)));
                                break;
                        }
                    }
                }
            }

            return platesList;
        }

        /// <summary>
        /// Collects the x and y attributes of each direct nail child of node, in document order. A
        /// node with no nail children yields an empty array.
        /// </summary>
        private static Materials.Model.NailPosition[] GetNailPositions(XmlNode node)
        {
            List<Materials.Model.NailPosition> nailPositionsList = new List<Materials.Model.NailPosition>();
            foreach (XmlNode nailNode in node.SelectNodes("nail"))
            {
                float x = To.Float(XmlUtil.GetAttribute(nailNode, "x"));
                float y = To.Float(XmlUtil.GetAttribute(nailNode, "y"));
                var nail = new Materials.Model.NailPosition(x, y);
                nailPositionsList.Add(nail);
            }

            return nailPositionsList.ToArray();
        }

        /// <summary>
        /// Used by both the hinge and field hinge cases. It reads the root's polygon into a shape
        /// through XmlUtil.GetPoints with 18 as the second argument. It reads innerringradius,
        /// outerringradius and perpoffset through To.Float. All out values come straight from
        /// attributes, and nothing here is computed.
        /// </summary>
        private static void HingePlateExtension(XmlNode extensionRoot,
                    out Materials.Model.Shape shape, out float innerRingRadius, out float outerRingRadius, out float perpOffset)
        {
            Materials.Model.Shape.Point[] pointsArray = XmlUtil.GetPoints(XmlUtil.GetAttribute(extensionRoot, "polygon"),
                                                                  18);
            shape = new Materials.Model.Shape(pointsArray);
            innerRingRadius = To.Float(XmlUtil.GetAttribute(extensionRoot, "innerringradius"));
            outerRingRadius = To.Float(XmlUtil.GetAttribute(extensionRoot, "outerringradius"));
            perpOffset = To.Float(XmlUtil.GetAttribute(extensionRoot, "perpoffset"));
        }
    }
}
