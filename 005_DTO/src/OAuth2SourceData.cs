/*
 * Pairs a source Url, tracked and announced through PropertyChanged, with an Oauth2Data block that
 * shares the same detector when one is given.
 */
namespace DTO
{
    public class OAuth2SourceData : DtoBase
    {
        private string _url;

        public string Url
        {
            get => _url;
            set
            {
                if (value == _url) return;
                SetChanged();
                _url = value;
                NotifyPropertyChanged(nameof(Url));
            }
        }

        public Oauth2Data Oauth2Data { get; set; }

        public OAuth2SourceData()
        {
            Oauth2Data = new Oauth2Data();
        }

        public OAuth2SourceData(ChangeDetector changeLog) 
            : base(changeLog)
        {
            Oauth2Data = new Oauth2Data(changeLog);
        }

        public OAuth2SourceData Clone(ChangeDetector changeDetector)
        {
            // Assigning a non-null Url to the fresh copy goes through the setter, so
            // changeDetector reports a change as soon as Clone returns.
            return new OAuth2SourceData(changeDetector) { Url = Url, Oauth2Data = Oauth2Data.Clone(changeDetector) };
        }

    }
}
