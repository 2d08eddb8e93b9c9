using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Generics;

/// <summary>
/// Exception thrown when there is an error updating the configuration.
/// </summary>
public class UpdateConfigurationException : torrelio.SharedKernel.Exceptions.IOException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UpdateConfigurationException"/> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public UpdateConfigurationException(string message)
        : base(ErrorCodes.UpdateConfiguration, message) { }
}
