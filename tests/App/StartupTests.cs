/*
 * The start-up's PowerPoint check (BootStrap.CheckPowerPoint): a running POWERPNT process is
 * found, a polite close of a process without a window fails, and the kill option ends it.
 * PowerPointProcessFinder is compiled in from 016's source; a copy of sleep named POWERPNT
 * stands for PowerPoint.
 */
using System.Diagnostics;
using System.IO;
using Cydevex.RealNarrators.Utility;
using Xunit;

namespace Cydevex.RealNarrators.Tests.App
{
    public class StartupTests
    {
        [Fact]
        public void RunningPowerPointIsFoundAndKilledWhenItCannotBeClosed()
        {
            Assert.Null(PowerPointProcessFinder.GetPowerPoint());

            var exe = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "POWERPNT");
            File.Copy("/bin/sleep", exe);
            File.SetUnixFileMode(exe, UnixFileMode.UserRead | UnixFileMode.UserExecute);
            using var process = Process.Start(exe, "60");
            try
            {
                Assert.Equal(process.Id, PowerPointProcessFinder.GetPowerPoint());
                Assert.False(PowerPointProcessFinder.ClosePowerPoint(process.Id));

                PowerPointProcessFinder.KillPowerPoint(process.Id);

                Assert.True(process.HasExited);
                Assert.Null(PowerPointProcessFinder.GetPowerPoint());
            }
            finally
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }
        }
    }
}
