/*
 * Defines preset NameStyle subclasses whose constructors set the style options, and NameStyles
 * exposes one shared static instance of each preset. Every preset defined here normalizes names
 * and uses a space delimiter. They differ in name order, which parts are uppercased, whether the
 * firstname is shortened, and the shortening char. Because the static fields hold mutable objects,
 * changing a property on one affects every caller that uses that field.
 */
namespace norririo.resources.Enums {

    /// <summary>
    /// Firstname first with no uppercasing or shortening, so GenerateName puts the firstname, then
    /// the infix, then the lastname.
    /// </summary>
    public class DefaultFirstnameFirstStyle : NameStyle {
        public DefaultFirstnameFirstStyle() {
            NormalizeNames = true;
            FirstnameFirst = true;
            CapsedFirstname = false;
            CapsedLastname = false;
            ShortFirstname = false;
            Delimiter = " ";
            ShorteningChar = ".";
        }
    }

    /// <summary>
    /// Lastname first and uppercased. With firstname "Ann" and lastname "Lee", the parts come out
    /// as LEE then Ann, joined by a space.
    /// </summary>
    public class DradeZa_Scoreboard_NameStyle : NameStyle {
        public DradeZa_Scoreboard_NameStyle() {
            NormalizeNames = true;
            FirstnameFirst = false;
            CapsedFirstname = false;
            CapsedLastname = true;
            ShortFirstname = false;
            Delimiter = " ";
            ShorteningChar = ".";
        }
    }

    /// <summary>
    /// The firstname is uppercased before it is shortened, and the shortening char is empty. "Ann"
    /// becomes "ANN" and then "A", giving LEE then A. A blank firstname is not shortened.
    /// </summary>
    public class DradeZa_Scoreboard_ShortNameStyle : NameStyle {
        public DradeZa_Scoreboard_ShortNameStyle() {
            NormalizeNames = true;
            FirstnameFirst = false;
            CapsedFirstname = true;
            CapsedLastname = true;
            ShortFirstname = true;
            Delimiter = " ";
            ShorteningChar = "";
        }
    }

    /// <summary>
    /// Inherits every setting from DradeZa_Scoreboard_NameStyle, so changing that constructor
    /// changes this style too.
    /// </summary>
    public class DradeZa_Scoreboard_LongNameStyle : DradeZa_Scoreboard_NameStyle {
    }

    /// <summary>
    /// Firstname first with only the lastname uppercased, giving Ann then LEE.
    /// </summary>
    public class DradeZa_TVG_NameStyle : NameStyle {
        public DradeZa_TVG_NameStyle() {
            NormalizeNames = true;
            FirstnameFirst = true;
            CapsedFirstname = false;
            CapsedLastname = true;
            ShortFirstname = false;
            Delimiter = " ";
            ShorteningChar = ".";
        }
    }

    /// <summary>
    /// "Ann" is shortened to "A." and placed before LEE. The first letter keeps its normalized case
    /// because CapsedFirstname is false.
    /// </summary>
    public class DradeZa_TVG_ShortNameStyle : NameStyle {
        public DradeZa_TVG_ShortNameStyle() {
            NormalizeNames = true;
            FirstnameFirst = true;
            CapsedFirstname = false;
            CapsedLastname = true;
            ShortFirstname = true;
            Delimiter = " ";
            ShorteningChar = ".";
        }
    }

    /// <summary>
    /// Same settings as DradeZa_Scoreboard_ShortNameStyle.
    /// </summary>
    public class DradeZa_Print_ShortNameStyle : NameStyle {
        /// <summary>
        /// This class is a separate copy, not a subclass, so it will not follow changes made to
        /// DradeZa_Scoreboard_ShortNameStyle.
        /// </summary>
        public DradeZa_Print_ShortNameStyle() {
            NormalizeNames = true;
            FirstnameFirst = false;
            CapsedFirstname = true;
            CapsedLastname = true;
            ShortFirstname = true;
            Delimiter = " ";
            ShorteningChar = "";
        }
    }

    /// <summary>
    /// Same settings as DradeZa_Scoreboard_NameStyle.
    /// </summary>
    public class DradeZa_Print_NameStyle : NameStyle {
        /// <summary>
        /// This class is a separate copy, not a subclass, so it will not follow changes made to
        /// DradeZa_Scoreboard_NameStyle.
        /// </summary>
        public DradeZa_Print_NameStyle() {
            NormalizeNames = true;
            FirstnameFirst = false;
            CapsedFirstname = false;
            CapsedLastname = true;
            ShortFirstname = false;
            Delimiter = " ";
            ShorteningChar = ".";
        }
    }

    /// <summary>
    /// These are public, non-readonly static fields. Any caller can replace or modify them, and
    /// that changes the style for every other caller.
    /// </summary>
    public static class NameStyles {
        public static DefaultStyle DefaultStyle = new DefaultStyle();
        public static DefaultFirstnameFirstStyle DefaultFirstnameFirstStyle = 
            new DefaultFirstnameFirstStyle();
        public static DradeZa_Scoreboard_NameStyle DradeZa_Scoreboard_NameStyle = 
            new DradeZa_Scoreboard_NameStyle();
        public static DradeZa_Scoreboard_ShortNameStyle DradeZa_Scoreboard_ShortNameStyle = 
            new DradeZa_Scoreboard_ShortNameStyle();
        public static DradeZa_Scoreboard_LongNameStyle DradeZa_Scoreboard_LongNameStyle = 
            new DradeZa_Scoreboard_LongNameStyle();
        public static DradeZa_TVG_NameStyle DradeZa_TVG_NameStyle = 
            new DradeZa_TVG_NameStyle();
        public static DradeZa_TVG_ShortNameStyle DradeZa_TVG_ShortNameStyle = 
            new DradeZa_TVG_ShortNameStyle();
        public static DradeZa_Print_ShortNameStyle DradeZa_Print_ShortNameStyle = 
            new DradeZa_Print_ShortNameStyle();
        public static DradeZa_Print_NameStyle DradeZa_Print_NameStyle = 
            new DradeZa_Print_NameStyle();
    }
}
