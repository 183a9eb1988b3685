/*
 * Wraps SharpZipLib zip streams so callers can write named entries, each optionally carrying one
 * block of extra bytes, and read them back by name. The factory builds a writer or reader, with or
 * without a password, over a caller's stream, which stays open when the wrapper closes. The writer
 * stores extra bytes in the entry's extra field under one header ID, and SeekToZipEntry finds them
 * again by that same ID. Listing entry names uses a second reader over the same stream and seeks
 * the stream back to where it was.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Daldaren.Compression
{ 
    public class CompressedStreamFactory
    {
        public static ICompressedOutputStream CreateOutputStream(Stream underlyingStream)
        {
            return CreateOutputStream(underlyingStream, null);
        }

        public static ICompressedOutputStream CreateOutputStream(Stream underlyingStream, string password)
        {
            return new CompressedOutputStream(underlyingStream, password);
        }

        public static ICompressedInputStream CreateInputStream(Stream underlyingStream)
        {
            return CreateInputStream(underlyingStream, null);
        }

        public static ICompressedInputStream CreateInputStream(Stream underlyingStream, string password)
        {
            return new CompressedInputStream(underlyingStream, password);
        }
    }

    internal class CompressedOutputStream : ICSharpCode.SharpZipLib.Zip.ZipOutputStream, ICompressedOutputStream
    {
        public CompressedOutputStream(Stream underlyingStream, string password)
            : base(underlyingStream)
        {
            IsStreamOwner = false;  //tell object to leave it open when done
            // Zip levels run from 0 to 9, so 3 trades some compression for speed.
            SetLevel(3);
            Password = password;
        }

        public void SetNextZipEntry(string zipEntryName, byte[] extraData)
        {
            ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(zipEntryName);
            // A null or empty array leaves the extra field unset, so SeekToZipEntry later reports
            // null for this entry.
            if ((extraData != null) && (extraData.Length > 0))
            {
                using (ICSharpCode.SharpZipLib.Zip.ZipExtraData extraDataInstance = new ICSharpCode.SharpZipLib.Zip.ZipExtraData())
                {
                    extraDataInstance.AddEntry(ZipExtraDataHeaderID, extraData);
                    entry.ExtraData = extraDataInstance.GetEntryData();
                }
            }
            // Bytes written to ZipStream after this call go into this entry.
            PutNextEntry(entry);
        }

        public Stream ZipStream { get { return this; } }

        /// <summary>
        /// Writer and reader both look up this ID, so changing it stops existing archives' extra
        /// bytes from being found.
        /// </summary>
        public static int ZipExtraDataHeaderID = 42;
    }

    internal class CompressedInputStream :ICSharpCode.SharpZipLib.Zip.ZipInputStream, ICompressedInputStream
    {
        // The stream read from; SharpZipLib 1.x keeps its own reference to it private.
        private readonly Stream baseInputStream;

        public CompressedInputStream(Stream stream, string password)
            : base(stream)
        {
            baseInputStream = stream;
            IsStreamOwner = false;  //tell object to leave it open when done
            Password = password;
        }

        public System.Collections.Generic.List<string> GetZipEntryNames()
        {
            System.Collections.Generic.List<string> Entries = new System.Collections.Generic.List<string>();

            // The underlying stream must support Position and Seek for the restore below to work.
            long oldPos = baseInputStream.Position;
            // The listing reader starts wherever the underlying stream currently is, so entries
            // already passed are not listed.
            ICSharpCode.SharpZipLib.Zip.ZipInputStream lister = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(baseInputStream);
            lister.IsStreamOwner = false;
            lister.Password = Password;
            for (ICSharpCode.SharpZipLib.Zip.ZipEntry entry = lister.GetNextEntry(); entry != null; entry = lister.GetNextEntry())
            {
                Entries.Add(entry.Name);
            }
            // A separate reader does the listing, so this reader's own entry state is untouched.
            baseInputStream.Seek(oldPos, System.IO.SeekOrigin.Begin);
            return Entries;
        }

        public bool SeekToZipEntry(string zipEntryName, out byte[] extraData)
        {
            ICSharpCode.SharpZipLib.Zip.ZipEntry entry = null;
            // The scan only moves forward: an entry before the current position is never found,
            // and a missing name leaves the reader past the last entry.
            do
            {
                entry = GetNextEntry();
            } while ((entry != null) && (entry.Name != zipEntryName));

            extraData = null;
            if (null != entry)  //then that last one found it
            { 
                if (entry.ExtraData != null)
                {
                    using(ICSharpCode.SharpZipLib.Zip.ZipExtraData extraDataInstance = new ICSharpCode.SharpZipLib.Zip.ZipExtraData(entry.ExtraData)) 
                    { 
                        if (extraDataInstance.Find(CompressedOutputStream.ZipExtraDataHeaderID))
                        {
                            extraData = new byte[extraDataInstance.ValueLength];
                            // After Find, CurrentReadIndex marks where the value starts in the raw
                            // extra data, so ValueLength bytes from there are exactly the stored
                            // block.
                            Array.Copy(extraDataInstance.GetEntryData(), extraDataInstance.CurrentReadIndex, extraData, 0, extraData.Length);
                        }  
                    }
                }
            }
            // An entry found without matching extra data still returns true, with extraData left
            // null.
            return (null != entry);
        }

        public Stream ZipStream { get { return this; } }
    }
}
