/*
 * Carries two per-printer boolean options; with no constructor, both start false.
 */
namespace dalvaLin.Monitor.Business
{
    public class PrinterCustomFeatures
    {
        private bool _isRicohAlternativeOid;
        private bool _enableTrace;

        public bool IsRicohAlternativeOid { get { return _isRicohAlternativeOid; } set { _isRicohAlternativeOid = value; } }
        public bool EnableTrace { get { return _enableTrace; } set { _enableTrace = value; } }



    }
}
