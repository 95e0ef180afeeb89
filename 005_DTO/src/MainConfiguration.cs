/*
 * Stores one configuration entry as a key and a value. Both setters turn null into an empty string
 * and cap its length, and GetInt32Value parses Value with int.Parse, which throws on empty or
 * non-numeric text.
 */
using Cylerio.CommonLibrary.Extensions;

namespace DTO
{
    public class MainConfiguration
    {
        private string _key;
        private string _value;

        public int Id { get; set; }

        [MaxLength(50)]
        public string Key
        {
            get { return _key; }
            set { _key = (value ?? "").WithMaxLength(50); }
        }

        [MaxLength(255)]
        public string Value
        {
            get { return _value; }
            set { _value = (value ?? "").WithMaxLength(255); }
        }

        public bool Encrypted { get; set; }


        public int GetInt32Value => int.Parse(Value);
    }
}
