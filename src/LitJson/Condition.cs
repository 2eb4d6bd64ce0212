/*
 * Declares five internal states, from being inside an array or object to expecting a property or a
 * value.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
