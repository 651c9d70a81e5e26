/*
 * Imports one heat's reaction times from two semicolon-separated text files into Results.
 * ReadFiles first reads every single-lane row into a list. It then reads the heat rows and gives
 * each heat the single rows with the same event, round and heat numbers. It also links each heat
 * and its single rows to a HeatGroup of the assigned Competition when one matches. WriteFiles
 * writes nothing and returns true.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using MoreLinq;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using norririo.competition.Converter;
using System.Globalization;
using System.Windows.Controls;
using System.Windows;

namespace norririo.competition.ExternalDevices.ReactionFile.OmegaReactionFile
{
	[ExternalHardware(DisplayName = "Omega Scan'O'Vision Star Reaction Times", Version = "1.0")]
	[Serializable]
	public class OmegaStarReactionFile : IReactionFileDevice
	{
		/// <summary>
		/// Parses the reaction-time field with three decimals and the invariant culture.
		/// </summary>
		private GenericNumberConverter genericNumberConverter;
		#region Konstruktoren & Init

		public OmegaStarReactionFile()
		{
			Name = "Omega Scan'O'Vision Star Reaction Times";
			GivenName = "Omega OSV-Star Reaction Times";

			InputFolder = @"C:\temp";
			OutputFolder = @"C:\temp";

			SettingsControl = new OmegaStarReactionFileSetting();
			SettingsControl.DataContext = this;

			Results = new ObservableList<ReactionHeatResult>();

			genericNumberConverter = new GenericNumberConverter();
		}

		#endregion


		#region Properties

		public string InputFolder { get; set; }
		public string OutputFolder { get; set; }
		public string Name { get; set; }
		public string GivenName { get; set; }
		[XmlIgnore]
		public System.Windows.Controls.UserControl SettingsControl { get; set; }
		[XmlIgnore]
		public NorririoModule NeededModule { get; protected set; }

		#endregion

		public void AfterCreation()
		{
		}

		[XmlIgnore]
		public Competition Competition { get; set; }
		[XmlIgnore]
		public ObservableList<ReactionHeatResult> Results { get; set; }

		public bool WriteFiles()
		{
			return true;
		}

		/// <summary>
		/// Throws when InputFolder is blank or missing, or when either data file is absent.
		/// Otherwise it replaces the contents of Results and returns true.
		/// </summary>
		public bool ReadFiles()
		{
            if (string.IsNullOrEmpty(InputFolder))
            {
				throw new InputFolderNotSetException(this);
            }
			if (!Directory.Exists(InputFolder))
			{
				throw new InputFolderNotFoundException(this, InputFolder);
			}

			string singleResultsFilename = "LSTRslt.txt";
			string singleResultFilePath = Path.Combine(InputFolder, singleResultsFilename);
			if (!File.Exists(singleResultFilePath))
			{
				throw new DataFileNotFoundException(this, InputFolder, singleResultsFilename, "Single Results");
			}

			// Results is cleared before the heat results file is checked, so a missing heat
			// results file leaves Results empty.
			Results.Clear();

			List<ReactionSingleResult> srs = new List<ReactionSingleResult>();
            StreamReader reader = new StreamReader(singleResultFilePath);
			string line;
			while ((line = reader.ReadLine()) != null)
            {
				try
                {
					// All spaces are removed, even inside values; empty lines and lines starting
					// with a quote are skipped.
					line = line.Replace(" ", "");
					if (string.IsNullOrEmpty(line))
					{
						continue;
					}
					if (line[0] == '\"')
					{
						continue;
					}

					// Fields are 0 event, 1 round, 2 heat, 3 a flag, 4 bib, 5 lane, 8 reaction
					// time. Example: "1;2;3;0;\"101\";4;x;y;\"0.153\"" gives event 1, round 2,
					// heat 3, bib "101", lane 4 and reaction 0.153. A non-numeric integer field or
					// a row with too few fields throws out of ReadFiles.
					var lineSplit = line.Split(';');

					ReactionSingleResult singleResult = new ReactionSingleResult();
					singleResult.Eventnumber = Convert.ToInt32(lineSplit[0]);
					singleResult.Roundnumber = Convert.ToInt32(lineSplit[1]);
					singleResult.Heatnumber = Convert.ToInt32(lineSplit[2]);
					// Only rows whose field 3 is 0 are kept.
					if (Convert.ToInt32(lineSplit[3]) != 0)
					{
						continue;
					}
					singleResult.Bib = lineSplit[4].Replace("\"", "");
					singleResult.Lane = Convert.ToInt32(lineSplit[5]);
					var react = (decimal?)genericNumberConverter.ConvertBack(lineSplit[8].Replace("\"", ""), typeof(decimal?), 3, CultureInfo.InvariantCulture);
					singleResult.ReactionTime = react;
					srs.Add(singleResult);
				}
				catch (Exception)
                {
                    throw;
                }
            }
            reader.Close();

			string heatResultFilename = "LSTRRSLT.txt";
			string heatResultFilePath = Path.Combine(InputFolder, heatResultFilename);
			if (!File.Exists(heatResultFilePath))
			{
				throw new DataFileNotFoundException(this, InputFolder, heatResultFilename, "Race Results");
			}
			reader = new StreamReader(heatResultFilePath);
            while ((line = reader.ReadLine()) != null)
            {
                try
                {
                    line = line.Replace(" ", "");
					if (string.IsNullOrEmpty(line))
					{
						continue;
					}
					if (line[0] == '\"')
                    {
                        continue;
                    }

                    var lineSplit = line.Split(';');

                    ReactionHeatResult res = new ReactionHeatResult();
                    res.Eventnumber = Convert.ToInt32(lineSplit[0]);
                    res.Roundnumber = Convert.ToInt32(lineSplit[1]);
                    res.Heatnumber = Convert.ToInt32(lineSplit[2]);
					// An unparsable date falls back to today's date, but an unparsable time leaves
					// Time at its default value.
					if (DateTime.TryParse(lineSplit[3].Replace("\"", ""), out var d))
					{
						res.Date = d;
					}
					else
					{
						res.Date = DateTime.Now.Date;
					}
					if (TimeSpan.TryParse(lineSplit[4].Replace("\"", ""), out var t))
					{
						res.Time = t;
					}
					res.Filename = lineSplit[7].TrimStart('\"').TrimEnd('\"');
					// srs holds the single rows of every heat, so each heat takes only those whose
					// event, round and heat numbers all match its own.
					res.SingleResults = new ObservableList<ReactionSingleResult>(srs.Where((ReactionSingleResult sr) =>
					{
						return sr.Eventnumber == res.Eventnumber && sr.Roundnumber == res.Roundnumber && sr.Heatnumber == res.Heatnumber;
					}));
					// Finds the event whose PositionInSerie is the event number. Across that
					// event's rounds it takes the first heat group whose HeatNr matches and whose
					// squad number, or round order when there is no squad, equals the round
					// number. The result is null without a Competition or without a match.
					res.HeatGroup = Competition?.Events?.FirstOrDefault((Event e) => e.PositionInSerie == res.Eventnumber)?
						                .Rounds.SelectMany((Round r) => r.HeatGroups).FirstOrDefault(
							                (HeatGroup hg) => hg.HeatNr == res.Heatnumber && (hg.Squad?.Number??hg.Round.Order) == res.Roundnumber);
					// Gives each single result the same HeatGroup as its heat, null included.
					res.SingleResults.ForEach((ReactionSingleResult sr) => sr.HeatGroup = res.HeatGroup);

					Results.Add(res);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            reader.Close();

			return true;
		}
	}
}
