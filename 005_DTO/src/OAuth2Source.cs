/*
 * A Source of kind OAuth2 that adds an OAuth2SourceData block; Clone produces a copy with a new
 * id, transformation id and change detector, copying the scalar settings and deep-copying both
 * nested data objects.
 */
namespace DTO
{
    public class OAuth2Source : Source
    {
        public OAuth2SourceData OAuth2SourceData { get; set; }

        public OAuth2Source() : base()
        {
            Kind = SourceKind.OAuth2;
            OAuth2SourceData = new OAuth2SourceData();
            IsTemporary = false;
        }

        public OAuth2Source(ChangeDetector changeLog) : base(changeLog)
        {
            Kind = SourceKind.OAuth2;
            // Passing changeLog on lets the nested OAuth2SourceData and its Oauth2Data flag the
            // same detector; with null each nested object falls back to a detector of its own.
            OAuth2SourceData = new OAuth2SourceData(changeLog);
            IsTemporary = false;
        }

        /// <summary>
        /// Both nested objects are rebuilt against changeDetector, so edits to the copy's nested
        /// data never flag the original's detector; their setters may already flag changeDetector
        /// while non-default values are copied in.
        /// </summary>
        public override Source Clone(int id, int transformationId, ChangeDetector changeDetector)
        {
            return new OAuth2Source(changeDetector)
            {
                Id = id,
                TransformationId = transformationId,
                SequenceNumber = SequenceNumber,
                SourceName = SourceName,
                SourcePath = SourcePath,
                Esi = Esi,
                EsiXpath = EsiXpath,
                EsiRegexp = EsiRegexp,
                AuthenticationEnabled = AuthenticationEnabled,
                UserId = UserId,
                PassWord = PassWord,
                ProxyEnabled = ProxyEnabled,
                ProxyAddress = ProxyAddress,
                ProxyPort = ProxyPort,
                ProxyAuthenticationEnabled = ProxyAuthenticationEnabled,
                ProxyUserName = ProxyUserName,
                ProxyPassword = ProxyPassword,
                TimeoutSec = TimeoutSec,
                Server = Server,
                ServerPort = ServerPort,
                Database = Database,
                DatabasePassword = DatabasePassword,
                Workgroupfile = Workgroupfile,
                DatabaseType = DatabaseType,
                TwitterAccountId = TwitterAccountId,
                Kind = Kind,
                RestApiData = RestApiData.Clone(changeDetector),
                OAuth2SourceData = OAuth2SourceData.Clone(changeDetector)
            };
        }
    }
}
