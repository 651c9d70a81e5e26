/*
 * Flag enums whose composite members are bitwise ORs of their single-bit parts.
 */
using System;

namespace SyvotoStructure
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
        /// <summary>
        /// Resolves to 1 | 2 | 4 = 7, since enum members may refer to members declared below them.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2
    }
    
    [Flags]
    public enum ImplicitUseTargetFlags
    {        
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members,
        Default = Itself,
    }

}
