/*
 * Downloads European all-time and annual top lists from World Athletics and writes each list as a
 * compact JSON file in a fixed local folder. The competition-wide method walks each event in turn
 * and passes the event's code, indoor flag and gender to the per-event method. That method finds
 * the World Athletics event definition and skips events that have none. File names combine list
 * type, event code and gender, so reruns overwrite earlier files.
 */
using ExternalInterfaces.WorldAthletics.DataModel;



using MoreLinq;



using Newtonsoft.Json;



using System;

using System.Collections.Generic;



using System.Threading.Tasks;



using norririo.competition;

using norririo.competition.ExternalInterfaces.ODF;

using norririo.competition.Helper;

using norririo.resources;

using norririo.resources.Enums;

using Dradetra.Athletics.Enums;



namespace norririo.competition.ExternalInterfaces.WorldAthletics

{
    public class WorldAthleticsTopListAdapter

    {

        /// <summary>
        /// Set only by the constructor and used for both top list queries.
        /// </summary>
        private WorldAthleticsConnector _waConnector;



        public WorldAthleticsTopListAdapter(WorldAthleticsConnector waConnector)

        {

            _waConnector = waConnector;

        }



        public async Task LoadAndStoreAllTimeData(Competition comp)

        {

            foreach (Event evt in comp.Events)

            {

                // Events are processed one at a time. An event counts as indoor only when its
                // competition environment is Indoor.
                await LoadAndStoreAllTimeDataForEvent(evt.InternationalShort, evt.DynamicCompetitionEnvironment == CompetitionEnvironment.Indoor, evt.Gender);

            }



        }



        public async Task LoadAndStoreAllTimeDataForEvent(string norririoCode, bool indoor, Gender g)

        {

            var waDef = global::ExternalInterfaces.WorldAthletics.WorldAthleticsEventDefinitionTable.GetDefinition(norririoCode, indoor, g);

            if (waDef == null)

            {

                return;

            }



            // The folder is created on the first run if it does not exist.
            string targetFolder = @"C:\alltimebestdata";

            if (!System.IO.Directory.Exists(targetFolder))

            {

                System.IO.Directory.CreateDirectory(targetFolder);

            }



            var ebest = await _waConnector.QueryEuropeanAllTimeToplist(waDef.id.ToString());

            // The file name uses the gender enum's name, for example
            // EU_ALLTIME_{code}_{gender}.json.
            SaveToFile(ebest, System.IO.Path.Combine(targetFolder, $"EU_ALLTIME_{norririoCode}_{g}.json"));



            var eann = await _waConnector.QueryEuropeanAnnualToplist(waDef.id.ToString());

            SaveToFile(eann, System.IO.Path.Combine(targetFolder, $"EU_ANNUAL_{norririoCode}_{g}.json"));



        }



        public void SaveToFile(List<WaAllTimeBestResult> results, string filename)

        {

            // Serialization and write errors are logged as warnings and not rethrown, so the
            // annual download still runs. Errors from the queries themselves are not caught here.
            try

            {

                string serialized = JsonConvert.SerializeObject(results, Formatting.None);

                System.IO.File.WriteAllText(filename, serialized);

            } catch (Exception e)

            {

                GlobalListener.Instance.NotifyGlobalLog(this,"Error saving results to file: "+e.Message,GlobalLogLevel.Warning);

            }

        }

    }

}
