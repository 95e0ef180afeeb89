/*
 * Holds an authentication switch plus a user id and password, with both strings turned from null
 * into empty text and passed through WithMaxLength using the same limit as their MaxLength
 * attribute.
 */
using Cylerio.CommonLibrary.Extensions;

namespace DTO
{
    public class Authentication 
    {
        private bool _authenticationEnabled;
        private string _userId;
        private string _passWord;


        public bool AuthenticationEnabled
        {
            get => _authenticationEnabled;
            set => _authenticationEnabled = value;
        }

        [MaxLength(50)]
        public string UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                // A null assignment stores an empty string, so the getter returns null only before
                // the first set.
                _userId = (value ?? "").WithMaxLength(50);
            }
        }

        [MaxLength(256)]
        public string PassWord
        {
            get
            {
                return _passWord;
            }
            set
            {
                _passWord = (value ?? "").WithMaxLength(256);
            }
        }
    }
}
