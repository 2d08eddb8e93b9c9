namespace dalvaLin.DCA.Infra.Logging;

/// <summary>
/// The DCA's logger. Each method takes a message template with named or positional holes, e.g.
/// "Service '{ServiceName}' started.", followed by the values for them.
/// </summary>
public interface ILog
{
    void Trace(string template, params object[] args);
    void Dbg(string template, params object[] args);
    void Info(string template, params object[] args);
    void Warn(string template, params object[] args);
    void Err(string template, params object[] args);
}
