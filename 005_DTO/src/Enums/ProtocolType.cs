namespace DTO.Enums
{
    /// <summary>
    /// Defines the protocol types.
    /// </summary>
    public enum ProtocolType
    {
        /// <summary>
        /// Tcp is zero and is the default for an unset field.
        /// </summary>
        Tcp
        , Http
    }
}
