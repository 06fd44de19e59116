/*
 * Describes the current machine; each property is filled from SystemDataReader when the object is
 * constructed, so every new instance re-reads the system and the values can be overwritten
 * afterwards.
 */
using System.Linq;
using Cydevex.RealNarrators.Activation.SystemData;

namespace Cydevex.RealNarrators.Activation
{
    public class SystemInfo
    {
        public string OS { get; set; } = SystemDataReader.GetOs();

        public string Host { get; set; } = SystemDataReader.GetHost();

        public string Cpu { get; set; } = SystemDataReader.GetCpuName();

        public string Ram { get; set; } = SystemDataReader.GetMemoryCapacity();

        public string Storage { get; set; } = SystemDataReader.GetHddCapacity();

        public string User { get; set; } = SystemDataReader.GetUserName();

        public string Machine { get; set; } = SystemDataReader.GetMachineName();

        /// <summary>
        /// First throws InvalidOperationException if GetHardwareId yields no items, which makes the
        /// whole constructor fail.
        /// </summary>
        public string PhysicalAddress { get; set; } = SystemDataReader.GetHardwareId().First();


        public override string ToString()
        {
            return
                $"{nameof(OS)}: {OS}" +
                $", {nameof(Host)}: {Host}" +
                $", {nameof(Cpu)}: {Cpu}" +
                $", {nameof(Ram)}: {Ram}" +
                $", {nameof(Storage)}: {Storage}" +
                $", {nameof(User)}: {User}" +
                $", {nameof(Machine)}: {Machine}" +
                $", {nameof(PhysicalAddress)}: {PhysicalAddress}";
        }
    }
}
