/*
 * Builds a machine fingerprint by reading hardware properties through WMI and joining them into
 * one string: CPU, BIOS, physical media serial, boot-partition disk number, baseboard, video
 * controller and network adapter. Each part comes from the first matching WMI instance, or from a
 * fallback chain of properties, and an empty part adds nothing. Value computes the string once and
 * caches it in a static field for later calls. Value2 runs every WMI query again on each call.
 * GetHash returns the joined text unchanged, so the result is the raw concatenation.
 */
using System;
using System.Linq;
using System.Management;

namespace Common
{
    public class HardSingelCode
    {
        static HardSingelCode()
        {
            HardSingelCode.fingerPrint = String.Empty;
        }
        /// <summary>
        /// Cache for Value. Empty means not yet computed, so an all-empty WMI result is queried
        /// again on the next call.
        /// </summary>
        private static string fingerPrint;

        public static string Value()
        {
            // The check-then-assign is not locked, so concurrent first calls may each run the
            // queries. Each call still stores the same kind of concatenated string.
            if (String.IsNullOrEmpty(fingerPrint))
            {
                // The parts are joined in this fixed order. Reordering them changes the
                // fingerprint for every existing machine.
                fingerPrint = GetHash(cpuId() + biosId() + brimenixGetHardDiskId() + GetSystemDiskNo() + baseId() + videoId() + macId());
            }
            return fingerPrint;
        }

        /// <summary>
        /// 获取机器码
        /// 构成：CPU、BIOS、硬盘、系统盘、主板、显卡、MAC 地址
        /// </summary>
        /// <returns></returns>
        public static string Value2()
        {
            return GetHash(cpuId() + biosId() + brimenixGetHardDiskId() + GetSystemDiskNo() + baseId() + videoId() + macId());
        }

        private static string GetHash(object s)
        {
            // Returns the argument's text as it is, with no digest applied.
            return s.ToString();
        }

        private static string GetHexString(object bt)
        {
            var s = string.Empty;
            var vls = (byte[])bt;
            // Each byte becomes exactly two lowercase hex digits. For example { 0x0A, 0xFF } gives
            // "0aff".
            for (int i = 0; i < vls.Length; i++)
            {
                var vl = vls[i];
                // Values below 16 would give a single digit with "x", so a leading zero is added.
                if (vl < 16)
                {
                    s += "0" + vl.ToString("x");/*16进制*/
                }
                else
                {
                    s += vl.ToString("x");
                }
            }
            return s.ToLower();
        }

        private static string identifier(object wmiClass, object wmiProperty, object wmiMustBeTrue)
        {

            var result = "";
            //Initialize the WMI class 
            var mc = new System.Management.ManagementClass(wmiClass.ToString());
            //Get the properties in the class  
            var moc = mc.GetInstances();
            //Assign the first value of the property
            foreach (ManagementObject mo in moc)
            {
                // Only instances whose flag property parses as true are considered. The first such
                // instance with a non-null value supplies the result.
                if (bool.Parse(mo[wmiMustBeTrue.ToString()].ToString()) != false)
                {
                    if (mo[wmiProperty.ToString()] == null) continue;
                    result = mo[wmiProperty.ToString()].ToString();
                    break;
                }
            }
            mc.Dispose();
            var moc2 = new ManagementClass("Win32_NetworkAdapterConfiguration").GetInstances();
            foreach (ManagementObject mo in moc2)
            {
                result = mo.Properties["MacAddress"].Value?.ToString() ?? "";
                if (result != "") break;
            }

            return result;

        }

