using dalvaLin.DCA.Domain.Features.Services;


namespace dalvaLin.DCA.Application.Features.Services.Factory
{
    /// <summary>
    /// Creates a new instance of DcaService.
    /// Extend this category to add new service providers.
    /// </summary>
    public interface IServiceFactory
    {
        /// <summary>
        /// Resolves an IDcaService implementation from the service name.
        /// </summary>
        IDcaService Create(string serviceName);
    }
}
