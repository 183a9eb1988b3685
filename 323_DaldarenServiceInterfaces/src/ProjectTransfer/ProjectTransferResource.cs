/*
 * Describes one resource carried along in a project transfer: the object it belongs to, its type
 * and original name or path, plus a target path and unique name assigned later. OwningJob and
 * IsDuplicate have internal setters, so only this assembly fills them;
 * ProjectTransferResourceCollection sets both when resources are registered.
 */
namespace Daldaren.ServiceInterfaces.ProjectTransfer
{
    public class ProjectTransferResource
    {
        private IJob owningJob;
        private bool isDuplicate;
        private object attachedObject;
        private readonly ResourceType resourceType;
        private readonly string originalNameOrPath;
        /// <summary>
        /// Null until ProjectTransferResourceCollection adjusts the resource; there it becomes the
        /// adjusted path without its leading '.' and separator.
        /// </summary>
        private string targetPath;
        /// <summary>
        /// Set alongside TargetPath; for resources of child jobs it has the resource directory text
        /// removed.
        /// </summary>
        private string uniqueResourceName;

        public IJob OwningJob
        {
            get { return this.owningJob;}
            internal set { this.owningJob = value; }
        }

        public bool IsDuplicate
        {
            get { return this.isDuplicate; }
            internal set { this.isDuplicate = value; }
        }

        public object AttachedObject
        {
            get { return this.attachedObject; }
            set { this.attachedObject = value; }
        }

        public ResourceType ResourceType
        {
            get { return this.resourceType; }
        }

        public string OriginalNameOrPath
        {
            get { return this.originalNameOrPath; }
        }

        public string TargetPath
        {
            get { return this.targetPath; }
            set { this.targetPath = value; }
        }

        public string UniqueResourceName
        {
            get { return this.uniqueResourceName; }
            set { this.uniqueResourceName = value; }
        }

        public ProjectTransferResource(object attachedObject, ResourceType resourceType, string originalNameOrPath)
        {
            this.attachedObject = attachedObject;
            this.resourceType = resourceType;
            this.originalNameOrPath = originalNameOrPath;
        }

        public override string ToString()
        {
            return "OriginalNameOrPath: " + this.OriginalNameOrPath + ", TargetPath: " + this.TargetPath;
        }
    }
}
