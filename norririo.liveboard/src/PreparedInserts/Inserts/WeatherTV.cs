/*
 * Weather insert for a title scene: four text readings, a free condition text and a
 * WeatherConditions value. Each setter rebuilds Info and calls OnPropertyChanged. OnInitialize
 * writes the texts into named scene fields and triggers a scene action chosen from Condition;
 * OnShow and SetSceneInfos do nothing. Clone copies all six fields before CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.liveboard.LorvelioGS2.Scenes;

namespace norririo.liveboard.PreparedInserts.Inserts
{
    [Serializable()]
    public class WeatherTV : PreparedInsert, ILorvelioPreparedInsert
    {
        public enum WeatherConditions
        {
            Sunny,
            PartlyCloudy,
            Cloudy,
            Rain,
            Storm
        }

        /// <summary>
        /// Condition is never assigned here, so it keeps the default Sunny, the member with value
        /// zero.
        /// </summary>
        public WeatherTV()
        {
            FileName = "weather";

            CanFixedDuration = true;
            this.Name = "Weather";
            Temp = "";
            Humidity = "";
            WindSpeed = "";
            WindDirection = "";
            ConditionText = "";
        }

        /// <summary>
        /// Builds a new list on every read, holding all WeatherConditions members in declaration
        /// order.
        /// </summary>
        public IList<WeatherConditions> WeatherConditionsList
        {
            get
            {
                return Enum.GetValues(typeof(WeatherConditions)).Cast<WeatherConditions>().ToList();
            }
        }

        private string _Temp;
        public string Temp
        {
            get { return _Temp; }
            set { _Temp = value; SetInfo(); OnPropertyChanged("Temp"); }
        }

        private string _Humidity;
        public string Humidity
        {
            get { return _Humidity; }
            set { _Humidity = value; SetInfo(); OnPropertyChanged("Humidity"); }
        }

        private string _WindSpeed;
        public string WindSpeed
        {
            get { return _WindSpeed; }
            set { _WindSpeed = value; SetInfo(); OnPropertyChanged("WindSpeed"); }
        }

        private string _WindDirection;
        public string WindDirection
        {
            get { return _WindDirection; }
            set { _WindDirection = value; SetInfo(); OnPropertyChanged("WindDirection"); }
        }

        private string _ConditionText;
        public string ConditionText
        {
            get { return _ConditionText; }
            set { _ConditionText = value; SetInfo(); OnPropertyChanged("ConditionText"); }
        }
 
        private WeatherConditions _Condition;
        public WeatherConditions Condition
        {
            get { return _Condition; }
            set { _Condition = value; SetInfo(); OnPropertyChanged("Condition"); }
        }

        /// <summary>
        /// Example: Temp 21, Humidity 60%, WindSpeed 10, WindDirection NW, ConditionText Showers
        /// and Condition Rain give 21 | 60% | 10 | NW | Showers | Rain.
        /// </summary>
        private void SetInfo()
        {
            this.Info = Temp + " | " + Humidity + " | " + WindSpeed + " | " + WindDirection + " | " + ConditionText + " | " + Condition.ToString();
        }

        public override PreparedInsert Clone()
        {
            WeatherTV newPi = new WeatherTV { Temp = this.Temp, Humidity = this.Humidity, WindSpeed = this.WindSpeed, WindDirection = this.WindDirection, ConditionText = this.ConditionText, Condition = this.Condition };
            newPi.CopyFrom(this);
            return newPi;
        }

        public void SetSceneInfos(UnifiedPreparedInsert piScene)
        {
        }

        public void OnInitialize(BRARETEC.WelleNo.Title title)
        {
            title.SetText("text_temp", Temp);
            title.SetText("text_humidity", Humidity);
            title.SetText("text_windspeed", WindSpeed);
            title.SetText("text_winddirection", WindDirection);
            title.SetText("text_condition", ConditionText);
            // The action name is set_ plus the lowercased member name, e.g. PartlyCloudy becomes
            // set_partlycloudy; ToLowerInvariant keeps this independent of the current culture,
            // and renaming a member changes the action called.
            title.CallSceneAction("set_" + Condition.ToString().ToLowerInvariant());
        }

        public void OnShow(BRARETEC.WelleNo.Title title)
        {

        }
    }
}
