/*
 * Builds four file-system properties for a path: name, creation time, last write time and owner.
 * Because Read is an iterator, the file is not inspected until the sequence is enumerated.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Cydevex.RealNarrators.PPTX.Reader;

internal static class FileMetaDataReader
{
    public static IEnumerable<Property> Read(string path)
    {
        var fileinfo = new FileInfo(path);

        yield return new Property("Name", PropertyType.FileName, fileinfo.Name);
        // Invariant culture keeps the timestamp text the same on every machine locale.
        yield return new Property("CreationTime", PropertyType.FileCreateTime, fileinfo.CreationTime.ToString(CultureInfo.InvariantCulture));
        yield return new Property("LastWriteTime", PropertyType.FileLastModifiedTime, fileinfo.LastWriteTime.ToString(CultureInfo.InvariantCulture));
        // The owner comes from the Windows access control list and is resolved to an account name,
        // so this line depends on Windows file security APIs.
        yield return new Property("Owner", PropertyType.FileOwner, fileinfo.GetAccessControl().GetOwner(typeof(NTAccount)).Value);
    }
}
