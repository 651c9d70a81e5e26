/*
 * Pairs a value with a flag that tells an assigned value, even null, apart from the default
 * instance, whose flag is false; implicit conversions run both ways.
 */
namespace norririo.competition.ExternalInterfaces.DradeZa.Client
{
    public struct Option<TType>
    {
        public TType Value { get; }
        internal bool IsSet { get; }

        public Option(TType value)
        {
            IsSet = true;
            Value = value;
        }

        public static implicit operator TType(Option<TType> option)
        {
            return option.Value;
        }

        public static implicit operator Option<TType>(TType value)
        {
            return new Option<TType>(value);
        }
    }
}
