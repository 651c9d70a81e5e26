using System;
using System.Windows;

namespace norririo.competition.ExternalDevices.DistanceMeasurement {

    /// <summary>
    /// Instanz mit den Daten einer Kalibrierung
    /// </summary>
    [Serializable]
    public class CalibrationSave {

        /// <summary>
        /// Umfang der Scheibe zum Kalibrieren
        /// </summary>
        public double BoardCircle { get; set; }

        /// <summary>
        /// Zuletzt genutzte Gästliche Darstellung
        /// </summary>
        public DistanceGuiMode DistanceGuiMode { get; set; }

        /// <summary>
        /// Datensatz des linken Kalibrierungspunktes
        /// </summary>
        public Measurepoint LeftCalibrationpoint { get; set; }

        /// <summary>
        /// Datensatz des rechten Kalibrierungspoints
        /// </summary>
        public Measurepoint RightCalibrationpoint { get; set; }

        /// <summary>
        /// Zeitstempel wann die Kalibrierung gemacht wurde. Es wird auch die Zeitzone mit gespeichert
        /// </summary>
        public DateTime DateOfCalibration { get; set; }
    }

}
