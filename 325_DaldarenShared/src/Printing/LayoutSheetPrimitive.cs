/*
 * Holds one layout sheet used when plotting: its properties, its drawing primitives and the
 * identity, job, thumbnail and text that go with it. A list type gathers these sheets, finds them
 * by ID or by display name, and carries the document's colour and line style sets and its plot
 * configurations. UpdateContainedProperties compares edited display properties with the current
 * ones to decide whether cached raster buffers must be rebuilt, whether a repaint is enough, or
 * neither. It then replaces the stored properties with a fresh copy.
 */
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Daldaren.Shared.Printing
{
    // Primitives defining a layout sheet used during plotting
    public class LayoutSheetPrimitive
    {
        /// <summary>
        /// This field is replaced with a new object in UpdateContainedProperties rather than
        /// changed in place, so references taken earlier keep the old values.
        /// </summary>
        private PropertiesLayoutSheet properties;
        private PrimitiveBuffer primitives;
        private Guid entityID;
        private string jobName;
        private Image thumbnail;
        private string information;

        // Properties for this entity
        public PropertiesLayoutSheet Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        // Primitives
        public PrimitiveBuffer Primitives
        {
            get { return primitives; }
            set { primitives = value; }
        }

        // Entity ID
        public Guid EntityID
        {
            get { return entityID; }
            set { entityID = value; }
        }

        // Job Name
        public string JobName
        {
            get { return jobName; }
            set { jobName = value; }
        }

        // Thumbnail
        public Image Thumbnail
        {
            get { return thumbnail; }
            set { thumbnail = value; }
        }

        // Information
        public string Information
        {
            get { return information; }
            set { information = value; }
        }

        // Constructor
        public LayoutSheetPrimitive(PropertiesLayoutSheet sheetProperties, PrimitiveBuffer primitives)
        {
            this.properties = sheetProperties;
            this.primitives = primitives;
        }

        // Get DisplayName for this LayoutSheet
        public string GetDisplayName()
        {
            // A sheet named "A1" with job name "Plan" gives "A1 - Plan". A null job name formats
            // as empty, giving "A1 - ". LookupSheet(string) matches against exactly this text.
            return string.Format("{0} - {1}", properties.SheetName, jobName);
        }

        // Get Display Properties
        public DisplayPropertiesLayoutSheet GetDisplayProperties()
        {
            // Wraps the current properties for editing; the edited result comes back through
            // UpdateContainedProperties.
            return new DisplayPropertiesLayoutSheet(this.Properties);
        }

        // Update properties
        public bool UpdateContainedProperties(DisplayPropertiesLayoutSheet displaySheetProperties)
        {
            // True tells the caller to redraw; it is set only for the Invalidate and RePaint
            // levels, and any other level leaves it false.
            bool updated = false;

            // The level must be worked out while the old properties are still held, because they
            // are overwritten after this decision.
            PropertiesLayoutSheet.PropertiesUpdateType updateLevel =
                                    properties.GetPropertiesUpdateType(displaySheetProperties.ContainedProperties);

            // Invalidate drops every cached raster buffer so that each one is rebuilt with the new
            // settings.
            if (updateLevel == PropertiesLayoutSheet.PropertiesUpdateType.Invalidate)
            {
                // Trigger all cached items (including EmbeddedView) to update themselves
                foreach (RasterBufferedPrimitive prim in
                                  primitives.GetAllPrimitivesOfType(typeof(RasterBufferedPrimitive), true))
                {
                    prim.InvalidateCacheBuffer();

                    // If this is an embedded view, also update its render quality
                    // since this is not usually a pen or brush
                    EmbeddedView embedded = prim as EmbeddedView;
                    if (embedded != null)
                    {
                        // The field still holds the old properties here, so the embedded view's
                        // quality is only changed when the incoming value differs.
                        if (properties.RenderQuality != displaySheetProperties.ContainedProperties.RenderQuality)
                        {
                            embedded.RenderQuality = displaySheetProperties.ContainedProperties.RenderQuality;
                        }
                    }
                }

                // Flush all other pens/brushes too
                primitives.FlushAllPenBrushCache();

                updated = true;
            }
            else if (updateLevel == PropertiesLayoutSheet.PropertiesUpdateType.RePaint)
            {
                // RePaint keeps the caches and only asks for a redraw.
                updated = true;
            }

            // Now update the properties object
            properties = new PropertiesLayoutSheet(displaySheetProperties.ContainedProperties);

            // The properties were replaced above whatever the level, so a false result still
            // leaves the new values in place.
            return updated;
        }
    }

    // Collection of LayoutSheetPrimitive objects
    public class LayoutSheetPrimitiveCollection : List<LayoutSheetPrimitive>
    {
        /// <summary>
        /// The setter does not check that the sheet belongs to this list.
        /// </summary>
        private LayoutSheetPrimitive selectedSheet;

        // Document Settings
        private ColorLineStyleSetCollection colorLineStyleSets;
        private PlotConfigurationCollection plotConfigurations;

        // Selected layout sheet
        public LayoutSheetPrimitive SelectedSheet
        {
            get { return selectedSheet; }
            set { selectedSheet = value; }
        }

        // Constructor
        public LayoutSheetPrimitiveCollection()
            : base()
        {
        }

        // Copy constructor
        public LayoutSheetPrimitiveCollection(LayoutSheetPrimitiveCollection collection)
            : base()
        {
            // Only the sheet references are copied, so both lists share the same sheet objects.
            // The selected sheet, style sets and plot configurations stay null.
            AddRange(collection);
        }

        // LookupSheet
        public LayoutSheetPrimitive LookupSheet(Guid entityID)
        {
            // Linear search: when IDs are duplicated the first sheet in list order wins, and null
            // is returned when nothing matches.
            LayoutSheetPrimitive found = null;

            foreach (LayoutSheetPrimitive sheet in this)
            {
                if (sheet.EntityID == entityID)
                {
                    found = sheet;
                    break;
                }
            }

            return found;
        }

        // LookupSheet
        public LayoutSheetPrimitive LookupSheet(string displayName)
        {
            LayoutSheetPrimitive found = null;

            foreach (LayoutSheetPrimitive sheet in this)
            {
                // The display name is rebuilt for each sheet on every call. Two sheets with the
                // same sheet name and job name cannot be told apart, and the earlier one is
                // returned.
                if (sheet.GetDisplayName() == displayName)
                {
                    found = sheet;
                    break;
                }
            }

            return found;
        }

        public ColorLineStyleSetCollection ColorLineStyleSets
        {
            get { return colorLineStyleSets; }
            set { colorLineStyleSets = value; }
        }

        public PlotConfigurationCollection PlotConfigurations
        {
            get { return plotConfigurations; }
            set { plotConfigurations = value; }
        }
    }
}
