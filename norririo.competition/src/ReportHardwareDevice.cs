/*
 * Describes a hardware device attached to a serie and a competition, with vendor, serial,
 * category, type, optional calibration date, approval flag and name. Both links are mirrored in
 * the owners' HardwareDevices collections. The constructor adds the device to its serie,
 * UpdateNavigation adds it to both owners, and DeleteNavigations removes it from both and clears
 * the references. All properties except Id and Serie go through SetProperty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition
{
    [Serializable()]
    [Table("ReportHardwareDevices")]
    public class ReportHardwareDevice : EntityBase
    {
        private Competition _competition;
        private bool _approved;
        private DateTime? _calibration;
        private string _serial;
        private string _type;
        private string _vendor;
        private ReportHardwareDeviceType _category;
        private string _name;

        public override void UpdateNavigation()
        {
            // AddIfNotExists keeps repeated calls from adding duplicates. Only this method
            // registers the device with its competition, since the constructor handles just the
            // serie.
            Serie?.HardwareDevices.AddIfNotExists(this);
            Competition?.HardwareDevices.AddIfNotExists(this);
        }
        public override bool DeleteNavigations()
        {
            // Remove before nulling, since afterwards the collection is out of reach.
            Serie?.HardwareDevices.Remove(this);
            Serie = null;
            Competition?.HardwareDevices.Remove(this);
            Competition = null;

            // Always reports success.
            return true;
        }
        /// <summary>
        /// The serie is null, so no collection is touched.
        /// </summary>
        public ReportHardwareDevice() : this(null) { }
        public ReportHardwareDevice(Serie serie)
        {
            Serie = serie;
            if (Serie is not null)
            {
                Serie.HardwareDevices.AddIfNotExists(this);
            }
        }

        //Gehört zu einer Serie
        [Key]
        public int Id { get; set; }
        /// <summary>
        /// A plain auto-property, so assigning it later neither goes through SetProperty nor
        /// updates HardwareDevices until UpdateNavigation runs.
        /// </summary>
        public virtual Serie Serie { get; set; }
        //Gehört zu einer Veranstaltung
        public Competition Competition
        {
            get { return _competition; }
            set { SetProperty(ref _competition, value, nameof(Competition)); }
        }

        //Hersteller/Vendor
        public string Vendor
        {
            get { return _vendor; }
            set { SetProperty(ref _vendor, value, nameof(Vendor)); }
        }

        //Serialnummer
        public string Serial
        {
            get { return _serial; }
            set { SetProperty(ref _serial, value, nameof(Serial)); }
        }

        //Gerätetyp
        public ReportHardwareDeviceType Category
        {
            get { return _category; }
            set { SetProperty(ref _category, value, nameof(Category)); }
        }

        //Type
        public string Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, nameof(Type)); }
        }

        // Datum der letzten Kalibrierung (Optional)
        public DateTime? Calibration
        {
            // Null means no calibration date was recorded.
            get { return _calibration; }
            set { SetProperty(ref _calibration, value, nameof(Calibration)); }
        }

        // Zugelassen für Bestenlisten
        public bool Approved
        {
            get { return _approved; }
            set { SetProperty(ref _approved, value, nameof(Approved)); }
        }

        // Name
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }
    }
}
