namespace norririo.resources.CountryMapper
{
    /// <summary>
    /// This is a plain record of codes for one country. The numeric code is kept as a string so
    /// leading zeros survive, for example "004".
    /// </summary>
    public class CountryMap
    {
        public string Name;		//Common name, commonly used in English
        public string IsoAlpha2;		//ISO ALPHA-2 2-letter code
        public string IsoAlpha3;		//ISO ALPHA-3 3-letter code
        public string IsoNumeric;	//ISO numeric 3-digit code
        public string TLD;		//top-level DNS domain name
        public string IOC;		//IOC 3-letter code
        public string IsoTwo;        //Deprecated IsoAlpha2 Value
        public string UnitedNations; //UN Official Name

        /// <summary>
        /// The arguments are all strings in field order, so swapping two of them goes unnoticed by
        /// the compiler.
        /// </summary>
        public CountryMap(string name, string isoalpha2, string isoalpha3, string isonumeric, string tld, string ioc, string isotwo, string un)
        {
            this.Name = name;
            this.IsoAlpha2 = isoalpha2;
            this.IsoAlpha3 = isoalpha3;
            this.IsoNumeric = isonumeric;
            this.TLD = tld;
            this.IOC = ioc;
            this.IsoTwo = isotwo;
            this.UnitedNations = un;
        }
    }
}
