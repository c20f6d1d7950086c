using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MapTests
{
	[Fact]
	public void MapSceneStartsWithoutSave()
	{
		PlayerPrefs.DeleteAll();
		MapScene s = Scenes.Map();
		Engine.Run(0.5f);
		Assert.Equal(5000, s.info.money);
		Assert.NotNull(GameObject.Find("Language"));
		Assert.Empty(Engine.errors);
	}
}
