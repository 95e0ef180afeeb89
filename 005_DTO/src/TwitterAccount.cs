/*
 * Holds an account id, a name passed through CutOff under the 50 limit declared on it, and two
 * token strings.
 */
using Cylerio.CommonLibrary.Extensions;

namespace DTO
{
    public class TwitterAccount
    {
        private string _accountName;

        public int Id { get; set; }

        [MaxLength(50)]
        public string AccountName
        {
            get => _accountName;
            set => _accountName = value.CutOff(50);
        }

        public string AccessToken { get; set; }

        public string AccessTokenSecret { get; set; }
    }
}
