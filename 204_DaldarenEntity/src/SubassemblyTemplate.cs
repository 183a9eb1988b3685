using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A subassembly template of the library: its settings (name) and its entities (members,
    /// header assemblies, member groups, rough openings, dimensions and notes) in the template's
    /// own coordinates. A placed subassembly copies it (SubassemblyTemplateFactory) and shifts its
    /// entities into the wall from the template's start, width and lowest point. Written from its
    /// callers (part 204's subassembly, its factory and its library collection).
    /// </summary>
    [Serializable]
    public class SubassemblyTemplate : EntityParentBase, ISubassemblyTemplateEx, ISerializable
    {
        private SubassemblyTemplateProperties properties;

        private EntityCollection entities = new EntityCollection();

        /// <summary>
        /// A template with the settings given (shared, not copied: the factory points the settings
        /// back at the template it makes).
        /// </summary>
        public SubassemblyTemplate(SubassemblyTemplateProperties properties)
        {
            this.properties = properties ?? new SubassemblyTemplateProperties();
        }

        public SubassemblyTemplateProperties Properties
        {
            get { return properties; }
        }

        public override EntityCollection InternalEntities
        {
            get { return entities ?? (entities = new EntityCollection()); }
        }

        public override string EntityName
        {
            get { return properties.TemplateName; }
        }

        public override string EntityTypeName
        {
            get { return "Subassembly Template"; }
        }

        /// <summary>The lowest point of the template's members and header assemblies (0 without any).</summary>
        public float LowestY
        {
            get
            {
                float lowest = float.MaxValue;
                foreach (ISubassemblyTemplateLinear linear in LinearEntities)
                {
                    lowest = Math.Min(lowest, linear.LowestY);
                }
                return lowest == float.MaxValue ? 0f : lowest;
            }
        }

        /// <summary>From the leftmost to the rightmost point of the template's entities (0 when empty).</summary>
        public float CalculateTotalWidth()
        {
            float left, right;
            return HorizontalExtents(out left, out right) ? right - left : 0f;
        }

        /// <summary>The leftmost point of the template's entities (0 when empty).</summary>
        public float CalculateStartPosition()
        {
            float left, right;
            return HorizontalExtents(out left, out right) ? left : 0f;
        }

        /// <summary>
        /// Trims (or extends) the picked member's picked end to the nearest place where its line
        /// meets another member of the template; false when nothing was picked or its line meets
        /// no other member.
        /// </summary>
        public bool TrimMemberToIntersection(HitTestDetail detail)
        {
            ISubassemblyTemplateLinearMemberStretch picked = detail == null ? null : detail.Entity as ISubassemblyTemplateLinearMemberStretch;
            if (picked == null || !InternalEntities.Contains(picked as IEntity))
            {
                return false;
            }
            LineSeg pickedSegment = picked.RefSegment;
            int end = detail.ClosestEnd == HitTestDetail.End.End ? 1 : 0;
            FPoint endPoint = end == 0 ? pickedSegment.StartPoint : pickedSegment.EndPoint;
            LineEq pickedLine = new LineEq(pickedSegment);
            bool found = false;
            FPoint nearest = endPoint;
            float nearestDistance = float.MaxValue;
            foreach (IEntity entity in InternalEntities)
            {
                ISubassemblyTemplateLinearMemberStretch other = entity as ISubassemblyTemplateLinearMemberStretch;
                if (other == null || other == picked)
                {
                    continue;
                }
                FPoint intersection;
                if (pickedLine.Intersect(new LineEq(other.RefSegment), out intersection) && other.RefSegment.PointOn(intersection, true))
                {
                    float distance = intersection.Distance(endPoint);
                    if (distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearest = intersection;
                        found = true;
                    }
                }
            }
            if (!found)
            {
                return false;
            }
            // Outward from the member (away from its other end) extends it; inward trims it.
            FPoint otherEnd = end == 0 ? pickedSegment.EndPoint : pickedSegment.StartPoint;
            float change = nearest.Distance(otherEnd) - pickedSegment.Length();
            // The template's own coordinates: no further transform of the member.
            picked.ExtendLinearMember(end, change, new Transform());
            return true;
        }

        /// <summary>Adds the members of an old template (its entities) to this one.</summary>
        public void ImportTemplateMembers(ArrayList templateMembers, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            if (templateMembers == null)
            {
                return;
            }
            foreach (object member in templateMembers)
            {
                IEntity entity = member as IEntity;
                if (entity != null)
                {
                    AddEntity(entity);
                }
            }
        }

        /// <summary>
        /// Whether the other template holds as many entities, each of the same kind and place
        /// (left, right and lowest point for members and header assemblies).
        /// </summary>
        public bool SameContents(ISubassemblyTemplate templateToCompare)
        {
            List<IEntity> theirEntities = templateToCompare == null ? null : new List<IEntity>(templateToCompare.Entities);
            if (theirEntities == null || theirEntities.Count != InternalEntities.Count)
            {
                return false;
            }
            for (int i = 0; i < InternalEntities.Count; i++)
            {
                IEntity mine = InternalEntities[i];
                IEntity theirs = theirEntities[i];
                if (mine == null || theirs == null || mine.GetType() != theirs.GetType())
                {
                    return false;
                }
                ISubassemblyTemplateLinear myLinear = mine as ISubassemblyTemplateLinear;
                ISubassemblyTemplateLinear theirLinear = theirs as ISubassemblyTemplateLinear;
                if (myLinear != null && (Math.Abs(myLinear.LeftMostX() - theirLinear.LeftMostX()) > Units.ToleranceDistance
                    || Math.Abs(myLinear.RightMostX() - theirLinear.RightMostX()) > Units.ToleranceDistance
                    || Math.Abs(myLinear.LowestY - theirLinear.LowestY) > Units.ToleranceDistance))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 0 when the other object is a template of the same name and contents, else the order of
        /// the two names (a non-template comes after).
        /// </summary>
        public int Equivalent(object obj)
        {
            ISubassemblyTemplate other = obj as ISubassemblyTemplate;
            if (other == null)
            {
                return -1;
            }
            int byName = string.Compare(properties.TemplateName, other.Properties.TemplateName, StringComparison.Ordinal);
            if (byName != 0)
            {
                return byName;
            }
            return SameContents(other) ? 0 : 1;
        }

        /// <summary>
        /// The template's drawing for the library grid: the outline of each member, header
        /// assembly, member group and rough opening (y drawn downwards).
        /// </summary>
        public void GetImagePrimitives(ImagePrimitiveCollection images)
        {
            Pen pen = Pens.Black;
            foreach (IEntity entity in InternalEntities)
            {
                FPoint[] outline = Outline(entity);
                if (outline == null)
                {
                    continue;
                }
                for (int i = 0; i < outline.Length; i++)
                {
                    FPoint a = outline[i];
                    FPoint b = outline[(i + 1) % outline.Length];
                    images.Add(new ImageLine(pen, (int)Math.Round(a.X), (int)Math.Round(-a.Y), (int)Math.Round(b.X), (int)Math.Round(-b.Y)));
                }
            }
        }

        private IEnumerable<ISubassemblyTemplateLinear> LinearEntities
        {
            get
            {
                foreach (IEntity entity in InternalEntities)
                {
                    ISubassemblyTemplateLinear linear = entity as ISubassemblyTemplateLinear;
                    if (linear != null)
                    {
                        yield return linear;
                    }
                }
            }
        }

        private static FPoint[] Outline(IEntity entity)
        {
            if (entity is ISubassemblyTemplateLinearMemberStretch stretch && stretch.Poly != null)
            {
                return stretch.Poly.Points;
            }
            if (entity is ISubassemblyTemplateMemberGroup group && group.Poly != null)
            {
                return group.Poly.Points;
            }
            if (entity is ISubassemblyRoughOpening roughOpening && roughOpening.Poly != null)
            {
                return roughOpening.Poly.Points;
            }
            return null;
        }

        private bool HorizontalExtents(out float left, out float right)
        {
            left = float.MaxValue;
            right = float.MinValue;
            foreach (IEntity entity in InternalEntities)
            {
                ISubassemblyTemplateLinear linear = entity as ISubassemblyTemplateLinear;
                if (linear != null)
                {
                    left = Math.Min(left, linear.LeftMostX());
                    right = Math.Max(right, linear.RightMostX());
                    continue;
                }
                FPoint[] outline = Outline(entity);
                if (outline != null)
                {
                    foreach (FPoint point in outline)
                    {
                        left = Math.Min(left, point.X);
                        right = Math.Max(right, point.X);
                    }
                }
            }
            return left <= right;
        }

        #region ISerializable

        protected SubassemblyTemplate(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    }
}
