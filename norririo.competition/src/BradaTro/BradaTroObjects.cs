/*
 * Data classes for a JSON exchange of clubs and athletes, plus a competition summary.
 * JsonBaseClubs and JsonBaseAthletes each keep an observable Values list. Their BuildObject reads
 * the Values array of a parsed JObject and copies each element's properties by name, as strings,
 * into a fresh item. It returns a new container rather than filling the current one. JsonBaseClub
 * and JsonBaseAthlete are the item types, JsonBaseAtlVer groups both lists, and
 * BradaTroCompetition turns its upload and end dates into a display brush.
 */
using System;
using System.Collections.Generic;
using System.Text;
using norririo.resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.BradaTro;
using System.Windows.Media;

namespace norririo.competition.BradaTro
{
    #region Json Athlete
    [Serializable]
    public class JsonBaseAtlVer
    {
        /// <summary>
        /// Neither list is created here, so both stay null until they are set.
        /// </summary>
        public List<JsonBaseAthlete> Athletes { get; set; }
        public List<JsonBaseClub> Clubs { get; set; }
    }
    [Serializable]
    public class JsonBaseClubs : JsonSettings 
    {
        private ObservableList<JsonBaseClub> _values;
        public JsonBaseClubs()
        {
            // The constructor sets FullTypeSerialization to false and fills Values, so every new
            // instance, including the one BuildObject returns, has a non-null empty list to add
            // to.
            this.FullTypeSerialization = false;
            this.Values = new ObservableList<JsonBaseClub>();
        }

        public ObservableList<JsonBaseClub> Values 
        {   
            get 
            { 
                return this._values; 
            }
            set 
            { 
                this._values = value;
                // Every assignment calls Notify with the property name, including the ones made by
                // the constructor and by Init.
                this.Notify("Values"); 
            }
        }

        public override object  BuildObject(JObject o)
        {
            // The result is a new JsonBaseClubs, and the instance this is called on keeps its own
            // Values.
            JsonBaseClubs l = new JsonBaseClubs();
            StringBuilder resultStr = new StringBuilder();       
            // o["Values"] is null when the object lacks that property, and calling Children on it
            // then throws; an empty array yields an empty list.
            foreach (var v in o["Values"].Children())
            {
                JsonBaseClub p = new JsonBaseClub();
                // The explicit string conversion gives null for a missing or JSON null property,
                // so absent fields end up null rather than empty.
                p.strLV = (string)v["strLV"];
                p.strIDVerein = (string)v["strIDVerein"];
                p.strName = (string)v["strName"];
                p.strTown = (string)v["strTown"];
                p.BradaTroID = (string)v["BradaTroID"];
                p.idNation = (string)v["idNation"];
                p.idArea = (string)v["idArea"];
                p.strArea = (string)v["strArea"];
                p.idDistrict = (string)v["idDistrict"];
                p.strDistrict = (string)v["strDistrict"];
                l.Values.Add(p);
                resultStr.Append("Created JsonBaseClub ");
                resultStr.Append(p);
                resultStr.Append(Environment.NewLine);
            }            
            return l;

        }
        /// <summary>
        /// Init swaps in a new empty list rather than clearing the old one, so code still holding
        /// the previous list keeps its items.
        /// </summary>
        public override void Init()
        {
            this.Values = new ObservableList<JsonBaseClub>();
        }     
    }

    [Serializable]
    public class JsonBaseClub
    {
        public string strLV { get; set; }
        public string strIDVerein { get; set; }
        public string strName { get; set; }
        public string strTown { get; set; }
        public string BradaTroID { get; set; }
        public string idNation { get; set; }
        public string idArea { get; set; }
        public string strArea { get; set; }
        public string idDistrict { get; set; }
        public string strDistrict { get; set; }
        public override string ToString()
        {
            return this.strName;
        }
    }
    // Athletes
    [Serializable]
    public class JsonBaseAthletes : JsonSettings
    {
        private ObservableList<JsonBaseAthlete> _values;
        public JsonBaseAthletes()
        {
            this.FullTypeSerialization = false;
            this.Values = new ObservableList<JsonBaseAthlete>();
        }

        public ObservableList<JsonBaseAthlete> Values
        {
            get
            {
                return this._values;
            }
            set
            {
                this._values = value;
                this.Notify("Values");
            }
        }

        public override object BuildObject(JObject o)
        {
            JsonBaseAthletes l = new JsonBaseAthletes();
            StringBuilder resultStr = new StringBuilder();
            foreach (var v in o["Values"].Children())
            {
                JsonBaseAthlete p = new JsonBaseAthlete();
                // All fields, including the int-prefixed ones, are stored as strings exactly as
                // converted from the token, with no parsing or checks.
                p.strLV = (string)v["strLV"];
                p.intCode = (string)v["intCode"];
                p.strLastName = (string)v["strLastName"];
                p.strFirstName = (string)v["strFirstName"];
                p.intSex = (string)v["intSex"];
                p.intYob = (string)v["intYob"];
                p.idNation = (string)v["idNation"];
                p.strIDVerein = (string)v["strIDVerein"];
                p.BradaTroID = (string)v["BradaTroID"];
                p.intBIB = (string)v["intBIB"];
                l.Values.Add(p);
                resultStr.Append("Created JsonBaseAthlete ");
                resultStr.Append(p);
                resultStr.Append(Environment.NewLine);
            }
            return l;

        }

        public override void Init()
        {
            this.Values = new ObservableList<JsonBaseAthlete>();
        }

    }
    
    [Serializable]
    public class JsonBaseAthlete
    {
        public string strLV { get; set; }
        public string intCode { get; set; }
        public string strLastName { get; set; }
        public string strFirstName { get; set; }
        public string intSex { get; set; }
        public string intYob { get; set; }
        public string idNation { get; set; }
        public string strIDVerein { get; set; }
        public string BradaTroID { get; set; }
        public string intBIB { get; set; }
    
        /// <summary>
        /// String concatenation treats null as empty, so an athlete with no names gives a single
        /// space.
        /// </summary>
        public override string ToString()
        {
            return this.strLastName + " " + this.strFirstName;
        }

    }
    #endregion Json Athlete

    public class BradaTroCompetition
    {
        public string id { get; set; }
        public string strName { get; set; }
        public DateTime? datStart { get; set; }
        public DateTime? datEnd { get; set; }
        public string strTown { get; set; }
        public int? intCompetitionState { get; set; }
        public int? intLocation { get; set; }
        public DateTime? datResultsUploaded { get; set; }
        public int? intEntries { get; set; }
        public DateTime? datEntryEnd { get; set; }
        /// <summary>
        /// Returns green once results are uploaded, otherwise red when the end lies more than seven
        /// days before now, else yellow. With no upload and an end ten days ago the span is ten
        /// days, above seven, so red. Exactly seven days, an end in the future or a null end all
        /// give yellow; with a null end the lifted subtraction gives null and the comparison is
        /// false. A new brush is built on every read.
        /// </summary>
        public SolidColorBrush Coloring 
        { 
            get 
            {
                if (this.datResultsUploaded != null)
                    return new SolidColorBrush(Colors.Green);
                else if (DateTime.Now - this.datEnd > TimeSpan.FromDays(7))
                    return new SolidColorBrush(Colors.Red);
                return new SolidColorBrush(Colors.Yellow);
            } 
        }
    }
}
