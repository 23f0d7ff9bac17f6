namespace Maps.Common.Services.Logging
{
    /// <summary>
    /// The part of the application that writes a log entry.
    /// </summary>
    public enum Originator
    {
        Maps,
    }
}
