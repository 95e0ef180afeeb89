/*
 * Pairs a filter and property definition name with a default value.
 */
namespace DTO
{
    public class PropertyDefault
    {
        public string FilterDefName { get; set; }

        public string PropertyDefName { get; set; }

        public string DefaultValue { get; set; }
    }
}
