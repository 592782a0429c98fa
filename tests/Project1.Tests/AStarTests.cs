using System.Collections.Generic;
using Xunit;

public class AStarTests
{
	static AStar Map(int size, params (int row, int col)[] walls)
	{
		AStar star = new AStar();
		star.CreatePathMap(size, size);
		foreach (var w in walls)
			star.SetPathMap(w.row, w.col, 1);
		star.CreateArray();
		return star;
	}

	[Fact]
	public void FindsAPathAroundAWallThatEndsAtTheTarget()
	{
		AStar star = Map(5, (0, 2), (1, 2), (2, 2), (3, 2));
		Assert.True(star.SetStart(0, 0));
		Assert.True(star.SetTarget(0, 4));
		Assert.Equal(AStar.PATH_FOUND, star.FindPath());
		List<S_Coor<int>> path = star.GetPath();
		Assert.Equal(4, path[path.Count - 1].z);
		Assert.Equal(0, path[path.Count - 1].x);
		Assert.DoesNotContain(path, c => c.z == 2 && c.x < 4);
	}

	[Fact]
	public void ReportsNoPathWhenTheTargetIsWalledIn()
	{
		AStar star = Map(5, (0, 2), (1, 2), (2, 2), (3, 2), (4, 2));
		star.SetStart(0, 0);
		star.SetTarget(0, 4);
		Assert.Equal(AStar.PATH_NONEXISTENT, star.FindPath());
		Assert.False(star.SetStart(2, 2));
	}

	[Fact]
	public void FindsAPathOnAMapWiderThanTall()
	{
		AStar star = new AStar();
		star.CreatePathMap(6, 3);
		star.SetPathMap(0, 3, 1);
		star.SetPathMap(1, 3, 1);
		star.CreateArray();
		Assert.True(star.SetStart(0, 0));
		Assert.True(star.SetTarget(0, 5));
		Assert.Equal(AStar.PATH_FOUND, star.FindPath());
		List<S_Coor<int>> path = star.GetPath();
		Assert.Contains(path, c => c.x == 2 && c.z == 3);
		Assert.Equal(5, path[path.Count - 1].z);
	}

	// Two ways round a wall: three steps along the bottom row or five over the top. The open list's root, once popped, has to sink
	// below a lone last child too, or the dearer cell is taken next and the long way is found.
	[Fact]
	public void TakesTheShortWayRoundAWall()
	{
		AStar star = new AStar();
		star.CreatePathMap(4, 3);
		star.SetPathMap(0, 3, 1);
		star.SetPathMap(1, 1, 1);
		star.SetPathMap(1, 3, 1);
		star.CreateArray();
		Assert.True(star.SetStart(2, 2));
		Assert.True(star.SetTarget(1, 0));
		Assert.Equal(AStar.PATH_FOUND, star.FindPath());
		List<S_Coor<int>> path = star.GetPath();
		Assert.Equal(3, path.Count);
		Assert.DoesNotContain(path, c => c.x == 0);
	}
}
