/*
 * Converts a free-text colorant name from a printer supply into a ColorTypes value. It lower-cases
 * the input and matches it against fixed names, returning NoApply when nothing matches. The
 * mapping is a single static method with no state, so callers can use it from anywhere.
 */
namespace dalvaLin.Sdk.DataCollector.Helper
{
    public static class SupplyHelper
    {

        public static ColorTypes GetColorType(string colorantValue)
        {
            // Lower-casing makes the match case-insensitive, so "Matte Black" becomes "matte
            // black" and maps to MatteBlack. ToLower uses the current culture. A null argument
            // throws NullReferenceException here. Only some names also accept a spaced form.
            // "Photo Cyan" maps to PhotoCyan, but "light magenta" with a space falls to the
            // default case.
            switch (colorantValue.ToLower())
            {
                case "black":
                    return ColorTypes.Black;
                case "white":
                    return ColorTypes.White;
                case "yellow":
                    return ColorTypes.Yellow;
                case "magenta":
                    return ColorTypes.Magenta;
                case "cyan":
                    return ColorTypes.Cyan;
                case "red":
                    return ColorTypes.Red;
                case "green":
                    return ColorTypes.Green;
                case "blue":
                    return ColorTypes.Blue;
                case "glossenhancer":
                    return ColorTypes.GlossEnhancer;
                case "gray":
                    return ColorTypes.Gray;
                case "lightmagenta":
                    return ColorTypes.LightMagenta;
                case "lightcyan":
                    return ColorTypes.LightCyan;
                case "photoblack":
                    return ColorTypes.PhotoBlack;
                case "lightgray":
                    return ColorTypes.LightGray;
                case "matteblack":
                case "matte black":
                    return ColorTypes.MatteBlack;
                case "tricolor":
                    return ColorTypes.Tricolor;
                case "photo magenta":
                case "photomagenta":
                    return ColorTypes.PhotoMagenta;
                case "photocyan":
                case "photo cyan":
                    return ColorTypes.PhotoCyan;
                case "chromaoptimizer":
                case "chroma optimizer":
                    return ColorTypes.ChromaOptimizer;
                case "darkgray":
                    return ColorTypes.DarkGray;
                case "lightlightblack":
                    return ColorTypes.LightLightBlack;
                case "lightblack":
                case "light black":
                    return ColorTypes.LightBlack;
                case "orange":
                    return ColorTypes.Orange;
                case "vividlightmagenta":
                    return ColorTypes.VividLightMagenta;
                case "vividmagenta":
                    return ColorTypes.VividMagenta;
                case "photogray":
                case "photo gray":
                    return ColorTypes.PhotoGray;
                // Any unlisted name gives NoApply rather than an error. Misspellings and unknown
                // colours therefore cannot be told apart from an unsupported colorant.
                default:
                    return ColorTypes.NoApply;
            }
        }
    }
}
