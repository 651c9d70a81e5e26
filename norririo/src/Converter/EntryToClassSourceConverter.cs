/*
 * Builds the list of classes an entry may be assigned to, for a multi-binding whose first value is
 * the entry. Which of the round's event classes are offered depends on the entry type. The entry's
 * current class is appended when missing, so the current value is still in the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using MoreLinq;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class EntryToClassSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            List<Class> cls = new List<Class>();

            if(values[0] is Entry)
            {
                Entry ent = (Entry)values[0];

                // Without a round there is no event to read classes from, so the empty list is
                // returned.
                if (ent.Round == null) return cls;

                if (ent.Type == EntryType.NO)
                {
                    // NO entries get only the classes whose FitInCompetitor check accepts the
                    // competitor.
                    ent.Round.Event.EventsClasses.Where(evcl => evcl.Class.FitInCompetitor(ent.Competitor)).ForEach(evcl => cls.Add(evcl.Class));
                } else if (ent.Type == EntryType.OC)
                {
                    // OC entries get classes of the competitor's gender or mixed classes, with no
                    // FitInCompetitor check.
                    ent.Round.Event.EventsClasses.Where(evcl => evcl.Class.Gender == ent.Competitor.Gender || evcl.Class.Gender == Dradetra.Athletics.Enums.Gender.Mixed).ForEach(evcl => cls.Add(evcl.Class));
                } else
                {
                    // Every other entry type gets all of the event's classes.
                    ent.Round.Event.EventsClasses.ToList().ForEach(evcl => cls.Add(evcl.Class));
                }


                if (ent.Class != null && !cls.Contains(ent.Class))
                    cls.Add(ent.Class);
            }

            return cls;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
