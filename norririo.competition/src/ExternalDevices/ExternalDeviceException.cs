/*
 * Exception types that name the external hardware that failed and the reason. The reasons are a
 * missing competition or heat, a missing data file, or an input, output or exchange folder that is
 * not set or does not exist. Each type derives from ExternalDeviceException and so carries the
 * hardware. The three not-found folder types share Path through FolderNotFoundException, so one
 * catch of that type covers all three.
 */
using System;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices
{
    public class ExternalDeviceException: Exception
    {
        public IExternalHardware ExternalHardware { get; }

        public ExternalDeviceException(IExternalHardware externalDevice) 
        {
            this.ExternalHardware = externalDevice;
        }
    }

    public class CompetitionNotSetException: ExternalDeviceException
    {
        public CompetitionNotSetException(IExternalHardware externalHardware) : base(externalHardware)
        {
            
        }
    }

    public class HeatNotSetException : ExternalDeviceException
    {
        public HeatNotSetException(IExternalHardware externalHardware) : base(externalHardware)
        {

        }
    }

    public class DataFileNotFoundException: ExternalDeviceException
    {
        /// <summary>
        /// Any of these three may be blank; Info leaves blank ones out.
        /// </summary>
        public string FolderPath;
        public string FileName;
        public string Description;

        public DataFileNotFoundException(IExternalHardware externalHardware, string folderPath, string fileName, string description = "") : base(externalHardware)
        {
            this.FolderPath = folderPath;
            this.FileName = fileName;
            this.Description = description;
        }

        /// <summary>
        /// Joins the non-blank parts as description, " | ", file name and folder in parentheses,
        /// then trims. "Start list", "a.lif" and "C:\x" give "Start list | a.lif (C:\x)". With only
        /// a folder the result starts with the parenthesis, and with only a description it ends in
        /// "|".
        /// </summary>
        public string Info
        {
            get
            {
                string s = "";
                if (!string.IsNullOrWhiteSpace(this.Description))
                {
                    s += this.Description + " | ";
                }
                if (!string.IsNullOrWhiteSpace(this.FileName))
                {
                    s += this.FileName;
                }
                if (!string.IsNullOrWhiteSpace(this.FolderPath))
                {
                    s += " (" + this.FolderPath + ")";
                }
                return s.Trim();
            }
        }
    }

    public class FolderNotFoundException : ExternalDeviceException
    {
        public string Path;

        public FolderNotFoundException(IExternalHardware externalHardware, string path) : base(externalHardware)
        {
            this.Path = path;
        }
    }

    public class ExchangeFolderNotSetException: ExternalDeviceException
    {
        public ExchangeFolderNotSetException(IExternalHardware externalHardware) : base(externalHardware)
        {
            
        }
    }

    public class ExchangeFolderNotFoundException: FolderNotFoundException
    {
        public ExchangeFolderNotFoundException(IExternalHardware externalHardware, string path) : base(externalHardware, path)
        {

        }
    }

    public class OutputFolderNotSetException : ExternalDeviceException
    {
        public OutputFolderNotSetException(IExternalHardware externalHardware) : base(externalHardware)
        {

        }
    }

    public class OutputFolderNotFoundException : FolderNotFoundException
    {
        public OutputFolderNotFoundException(IExternalHardware externalHardware, string path) : base(externalHardware, path)
        {

        }
    }

    public class InputFolderNotSetException : ExternalDeviceException
    {
        public InputFolderNotSetException(IExternalHardware externalHardware) : base(externalHardware)
        {

        }
    }

    public class InputFolderNotFoundException : FolderNotFoundException
    {
        public InputFolderNotFoundException(IExternalHardware externalHardware, string path) : base(externalHardware, path)
        {

        }
    }

}
