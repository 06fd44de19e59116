/*
 * Builds hardware identification strings by reading properties of WMI classes through
 * System.Management. Each public method joins one or more property values into a single string,
 * and CpuId tries three CPU sources in turn, taking the first that has content. Every lookup goes
 * through Identifier, which queries all instances of a class on each call.
 */
using System;
using System.Linq;
using System.Management;
using NLog;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.Activation.SystemData
{
    internal static class HardwareIdReader
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Prefers the processor UniqueId, then ProcessorId, and finally a model string, so the
        /// returned value can come from different sources on different machines.
        /// </summary>
        public static string CpuId()
        {
            if (GetCpuUniqueId(out var id1))
            {
                return id1;
            }

            if (GetCpuProcessorId(out var id2))
            {
                return id2;
            }

            return GetCpuModelName();
        }

        /// <summary>
        /// Joins six BIOS properties with no separator; a property that yields null adds nothing,
        /// because string concatenation treats null as empty.
        /// </summary>
        public static string BIOS()
        {
            return Identifier("Win32_BIOS", "Manufacturer")
                   + Identifier("Win32_BIOS", "SMBIOSBIOSVersion")
                   + Identifier("Win32_BIOS", "IdentificationCode")
                   + Identifier("Win32_BIOS", "SerialNumber")
                   + Identifier("Win32_BIOS", "ReleaseDate")
                   + Identifier("Win32_BIOS", "Version");
        }

        public static string BaseBoard()
        {
            return Identifier("Win32_BaseBoard", "Model")
                   + Identifier("Win32_BaseBoard", "Manufacturer")
                   + Identifier("Win32_BaseBoard", "Name")
                   + Identifier("Win32_BaseBoard", "SerialNumber");
        }

        public static string ComputerSystem()
        {
            return Identifier("Win32_ComputerSystem", "Model")
                   + Identifier("Win32_ComputerSystem", "Manufacturer")
                   + Identifier("Win32_ComputerSystem", "Name")
                   + Identifier("Win32_ComputerSystem", "SerialNumber");
        }

        public static string ComputerSystemProduct()
        {
            return Identifier("Win32_ComputerSystemProduct", "Vendor")
                   + Identifier("Win32_ComputerSystemProduct", "Name")
                   + Identifier("Win32_ComputerSystemProduct", "SKUNumber")
                   + Identifier("Win32_ComputerSystemProduct", "Version")
                   + Identifier("Win32_ComputerSystemProduct", "UUID");
        }


        private static bool GetCpuUniqueId(out string uniqueId)
        {
            var clsName = "Win32_Processor";
            var propName = "UniqueId";
            var cpuId = Identifier(clsName, propName);

            uniqueId = cpuId;
            return cpuId.HasContent();
        }

        private static bool GetCpuProcessorId(out string processorId)
        {
            // GetCpuUniqueId失敗時
            var clsName = "Win32_Processor";
            var propName = "ProcessorId";
            var cpuId = Identifier(clsName, propName);

            processorId = cpuId;
            return cpuId.HasContent();
        }

        private static string GetCpuModelName()
        {
            // GetCpuUniqueId, GetCpuProcessorId失敗時
            var wmiClass = "Win32_Processor";
            var propName = "Manufacturer";
            // The parts are always joined with spaces, so a missing part leaves a double or
            // trailing space but still returns a string.
            var cpuId = Identifier(wmiClass, propName)
                        + " " + Identifier(wmiClass, "Name")
                        + " " + Identifier(wmiClass, "MaxClockSpeed");

            return cpuId;
        }


        /// <summary>
        /// Returns the value from the first instance whose property has content, or null when none
        /// does, including when the class has no instances.
        /// </summary>
        private static string Identifier(string wmiClass, string wmiProperty)
        {
            return new ManagementClass(wmiClass)
                .GetInstances()
                .OfType<ManagementBaseObject>()
                .Select(mo =>
                {
                    try
                    {
                        // Indexing an unknown property, or calling ToString on a null value,
                        // throws; that instance is then counted as empty instead of stopping the
                        // lookup.
                        return mo[wmiProperty].ToString();
                    }
                    catch (System.Exception e)
                    {
                        logger.Trace(e);
                        return "";
                    }
                })
                .FirstOrDefault(str => str.HasContent());
        }
    }
}
