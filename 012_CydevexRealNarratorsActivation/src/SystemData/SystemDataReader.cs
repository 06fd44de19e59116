/*
 * Collects facts about the current Windows machine and user from WMI, DNS, the Windows identity,
 * drives and network adapters. Identifying values, namely the user SID, machine name, OS serial
 * number and adapter MAC addresses, are returned as Base64 SHA-256 digests through
 * GetHashedBase64. Descriptive values, namely host name, OS caption, CPU name, memory size and
 * disk sizes, are returned as plain text. GetHardwareId combines filtered, sorted adapter digests
 * with a fixed fallback, so KeyPair always receives at least one hardware id. GetCpuName and
 * GetMemoryCapacity return an empty string on any error, whereas GetOs, GetHddCapacity and the
 * serial number reader have no such guard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using NLog;
using NLog.Config;

// ReSharper disable InconsistentNaming

namespace Cydevex.RealNarrators.Activation.SystemData
{
    public static class SystemDataReader
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static string GetHost()
        {
            string hostName = Dns.GetHostName();
            return hostName;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static string GetOs()
        {
            using (var os = new ManagementClass("Win32_OperatingSystem"))
            {
                using (var oss = os.GetInstances())
                {
                    // Only the first OS instance is read; the fallback text is returned only when
                    // WMI yields no instance at all.
                    foreach (ManagementBaseObject prop in oss)
                    {
                        var productName = $"{prop["Caption"]} {prop["Version"]}";
                        return productName;
                    }
                }
            }

            return "判定不可";
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static string GetToday()
        {
            // これはローカルタイム。
            DateTime now = DateTime.Now;
            // 1桁なら先行0をつける。
            string month = "";
            // Zero-padding keeps month and day at two digits each, so month 3 and day 7 become
            // "03" and "07", giving eight digits in year-month-day order for four-digit years;
            // local time means the day boundary follows the machine's time zone.
            if (now.Month < 10) month = "0" + now.Month;
            else month = now.Month.ToString();

            string day = "";
            if (now.Day < 10) day = "0" + now.Day;
            else day = now.Day.ToString();

            string today = now.Year + month + day;
            return today;
        }

        /// <summary>
        /// シリアル番号のSHA-256のBase64文字列が返る。
        /// </summary>
        public static string GetProductId()
        {
            var rawProductId = GetRawProductId();
            var hashed = GetHashedBase64(rawProductId);
            return hashed;
        }

        /// <summary>
        /// ユーザーSIDを取って、そのSHA-256のBase64文字列が返る。
        /// </summary>
        public static string GetUserName()
        {
            // The SID, rather than the account name, is hashed, so renaming the account keeps the
            // same digest; KeyPair decodes this digest as one part of its seed.
            var sid = WindowsIdentity.GetCurrent().User.ToString();
            var hashed = GetHashedBase64(sid);
            return hashed;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static string GetMachineName()
        {
            var machineName = Environment.MachineName;
            var hashed = GetHashedBase64(machineName);
            return hashed;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static string GetCpuName()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor"))
                {
                    using (var collection = searcher.Get())
                    {
                        // The first processor that reports a Name wins, so on machines with
                        // several processors only one name is returned.
                        foreach (var item in collection.OfType<ManagementObject>())
                        {
                            if (item["Name"] != null)
                            {
                                return item["Name"].ToString();
                            }
                        }
                    }
                }

                return String.Empty;
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static string GetMemoryCapacity()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
                {
                    using (var collection = searcher.Get())
                    {
                        foreach (var item in collection.OfType<ManagementObject>())
                        {
                            if (item["TotalVisibleMemorySize"] != null)
                            {
                                // The TotalVisibleMemorySize value is returned as WMI's number
                                // text with no unit conversion.
                                return item["TotalVisibleMemorySize"].ToString();
                            }
                        }
                    }
                }

                return String.Empty;
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static string GetHddCapacity()
        {
            // Only fixed drives are included, so removable, network and optical drives are
            // ignored; the drive name keeps its trailing backslash, so an entry reads like C:\:
            // followed by the byte count, and entries are separated by "; ".
            var drives = (from DriveInfo di in DriveInfo.GetDrives()
                          where di.DriveType == DriveType.Fixed
                          select di).ToArray();

            return string.Join("; ", from d in drives
                                     select $"{d.Name}:{d.TotalSize}");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<string> GetHardwareId()
        {
            // The digest of the fixed text NO_PHYSICAL_ADDRESS is appended last, so the sequence
            // is never empty and GetPrimaryKeyPairSeed's First() succeeds; with two qualifying
            // adapters the result has three entries.
            return GetPhysicalAddress().Concat(EnumerableEx.Return(GetHashedBase64("NO_PHYSICAL_ADDRESS")));
        }

        /// <summary>
        /// たくさんのシステム情報を取ります
        /// </summary>
        public static void SystemInfo2()
        {
            // Every Win32_OperatingSystem property is written to the log at Trace level and
            // nothing is returned.
            string queryString = "Win32_OperatingSystem";

            using (var searcher = new ManagementObjectSearcher("SELECT * FROM " + queryString))
            {
                using (var collection = searcher.Get())
                {
                    foreach (var os in collection.OfType<ManagementObject>())
                    {
                        foreach (var propertyData in os.Properties.OfType<PropertyData>())
                        {
                            // プロパティ名
                            var propertyName = propertyData.Name;

                            // キーと値をデバッグ出力
                            var key_value = $"{propertyData.Name} : {os[propertyName]}";
                            Logger.Trace(key_value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        static IEnumerable<string> GetPhysicalAddress()
        {
            // MACアドレスはネットワークアダプターあたり１つ。
            return (from x in FilterInterface(NetworkInterface.GetAllNetworkInterfaces()).Select(inf => inf.GetPhysicalAddress())
                    select GetHashedBase64(x.ToString()));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="networkInterfaces"></param>
        /// <returns></returns>
        static IEnumerable<NetworkInterface> FilterInterface(NetworkInterface[] networkInterfaces)
        {
            // Keeps only the Ethernet variants and Wi-Fi; loopback, unknown and every other
            // adapter type fall to the default branch and are dropped.
            bool FilterA(NetworkInterface networkInterface)
            {
                switch (networkInterface.NetworkInterfaceType)
                {
                    case NetworkInterfaceType.Ethernet:
                        return true;
                    case NetworkInterfaceType.Ethernet3Megabit:
                        return true;
                    case NetworkInterfaceType.FastEthernetFx:
                        return true;
                    case NetworkInterfaceType.FastEthernetT:
                        return true;
                    case NetworkInterfaceType.GigabitEthernet:
                        return true;
                    case NetworkInterfaceType.Wireless80211:
                        return true;
                    case NetworkInterfaceType.Loopback:
                    case NetworkInterfaceType.Unknown:
                    default:
                        return false;
                }
            }

            // Sorting by enum value and then by Id gives the same order on every call, which
            // GetPrimaryKeyPairSeed relies on; Ethernet (6) sorts before Wireless80211 (71), and
            // adapters of one type are ordered by their Id string.
            return networkInterfaces.Where(FilterA).Where(IsIpSupported)
                .OrderBy(ni => ni.NetworkInterfaceType)
                .ThenBy(ni => ni.Id, StringComparer.InvariantCulture)
                .ToList();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="networkInterface"></param>
        /// <returns></returns>
        static bool IsIpSupported(NetworkInterface networkInterface)
        {
            // A null adapter is rejected before any property access.
            if (networkInterface == null)
            {
                Logger.Debug("ネットワークインターフェースが無効です。");
                return false;
            }

            try
            {
                // GetIPv4Properties can throw when IPv4 is unavailable on the adapter; the catch
                // treats that like a null result and falls through to the IPv6 check.
                if (networkInterface.GetIPProperties()?.GetIPv4Properties() != null)
                {
                    Logger.Trace("{0} はIPv4をサポートしています", networkInterface.Name);
                    return true;
                }
                else
                {
                    Logger.Debug("{0} はIPv4をサポートしていません", networkInterface.Name);
                }
            }
            catch (Exception ex)
            {
                Logger.Debug(ex, "{0} はIPv4をサポートしていません", networkInterface.Name);
            }

            try
            {
                if (networkInterface.GetIPProperties()?.GetIPv6Properties() != null)
                {
                    Logger.Trace("{0} はIPv6をサポートしています", networkInterface.Name);
                    return true;
                }
                else
                {
                    Logger.Debug("{0} はIPv6をサポートしていません", networkInterface.Name);
                }
            }
            catch (Exception ex)
            {
                Logger.Debug(ex, "{0} はIPv6をサポートしていません", networkInterface.Name);
            }

            // An adapter supporting neither IPv4 nor IPv6 is left out of the hardware ids.
            Logger.Debug("ネットワークインターフェース {0} をハードウェア検証の対象にしません。", networkInterface.Name);
            return false;
        }

        /// <summary>
        /// 渡された文字列にSHA-256を適用した結果をBase64エンコードして返す
        /// </summary>
        static string GetHashedBase64(string value)
        {
            // SHA-256 of the UTF-8 bytes is 32 bytes, which Base64 encodes as 44 characters ending
            // in one '='; the same input always gives the same text.
            using (var sha = new SHA256CryptoServiceProvider())
            {
                // 渡された文字列をUTF-8バイト配列に変換する。
                var bytes = Encoding.UTF8.GetBytes(value);
                // ハッシュ化する。
                var hash = sha.ComputeHash(bytes);
                // Base64ハッシュにして返す。
                return Convert.ToBase64String(hash);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        static string GetRawProductId()
        {
            const string serialNumber = "SerialNumber";

            var os = new ManagementClass("Win32_OperatingSystem");

            foreach (ManagementObject q in os.GetInstances())
            {
                // The first OS instance's SerialNumber is returned; only the hashed form from
                // GetProductId is exposed, since this method is private.
                return q[serialNumber].ToString();
            }

            return "判定不可";
        }
    }
}
