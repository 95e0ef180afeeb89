namespace DTO.Enums
{
    /// <summary>
    /// Kinds of job: a stream job (StreamFan) holds Twitter to database transformations only (see
    /// BL.Job.Validate); every other job is an Xml job.
    /// </summary>
    public enum JobType
    {
        Xml
        , StreamFan
    }
}