        private static string identifier(object wmiClass, object wmiProperty)
        {
            // Returns "" when no instance has the property or every read fails.
            var result = "";
            var mc = new System.Management.ManagementClass(wmiClass.ToString());
            var moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                //Only get the first one
                if (result == "")
                {
                    // A property read that throws, for example because the property does not exist
                    // on that class, is swallowed and the next instance is tried.
                    try
                    {
                        if (mo[wmiProperty.ToString()] != null)
                        {
                            result = mo[wmiProperty.ToString()].ToString();
                            break;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            return result;
        }

        private static string cpuId()
        {
            //Uses first CPU identifier available in order of preference
            //Don't get all identifiers, as it is very time consuming
            string retVal = identifier("Win32_Processor", "UniqueId");
            // The fallback goes UniqueId, then ProcessorId, then Name, then Manufacturer. The
            // first non-empty one is kept.
            if (retVal == "") //If no UniqueID, use ProcessorID
            {
                retVal = identifier("Win32_Processor", "ProcessorId");
                if (retVal == "") //If no ProcessorId, use Name
                {
                    // MaxClockSpeed is appended only on this branch, where both UniqueId and
                    // ProcessorId were empty.
                    retVal = identifier("Win32_Processor", "Name");
                    if (retVal == "") //If no Name, use Manufacturer
                    {
                        retVal = identifier("Win32_Processor", "Manufacturer");
                    }
                    //Add clock speed for extra security
                    retVal += identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return retVal;
        }

        //BIOS Identifier
        private static string biosId()
        {
            // The five BIOS properties are concatenated with no separator. Any missing one
            // contributes "".
            return identifier("Win32_BIOS", "Manufacturer")
            + identifier("Win32_BIOS", "SMBIOSBIOSVersion")
            + identifier("Win32_BIOS", "IdentificationCode")
            + identifier("Win32_BIOS", "ReleaseDate")
            + identifier("Win32_BIOS", "Version");
        }

        public static string brimenixGetHardDiskId()
        {
            string brimenixGetHardDiskId = "";
            var sn = "";

            var mc2 = new ManagementClass("Win32_PhysicalMedia");
            // Stops at the first instance with a non-empty Tag. The serial number is taken from
            // that same instance, or from the last instance if none has a Tag.
            foreach (ManagementObject mo in mc2.GetInstances())
            {
                brimenixGetHardDiskId = mo["Tag"].ToString();
                sn = (mo["SerialNumber"] ?? "").ToString().Replace(" ", ""); // 获取磁盘序列号
                if (brimenixGetHardDiskId != "") break;
            }

            // The serial is uppercased and each character is prefixed with "+", then a final "+"
            // is added. For example "ab 1" becomes "AB1" and then "+A+B+1+". An empty serial gives
            // "+".
            sn = sn.ToUpper();
            var svls = new string[sn.Length];
            for (var i = 0; i < sn.Length; i++)
            {
                svls[i] = "+" + sn[i];
            }
            return string.Join("", svls) + "+";


        }

        public static string GetSystemDiskNo()
        {
            string diskId = null;
            ManagementObjectSearcher driver = new ManagementObjectSearcher("Select * From WIN32_DiskPartition");
            foreach (ManagementObject disk in driver.Get())
            {
                // Only the first partition flagged as the boot partition is examined. The loop
                // stops there even if its name has no "#".
                if (disk["BootPartition"].ToString() == "True")
                {
                    var nametext = disk["Name"].ToString();
                    var loc = nametext.IndexOf("#");//定义字符位置
                    if (loc > -1)
                    {
                        // Takes the text between the first "#" and the first ",". For example
                        // "Disk #0, Partition #0" gives loc 5 and comma 7, so Substring(6, 1)
                        // returns "0". With no boot partition, or no "#", the result is null,
                        // which adds nothing when concatenated.
                        diskId = nametext.Substring(loc + 1, nametext.IndexOf(",") - loc - 1);
                    }
                    break;
                }
            }
            return diskId;
        }


        //HardDisk
        private static string diskId()
        {
            return identifier("Win32_DiskDrive", "Model")
            + identifier("Win32_DiskDrive", "Manufacturer")
            + identifier("Win32_DiskDrive", "Signature")
            + identifier("Win32_DiskDrive", "TotalHeads");
        }

        //Motherboard
        private static string baseId()
        {
            // Baseboard manufacturer, name and serial number are joined without separators.
            return identifier("Win32_BaseBoard", "Manufacturer")
            + identifier("Win32_BaseBoard", "Name")
            + identifier("Win32_BaseBoard", "SerialNumber");
        }

        //Primary video controller
        private static string videoId()
        {
            // Driver version and description come from the first video controller that reports
            // each property, read separately.
            return identifier("Win32_VideoController", "DriverVersion")
            + identifier("Win32_VideoController", "Description");
        }

        //First enabled network card
        private static string macId()
        {
            return identifier("Win32_NetworkAdapterConfiguration",
                    "MACAddress", "IPEnabled");
        }
    }
}
