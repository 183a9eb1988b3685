using System;
using System.IO;
using Daldaren.Compression;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces.JobStorage;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    // Part 323 (ServiceInterfaces.dll): the job style that the open options of parts 185, 329 and
    // 332 carry, read from a job file as part 296 writes it (file header, then zip entries whose
    // header names the job style).
    public sealed class JobStyleTests
    {
        [Fact]
        public void AFramedJobFileGivesTheFramedEngineeringStyle()
        {
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mmdl");
            try
            {
                using (FileStream file = File.Create(fileName))
                {
                    byte[] fileHeader = CompatibilityChecker.CurrentFileStreamHeaderVersion;
                    file.Write(fileHeader, 0, fileHeader.Length);
                    using (ICompressedOutputStream zip = CompressedStreamFactory.CreateOutputStream(file))
                    {
                        zip.SetNextZipEntry(JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.Job),
                            CompatibilityChecker.JobStyleZipStreamHeaderVersion(JobApplicationStyle.FramedEngineering));
                        zip.ZipStream.WriteByte(1);
                    }
                }

                Assert.Equal(JobApplicationStyle.FramedEngineering, JobUtils.GetJobStyle(fileName));
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void AMissingJobFileGivesNoStyle()
        {
            // The macro's open step asks for the style before it reports a missing file itself.
            Assert.Equal(JobApplicationStyle.Undefined, JobUtils.GetJobStyle(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mmdl")));
        }
    }
}
