/*
 * Removes driver and vendor markers from a model name, case-insensitively and in a fixed order.
 * For example, "HP LaserJet M404 series" becomes "LaserJet M404". The input must not be null.
 */
using System.Globalization;

namespace dalvaLin.Workstation.Domain.Printers.Details.Resolvers;

public class ModelResolver : IModelResolver
{
    public string ResolveModel(string? model)
    {
        model = model!.Replace(" series", "", true, CultureInfo.CurrentCulture);
        model = model.Replace(" UFR II", "", true, CultureInfo.CurrentCulture);
        model = model.Replace("PCL_PS", "", true, CultureInfo.CurrentCulture);
        model = model.Replace("HP ", "", true, CultureInfo.CurrentCulture);
        model = model.Replace("Lexmark ", "", true, CultureInfo.CurrentCulture);

        return model;
    }
}
