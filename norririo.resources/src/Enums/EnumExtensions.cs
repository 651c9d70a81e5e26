/*
 * Converts to enum values. A regulation maps to its tenant identifier, and raw integers map to
 * rotation direction or triple-jump board distance. Each conversion falls back to a default, World
 * or Unknown, when it does not recognise the input.
 */
using Dradetra.Athletics.Enums;
namespace norririo.resources.Enums {
    public static class RegulationExtensions {
        public static TenantIdentifier ToTenant(this Regulations regulation) {
            switch (regulation) {
                case Regulations.International:
                    return TenantIdentifier.World;
                case Regulations.Lanvitor:
                    return TenantIdentifier.LANVITOR;
                case Regulations.Oelv:
                    return TenantIdentifier.OELV;
                case Regulations.LuxFLA:
                    return TenantIdentifier.FLA;
                case Regulations.Garnemex:
                    return TenantIdentifier.GARNEMEX;
                case Regulations.Knau:
                    return TenantIdentifier.KNAU;
                case Regulations.Spv:
                    return TenantIdentifier.SPV;
                case Regulations.Lbfa:
                    return TenantIdentifier.LBFA;
                // Any Regulations value without its own case ends up at World, just like
                // International does.
                default:
                    return TenantIdentifier.World;
            }
        }
    }

    public class RotationDirectionHelper {
        public static RotationDirection GetRotationDirection(int directionNumber) {
            // IsEnumDefined compares the int with the declared member values, so a number with no
            // declared member returns Unknown rather than an unnamed cast value. This requires the
            // enum's underlying type to be int, since otherwise IsEnumDefined throws.
            if (typeof(RotationDirection).IsEnumDefined(directionNumber))
                return (RotationDirection)directionNumber;
            return RotationDirection.Unknown;
        }
    }

    public class TripleJumpBoardDistanceHelper {
        public static TripleJumpBoardDistance GetTripleJumpBoardDistance (int distanceInMeter) {
            // A member is found only when its declared numeric value equals the metre count passed
            // in exactly. Any other number returns Unknown.
            if (typeof(TripleJumpBoardDistance).IsEnumDefined(distanceInMeter))
                return (TripleJumpBoardDistance)distanceInMeter;
            return TripleJumpBoardDistance.Unknown;
        }
    }
}
