/*
 * Exchanges data with the XML variant of the photo-finish system through two folders. WriteFiles
 * serializes the whole competition as a Meet document into the output folder. ReadFiles and
 * HandleResultFileChange deserialize .heatresultxml files from the input folder into
 * FotofinishHeatResult entries. ReadFiles rebuilds the shared Results list from scratch, while
 * HandleResultFileChange updates it one file at a time and replaces an older result for the same
 * file name or heat. Both reading paths go through ReadFile and leave Results sorted by
 * FotofinishHelper.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet.XML;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet
{
    [Serializable]
    [ExternalHardware(DisplayName = "Daldemex OPTIc.Net (XML)", Version = "1.0")]
    public class DaldemexOPTIcNet : FotofinishDevice, IOPTIcNet
    {
        public string Code_DSQ { get; set; }
        public string Code_DNF { get; set; }
        public string Code_CAN { get; set; }
        public string Code_DNS { get; set; }

        public bool UseThousandth { get; set; }

        public bool SendsReactionTimes { get; set; }

        /// <summary>
        /// Taken from the running WPF application in the constructor. It stays null if the
        /// application object does not implement IDatabaseHost, and automatic reads then pass a
        /// null series.
        /// </summary>
        protected IDatabaseHost DbHost;

        public DaldemexOPTIcNet()
        {
            Name = "Daldemex OPTIc.Net (XML)";
            GivenName = "Daldemex OPTIc.Net";
            InputFolder = @"C:\temp";
            OutputFolder = @"C:\temp";

            // The settings control edits this device directly: its DataContext is the device, so
            // its bindings read and write these properties.
            this.SettingsControl = new DaldemexOPTIcNetSetting();
            ((DaldemexOPTIcNetSetting)this.SettingsControl).DataContext = this;

            UseThousandth = true;

            AutomaticWriteFilesAvailable = true;
            AutomaticWriteFilesEnabled = true;
            // ReadFiles filters the input folder by this same extension, compared with a leading
            // dot and without regard to case.
            ResultFilesExtensions = new string[] { "heatresultxml" };
            AutomaticReadFilesAvailable = true;
            AutomaticReadFilesEnabled = true;
            DbHost = System.Windows.Application.Current as IDatabaseHost;
        }

        /// <summary>
        /// Ignores the heat group and exports the whole competition. It returns false without
        /// writing when writing is disabled, or when an automatic call arrives while automatic
        /// writing is unavailable or off. A missing folder or competition throws instead.
        /// </summary>
        public override bool WriteFiles(HeatGroup currenthHeatGroup, Competition competition, bool isAutomatic)
        {
            this.Competition = competition;

            if (!WriteFilesEnabled) { return false; }
            if (isAutomatic && !(AutomaticWriteFilesAvailable && AutomaticWriteFilesEnabled)) { return false; }
            if (string.IsNullOrEmpty(OutputFolder)) { throw new OutputFolderNotSetException(this); };
            if (!PathExistsHelper.DirectoryExists(OutputFolder)) { throw new OutputFolderNotFoundException(this, OutputFolder); };
            if (Competition is null) { throw new CompetitionNotSetException(this); }

            Meet results = Meet.CreateFromCompetition(Competition);

            // The file name is the competition name passed through ToAsciiString and
            // ToSafeFilename, with "noname" as the fallback argument. FileMode.Create overwrites
            // an earlier export of the same competition.
            string fileName = (Competition.Name.ToAsciiString().ToSafeFilename("noname", '_')) + ".meetxml";
            using (FileStream writer = new FileStream(Path.Combine(OutputFolder, fileName), FileMode.Create))
            {
                var serializer = new XmlSerializer(typeof(Meet));
                serializer.Serialize(new StreamWriter(writer, Encoding.UTF8), results);
            }
            return true;
        }

        public override bool ReadFiles(Competition competition)
        {
            this.Competition = competition;
            if (string.IsNullOrEmpty(InputFolder)) { throw new InputFolderNotSetException(this); };
            if (!PathExistsHelper.DirectoryExists(InputFolder)) { throw new InputFolderNotFoundException(this, InputFolder); };

            // Results is rebuilt from scratch, so a result whose file is no longer in the folder
            // disappears.
            Results.Clear();
            // The extension match lower-cases the full path, so files with other casings of the
            // extension are included.
            var fileNames = Directory.EnumerateFiles(InputFolder).Where(f => f.ToLower().EndsWith(".heatresultxml")).ToList();
            foreach (var fileName in fileNames)
            {
                var res = ReadFile(fileName, competition?.Serie);
                // Files that ReadFile reports as missing, by returning null, are skipped.
                if (res != null) Results.Add(res);
            }
            FotofinishHelper.SortFotofinishHeatResultList(Results);

            return true;
        }

        /// <summary>
        /// Returns null when the file does not exist. Otherwise it deserializes one HeatResult
        /// document and converts it using the bare file name, which later serves as the key for
        /// replacing results. Any failure is rethrown wrapped in an exception that carries the path
        /// in its message.
        /// </summary>
        public FotofinishHeatResult ReadFile(string xmlFile, Serie serie)
        {
            try
            {
                if (!xmlFile.FileExists()) return null;
                XML.HeatResult res;
                var serializer = new XmlSerializer(typeof(XML.HeatResult));
                using (StreamReader reader = new StreamReader(xmlFile))
                {
                    res = (XML.HeatResult)serializer.Deserialize(reader);
                    reader.Close();
                }
                return res.ToFotofinishHeatResult(System.IO.Path.GetFileName(xmlFile), this);
            }
            catch (Exception e)
            {
                if (xmlFile != null)
                {
                    throw new Exception("Error while reading " + xmlFile, e);
                }
                // Reached only for a null path, where the original exception propagates unchanged.
                throw;
            }
        }

        /// <summary>
        /// Handles a single changed file and does nothing when automatic reading is unavailable or
        /// disabled.
        /// </summary>
        protected override void HandleResultFileChange(string path)
        {
            if (!AutomaticReadFilesAvailable || !AutomaticReadFilesEnabled) { return; }

            var res = ReadFile(path, DbHost?.CurrentCompetition?.Serie);
            if (res == null) return;
            var fileName = Path.GetFileName(path);
            if (Results == null) Results = new ObservableList<FotofinishHeatResult>();

            // Replace or insert new result
            var replace = Results.FirstOrDefault(r => r.Filename == fileName || (r.HeatGroup != null && res.HeatGroup != null && r.HeatGroup == res.HeatGroup));
            // An existing entry is replaced when it came from the same file name or belongs to the
            // same non-null heat group, so a re-exported heat does not appear twice.
            if (replace != null)
            {
                Results.Replace(replace, res);
            }
            else
            {
                Results.Add(res);
            }
            // Sort Results
            FotofinishHelper.SortFotofinishHeatResultList(Results);
            // Raised after sorting, so listeners already see Results in order.
            OnHeatResultReceived(res);
        }
    }
}
