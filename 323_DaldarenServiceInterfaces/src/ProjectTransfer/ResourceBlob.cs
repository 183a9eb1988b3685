/*
 * Pairs a resource with the bytes to write for it and the path to write them to. The shorter
 * constructor copies the path from the resource's TargetPath at construction time, so later
 * changes to TargetPath do not move the blob, and a null resource throws there.
 */
namespace Daldaren.ServiceInterfaces.ProjectTransfer
{
    public class ResourceBlob
    {
        private readonly ProjectTransferResource originalResource;
        private readonly byte[] data;
        private readonly string finalPath;

        public ProjectTransferResource OriginalResource
        {
            get { return this.originalResource; }
        }

        public byte[] DataToSave
        {
            get { return this.data; }
        }

        public string FinalPath
        {
            get { return this.finalPath; }
        }

        public ResourceBlob(ProjectTransferResource originalResource, byte[] data, string finalPath)
        {
            this.originalResource = originalResource;
            this.data = data;
            this.finalPath = finalPath;
        }

        public ResourceBlob(ProjectTransferResource originalResource, byte[] data)
            : this(originalResource, data, originalResource.TargetPath)
        {
        }

        public override string ToString()
        {
            return "FinalPath: " + this.FinalPath;
        }
    }
}
