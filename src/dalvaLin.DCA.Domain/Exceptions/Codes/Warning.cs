using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.DCA.Domain.Exceptions.Codes;

/// <summary>
/// Warning codes, the counterpart of <see cref="Error"/>; no warning code is defined yet.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "É uma classe estática, impossibilitando testes.")]
public static class Warning
{
}
