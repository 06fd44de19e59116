/*
 * Loads the dongle activation assembly from the folder that holds the executing assembly, then
 * creates its activation service by reflection.
 */
using NLog;
using Cydevex.RealNarrators.Activation;
using System;
using System.IO;
using System.Reflection;

namespace Cydevex.RealNarrators.Startup
{
    internal static class RockeyModule
    {
        private const string AsmName = "Cydevex.RealNarrators.Activation.Dongle.dll";
        private const string TypeName = "Cydevex.RealNarrators.Activation.Dongle.DongleActivationService";
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Rockeyモジュールに含まれるActivationサービスのFunction。
        /// </summary>
        public static IDongleActivationService GetFunction()
        {
            try
            {
                string fullpath = Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, AsmName);
                System.Reflection.Assembly asm = Assembly.LoadFile(fullpath);
                Type type = asm.GetType(TypeName);
                // The type needs a public parameterless constructor. The as cast yields null if
                // the type does not implement IDongleActivationService. A missing file, or a
                // missing type (GetType returns null), throws instead; the exception is logged and
                // rethrown with its original stack trace.
                return Activator.CreateInstance(type) as IDongleActivationService;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw;
            }
        }
    }
}
