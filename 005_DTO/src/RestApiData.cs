/*
 * Describes a REST request (url, verb, headers, body) plus an OAuth2 switch and Oauth2Data; each
 * scalar setter flags the detector on a real change but, unlike Oauth2Data, raises no
 * PropertyChanged.
 */
namespace DTO
{
    public class RestApiData : DtoBase
    {
        private string _url;
        private string _verb;
        private string _headers;
        private string _body;
        private bool _oAuth2Enabled;


        public string Url
        {
            get => _url;
            set
            {
                if (value == _url) return;
                SetChanged();
                _url = value;
            }
        }

        public string Verb
        {
            get => _verb;
            set
            {
                if (value == _verb) return;
                SetChanged();
                _verb = value;
            }
        }

        public string Headers
        {
            get => _headers;
            set
            {
                if (value == _headers) return;
                SetChanged();
                _headers = value;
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
            }
        }

        public bool OAuth2Enabled
        {
            get => _oAuth2Enabled;
            set
            {
                if (value == _oAuth2Enabled) return;
                SetChanged();
                _oAuth2Enabled = value;
            }
        }

        /// <summary>
        /// Replacing the Oauth2Data object is not tracked.
        /// </summary>
        public Oauth2Data Oauth2Data { get; set; }

        public RestApiData()
        {
            // Set through the setter while _verb is still null, so the detector already reports a
            // change on a freshly built instance until AcceptChanges runs.
            Verb = "GET";
            Oauth2Data = new Oauth2Data();
        }
        public RestApiData(ChangeDetector dataChangedDetector) : base(dataChangedDetector)
        {
            Verb = "GET";
            // The nested Oauth2Data shares dataChangedDetector, so its edits flag the same
            // detector as this object's.
            Oauth2Data = new Oauth2Data(dataChangedDetector);
        }
        
        public RestApiData Clone(ChangeDetector changeDetector)
        {
            // Every value goes through a setter, so any that differ from a fresh instance flag
            // changeDetector again.
            return new RestApiData(changeDetector)
            { Body = Body, Headers = Headers, Url = Url, Verb = Verb, OAuth2Enabled = OAuth2Enabled, Oauth2Data = Oauth2Data.Clone(changeDetector)};
        }
    }
}
