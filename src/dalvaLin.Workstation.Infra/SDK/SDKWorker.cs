/*
 * Calls InitializeAsync repeatedly until it succeeds or the token is cancelled, waiting longer
 * after each failure.
 */
using dalvaLin.Workstation.Domain.Orbix;

namespace dalvaLin.Workstation.Infra.SDK;

public class SDKWorker
{
	public readonly IOrbixIntegration OrbixIntegration;

	private int _delayToNextAttemptInMilliseconds;
	private int _nextAttemptCounter = 1;

	public SDKWorker(IOrbixIntegration orbixIntegration)
	{
		OrbixIntegration = orbixIntegration;
	}

	public async Task SetupAgentSDKAsync(CancellationToken cancellationToken)
	{
		while (!cancellationToken.IsCancellationRequested)
		{
			var result = await OrbixIntegration.InitializeAsync();

			if (result.IsSuccess) break;

			_delayToNextAttemptInMilliseconds =
				Convert.ToInt32(TimeSpan.FromMinutes(CalculateNextAttemptIntervalInMinutes()).TotalMilliseconds);

			Console.BackgroundColor = ConsoleColor.DarkMagenta;

			Console.WriteLine(
				$"[SDKWorker] Failed to configure AgentSDK. Next attempt to configure will be at {TimeSpan.FromMilliseconds(_delayToNextAttemptInMilliseconds).TotalMinutes} minutes ({DateTime.Now.AddMilliseconds(_delayToNextAttemptInMilliseconds)}).");

			Console.ResetColor();

			// If the token is cancelled during the wait, Task.Delay throws TaskCanceledException,
			// so the loop ends by exception rather than through the while condition.
			await Task.Delay(_delayToNextAttemptInMilliseconds, cancellationToken);
		}
	}

	/// <summary>
	/// The counter only grows, so the first failure waits 1 minute, the second 10, and every later
	/// one 30. A later SetupAgentSDKAsync call on the same instance starts at 30.
	/// </summary>
	private int CalculateNextAttemptIntervalInMinutes()
	{
		var nextAttemptInterval = 1;

		switch (_nextAttemptCounter)
		{
			case 1:
				nextAttemptInterval = 1;
				break;
			case 2:
				nextAttemptInterval = 10;
				break;
			default:
				nextAttemptInterval = 30;
				break;
		}

		_nextAttemptCounter++;

		return nextAttemptInterval;
	}
}
