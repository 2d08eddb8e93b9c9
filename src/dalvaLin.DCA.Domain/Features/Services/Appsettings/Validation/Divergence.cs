/*
 * Records a mismatch between an expected and found property value as one fixed message, built only
 * through the static factory.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

public record Divergence
{
    private const string NULL_SIGNAL = "<NULL>";

    public string Message { get; private set; } = string.Empty;

    private Divergence() { }

    private Divergence(string msg) => Message = msg;

    /// <summary>
    /// A null expected or actual value prints as "&lt;NULL&gt;", so it reads differently from an
    /// empty string.
    /// </summary>
    public static Divergence Of(Property prop, object? expected, object? actual)
        => new($"Divergence in {prop}. Expected: '{expected ?? NULL_SIGNAL}', but found: '{actual ?? NULL_SIGNAL}'.");

    public override string ToString() => Message;
}
