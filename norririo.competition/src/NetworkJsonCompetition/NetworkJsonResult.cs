/*
 * Converts a Result to and from a flat form that holds its entry and height only as Guid ids. The
 * constructor copies the scalar values and the two ids. getEntity finds the matching result in the
 * serie through GetResult and returns null if there is none. Otherwise it applies the base data,
 * resolves the ids back into objects, copies the values and calls UpdateNavigation.
 */
using System;
using norririo.resources;
#nullable enable

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonResult : NetworkJsonEntity
    {
        public NetworkJsonResult() { }
        public NetworkJsonResult(Result r) : base(r)
        {
            if(r.Entry != null)
            {
                EntryID = r.Entry.ObjId;
            }
            if(r.Height != null)
            {
                HeightID = r.Height.ObjId;
            }

            Value = r.Value;
            Highjumptries = r.Highjumptries;
            Resolution = r.Resolution;
            Order = r.Order;
            Wind = r.Wind;
            Type = r.Type;
        }

        public Guid? EntryID { get; set; }
        public Guid? HeightID { get; set; }
        public double? Value { get; set; }
        public string? Highjumptries { get; set; }
        public int? Resolution { get; set; }
        public int? Order { get; set; }
        public decimal? Wind { get; set; }
        public ResultType? Type { get; set; }

        public override EntityBase? getEntity(Serie serie)
        {
            Result? r = GetResult(serie, this);
            if (r == null)
                return null;

            SetBaseData(r);

            if (EntryID != null)
            {
                r.Entry = GetSingleEntry(serie, (Guid)EntryID, false);
            }
            if (HeightID != null)
            {
                r.Height = GetHeight(serie, (Guid)HeightID, false);
            }
            // Value, Resolution, Order and Type only overwrite the result when they are set, so a
            // missing one keeps the local value. Highjumptries and Wind are copied as they are, so
            // a null clears them.
            if (Value != null)
                r.Value = (double)Value;
            r.Highjumptries = Highjumptries;
            if (Resolution != null)
                r.Resolution = (int)Resolution;
            if (Order != null)
                r.Order = (int)Order;
            r.Wind = Wind;
            if (Type != null)
                r.Type = (ResultType)Type;

            // Runs last, after Entry and Height have been reassigned.
            r.UpdateNavigation();
            return r;
        }
    } 
}
