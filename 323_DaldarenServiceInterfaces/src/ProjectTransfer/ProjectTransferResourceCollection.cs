/*
 * Registers the resources each transfer manager reports, flags repeated original paths as
 * duplicates, and gives each distinct path one relative target name under the resource directory,
 * numbering clashes of equal file names. All path lookups ignore case. The parent job path is
 * seeded into all three path lookups, so a resource naming the parent job is a duplicate and maps
 * to its file name one level up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldaren.Utilities;

namespace Daldaren.ServiceInterfaces.ProjectTransfer
{
    public class ProjectTransferResourceCollection
    {
        private readonly ProjectTransferCreationArgs args;
        private readonly HashSet<string> visitedResources;
        private readonly Dictionary<IManageProjectTransfer, IList<ProjectTransferResource>> managersAndResources;
        private readonly Dictionary<string, string> renamedFiles;
        private readonly HashSet<string> uniqueFileNames;

        public Dictionary<IManageProjectTransfer, IList<ProjectTransferResource>> ManagersAndResources
        {
            get { return this.managersAndResources; }
        }

        private string RelativeResourceDirectory
        {
            // E.g. with '/' as separator and resource directory 'Res/', Path.Combine gives
            // './Res/'.
            get { return Path.Combine(string.Format(".{0}", Path.DirectorySeparatorChar), this.args.ResourceDirectory); }
        }

        public ProjectTransferResourceCollection(ProjectTransferCreationArgs args)
        {
            this.args = args;
            this.visitedResources = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { args.ParentJobFullPath };
            this.managersAndResources = new Dictionary<IManageProjectTransfer, IList<ProjectTransferResource>>(new ObjectReferenceComparer<IManageProjectTransfer>());
            this.renamedFiles = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
                                   {
                                       { args.ParentJobFullPath, string.Format("..{0}{1}", Path.DirectorySeparatorChar, Path.GetFileName(args.ParentJobFullPath))}
                                   };
            this.uniqueFileNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { args.ParentJobFullPath };
        }

        public void AddManagerResources(IManageProjectTransfer manager, IList<ProjectTransferResource> resources)
        {
            if (resources == null || !resources.Any())
            {
                // A null or empty list is stored as an empty array so later lookups still find the
                // manager.
                this.managersAndResources[manager] = Array.Empty<ProjectTransferResource>();
                return;
            }

            foreach (var resource in resources)
            {
                // HashSet.Add returns false for a path already seen, so only the first
                // registration of a path is not a duplicate; later ones, even from other managers,
                // are marked.
                var duplicated = !this.visitedResources.Add(resource.OriginalNameOrPath);
                resource.IsDuplicate = duplicated;
                // Must be set before AdjustResourcePath, which compares the owning job's path with
                // the parent job path.
                resource.OwningJob = manager.JobPortal.Job;
                AdjustResourcePath(resource);
            }
            // The caller's list is stored by reference; registering the same manager again
            // replaces its entry.
            this.managersAndResources[manager] = resources;
        }

        private void AdjustResourcePath(ProjectTransferResource resource)
        {
            var originalPath = resource.OriginalNameOrPath;
            // A path seen before reuses its earlier adjusted name, so duplicates point at the same
            // target.
            if (!renamedFiles.TryGetValue(originalPath, out var adjustedPath))
            {
                // Short-circuit: first time seeing the file name, just create its adjusted target path & set it in the dictionary once we are done.
                adjustedPath= Path.Combine(this.RelativeResourceDirectory, Path.GetFileName(originalPath));

                // Numbering starts at 2: if './Res/a.png' is taken, the next tries are './Res/a
                // (2).png', then './Res/a (3).png'.
                var i = 2;
                // while we have a file name, just create a slightly different version and check again if that exists.
                while (this.uniqueFileNames.Contains(adjustedPath))
                {
                    adjustedPath = Path.Combine(this.RelativeResourceDirectory, string.Format("{0} ({1}){2}", Path.GetFileNameWithoutExtension(originalPath), i, Path.GetExtension(originalPath)));
                    i++;
                }

                this.uniqueFileNames.Add(adjustedPath);
                renamedFiles.Add(originalPath, adjustedPath);
            }

            // The parent job keeps the full './Res/a.png' as unique name; a resource owned by any
            // other job gets the resource directory text removed below, leaving './a.png'.
            resource.UniqueResourceName = adjustedPath;
            // Drops the leading '.' and separator, e.g. './Res/a.png' becomes 'Res/a.png'.
            resource.TargetPath = adjustedPath.Substring(2);
            // We *ONLY* want to do the above if this is being done in child jobs.
            if (!args.ParentJobFullPath.Equals(resource.OwningJob.FullPath, StringComparison.InvariantCultureIgnoreCase))
                resource.UniqueResourceName = adjustedPath.Replace(args.ResourceDirectory, string.Empty);
        }

        public IList<ProjectTransferResource> GetManagerResources(IManageProjectTransfer manager)
        {
            if (!this.ManagersAndResources.TryGetValue(manager, out var resources))
            {
                resources = Array.Empty<ProjectTransferResource>();
            }
            return resources;
        }

        public IEnumerable<ProjectTransferResource> GetNonDuplicatedResources(IManageProjectTransfer manager)
        {
            return this.GetManagerResources(manager).Where(r => !r.IsDuplicate);
        }

        public IEnumerable<ProjectTransferResource> GetAllResources(bool includeDuplicates)
        {
            // Flattens every manager's list; the query runs lazily each time it is enumerated.
            var resources = this.ManagersAndResources.SelectMany(kvp => kvp.Value);
            if(!includeDuplicates)
            {
                resources = resources.Where(r => !r.IsDuplicate);
            }
            return resources;
        }

        public override string ToString()
        {
            // The resource count includes the seeded parent job path, so it starts at 1.
            return string.Format("Resources: {0}, Managers: {1}", this.visitedResources.Count, this.ManagersAndResources.Count);
        }
    }
}
