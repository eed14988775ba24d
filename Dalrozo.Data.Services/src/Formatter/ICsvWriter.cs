namespace Dalrozo.Data.Services.Formatter
{
    /// <summary>
    /// Formatter that writes query results as CSV.
    /// </summary>
    interface ICsvWriter
    {
    }
}
