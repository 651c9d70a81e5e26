/*
 * Turns a batch of network entities into live entities of a Serie and then brings derived state up
 * to date. Each element's getEntity runs in list order, and null elements and null results are
 * skipped. Then every SingleEntry recalculates, each affected Round recalculates once, and if any
 * NetworkJsonRound asked for it, every competition regenerates its single rounds. Listeners then
 * hear about the changed heat groups. The synchronous variant also gathers extra round data for
 * the affected rounds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MoreLinq;
using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCollection : NetworkJsonEntity
    {
        public NetworkJsonCollection():base()
        {
        }

        public NetworkJsonCollection(List<NetworkJsonEntity> collection) : base()
        {
            this.NetworkJsonEntities = collection;
        }
        
     

        public List<NetworkJsonEntity> NetworkJsonEntities { get; set; }

        public async Task<List<EntityBase>> getEntityCollectionAsync(Serie serie)
        {
            var list = new List<EntityBase>();

            foreach (var ne in this.NetworkJsonEntities)
            {
                var e = ne?.getEntity(serie);

                if (e != null)
                {
                    list.Add(e);
                }
            }

            // Runs before the round pass below, so rounds recalculate after their entries already
            // have.
            foreach (var e in list.Where(e => e is SingleEntry))
            {
                (e as SingleEntry)?.RecalcOnUpdate();
            }

            // A round reached both directly and through its heat groups is recalculated once: a
            // Round R plus two HeatGroups of R gives the sequence R, R, R, which Distinct reduces
            // to R. A heat group without a round contributes null, which the r?. call skips.
            foreach (var r in list.OfType<Round>().Concat(list.OfType<HeatGroup>().Select(hg => hg.Round)).Distinct().ToList())
            {
                r?.RecalcOnSingleUpdate(false);
            }

            // case that a class has been inserted in the middle
            if (NetworkJsonEntities.Any(ne => ne is NetworkJsonRound n && n.triggerGenerateSingleRounds))
            {
                serie.Competitions.ForEach(c => c.GenerateSingleRounds());
            }

            await GlobalListener.Instance.NotifyHeatgroupChanged(this, list.OfType<HeatGroup>());

            return list;
        }

        /// <summary>
        /// Runs the same pipeline as the async version. It also returns through extraLapEntities
        /// the entities that the affected rounds produce via GetRoundDataForNetwork, gathered after
        /// any single-round regeneration.
        /// </summary>
        public List<EntityBase> getEntityCollection(Serie serie, out List<EntityBase> extraLapEntities)
        {
            var list = new List<EntityBase>();
            extraLapEntities = new List<EntityBase>();
            foreach (var ne in this.NetworkJsonEntities)
            {
                var e = ne?.getEntity(serie);

                if (e != null)
                {
                    list.Add(e);
                }
            }

            foreach (var e in list.Where(e => e is SingleEntry))
            {
                (e as SingleEntry)?.RecalcOnUpdate();
            }

            var listOfAffectedRounds = list.OfType<Round>().Concat(list.OfType<HeatGroup>().Select(hg => hg.Round)).Distinct().ToList();
            listOfAffectedRounds.ForEach(r => r?.RecalcOnSingleUpdate(false));


            // case that a class has been inserted in the middle
            if (NetworkJsonEntities.Any(ne => ne is NetworkJsonRound n && n.triggerGenerateSingleRounds))
            {
                serie.Competitions.ForEach(c => c.GenerateSingleRounds());
            }

            foreach(var r in listOfAffectedRounds)
            {
                if(r is null)
                {
                    continue;
                }
                norririo.resources.Helper.EventTypeHelper.isTeamEvent(r.Event.Type);

                extraLapEntities.AddRange(r.GetRoundDataForNetwork());
            }

            // Except also drops duplicates, so each extra entity appears once and none repeats an
            // entity already in the returned list.
            extraLapEntities = extraLapEntities.Except(list).ToList();

           // Just refs to the entities in the scene graph. NOT enough for e.g. single entries.
            GlobalListener.Instance.NotifyHeatgroupChanged(this, list.OfType<HeatGroup>());

            return list;
        }

    }
}
