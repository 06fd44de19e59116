/*
 * Works out and creates the folders the application uses. The constructor takes the executable's
 * folder from the assembly location. It then creates roaming, local and temp folders, each with a
 * Company then Title subfolder taken from the assembly's attributes. The temp folder is handed to
 * an AutoDeleteDirectory, which Dispose disposes.
 */
using NLog;
using System;
using System.IO;
using System.Reflection;

namespace Cydevex.RealNarrators.Services
{
    class DirectoryService:IDirectoryService, IDisposable
    {
        private readonly ILogger _logger;
        private readonly AutoDeleteDirectory delete;

        public DirectoryService()
        {
            _logger = LogManager.GetCurrentClassLogger();

            Assembly asm = Assembly.GetExecutingAssembly();
            ExeDirectory = Directory.GetParent(asm.Location);
            _logger.Trace($"{nameof(ExeDirectory)} = {ExeDirectory}");

            // The constructor needs both the title and company attributes on the assembly, because
            // their values name the subfolders.
            var assemblyTitleAttribute = Attribute.GetCustomAttribute(asm, typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
            _logger.Trace("title = " + assemblyTitleAttribute.Title);

            var assemblyCompanyAttribute = Attribute.GetCustomAttribute(asm, typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
            _logger.Trace("company = " + assemblyCompanyAttribute.Company);

            // The Create option makes GetFolderPath create the special folder if it is missing.
            // CreateDirectory then adds the subfolders, or returns them if they already exist.
            var roamingRoot = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            RoamingDirectory = Directory.CreateDirectory(Path.Combine(roamingRoot, assemblyCompanyAttribute.Company, assemblyTitleAttribute.Title));
            _logger.Trace("RoamingDirectory = " + RoamingDirectory.FullName);

            var localRoot = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            LocalDirectory = Directory.CreateDirectory(Path.Combine(localRoot, assemblyCompanyAttribute.Company, assemblyTitleAttribute.Title));
            _logger.Trace("LocalDirectory = " + LocalDirectory.FullName);

            var tempRoot = Path.GetTempPath();
            TempDirectory = Directory.CreateDirectory(Path.Combine(tempRoot, assemblyCompanyAttribute.Company, assemblyTitleAttribute.Title));
            // The service owns this object and disposes it in Dispose.
            delete = new AutoDeleteDirectory(TempDirectory);
            _logger.Trace("TempDirectory = " + TempDirectory.FullName);


        }

        public DirectoryInfo ExeDirectory { get; }
        public DirectoryInfo RoamingDirectory { get; }
        public DirectoryInfo LocalDirectory { get; }
        public DirectoryInfo TempDirectory { get; }

        public void Dispose()
        {
            delete.Dispose();
        }
    }
}
