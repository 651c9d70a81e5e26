/*
 * Reads a false-start export into heat results tied to the competition's heat groups. ReadFiles
 * first parses every athlete row from LSTRslt.txt. It then reads LSTRRSLT.txt heat by heat,
 * attaches the athlete rows with the same event, round and heat numbers, and looks up the matching
 * heat group. InputFolder and Competition must be set before reading, and each read replaces
 * Results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using System.Xml.Serialization;
using System.IO;
using norririo.torrazo;

namespace norririo.competition.ExternalDevices.FailstartFile.OmegaFailFile
{
    [Serializable]
    [ExternalHardware(DisplayName = "Omega Scan O Vision Star Failstart", Version = "1.0")]
    public class OmegaFailFile : IFailstartFileDevice
    {
        #region constructor
        public OmegaFailFile()
        {
            Name = "Omega Scan O Vision Star Failstart";
            GivenName = "Omega Failstart File Device";
            InputFolder = @"C:\temp";
            OutputFolder = @"C:\temp";
            SettingsControl = new OmegaFailFileSetting();
            // The settings control's DataContext is this device, so its bindings resolve against
            // these properties.
            SettingsControl.DataContext = this;
            Results = new ObservableList<FailstartHeatResult>();
        }
        #endregion

        #region properties
        public string InputFolder { get; set; }
        public string OutputFolder { get; set; }
        public string Name { get; set; }
        public string GivenName { get; set; }

        /// <summary>
        /// The UI, the runtime links and the results are XmlIgnore'd, so serialising the device
        /// keeps only its folders and names.
        /// </summary>
        [XmlIgnore]
        public UserControl SettingsControl { get; set; }

        [XmlIgnore]
        public NorririoModule NeededModule { get; protected set; }

        public void AfterCreation()
        {
        }

        [XmlIgnore]
        public Competition Competition { get; set; }

        [XmlIgnore]
        public ObservableList<FailstartHeatResult> Results { get; set; }
        #endregion
        #region methods

        public bool WriteFiles()
        {
            return true;
        }

        /// <summary>
        /// Throws on a missing folder, competition or athlete file before Results is touched; any
        /// parse error after that propagates out as well.
        /// </summary>
        public bool ReadFiles()
        {
            if (string.IsNullOrEmpty(InputFolder))
                throw new Exception("Input Folder not set");
            if (!Directory.Exists(InputFolder))
                throw new Exception("Input Folder not found");
            if (Competition == null)
                throw new Exception("Competition not set");
            if (!File.Exists(InputFolder + "/LSTRslt.txt"))
                throw new Exception("Single Results File not found");

            // Results is cleared before parsing, so a failure partway leaves only the heats added
            // before it.
            Results.Clear();

            // read single results
            List<FailstartSingleResult> singleResults = new List<FailstartSingleResult>();
            StreamReader sr = new System.IO.StreamReader(InputFolder + @"\LSTRslt.txt");
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                try
                {
                    // All spaces are removed before splitting, including those inside quoted
                    // fields; lines whose first character is then a double quote are skipped.
                    line = line.Replace(" ", "");
                    if (string.IsNullOrEmpty(line))
                        continue;
                    if (line[0] == '\"')
                        continue;
                    // Athlete rows are semicolon-separated. Fields 0-2 are the event, round and
                    // heat numbers, field 4 is the quoted bib, field 5 the lane and field 8 the
                    // reaction time.
                    string[] values = line.Split(';');
                    FailstartSingleResult res = new FailstartSingleResult();
                    res.Eventnumber = Convert.ToInt32(values[0]);
                    res.Roundnumber = Convert.ToInt32(values[1]);
                    res.Heatnumber = Convert.ToInt32(values[2]);
                    // Rows whose field 3 is not zero are left out.
                    if (Convert.ToInt32(values[3]) != 0)
                        continue;
                    res.Bib = values[4].Replace("\"", "");
                    res.Lane = Convert.ToInt32(values[5]);
                    int fraction = 2;
                    double time = TextHelper.TimestringToMilliseconds(values[8].Replace("\"", ""), ref fraction, null);
                    // The helper returns milliseconds; dividing by 1000 gives seconds, so 145
                    // becomes 0.145.
                    res.ReactionTime = Convert.ToDecimal(time / 1000);
                    singleResults.Add(res);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            sr.Close();

            // find corresponding heat group
            sr = new System.IO.StreamReader(InputFolder + @"\LSTRRSLT.txt");
            while ((line = sr.ReadLine()) != null)
            {
                try
                {
                    line = line.Replace(" ", "");
                    if (string.IsNullOrEmpty(line))
                        continue;
                    if (line[0] == '\"')
                        continue;
                    string[] values = line.Split(';');
                    FailstartHeatResult res = new FailstartHeatResult();
                    res.Eventnumber = Convert.ToInt32(values[0]);
                    res.Roundnumber = Convert.ToInt32(values[1]);
                    res.Heatnumber = Convert.ToInt32(values[2]);
                    res.Date = Convert.ToDateTime(values[3].Replace("\"", ""));
                    res.Time = TimeSpan.Parse(values[4].Replace("\"", ""));
                    res.Filename = values[7];
                    // Athlete rows are grouped by their event, round and heat numbers; rows with
                    // no matching heat line never reach Results.
                    res.SingleResults = singleResults.Where(s => s.Eventnumber == res.Eventnumber && s.Roundnumber == res.Roundnumber && s.Heatnumber == res.Heatnumber).ToList();

                    HeatGroup hg = null;
                    // The heat group is found by event ShortID, then round Order, then HeatNr. If
                    // any step misses, HeatGroup stays null and the heat is still added.
                    Event foundEvent = Competition.Events.FirstOrDefault(e => e.ShortID == res.Eventnumber);
                    if (foundEvent != null)
                    {
                        Round foundRound = foundEvent.Rounds.FirstOrDefault(r => r.Order == res.Roundnumber);
                        if (foundRound != null)
                            hg = foundRound.HeatGroups.FirstOrDefault(h => h.HeatNr == res.Heatnumber);
                    }
                    res.HeatGroup = hg;
                    // Each athlete row gets the same group so that ResultInHg can check against
                    // it.
                    res.SingleResults.ForEach(s => s.HeatGroup = res.HeatGroup);

                    Results.Add(res);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            sr.Close();
            return true;
        }
        #endregion
    }
}
