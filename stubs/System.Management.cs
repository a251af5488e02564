// Stand-in for WMI (System.Management), which Mono does not have. Only what GetHardName calls:
// "select * from Win32_PnPEntity" lists one entity for each serial port that can be opened here
// by a COM name, that is each entry of the working directory named COM and digits (Mono opens a
// port name as a path). Other classes list no entities.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        public List<ManagementObject> Get()
        {
            if (!query.EndsWith(" from Win32_PnPEntity"))
                return new List<ManagementObject>();
            return Directory.EnumerateFileSystemEntries(".").Select(Path.GetFileName)
                .Where(name => Regex.IsMatch(name, @"^COM\d+$")).OrderBy(name => name)
                .Select(name => new ManagementObject("Communications Port (" + name + ")")).ToList();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        public readonly Dictionary<string, PropertyData> Properties = new Dictionary<string, PropertyData>();

        public ManagementObject(string name)
        {
            Properties["Name"] = new PropertyData { Value = name };
        }
    }

    public class PropertyData
    {
        public object Value;
    }
}
