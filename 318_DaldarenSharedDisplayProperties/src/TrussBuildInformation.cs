/*
 * Collects the reasons a truss build failed, as pairs of failure flag and text. HasBuildFailed
 * turns true once any pair is recorded, and Reset empties the list. The one-argument add takes its
 * text from EnumDataExtractor's display name for the flag, while the two-argument add uses the
 * caller's text.
 */
using LormeNix.Utilities;
using System.Collections.Generic;

namespace Daldaren.Shared.DisplayProperties
{
    public class TrussBuildInformation
    {
        /// <summary>
        /// Duplicate flags are allowed. The public getter exposes this live list, not a copy.
        /// </summary>
        private List<KeyValuePair<TrussBuildFailure, string>> buildFailureFlags = new List<KeyValuePair<TrussBuildFailure, string>>();
        
        public List<KeyValuePair<TrussBuildFailure, string>> BuildFailureFlags
        {
            get { return buildFailureFlags; }
        }

        public bool HasBuildFailed
        {
            get { return buildFailureFlags.Count > 0; }
        }

        public TrussBuildInformation()
        {
        }

        public void Reset()
        {
            buildFailureFlags.Clear();
        }

        public void AddBuildFailureFlag(TrussBuildFailure flag)
        {
            buildFailureFlags.Add(new KeyValuePair<TrussBuildFailure, string>(flag, EnumDataExtractor.ExtractDisplayName(flag)));
        }

        public void AddBuildFailureFlag(TrussBuildFailure flag, string info)
        {
            buildFailureFlags.Add(new KeyValuePair<TrussBuildFailure, string>(flag, info));
        }

        /// <summary>
        /// Returns a new list holding only the texts, in the order they were added.
        /// </summary>
        public List<string> GetBuildFailureInformation()
        {
            List<string> buildFailureInfo = new List<string>();
            foreach(KeyValuePair<TrussBuildFailure, string> pair in buildFailureFlags)
            {
                buildFailureInfo.Add(pair.Value);
            }

            return buildFailureInfo;
        }
    }
}
