using Cylerio.CommonLibrary.Extensions;

namespace DTO
{
    public class FacebookPermission
    {
        private string _permission;
        private bool _defaultValue;
        public int Id { get; set; }
        [MaxLength(50)]
        public string Permission
        {
            get { return _permission; }
            // CutOff is an extension from Cylerio.CommonLibrary; the setter caps stored text at
            // 50 characters to match the MaxLength attribute.
            set { _permission = value.CutOff(50); }
        }

        public bool DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }
    }
}
