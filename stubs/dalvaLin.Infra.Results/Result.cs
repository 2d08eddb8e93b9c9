// Stand-in for the outside Results library (dalvaLin.Infra.Results): a result that holds
// either a failure or a success, with the members and conversions the project calls.
namespace dalvaLin.Infra.Results;

public class Result<TFailure, TSuccess>
{
    public TFailure Failure { get; }
    public TSuccess Success { get; }
    public bool IsFailure { get; }
    public bool IsSuccess => !IsFailure;
    // One version of the callers names the failure Exception.
    public TFailure Exception => Failure;

    private Result(TFailure failure, TSuccess success, bool isFailure)
    {
        Failure = failure;
        Success = success;
        IsFailure = isFailure;
    }

    public static implicit operator Result<TFailure, TSuccess>(TFailure failure) => new(failure, default, true);
    public static implicit operator Result<TFailure, TSuccess>(TSuccess success) => new(default, success, false);
}

public readonly struct Unit
{
    public static Unit Successful => default;
}
