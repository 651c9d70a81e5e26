using System;
using System.Xml.Serialization;

namespace norririo.resources.ExternalInterfaces.GARNEMEX.MeetingData
{
    /// <summary>
    /// AlabusEventType 
    /// for translation NORRIRIO EventType to AlabusEventType look in CisManager INT: 1782241
    /// correspondends to NORRIRIO-Enum-definitions                                                              
    /// </summary>
    public enum AlabusEventType
    {
        /// <summary>
        /// Unknown (0) is the default. The other values are explicit and are matched to
        /// NorririoEventType numbers, for example Cup = 7 maps to SVM.
        /// </summary>
        Unknown = 0,
        /// <summary>(NF- Normal athletics) = NORRIRIO EventType 0, 1, 2, 3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 20</summary>
        Normal = 1,

        /// <summary>(SVM- Swiss Athletics Cup) = NORRIRIO EventType 7</summary>
        SVM = 2,

        /// <summary>(VSP- Visana Sprint) = NORRIRIO EventType 10</summary>
        VisanaSprint = 3,

        /// <summary>(MGR- Mille Gruyere) = NORRIRIO EventType 5</summary>
        MilleGruyere = 4,

        /// <summary>(AC - Athletic Cup) = NORRIRIO Round [SubType] = 66</summary>
        AthleticCup = 5,

        /// <summary>(UCC - UBS Kids Cup) = NORRIRIO Round [SubType] = 77</summary>
        UbsKidsCup = 6,
    }

}
