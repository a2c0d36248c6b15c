using System.Linq;
using Xunit;

// The circuit rules of CircuitManager: points by place and the standings.
public class CircuitTests
{
	[Fact]
	public void PlacesGivePointsAndTheStandingsSort()
	{
		CircuitManager.StartCircuit(0);
		Assert.Equal("Level1", CircuitManager.GetCurrentTrack());
		int[][] races = { new[] { 1, 2, 3, 4 }, new[] { 2, 1, 4, 3 } };
		foreach (int[] places in races)
		{
			for (int player = 0; player < 4; player++)
				CircuitManager.RegisterPlacement(player, places[player]);
			CircuitManager.SortResults();
			CircuitManager.AdvanceTrack();
		}
		Assert.Equal(new[] { 5, 5, 1, 1 }, Enumerable.Range(0, 4).Select(CircuitManager.GetPoints));
		// Highest first; the player loses the tie with Blue, the tied AIs keep their order.
		Assert.Equal(new[] { 1, 0, 2, 3 }, Enumerable.Range(0, 4).Select(i => CircuitManager.GetResultsByIndex(i).playerNumber));
	}
}
