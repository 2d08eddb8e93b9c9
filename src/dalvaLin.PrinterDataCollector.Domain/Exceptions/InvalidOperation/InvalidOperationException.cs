/*
 * Two invalid-operation exceptions that take only a message. SdkNotConfiguredException carries
 * SetupNotCalled ("001") and StatisticsNotCalledException carries StatisticsNotCalled ("003").
 */
using torrelio.SharedKernel.Exceptions;
using System;
using InvalidOperationException = torrelio.SharedKernel.Exceptions.InvalidOperationException;


namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.InvalidOperation;

public class SdkNotConfiguredException : InvalidOperationException
{
    public SdkNotConfiguredException(string message) : base(ErrorCodes.SetupNotCalled,
           message)
    { }

}

public class StatisticsNotCalledException : InvalidOperationException
{
    public StatisticsNotCalledException(string message) : base(ErrorCodes.StatisticsNotCalled,
           message){}


}
