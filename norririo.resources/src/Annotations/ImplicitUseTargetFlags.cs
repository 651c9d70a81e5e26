using System;

namespace norririo.resources.Annotations
{
#if !JETBRAINS_ANNOTATIONS

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
#endif
}
