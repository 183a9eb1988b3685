using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A gang box (an electrical box) set in a wood wall by its gang box component: where it stands
    /// in plan, its settings (box size, height, face of the wall, the member it snaps to), its
    /// labels, and the box it draws in plan and elevation through GangBoxHelper. Written from its
    /// callers (part 204's gang box component, factory and helper).
    /// </summary>
    [Serializable]
    public class GangBox : EntityParentBase, IGangBox, IDraw, ISerializable
    {
        private FPoint location;

        private GangBoxProperties properties;

        private ILabel label;

        private ILabel elevationLabel;

        private EntityCollection entities = new EntityCollection();

        /// <param name="location">The box's place in plan, in the model's coordinates.</param>
        public GangBox(FPoint location)
        {
            this.location = location;
            properties = new GangBoxProperties();
        }

        protected GangBox(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        public override EntityCollection InternalEntities
        {
            get { return entities ?? (entities = new EntityCollection()); }
        }

        public override string EntityName
        {
            get { return Strings.Text(Strings.ID.IDSGANG_BOX); }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.IDSGANG_BOX); }
        }

        public GangBoxProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>The gang box component's wall.</summary>
        public IInteractiveWoodWall ContainingWall
        {
            get { return (Parent as GangBoxComponent)?.InteractiveWall; }
        }

        /// <summary>The box's place in the model, at its height on the wall.</summary>
        public Point3D PlacementLocation
        {
            get { return new Point3D(location, properties.VerticalOffset); }
        }

        /// <summary>The box's place in the wall's own plan (x along the wall from its start).</summary>
        public FPoint GetPlanviewGangBoxLocation()
        {
            return GangBoxHelper.TransformToLocal(PlacementLocation, ContainingWall).Point2D();
        }

        /// <summary>The box's outline in the wall's elevation.</summary>
        public PolygonN RegionPolygon
        {
            get
            {
                return GangBoxHelper.GetElevationGangBoxPolygon(ContainingWall, properties, PlacementLocation,
                    properties.GangBoxMaterialWidth, properties.GangBoxMaterialHeight, false);
            }
        }

        /// <summary>The box's ends along the wall in its elevation.</summary>
        public void Extents(out float start, out float end)
        {
            PolygonN region = RegionPolygon;
            start = region.Left();
            end = region.Right();
        }

        public bool SnapToMember { get; set; }

        /// <summary>Where along the wall the member the box snaps to stands.</summary>
        public float SnapLocation { get; set; }

        /// <summary>The side of the box the snapped member is on (-1 left, +1 right).</summary>
        public int SnapSign { get; set; }

        public Mask SwitchMask
        {
            get { return Types.MaskDetail(FamilyType.Wall, GangBoxLineIDs.GangBox); }
        }

        public ILabel Label
        {
            get { return label; }
            set { label = value; }
        }

        public ILabel ElevationLabel
        {
            get { return elevationLabel; }
            set { elevationLabel = value; }
        }

        /// <summary>Where the box's label goes by default: where it stands.</summary>
        public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            return new LocationLabel(labelArg.Location);
        }

        /// <summary>The line along which the box's label may be moved (none).</summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return null;
        }

        /// <summary>Whether the label is the box's own (its plan or its elevation label).</summary>
        public bool IsMyLabel(ILabel labelArg)
        {
            return labelArg != null && (labelArg == label || labelArg == elevationLabel);
        }

        /// <summary>A copy of the box's settings to show; applying it goes through SetDisplayProperties.</summary>
        public DisplayPropertiesBase GetDisplayProperties()
        {
            return new DisplayGangBoxProperties(properties);
        }

        public void SetDisplayProperties(DisplayGangBoxProperties displayProperties)
        {
            properties = new GangBoxProperties(displayProperties.ContainedProperties);
            Parent?.EntityChanged(this, EntityChangeType.Properties);
        }

        /// <summary>The box in plan (its outline against the face it is set in) or in elevation.</summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer buffer = new DrawingBuffer();
            IInteractiveWoodWall wall = ContainingWall;
            if (wall == null || (viewType != ViewType.Plan && viewType != ViewType.Elevation))
                return buffer;
            GroupPrimitive gp = new GroupPrimitive(EntityName, ID, Primitive.VisibilityCheckType.NewEntityBaby);
            gp.Primitives.Add(GangBoxHelper.CreateGangBoxPrimitive(viewType, properties, wall, PlacementLocation));
            if (viewType == ViewType.Elevation)
            {
                gp.Primitives.Add(GangBoxHelper.CreateGangBoxToleranceOutline(properties, wall, PlacementLocation));
            }
            gp.SetMaskFromPrimitives();
            buffer.Add(gp);
            return buffer;
        }

        /// <summary>Removes the box and its labels.</summary>
        public bool Delete()
        {
            if (label != null)
                EntityRemoved(label);
            if (elevationLabel != null)
                EntityRemoved(elevationLabel);
            return RemoveFromParentContainer();
        }

        #region IOptionModify

        public string ChangedInOption { get; set; }

        public OptionChangeType ChangeTypeInOption { get; set; }

        /// <summary>The box's settings and place, as an option records them.</summary>
        public IOptionModifyState GetEntityState()
        {
            GangBoxOptionState state = new GangBoxOptionState(this);
            state.Add(new OptionModifyPropertyData((int)GangBoxOptionState.ModificationID.Properties, new GangBoxProperties(properties)));
            state.Add(new OptionModifyData<FPoint>((int)GangBoxOptionState.ModificationID.Location, location));
            return state;
        }

        /// <summary>Takes the settings and place an option recorded; the parent hears of a change.</summary>
        public void ApplyStateModifications(IOptionModifyState newState)
        {
            GangBoxOptionState state = newState as GangBoxOptionState;
            if (state == null)
                return;
            bool modified = false;
            if (state[(int)GangBoxOptionState.ModificationID.Properties] is OptionModifyPropertyData propertyData)
            {
                properties = (GangBoxProperties)propertyData.UpdateProperties(properties);
                modified = true;
            }
            if (state[(int)GangBoxOptionState.ModificationID.Location] is OptionModifyData<FPoint> locationData)
            {
                location = locationData.Value;
                modified = true;
            }
            if (modified)
            {
                Parent?.EntityChanged(this, EntityChangeType.Properties);
            }
        }

        #endregion
    }
}
