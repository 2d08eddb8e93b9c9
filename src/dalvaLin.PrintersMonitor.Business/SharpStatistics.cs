/*
 * Maps a Sharp device to the statistics class for its model and leaves counter and supply loading
 * to the shared Statistic logic. GetSharpInstance first lets LoadModelName fill in or replace the
 * device passed by reference, then switches on the lowercased model string. Each known model name,
 * or group of names, builds its own class around the same device object. Every unmatched name
 * falls to SharpDefaultEngine, so the factory returns a new object on every call and never returns
 * null. The abstract class adds no counter or supply steps of its own; its overrides pass straight
 * through to Statistic.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    public abstract class SharpStatistics : Statistic
    {
        /// <summary>
        /// Nothing is cached. Each call reloads the model name and constructs a fresh instance for
        /// the device.
        /// </summary>
        internal static SharpStatistics GetSharpInstance(Monitor.Business.PrinterDevice printerDevice)
        {
            // Passed by ref so LoadModelName can set Model or swap in another device instance. The
            // switch and every constructor below use the reference as it stands after this call.
            LoadModelName(ref printerDevice);

            // Starts as null, but every branch assigns it, including default.
            SharpStatistics sharpStatistics = null;

            // The model is lowercased but not trimmed, so only the exact text matches a case. For
            // example, "MX-2700N" becomes "mx-2700n" and selects MX2700. A null Model makes
            // ToLower throw before any class is chosen.
            switch (printerDevice.Model.ToLower())
            {
                // Stacked labels share one class: mx-2700n, mx-4500n and mx-2300n all build
                // MX2700.
                case "mx-2700n":
                case "mx-4500n":
                case "mx-2300n":
                    sharpStatistics = new Manufacturers.SharpModels.MX2700(printerDevice);
                    break;
                case "mx-5111n":
                    sharpStatistics = new Manufacturers.SharpModels.MX5111n(printerDevice);
                    break;
                case "ar-m318":
                    sharpStatistics = new Manufacturers.SharpModels.M318(printerDevice);
                    break;
                // mx-m450n and mx-m363u both map to M450N, while mx-m363n gets its own MXM363N
                // class further down.
                case "mx-m450n":
                case "mx-m363u":
                    sharpStatistics = new Manufacturers.SharpModels.M450N(printerDevice);
                    break;
                case "mx-m700n":
                    sharpStatistics = new Manufacturers.SharpModels.M700N(printerDevice);
                    break;
                case "mx-m363n":
                    sharpStatistics = new Manufacturers.SharpModels.MXM363N(printerDevice);
                    break;
                // These three names, from the ar and mx families, share the M207 class.
                case "ar-m207":
                case "ar-m237":
                case "mx-m200d":
                    sharpStatistics = new Manufacturers.SharpModels.M207(printerDevice);
                    break;
                case "mx-2610n":
                    sharpStatistics = new Manufacturers.SharpModels.MX2610(printerDevice);
                    break;
                // mx-c401 builds the same MX2610 class as mx-2610n, through a separate case rather
                // than a stacked label.
                case "mx-c401":
                    sharpStatistics = new Manufacturers.SharpModels.MX2610(printerDevice);
                    break;
                case "mx-2010u":
                    sharpStatistics = new Manufacturers.SharpModels.MX2010U(printerDevice);
                    break;
                case "mx-3100n":
                    sharpStatistics = new Manufacturers.SharpModels.MX3100N(printerDevice);
                    break;
                case "mx-c382sc":
                    sharpStatistics = new Manufacturers.SharpModels.MXC382SC(printerDevice);
                    break;
                // mx-4110n and mx-4100n are distinct strings and build different classes. Case
                // labels are unique constants, so their order in the switch has no effect.
                case "mx-4110n":
                    sharpStatistics = new Manufacturers.SharpModels.MX4110N(printerDevice);
                    break;
                case "mx-c300w":
                    sharpStatistics = new Manufacturers.SharpModels.MXC300W(printerDevice);
                    break;
                case "mx-3501n":
                    sharpStatistics = new Manufacturers.SharpModels.MX3501N(printerDevice);
                    break;
                case "mx-3610n":
                    sharpStatistics = new Manufacturers.SharpModels.MX3610N(printerDevice);
                    break;
                case "mx-m310n":
                    sharpStatistics = new Manufacturers.SharpModels.MXM310N(printerDevice);
                    break;
                case "mx-m503n":
                    sharpStatistics = new Manufacturers.SharpModels.MXM503N(printerDevice);
                    break;
                case "mx-m623n":
                    sharpStatistics = new Manufacturers.SharpModels.MXM623N(printerDevice);
                    break;
                case "mx-m753n":
                    sharpStatistics = new Manufacturers.SharpModels.MXM753N(printerDevice);
                    break;
                case "mx-2614n":
                    sharpStatistics = new Manufacturers.SharpModels.MX2614N(printerDevice);
                    break;
                case "mx-4100n":
                    sharpStatistics = new Manufacturers.SharpModels.MX4100N(printerDevice);
                    break;
                case "mx-m354n":
                    sharpStatistics = new Manufacturers.SharpModels.MXM354N(printerDevice);
                    break;
                case "mx-m350n":
                    sharpStatistics = new Manufacturers.SharpModels.MXM350N(printerDevice);
                    break;
                case "ar-m258":
                    sharpStatistics = new Manufacturers.SharpModels.ARM258(printerDevice);
                    break;
                case "ar-m355n":
                    sharpStatistics = new Manufacturers.SharpModels.ARM355N(printerDevice);
                    break;
                case "mx-m314n":
                    sharpStatistics = new Manufacturers.SharpModels.MXM314N(printerDevice);
                    break;
                case "mx-2640n":
                    sharpStatistics = new Manufacturers.SharpModels.MX2640N(printerDevice);
                    break;
                case "mx-c250":
                    sharpStatistics = new Manufacturers.SharpModels.MXC250(printerDevice);
                    break;
                case "mx-m453n":
                    sharpStatistics = new Manufacturers.SharpModels.MXM453N(printerDevice);
                    break;
                case "mx-c301w":
                    sharpStatistics = new Manufacturers.SharpModels.MXC301W(printerDevice);
                    break;
                // mx-c301 and mx-c301w select different classes. A prefix match is never used; the
                // whole string must be equal.
                case "mx-c301":
                    sharpStatistics = new Manufacturers.SharpModels.MXC301(printerDevice);
                    break;
                case "mx-2600n":
                    sharpStatistics = new Manufacturers.SharpModels.MX2600(printerDevice);
                    break;
                case "mx-c381":
                    sharpStatistics = new Manufacturers.SharpModels.MXC381(printerDevice);
                    break;
                case "mx-3110n":
                    sharpStatistics = new Manufacturers.SharpModels.MX3110N(printerDevice);
                    break;
                case "mx-c300p":
                    sharpStatistics = new Manufacturers.SharpModels.MXC300P(printerDevice);
                    break;
                // The same whole-string rule keeps mx-b382 and mx-b382sc apart.
                case "mx-b382":
                    sharpStatistics = new Manufacturers.SharpModels.MXB382(printerDevice);
                    break;
                case "mx-b382sc":
                    sharpStatistics = new Manufacturers.SharpModels.MXB382SC(printerDevice);
                    break;
                case "mx-3640n":
                    sharpStatistics = new Manufacturers.SharpModels.MX3640N(printerDevice);
                    break;
                case "mx-2310u":
                    sharpStatistics = new Manufacturers.SharpModels.MX2310U(printerDevice);
                    break;
                case "mx-3070n":
                    sharpStatistics = new Manufacturers.SharpModels.MX3070N(printerDevice);
                    break;
                case "mx-3570n":
                    sharpStatistics = new Manufacturers.SharpModels.MX3570N(printerDevice);
                    break;
                case "mx-4140n":
                    sharpStatistics = new Manufacturers.SharpModels.MX4140N(printerDevice);
                    break;
                // The label mx-4070n builds the class named MX4170N, so class names cannot be
                // assumed from the label text.
                case "mx-4070n":
                    sharpStatistics = new Manufacturers.SharpModels.MX4170N(printerDevice);
                    break;
                case "mx-5140n":
                    sharpStatistics = new Manufacturers.SharpModels.MX5140N(printerDevice);
                    break;
                case "mx-2616n":
                    sharpStatistics = new Manufacturers.SharpModels.MX2616N(printerDevice);
                    break;
                case "mx-2615n":
                    sharpStatistics = new Manufacturers.SharpModels.MX2615N(printerDevice);
                    break;
                case "mx-m365n":
                    sharpStatistics = new Manufacturers.SharpModels.MXM365N(printerDevice);
                    break;
                case "mx-3050n":
                    sharpStatistics = new Manufacturers.SharpModels.MX3050N(printerDevice);
                    break;
                // Models with a bp prefix are matched in the same switch as the mx and ar ones.
                // The prefix plays no part in the choice.
                case "bp-30c25":
                    sharpStatistics = new Manufacturers.SharpModels.BP30C25(printerDevice);
                    break;
                case "mx-m905":
                    sharpStatistics = new Manufacturers.SharpModels.MXM905(printerDevice);
                    break;
                case "mx-5071":
                    sharpStatistics = new Manufacturers.SharpModels.MX5071(printerDevice);
                    break;
                case "mx-3071":
                    sharpStatistics = new Manufacturers.SharpModels.MX3071(printerDevice);
                    break;
                case "mx-m4051":
                    sharpStatistics = new Manufacturers.SharpModels.MXM4051(printerDevice);
                    break;
                case "mx-c607p":
                    sharpStatistics = new Manufacturers.SharpModels.MXC607P(printerDevice);
                    break;
                case "mx-6051":
                    sharpStatistics = new Manufacturers.SharpModels.MX6051(printerDevice);
                    break;
                case "mx-b456w":
                    sharpStatistics = new Manufacturers.SharpModels.MXB456W(printerDevice);
                    break;
                case "mx-b356w":
                    sharpStatistics = new Manufacturers.SharpModels.MXB356W(printerDevice);
                    break;
                case "mx-m1056":
                    sharpStatistics = new Manufacturers.SharpModels.MXM1056(printerDevice);
                    break;
                case "bp-70c31":
                    sharpStatistics = new Manufacturers.SharpModels.BP70C31(printerDevice);
                    break;
                case "bp-70c65":
                    sharpStatistics = new Manufacturers.SharpModels.BP70C65(printerDevice);
                    break;
                case "mx-5141n":
                    sharpStatistics = new Manufacturers.SharpModels.MX5141N(printerDevice);
                    break;
                case "bp-70m31":
                    sharpStatistics = new Manufacturers.SharpModels.BP70M31(printerDevice);
                    break;
                case "bp-70c55":
                    sharpStatistics = new Manufacturers.SharpModels.BP70C55(printerDevice);
                    break;
                // Any model not listed gets SharpDefaultEngine from the Engines namespace instead
                // of a model class. This includes an empty string or one with surrounding spaces.
                default:
                    sharpStatistics = new Manufacturers.SharpModels.Engines.SharpDefaultEngine(printerDevice);
                    break;
            }

            // The caller receives the object typed as the abstract SharpStatistics. The model
            // class only shows through overridden members.
            return sharpStatistics;
        }

        /// <summary>
        /// Only runs the Statistic counter loading. A model class can override this again to add or
        /// replace counters for its model.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
        /// <summary>
        /// Only runs the Statistic supply loading. As with counters, a model class can override
        /// this to change which supplies are read.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
