/*
 * Holds a Url, a Body, an AccessToken and a GenerateNewToken switch; Url, Body and
 * GenerateNewToken flag the detector and raise PropertyChanged, while AccessToken and the two
 * Changed flags are plain properties.
 */
using Newtonsoft.Json;

namespace DTO
{
    public class Oauth2Data : DtoBase
    {
        private string _url;
        private string _body;
        private bool _generateNewToken;

        public string Url
        {
            get => _url;
            set
            {
                if (value == _url) return;
                // SetChanged runs before the field is stored, so a HasChangesChanged handler still
                // reads the old value.
                SetChanged();
                _url = value;
                NotifyPropertyChanged(nameof(Url));
            }
        }

        public string Body
        {
            get => _body;
            set
            {
                if (value == _body) return;
                SetChanged();
                _body = value;
                NotifyPropertyChanged(nameof(Body));
            }
        }

        public string AccessToken { get; set; }

        public bool GenerateNewToken
        {
            get => _generateNewToken;
            set
            {
                if (value == _generateNewToken) return;
                SetChanged();
                _generateNewToken = value;
                NotifyPropertyChanged(nameof(GenerateNewToken));
            }
        }

        /// <summary>
        /// Kept out of JSON and not copied by Clone, so these flags exist only on the instance
        /// where they were set.
        /// </summary>
        [JsonIgnore]
        public bool AccessTokenChanged { get; set; }
        [JsonIgnore]
        public bool RefreshTokenChanged { get; set; }

        public Oauth2Data() { }
        public Oauth2Data(ChangeDetector dataChangedDetector) : base(dataChangedDetector)
        {
        }

        public Oauth2Data Clone(ChangeDetector changeDetector)
        {
            // The initializer runs through the setters, so a non-null Body or Url, or a true
            // GenerateNewToken, flags changeDetector; AccessToken is copied without a flag.
            return new Oauth2Data(changeDetector) { Body = Body, Url = Url, AccessToken = AccessToken, GenerateNewToken = GenerateNewToken };
        }
    }
}
