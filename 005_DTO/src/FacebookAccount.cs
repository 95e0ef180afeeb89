/*
 * Holds one Facebook account record: each of the three string setters passes the incoming value
 * through a length extension call with the same number its MaxLength attribute declares, while Id
 * and the expiry date are stored exactly as given.
 */
using System;
using Cylerio.CommonLibrary.Extensions;

namespace DTO
{
    public class FacebookAccount
    {
        private string _accountName;
        private string _accessToken;
        private string _facebookId;
        private DateTime _accountExpires;

        public int Id { get; set; }
        [MaxLength(50)]
        public string AccountName
        {
            get { return _accountName; }
            // Unlike the two setters below, this one calls CutOff rather than WithMaxLength.
            set { _accountName = value.CutOff(50); }
        }

        [MaxLength(255)]
        public string AccessToken
        {
            get { return _accessToken; }
            set { _accessToken = value.WithMaxLength(255); }
        }
        [MaxLength(50)]
        public string FacebookId
        {
            get { return _facebookId; }
            set { _facebookId = value.WithMaxLength(50); }
        }

        public DateTime AccountExpires
        {
            get { return _accountExpires; }
            set { _accountExpires = value; }
        }
    }
}
