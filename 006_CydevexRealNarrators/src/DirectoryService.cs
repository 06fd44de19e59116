/*
 * Resolves the program's own folder and the per-user roaming, local and temporary folders once, in
 * the static constructor. It creates the last three under company and title subfolders taken from
 * the entry assembly's attributes. DeleteTempDirectory later removes the temporary folder after
 * RemoveReadonlyAttribute has cleared read-only flags through the whole tree.
 */
using System;
using System.IO;
using System.Reflection;
using NLog;

namespace Cydevex.RealNarrators
{
    public static class DirectoryService
    {
        private static readonly ILogger _logger;

        static DirectoryService()
        {
            _logger = LogManager.GetCurrentClassLogger();
            var entryAssembly = Assembly.GetEntryAssembly();
            // Without an entry assembly, all four folders fall back to the current working
            // directory and none is created.
            if (entryAssembly == null)
            {
                _logger.Trace($"EntryAssembly is null");
                ExeDirectory     = new DirectoryInfo(Environment.CurrentDirectory);
                RoamingDirectory = new DirectoryInfo(Environment.CurrentDirectory);
                LocalDirectory   = new DirectoryInfo(Environment.CurrentDirectory);
                TempDirectory    = new DirectoryInfo(Environment.CurrentDirectory);
                return;
            }

            ExeDirectory = Directory.GetParent(entryAssembly.Location);
            _logger.Trace($"{nameof(ExeDirectory)} = {ExeDirectory}");

            // Both attributes must be present on the entry assembly; if either is missing, the
            // dereference throws and the type initializer fails.
            var title = Attribute.GetCustomAttribute(entryAssembly, typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
            _logger.Trace("title = " + title.Title);

            var company = Attribute.GetCustomAttribute(entryAssembly, typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
            _logger.Trace("company = " + company.Company);

            // For company C and title T this yields ApplicationData\C\T; CreateDirectory builds
            // any missing levels and returns an existing folder unchanged.
            RoamingDirectory = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), company.Company,
                title.Title));
            _logger.Trace("RoamingDirectory = " + RoamingDirectory.FullName);

            LocalDirectory = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                company.Company, title.Title));
            _logger.Trace("LocalDirectory = " + LocalDirectory.FullName);

            TempDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), company.Company, title.Title));
            _logger.Trace("TempDirectory = " + TempDirectory.FullName);
        }

        /// <summary>
        ///     実行ファイルのパスを返す
        /// </summary>
        public static DirectoryInfo ExeDirectory { get; }

        public static DirectoryInfo RoamingDirectory { get; }
        public static DirectoryInfo LocalDirectory { get; }
        public static DirectoryInfo TempDirectory { get; }

        /// <summary>
        /// Read-only entries are cleared first because a recursive Delete fails on them. Any
        /// remaining error, including one from the attribute pass, is logged at Debug and dropped.
        /// </summary>
        public static void DeleteTempDirectory()
        {
            try
            {
                RemoveReadonlyAttribute(TempDirectory);
                TempDirectory.Delete(true);
            }
            catch (Exception e)
            {
                _logger.Debug(e);
            }
        }

        /// <summary>
        /// Walks the tree depth first and touches only entries that carry ReadOnly; setting such an
        /// entry to Normal also clears its other attributes, such as Hidden.
        /// </summary>
        public static void RemoveReadonlyAttribute(DirectoryInfo dirInfo)
        {
            //ディレクトリの属性を取得
            if ((dirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                //ReadOnly属性を削除
                try
                {
                    dirInfo.Attributes = FileAttributes.Normal;
                }
                catch (Exception e)
                {
                    _logger.Debug(e);
                }
            }

            //ディレクトリ内のすべてのファイルとディレクトリに対して
            foreach (var fsi in dirInfo.GetFiles())
                try
                {
                    //ファイルに対してReadOnly属性を削除
                    if ((fsi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        fsi.Attributes = FileAttributes.Normal;
                }
                catch (Exception e)
                {
                    _logger.Debug(e);
                }

            // Errors from listing files or subdirectories are not caught here and pass to the
            // caller.
            foreach (var di in dirInfo.GetDirectories()) RemoveReadonlyAttribute(di);
        }
    }
}
