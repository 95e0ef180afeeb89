/*
 * Carries paths, numbering, an EsiNaming string and data for one source item; most members are
 * public fields rather than properties.
 */
namespace DTO
{
    public class RealSource
    {
        public string SourcePath;
        public string TargetPath;
        public int SourceNumber;
        public int LocalItemNumber;
        public int GlobalItemNumber;
        public string EsiNaming;

        public string ContainerPath { get; set; }
        
        public string Data { get; set; }
    }
}
