/*
 * Resolves dotted member paths such as "Frame.Joist.Chord" against an object graph by reflection,
 * one name at a time. GetMember splits the path with ParseMemberName, and UpdateMemberDetail moves
 * a MemberDetail one step down for each name, recording the member found and the object that holds
 * it. SetFlags refreshes the write flags after each step. SetValue reuses this walk and, when the
 * holder of the written member is a value type, recurses on the shorter path to store the changed
 * copy back.
 */
namespace Daldaren.Reflection
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.Serialization;

    /// <summary>
    /// Gets/sets an object member (property or field)
    /// through reflection using a concatenated string.
    /// For example: "Truss.Frame.Joist.Chord.TopChord" == truss.Frame.Joist.Chord.TopChord"
    /// </summary>
    public static class Reflector
    {

        /// <summary>
        /// Returns the root itself for an empty path, and null both when a name along the path is
        /// unknown and when a member before the last one is null.
        /// </summary>
        public static object GetValue(object obj, string memberName)
        {
            var detail = GetMember(obj, memberName);
            if (detail != null)
                return detail.Value;

            return null;
        }

        /// <summary>
        /// Properties are written whenever they have a setter; fields are written only when they
        /// are not readonly and no holder along the path carries the flyweight attribute. When the
        /// walk resolved no member, as with the empty path, MemberInfo is null and the result is
        /// false.
        /// </summary>
        public static bool SetValue(object obj, string memberName, object value)
        {
            bool success = false;
            var detail = GetMember(obj, memberName);
            if (detail != null)
            {
                var propInfo = detail.MemberInfo as PropertyInfo;
                if (propInfo != null)
                {
                    if (propInfo.CanWrite)
                    {
                        propInfo.SetValue(detail.ParentObject, value, null);
                        success = true;
                    }
                }
                else
                {
                    var fieldInfo = detail.MemberInfo as FieldInfo;
                    if (fieldInfo != null && detail.CanWrite
                        && !detail.IsAncestorFlyweighted)
                    {
                        fieldInfo.SetValue(detail.ParentObject, value);
                        success = true;
                    }
                }
                // A struct in the path is changed as a boxed copy, so it is written back to its
                // owner.
                var names = ParseMemberName(memberName);
                // Example: for "Frame.Size.Width" where Size is a struct, Width is set on the
                // boxed Size in ParentObject, then SetValue(obj, "Frame.Size", thatBox) stores it
                // back; the inner call's result replaces success.
                if (success && names.Count > 1 && detail.ParentObject.GetType().IsValueType)
                    success = SetValue(obj, string.Join(".", names.GetRange(0, names.Count - 1).ToArray()), detail.ParentObject);
            }
            return success;
        }

        /// <summary>
        /// Returns the members the runtime serializer would persist for t, using the persistence
        /// context held in cx.
        /// </summary>
        public static MemberInfo[] GetSerializedMembers(Type t)
        {
            var members = FormatterServices.GetSerializableMembers(t, cx);
            return members;
        }

        public static MemberDetail GetMemberDetail(object obj, string memberName)
        {
            return GetMember(obj, memberName);
        }

        static StreamingContext cx = new StreamingContext(StreamingContextStates.Persistence);

        /// <summary>
        /// Static and non-public members are included, so a path can name private fields and static
        /// members as well as public instance ones.
        /// </summary>
        static BindingFlags bindingFlags =
            BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// When a name yields null, the loop stops and returns the detail of that last resolved
        /// member, so the remaining names are never looked up. Only ArgumentException, thrown by
        /// UpdateMemberDetail for an unknown name, becomes a null result; other exceptions from
        /// getters propagate.
        /// </summary>
        static MemberDetail GetMember(object source, string fullMemberName)
        {
            var detail = new MemberDetail(source, fullMemberName);

            List<string> memberNames = ParseMemberName(fullMemberName);

            try
            {
                for (int i = 0; i < memberNames.Count; ++i)
                {
                    if (detail.Value == null)
                        return detail;

                    UpdateMemberDetail(detail, memberNames[i]);

                    SetFlags(detail);
                }
            }
            catch (ArgumentException)
            {
                detail = null;
            }

            return detail;
        }

        /// <summary>
        /// CanWrite describes only the member just resolved, since it is overwritten at each step,
        /// while IsAncestorFlyweighted is ORed, so once any holder on the path is flyweighted it
        /// stays true.
        /// </summary>
        static void SetFlags(MemberDetail detail)
        {
            var fieldInfo = detail.MemberInfo as FieldInfo;

            bool isFinal = fieldInfo != null && fieldInfo.IsInitOnly;
            
            detail.CanWrite = !isFinal;

            detail.IsAncestorFlyweighted |= IsFlyweighted(detail.ParentObject);
        }

        /// <summary>
        /// Tells is the type of an object is flyweighted.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        static bool IsFlyweighted(object obj)
        {
            return Attribute.GetCustomAttribute(obj.GetType(),
                typeof(LormeNix.Foundation.Utilities.FlyweightApprovedAttribute)) != null;
        }

        /// <summary>
        /// Empty segments are dropped: "..Frame..Size." gives ["Frame", "Size"], and an empty
        /// string gives an empty list.
        /// </summary>
        static List<string> ParseMemberName(string fullName)
        {
            List<string> names = new List<string>();

            string name = "";
            string src = fullName;
            foreach (char theChar in src)
            {
                if (theChar == '.')
                {
                    if (name.Length > 0)
                    {
                        names.Add(name);
                        name = string.Empty;
                    }
                    continue;
                }
                name += theChar.ToString();
            }
            if (name.Length > 0)
                names.Add(name);

            return names;
        }

        /// <summary>
        /// Looks for a property on the runtime type first, then for a field. GetField does not
        /// return private fields declared on base classes, so the loop climbs BaseType itself until
        /// it finds a match or reaches System.Object; a name that is neither throws
        /// ArgumentException.
        /// </summary>
        static void UpdateMemberDetail(MemberDetail member, string memberName)
        {
            var propInfo = member.Value.GetType().GetProperty(memberName, bindingFlags);
            if (propInfo != null)
            {
                object value = member.Value;
                value = propInfo.GetValue(member.Value, null);
                member.Update(value, propInfo);
            }
            else
            {
                var type = member.Value.GetType();

                FieldInfo fieldInfo = null;
                while (fieldInfo == null && type != null && type != typeof(object))
                {
                    fieldInfo = type.GetField(memberName, bindingFlags);
                    type = type.BaseType;
                }

                if (fieldInfo != null)
                {
                    object value = member.Value;
                    value = fieldInfo.GetValue(member.Value);
                    member.Update(value, fieldInfo);
                }
                else
                {
                    throw new ArgumentException("Invalid member name", memberName);
                }
            }
        }
    }

    public class MemberDetail
    {
        internal MemberDetail(object initialValue, string name)
        {
            this.Value = initialValue;
            this.ParentObject = initialValue;
            this.MemberInfo = null;
            this.CanWrite = true;

            // MemberPath is the text before the last dot: "Frame.Size.Width" gives "Frame.Size",
            // while "Width" or ".Width" gives an empty string.
            int ndx = name.LastIndexOf('.');
            this.MemberPath = (ndx > 0) ? name.Substring(0, ndx) : string.Empty;
        }

        public MemberInfo MemberInfo { get; private set; }
        public object Value { get; private set; }
        public bool CanWrite { get; set; }
        public bool IsAncestorFlyweighted { get; internal set; }

        public object ParentObject { get; private set; }
        public string MemberPath { get; private set; }

        /// <summary>
        /// The old Value becomes the holder of the newly read member.
        /// </summary>
        internal void Update(object value, MemberInfo memberInfo)
        {
            ParentObject = Value;
            Value = value;
            MemberInfo = memberInfo;
        }
    }
}
