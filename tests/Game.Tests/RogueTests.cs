// J26 the rogue prototype: through the Player's `Rogue` scene, and the path and adjacency rules.
using UnityEngine;
using Xunit;

public class RogueTests
{
	[Fact]
	public void FloorClicksWalkTheHeroAroundWallsSkeletonsCloseInAndAnAdjacentOneDies()
	{
		using Session s = new Session();
		s.Start("Rogue").Run("wait 0.1");
		// Hero (4,3) to (0,3), the wall at (2,3) between them.
		string shown = s.Run("click RogueFloor(Clone)#3", "wait 4", "show objects_panel");
		Assert.Contains("Hero (-350, -50)", shown);
		Assert.Contains("Skeleton (-250, -50)", shown);
		Assert.Contains("Skeleton (-250, -250)", shown);
		// A turn: the far skeleton steps in, the adjacent one attacks and stays.
		shown = s.Run("key Space", "wait 1", "show objects_panel");
		Assert.Contains("Skeleton (-350, -250)", shown);
		Assert.Contains("Skeleton (-250, -50)", shown);
		shown = s.Run("click RogueFloor(Clone)#9", "wait 1", "show objects_panel");
		Assert.Single(shown.Split('\n'), l => l.Contains("Skeleton"));
		Assert.Contains("Hero (-250, -50)", shown);
		Assert.Equal(0, UnityEngine.StandIn.Host.exceptions);
	}

	[Theory]
	[InlineData(0, 0, 2, 0, 1, 0)]   // open row: straight on
	[InlineData(0, 2, 2, 2, 0, 1)]   // wall at (1,2): around it, the only way is up
	[InlineData(1, 0, 1, 1, 1, 1)]   // next to the goal: the goal itself
	[InlineData(0, 0, 2, 1, -1, -1)] // goal walled in: no route
	public void PathfindingGivesTheNextCellAroundBlocks(int x1, int y1, int x2, int y2, int nx, int ny)
	{
		Array2d<int> map = new Array2d<int>(3, 3);
		map.Set(1, 2, -1);
		if (nx < 0) { map.Set(1, 1, -1); map.Set(2, 0, -1); map.Set(2, 2, -1); }
		Assert.Equal(new Vector2(nx, ny), new PathfindingCell(3, 3).GetDirection(map, x1, y1, x2, y2));
	}

	[Theory]
	[InlineData(1, 0, true)]
	[InlineData(0, -1, true)]
	[InlineData(1, 1, false)]
	public void OnlyASideAdjacentSkeletonDiesOnAClick(int dx, int dy, bool dies)
	{
		using Session s = new Session();
		s.Start("Rogue").Run("wait 0.1");
		RogueLevel level = RogueLevel.instance;
		rLevelObject skeleton = level.AddLevelObject("Skeleton", "", 4 + dx, 3 + dy);
		s.Run("wait 0.1");
		level.MouseDownFloor(4 + dx, 3 + dy);
		s.Run("wait 0.1");
		Assert.Equal(dies, skeleton == null);
	}
}
