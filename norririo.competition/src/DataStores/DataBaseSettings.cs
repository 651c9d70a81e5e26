/*
 * Holds what is needed to reach one database: provider type, display name, group, connection
 * string, command and connection timeouts and an optional password. Property grids show it as an
 * expandable object. DataManager.CreateConnection reads these values and may clear Password on
 * this same instance.
 */
using System;
using System.ComponentModel;

using norririo.resources;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace norririo.competition.DataStores
{
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataBaseSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// The parameterless form leaves ConnectionTimeOut at 0 and Password null, while the other
        /// constructors set ConnectionTimeOut to 1000.
        /// </summary>
        public DataBaseSettings()
        {
            Type = DBType.MSSQL;
            Name = "";
            CommandTimeOut = 0;
            ConnectionString = "";
            Group = "";
        }

        /// <summary>
        /// Same as the five-argument constructor, with an empty group.
        /// </summary>
        public DataBaseSettings(DBType type, string name, string connectionstring, int commandtimeout)
            : this(type, name, "", connectionstring, commandtimeout)
        {
        }

        public DataBaseSettings(DBType type, string name, string group, string connectionstring, int commandtimeout)
        {
            Type = type;
            ConnectionString = connectionstring;
            CommandTimeOut = commandtimeout;
            Group = group;
            Name = name;
            ConnectionTimeOut = 1000;
        }

        private void Notify(string propertyname)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }

        /// <summary>
        /// For example, Name "Main" gives "Main: " followed by the connection string.
        /// </summary>
        public override string ToString()
        {
            return Name + ": " + ConnectionString;
        }

        public int CommandTimeOut { get; set; }

        public string ConnectionString { get; set; }

        public int ConnectionTimeOut { get; set; }

        public string Group { get; set; }

        public string Name { get; set; }

        public DBType Type { get; set; }

        /// <summary>
        /// No constructor sets this. If the database opens without it, CreateConnection sets it to
        /// an empty string on this object, so later calls with the same settings skip the password
        /// step.
        /// </summary>
        public string Password { get; set; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
