/*
 * Describes one kind of transformation: its name, media type, label, source and destination types
 * and extensions, which kinds of sources it allows, a description and a tag. All of these are
 * plain auto-properties with no change tracking. TransformationDefNameAsEnum parses the name
 * string with Enum.Parse on every read, so a null name throws ArgumentNullException and a name
 * that is not a member throws ArgumentException.
 */
#region

using DTO.Enums;

#endregion

namespace DTO
{
    public class TransformationDef
    {
        /// <summary>
        /// This string must match a TransformationDefName member name exactly, including case, for
        /// TransformationDefNameAsEnum and Transformation.AutoLinkAllowedAsDestination to work.
        /// </summary>
        public string TransformationDefName { get; set; }
        public MediaType MediaType { get; set; }
        public string Label { get; set; }
        public bool MustHaveSource { get; set; }
        public string SourceType { get; set; }
        public string DefaultSourceExtension { get; set; }
        public string DestinationType { get; set; }
        public string DefaultDestinationExtension { get; set; }
        public bool MultipleSourcesAllowed { get; set; }
        public bool DirectSourcesAllowed { get; set; }
        public bool IndirectSourcesAllowed { get; set; }
        public bool IndirectSourcesDbAllowed { get; set; }
        public string Description { get; set; }
        public string Tag { get; set; }


        //TransformationDefName as enum 
        public TransformationDefName TransformationDefNameAsEnum
            => (TransformationDefName) System.Enum.Parse(
                typeof(TransformationDefName), TransformationDefName);
    }
}
