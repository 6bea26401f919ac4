using UnityEngine;
using Xunit;

/// <summary>I1-I5: the scenery of the run; A11, B12, L5 and the pause save, through the start.</summary>
public class SceneryTests
{
	static float X(string name) { return GameObject.Find(name).transform.position.x; }

	[Fact]
	public void I2_StadiumLayersFollowTheCameraAtTheirShareAndRecycleTheirPieces()
	{
		Play.IntoRun(4);
		Transform cam = Camera.mainCamera.transform;
		float cam0 = cam.position.x, road0 = X("StadionBackRoad"), seats0 = X("StadionSeatingPlace"), trees0 = X("StadionTrees"), sand0 = X("StadionForwardRoad");
		Play.Until(() => cam.position.x - cam0 > 60f, 15f);
		float dx = cam.position.x - cam0;
		Assert.Equal(road0 + 0.75f * dx, X("StadionBackRoad"), 2);
		Assert.Equal(seats0 + 0.8f * dx, X("StadionSeatingPlace"), 2);
		Assert.Equal(trees0 + 0.9f * dx, X("StadionTrees"), 2);
		Assert.Equal(sand0, X("StadionForwardRoad"));
		// Pieces left behind the camera by more than a screen went on ahead.
		foreach (string tag in new string[] { "StadionSand", "StadionBackRoad", "StadionArch", "StadionSeating", "StadionTree" })
			foreach (GameObject piece in GameObject.FindGameObjectsWithTag(tag))
				Assert.True(piece.transform.position.x > cam.position.x - 30f, tag + " " + piece.name + " left at " + piece.transform.position.x);
		Assert.Empty(Engine.Errors);
	}
}
