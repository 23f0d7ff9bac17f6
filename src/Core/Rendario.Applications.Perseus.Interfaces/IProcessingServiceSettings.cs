namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// Settings of the connection to the processing service.
    /// </summary>
    public interface IProcessingServiceSettings
    {
        string ServiceAddress { get; set; }

        int ServicePort { get; set; }
    }
}
