/*
 * Supply colour categories. SupplyHelper.GetColorType maps colorant names onto these, and NoApply
 * marks names it does not recognise.
 */
namespace dalvaLin.Sdk.DataCollector.Helper
{
    public enum ColorTypes
    {
        /// <summary>
        /// GetColorType never returns None or Color.
        /// </summary>
        None,
        Black,
        Color,
        Cyan,
        Magenta,
        Yellow,
        NoApply,
        Red,
        Green,
        Blue,
        White,
        GlossEnhancer,
        Gray,
        LightMagenta,
        LightCyan,
        PhotoBlack,
        LightGray,
        MatteBlack,
        Tricolor,
        PhotoMagenta,
        PhotoCyan,
        ChromaOptimizer,
        DarkGray,
        LightLightBlack,
        LightBlack,
        Orange,
        VividLightMagenta,
        VividMagenta,
        PhotoGray
    }
}
