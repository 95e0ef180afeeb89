/*
 * Links a transformation definition to a filter definition with a label and two flags.
 */
namespace DTO
{
    public class TfFilter
    {
        public string TransformationDefName { get; set; }

        public string FilterDefName { get; set; }

        public string Label { get; set; }

        public bool DuplicateFilterAllowed { get; set; }

        public bool Obligate { get; set; }
    }
}
