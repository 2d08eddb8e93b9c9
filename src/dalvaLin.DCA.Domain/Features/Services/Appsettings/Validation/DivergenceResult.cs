/*
 * Collects the divergences a validator finds. It counts as divergent once any is added, and
 * ToString joins them with commas or reports none.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

public class DivergenceResult
{
	public List<Divergence> Divergences { get; }
	public bool HasDivergences => Divergences.Count > 0;

	public DivergenceResult()
	{
		Divergences = new List<Divergence>();
	}

	public void Add(Divergence divergence)
		=> Divergences.Add(divergence);

	public override string ToString()
	{
		return !HasDivergences
			? "No divergences."
			: string.Join(',', Divergences);
	}
}
