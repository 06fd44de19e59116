/*
 * Supplies the running assembly's title, version and a file URI for license.html, as read-only
 * properties for an about screen. Each constructor sets all three once. The two differ only in how
 * they find the folder that holds the license file.
 */
using NLog;
using System;
using System.IO;
using System.Reactive.Disposables;
using System.Reflection;

namespace Cydevex.RealNarrators.ViewModels {
    class AboutViewModel : IDisposable {
        readonly ILogger _logger;
        readonly CompositeDisposable _d = new CompositeDisposable();

        public AboutViewModel(ILogger logger) {
            this._logger = logger;
            // The assembly must carry an AssemblyTitleAttribute, because the cast result is
            // dereferenced with no null check.
            AssemblyTitleAttribute titleAttr = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
            Name = titleAttr.Title;
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();


            // Path.Combine returns an absolute path here, so the Uri constructor yields a file URI
            // rather than a relative one.
            Uri = new Uri(Path.Combine(DirectoryService.ExeDirectory.FullName, "license.html"));
            logger.Trace(Uri);

        }

        public AboutViewModel() {
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyTitleAttribute titleAttr = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
            Name = titleAttr.Title;
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            //  コードの場所から license.htmlのフルパスを作る。
            DirectoryInfo parent = System.IO.Directory.GetParent(assembly.Location);
            Uri = new Uri(System.IO.Path.Combine(parent.FullName, "license.html"));

        }


        public string Name { get; }
        public string Version { get; }

        public Uri Uri { get; }


        public void Dispose() {
            _d.Dispose();
        }
    }
}
