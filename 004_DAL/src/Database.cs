namespace DAL
{
    /// <summary>
    /// The job database as a whole; BL names it (PropertyDefault.cs) for its stored defaults.
    /// </summary>
    public static class Database
    {
    }
}
