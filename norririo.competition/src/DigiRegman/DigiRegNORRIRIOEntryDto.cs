/*
 * Fetches start decisions for one competition from a backend over HTTP and applies them to the
 * competition's single entries. The response is a JSON array of DigiRegNORRIRIOEntryDto. Each item
 * whose LapEntryGuid matches an entry's ObjId, and whose change is newer than the local one, sets
 * that entry's start flag. The entities reported by SetStartFlag are collected and returned, and
 * any failure is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.DigiRegman
{
    public class DigiRegNORRIRIOEntryDto
    {
        public Guid LapEntryGuid { get; set; }

        public bool Start { get; set; }

        public DateTime? StartChanged { get; set; }
    }

    public class DigiRegman
    {
        public async Task<List<EntityBase>> PullEntries(Competition comp, string backendUrl)
        {
            HttpClient client = new HttpClient();
            try
            {
                // comp.ObjId forms the last path segment, so backendUrl is expected without a
                // trailing slash.
                string pullUrl = $"{backendUrl}/api/digiregman/getallentries/{comp.ObjId}";

                GlobalListener.Instance.NotifyGlobalLog(this, $"Pulling Digireg from {backendUrl}", GlobalLogLevel.Critical);

                HttpRequestMessage request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(pullUrl)
                };

                HttpResponseMessage response = await client.SendAsync(request);

                string json = await response.Content.ReadAsStringAsync();
                IEnumerable<DigiRegNORRIRIOEntryDto> startlist = JsonConvert.DeserializeObject<IEnumerable<DigiRegNORRIRIOEntryDto>>(json);

                // A body of JSON null yields null here and the method returns null; an empty array
                // returns an empty list.
                if(startlist == null)
                {
                    return null;
                }

                List<EntityBase> affectedEntities = new List<EntityBase>();

                foreach (var startlistEntry in startlist)
                {
                    var entry = comp.Serie.SingleEntries.FirstOrDefault(s=>s.ObjId == startlistEntry.LapEntryGuid);
                    if(entry != null)
                    {
                        // Local state wins unless it is strictly older. With local 10:05 and
                        // remote 10:00 the item is skipped; with local 09:55 it is applied. A null
                        // remote StartChanged makes the comparison false, so any set local time
                        // keeps the local flag.
                        if (entry.StartChangedDateTime != null && !(entry.StartChangedDateTime < startlistEntry.StartChanged))
                        {
                            continue;
                        }

                        affectedEntities.AddRange(entry.SetStartFlag(startlistEntry.Start, EntryEditor.NORRIRIO));
                    }
                }
                return affectedEntities;
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, $"Unable to Pull DigiRegman Entries from url: {backendUrl}: {e}", GlobalLogLevel.Critical);
                // The bare throw keeps the original stack for callers after the log entry.
                throw;
            }
        }
    }
}
