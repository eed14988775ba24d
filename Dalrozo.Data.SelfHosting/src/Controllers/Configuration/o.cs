namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    /// <summary>
    /// Wraps a single value so that the serializers, XML in particular, get an object instead of a
    /// bare value.
    /// </summary>
    public class o<T>
    {
        /// <summary>
        /// For the XML serializer, which needs a parameterless constructor.
        /// </summary>
        public o()
        {
        }

        public o(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
