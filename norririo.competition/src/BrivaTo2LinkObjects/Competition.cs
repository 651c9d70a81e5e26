/*
 * Copies a domain competition into its link-layer form: the private helper takes the id, the serie
 * id, the start and end dates, the name, the town and the country, and sets the given language.
 * The public overload calls that helper and then sets the password.
 */
using AutoMapper;
using norririo.competition.Utility;

namespace norririo.competition.BrivaTo2LinkObjects {
    public class Competition : BrivaTo2.LinkObjects.Competition {
        private static Competition FromCompetition(norririo.competition.Competition comp, string language) {
            var light = new Competition();
            light.Id = comp.ObjId;
            // Reads comp.Serie directly, so the serie must be set before this is called.
            light.SerieId = comp.Serie.ObjId;
            light.StartDate = comp.Start;
            light.EndDate = comp.End;
            light.Name = comp.Name;
            light.Town = comp.Town;
            light.Nation = comp.Country;
            light.DefaultLanguage = language;
            return light;
        }
        public static Competition FromCompetition(norririo.competition.Competition comp, string pass, string language)
        {
            Competition light = FromCompetition(comp, language);
            light.Password = pass;
            return light;
        }

    }
}
