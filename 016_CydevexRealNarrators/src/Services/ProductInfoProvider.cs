/*
 * Builds a ProductInfo describing the running program: a fixed Id, the name from CompileConstans,
 * the executing assembly's version, and the creation and last-write times of the assembly file.
 */
using System;
using System.IO;
using System.Reflection;
using Cydevex.RealNarrators.Activation.Request;
using Cydevex.RealNarrators.Shared;

namespace Cydevex.RealNarrators.Services
{
    internal static class ProductInfoProvider
    {
        public static ProductInfo GetProductInfo()
        {
            var info = new ProductInfo
            {
                Id = new Guid("{00000000-0000-0000-0000-000000000000}"),
                Name = CompileConstans.GetName()
            };

            var assembly = Assembly.GetExecutingAssembly();
            info.Version = assembly.GetName().Version.ToString();

            // Both timestamps are read from the file at assembly.Location and are given in local
            // time, as FileInfo returns them.
            var fi = new FileInfo(assembly.Location);
            info.ExeCreate = fi.CreationTime;
            info.ExeLastWrite = fi.LastWriteTime;

            return info;
        }
    }
}
