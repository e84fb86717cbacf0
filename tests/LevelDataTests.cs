/*
 * Checks Level save data: an array of levels survives a JSON round trip through JsonHelper, and
 * task progress only rises and is capped at three. Tests in this assembly run one at a time, since
 * Host.Log swaps the process-wide Console output.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Level data saved as JSON, and the Level rules.
/// </summary>
public class LevelDataTests {

	[Fact]
	public void LevelsRoundTripThroughJson () {
		var first = new Level();
		first.SetLocked(false);
		first.SetTasks(2);
		var second = new Level();

		Level[] levels = JsonHelper.FromJson<Level>(JsonHelper.ToJson(new[] { first, second }));

		Assert.Equal(2, levels.Length);
		Assert.False(levels[0].GetLocked());
		Assert.True(levels[0].GetTask(2));
		Assert.False(levels[0].GetTask(3));
		Assert.True(levels[1].GetLocked());
		Assert.False(levels[1].GetTask(1));
		// A fresh Level starts locked with no tasks, as the second element shows, and parsing "{}"
		// gives null rather than an empty array.
		Assert.Null(JsonHelper.FromJson<Level>("{}"));
	}

	[Fact]
	public void TasksOnlyGrowAndCapAtThree () {
		var level = new Level();
		level.SetTasks(2);
		// A lower count after 2 leaves task 2 done, so progress never drops; asking for task 0
		// also reads as done.
		level.SetTasks(1);
		Assert.True(level.GetTask(2));
		Assert.True(level.GetTask(0));

		level.SetTasks(5);
		Assert.True(level.GetTask(3));
	}
}
