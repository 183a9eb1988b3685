namespace Daldaren.Reflection
{
    using Daldaren.Serialization;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// Provides a mechanism for visiting referenced fields.
    /// </summary>
    public class FieldReflectionExecutor
    {

        private ReflectionExecutorFlags flags;
        private ReferenceStack referenceStack;

        /// <summary>
        /// Constructs a FieldReflectionExecutor instance.
        /// </summary>
        /// <param name="reflectionFlags">Reflection criteria that passes/fails reference fields.</param>
        public FieldReflectionExecutor(ReflectionExecutorFlags reflectionFlags)
        {
            this.flags = reflectionFlags;
            this.referenceStack = new ReferenceStack();
        }

        /// <summary>
        /// Depth-first walk over all fields of instance. The action runs on every field that passes
        /// the predicate. Each non-null referenced object is descended into only the first time it
        /// is seen in this Process call.
        /// </summary>
        private void ReflectObject(object instance, Predicate<FieldInfo> predicate, Action<FieldInfo, object> action)
        {
            referenceStack.PushDepth();

            foreach (FieldInfo fi in SerializeHelper.GetAllFields(instance.GetType()))
            {
                if (predicate.Invoke(fi))
                {
                    action.Invoke(fi, instance);

                    // With ExcludeChildren, a matched field is not descended into. Unmatched
                    // fields still are.
                    if ((this.flags & ReflectionExecutorFlags.SkipRecursionOnPredicateMatch) > 0)
                        continue;
                }

                if (fi.FieldType.IsPrimitive || fi.FieldType.IsEnum)
                    continue;

                if ((this.flags & ReflectionExecutorFlags.SkipNonSerializedMembers) > 0)
                    if (fi.IsNotSerialized || !fi.FieldType.IsSerializable)
                        continue;

                object val = fi.GetValue(instance);
                if (val == null)
                    continue;

                // For a sealed declared type the declared type is used, because the runtime type
                // must equal it. Otherwise the runtime type decides.
                var valType = (fi.FieldType.IsSealed ? fi.FieldType : val.GetType());
                // System types are skipped unless they are arrays, collections or generic. Those
                // are still walked, since they may hold project objects.
                if ((this.flags & ReflectionExecutorFlags.SkipSystemTypes) > 0)
                    if (!(valType.IsArray || val is ICollection || valType.IsGenericType) &&
                        valType.Namespace != null && valType.Namespace.StartsWith("System"))
                            continue;

                if (referenceStack.ContainsRef(val))
                    continue;

                // Recorded before recursing, so a cycle back to this object stops at ContainsRef.
                referenceStack.AddRef(val);

                if (valType.IsArray)
                {
                    Array array = val as Array;
                    if (array != null)
                    {
                        // Only array elements are visited. Other collections are walked through
                        // their own fields.
                        foreach (object theObject in array)
                        {
                            if (theObject != null)
                                this.ReflectObject(theObject, predicate, action);
                        }
                    }
                }
                else
                {
                    this.ReflectObject(val, predicate, action);
                }
            }

            // Must mirror PushDepth at the top, or later refs land in the wrong depth dictionary.
            referenceStack.PopDepth();
        }

        /// <summary>
        /// Triggers referenced field traversal for any object.
        /// </summary>
        /// <param name="instance">An object to traverse.</param>
        /// <param name="isMatch">A lambda expression to isolate fields.</param>
        /// <param name="processMatch">A lambda expression that processes the isolated fields.</param>
        public void Process(object instance, Predicate<FieldInfo> isMatch, Action<FieldInfo, object> processMatch)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                this.ReflectObject(instance, isMatch, processMatch);
            }
            finally
            {
                // The reference stack is cleared after each call, so every Process starts with no seen
                // references.
                long mem = (long)this.referenceStack.MaxDepth;
                this.referenceStack.Clear();
            }
            sw.Stop();
            long ms = sw.ElapsedMilliseconds;
        }

        static public bool DebugVerbose
        {
            get;
            set;
        }

        /// <summary>
        /// A class containing a referenced object count list per nested depth.
        /// </summary>
        class ReferenceStack
        {
            /// <summary>
            /// Depth is 1-based: currDepth starts at -1, so before any push Depth is 0.
            /// </summary>
            public int Depth
            {
                get { return this.currDepth + 1; }
            }

            public int MaxDepth
            {
                get { return this.depthList.Count; }
            }

            /// <summary>
            /// Dictionaries are kept after PopDepth and reused on the next push to the same depth.
            /// Lookups therefore span every depth visited so far.
            /// </summary>
            List<Dictionary<object, RefCount>> depthList = new List<Dictionary<object, RefCount>>();
            int currDepth = -1;

            public ReferenceStack()
            {
            }

            public void PushDepth()
            {
                ++this.currDepth;
                if (this.depthList.Count <= this.currDepth)
                    this.depthList.Add(new Dictionary<object, RefCount>());
            }

            public void PopDepth()
            {
                --this.currDepth;
            }

            /// <summary>
            /// Dictionary.Add throws if instance is already at this depth, so callers must check
            /// ContainsRef first. Keys use the object's own Equals/GetHashCode.
            /// </summary>
            public void AddRef(object instance)
            {
                this.depthList[this.currDepth].Add(instance, new RefCount());
            }

            public bool ContainsRef(object instance)
            {
                RefCount ref1 = null;

                // Try to find match on the current depth stack, or previous. For example, application of triangulation purlin at one end
                // has a reference to steps that it has been added to. When applying triangulation purlin at another step, it references the
                // previously applied triangulation purlin stiffener. We need to check back.  OR a strongback can reference many
                // bottom chords. When we resue the strongback to reference a new chord, need to check back.
                for (int i = this.currDepth; i >= 0; --i)
                {
                    if (depthList[i].TryGetValue(instance, out ref1))
                    {
                        ++ref1.Count;
                        if (i == this.currDepth) // Same depth
                            ++ref1.Curr;
                        else
                            ++ref1.Back;
                        break;
                    }

                }
                if (ref1 == null)
                {
                    // If this depth object has not seen the reference before, look ahead in the depth list ...
                    for (int i = this.currDepth + 1; i < depthList.Count; ++i)
                    {
                        // (1) the reference may have been seen within the current Depth, or
                        // (2) it may have been added from any deeper Depth
                        if (this.depthList[i].TryGetValue(instance, out ref1))
                        {
                            ++ref1.Count;
                            ++ref1.Fore;
                            break;
                        }
                    }
                }

                return ref1 != null;
            }

            public void Clear()
            {
                // Depth dictionaries are cleared and dropped, and currDepth goes back to -1, ready
                // for the next Process.
                for (int i = 0; i < this.depthList.Count; ++i)
                    this.depthList[i].Clear();
                this.depthList.Clear();
                this.currDepth = -1;
            }

            class RefCount
            {
                public int Count;    // Cross references are counted

                public int Curr;
                public int Back;     // Cross references that were added from a previous depth
                public int Fore;    // Cross references added from future depths

                public RefCount()
                {
                }

                public override string ToString()
                {
                    return string.Format("RefCount: {0} [{1}/{2}/{3}]", this.Count, this.Back, this.Curr, this.Fore);
                }
            }

            [Conditional("DEBUG")]
            void Debug_OutputReflectionStackInfo()
            {
                if (!DebugVerbose)
                    return;

                int totalRef = 0;
                int totalCount = 0;
                for (int i = 0; i < this.depthList.Count; ++i)
                {
                    int cCount = 0;
                    int cCurr = 0;
                    int cBack = 0;
                    int cFore = 0;

                    foreach (RefCount val in this.depthList[i].Values)
                    {
                        cCount += val.Count;
                        cCurr += val.Curr;
                        cBack += val.Back;
                        cFore += val.Fore;
                    }

                    // This is a float division, so a depth with no entries gives NaN rather than
                    // throwing.
                    float refcount = (float)cCount / (float)this.depthList[i].Count;

                    totalRef += this.depthList[i].Count;
                    totalCount += cCount;
                }
            }
        }

    }
}
