// Stands in for System.Management (WMI) from the .NET Framework: Mono's System.Management throws
// NotImplementedException. Only the members HardSingelCode calls: ManagementClass (ctor, GetInstances,
// Dispose), ManagementObjectSearcher (ctor, Get) and ManagementObject ([name], Properties[name].Value).
// The Win32_* classes it asks for are answered from this machine's /proc and /sys; a value that cannot
// be read is null. Compiled into Common in place of the framework's assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    /// <summary>
    /// 一个 WMI 类（只读取实例）
    /// </summary>
    public class ManagementClass : IDisposable
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        /// <summary>
        /// 该类在本机的全部实例
        /// </summary>
        public List<ManagementObject> GetInstances()
        {
            // Returns a plain List in this stub, whereas System.Management returns a
            // ManagementObjectCollection.
            return LinuxWmi.Instances(className);
        }

        /// <summary>
        /// Releases nothing in this stub; System.Management frees the underlying WMI object here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// WQL 查询，只认 "Select * From 类名"
    /// </summary>
    public class ManagementObjectSearcher
    {
        private readonly string className;

        public ManagementObjectSearcher(string queryString)
        {
            // Takes the first word after " from " as the class name and ignores any WHERE clause
            // in this stub, whereas WMI evaluates the whole WQL query.
            var tIndex = queryString.IndexOf(" from ", StringComparison.OrdinalIgnoreCase);
            className = queryString.Substring(tIndex + 6).Trim().Split(' ')[0];
        }

        public List<ManagementObject> Get()
        {
            return LinuxWmi.Instances(className);
        }
    }

    /// <summary>
    /// 一个 WMI 实例：属性名不分大小写，未知的属性名抛出异常（与 WMI 的 "Not found" 相同）
    /// </summary>
    public class ManagementObject
    {
        private readonly Dictionary<string, object> props = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementObject(params (string Name, object Value)[] values)
        {
            foreach (var v in values)
                props[v.Name] = v.Value;
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException from the dictionary in this stub, whereas
        /// System.Management throws ManagementException.
        /// </summary>
        public object this[string propertyName] => props[propertyName];

        public PropertyDataCollection Properties => new PropertyDataCollection(this);

        public class PropertyDataCollection
        {
            private readonly ManagementObject owner;

            internal PropertyDataCollection(ManagementObject owner)
            {
                this.owner = owner;
            }

            public PropertyData this[string propertyName] => new PropertyData(owner[propertyName]);
        }

        public class PropertyData
        {
            internal PropertyData(object value)
            {
                Value = value;
            }

            public object Value { get; }
        }
    }

    /// <summary>
    /// 从 /proc 与 /sys 读取 Win32_* 类的实例
    /// </summary>
    internal static class LinuxWmi
    {
        internal static List<ManagementObject> Instances(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_processor": return Processors();
                case "win32_bios":
                    return new List<ManagementObject> { new ManagementObject(("Manufacturer", Dmi("bios_vendor")), ("SMBIOSBIOSVersion", Dmi("bios_version")),
                        ("IdentificationCode", null), ("ReleaseDate", Dmi("bios_date")), ("Version", Dmi("bios_release"))) };
                case "win32_baseboard":
                    return new List<ManagementObject> { new ManagementObject(("Manufacturer", Dmi("board_vendor")), ("Name", Dmi("board_name")), ("SerialNumber", Dmi("board_serial"))) };
                case "win32_physicalmedia":
                    return Disks().Select((d, i) => new ManagementObject(("Tag", @"\\.\PHYSICALDRIVE" + i), ("SerialNumber", Read($"/sys/block/{d}/serial") ?? Read($"/sys/block/{d}/device/serial")))).ToList();
                case "win32_diskpartition": return Partitions();
                case "win32_videocontroller": return Videos();
                case "win32_networkadapterconfiguration": return Adapters();
                // An unknown class gives an empty list in this stub, whereas WMI raises
                // ManagementException for an invalid class.
                default: return new List<ManagementObject>();
            }
        }

        /// <summary>
        /// 读取一行文本，读不到或为空时为 null
        /// </summary>
        private static string Read(string path)
        {
            try
            {
                var s = File.ReadAllText(path).Trim();
                return s == "" ? null : s;
            }
            catch
            {
                return null;
            }
        }

        private static string Dmi(string name) => Read("/sys/class/dmi/id/" + name);

        private static string[] SortedNames(string dir)
        {
            if (!Directory.Exists(dir)) return new string[0];
            return Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        private static List<ManagementObject> Processors()
        {
            var list = new List<ManagementObject>();
            var tInfo = Read("/proc/cpuinfo") ?? "";
            var seen = new HashSet<string>();
            foreach (var block in tInfo.Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = block.Split('\n').Where(l => l.Contains(':')).GroupBy(l => l.Substring(0, l.IndexOf(':')).Trim())
                    .ToDictionary(g => g.Key, g => g.First().Substring(g.First().IndexOf(':') + 1).Trim());
                kv.TryGetValue("physical id", out var socket);
                if (!seen.Add(socket ?? "")) continue;
                kv.TryGetValue("model name", out var name);
                kv.TryGetValue("vendor_id", out var vendor);
                var tCpu = "cpu" + (kv.TryGetValue("processor", out var p) ? p : "0");
                var tMaxKHz = Read($"/sys/devices/system/cpu/{tCpu}/cpufreq/cpuinfo_max_freq");
                object maxMHz = long.TryParse(tMaxKHz, out var khz) ? (object)(uint)(khz / 1000) : null;
                list.Add(new ManagementObject(("UniqueId", null), ("ProcessorId", null), ("Name", name), ("Manufacturer", vendor), ("MaxClockSpeed", maxMHz)));
            }
            return list;
        }

        /// <summary>
        /// 物理磁盘（/sys/block 下带 device 的设备）
        /// </summary>
        private static List<string> Disks()
        {
            return SortedNames("/sys/block").Where(d => Directory.Exists($"/sys/block/{d}/device")).ToList();
        }

        /// <summary>
        /// 分区：名称 "Disk #n, Partition #m"；装着 /boot（没有时装着 /）的分区为 BootPartition
        /// </summary>
        private static List<ManagementObject> Partitions()
        {
            var mounts = (Read("/proc/mounts") ?? "").Split('\n').Select(l => l.Split(' ')).Where(f => f.Length > 1).ToList();
            var tBootDev = mounts.FirstOrDefault(f => f[1] == "/boot")?[0] ?? mounts.LastOrDefault(f => f[1] == "/")?[0];
            var list = new List<ManagementObject>();
            var disks = Disks();
            for (int i = 0; i < disks.Count; i++)
            {
                var parts = SortedNames("/sys/block/" + disks[i]).Where(n => File.Exists($"/sys/block/{disks[i]}/{n}/partition"))
                    .OrderBy(n => int.Parse(Read($"/sys/block/{disks[i]}/{n}/partition"))).ToList();
                for (int j = 0; j < parts.Count; j++)
                {
                    var isBoot = tBootDev == "/dev/" + parts[j];
                    list.Add(new ManagementObject(("Name", $"Disk #{i}, Partition #{j}"), ("BootPartition", isBoot)));
                }
            }
            return list;
        }

        private static List<ManagementObject> Videos()
        {
            var list = new List<ManagementObject>();
            foreach (var card in SortedNames("/sys/class/drm").Where(n => n.StartsWith("card") && !n.Contains("-")))
            {
                var tDriver = (Read($"/sys/class/drm/{card}/device/uevent") ?? "").Split('\n')
                    .Where(l => l.StartsWith("DRIVER=")).Select(l => l.Substring(7)).FirstOrDefault();
                var tVersion = tDriver == null ? null : Read($"/sys/module/{tDriver}/version");
                list.Add(new ManagementObject(("DriverVersion", tVersion), ("Description", tDriver)));
            }
            return list;
        }

        private static List<ManagementObject> Adapters()
        {
            var list = new List<ManagementObject>();
            foreach (var n in SortedNames("/sys/class/net").Where(n => n != "lo"))
            {
                var tMac = Read($"/sys/class/net/{n}/address")?.ToUpperInvariant();
                if (tMac == "00:00:00:00:00:00") tMac = null;
                var isUp = Read($"/sys/class/net/{n}/operstate") == "up";
                list.Add(new ManagementObject(("MACAddress", tMac), ("IPEnabled", isUp), ("Description", n)));
            }
            return list;
        }
    }
}
