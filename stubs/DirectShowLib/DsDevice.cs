// Stand-in for DirectShowLib (not served): DsDevice.GetDevicesOfCat and FilterCategory.VideoInputDevice, as
// norririo.competition Controls/Webcam calls them. There is no DirectShow here: the video input devices are the system's
// video4linux devices (/sys/class/video4linux/videoN), listed in index order; elsewhere the list is empty.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        /// <summary>The video input device category (CLSID_VideoInputDeviceCategory).</summary>
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public class DsDevice
    {
        private const string Video4LinuxClass = "/sys/class/video4linux";

        public DsDevice(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static DsDevice[] GetDevicesOfCat(Guid filterCategory)
        {
            if (filterCategory != FilterCategory.VideoInputDevice || !Directory.Exists(Video4LinuxClass))
                return new DsDevice[0];

            List<DsDevice> devices = new List<DsDevice>();
            foreach (string dir in Directory.GetDirectories(Video4LinuxClass, "video*")
                         .OrderBy(d => int.TryParse(Path.GetFileName(d).Substring(5), out int n) ? n : int.MaxValue))
            {
                string nameFile = Path.Combine(dir, "name");
                string name = File.Exists(nameFile) ? File.ReadAllText(nameFile).Trim() : Path.GetFileName(dir);
                devices.Add(new DsDevice(name));
            }
            return devices.ToArray();
        }
    }
}
