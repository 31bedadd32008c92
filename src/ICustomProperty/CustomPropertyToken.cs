/*
 * A text value with a flag, true by default, that marks it translatable.
 */
namespace LorreRel.ICustomProperty
{
    public class CustomPropertyToken
    {
        public string Value { get; set; }
        public bool IsTranslatable { get; set; } = true;
    }
}
