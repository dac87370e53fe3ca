/*
 * Checks HelperOblatraMenu's lookup, visibility and maths helpers with small hand-worked cases,
 * and checks that bufferme reads back what it stores while the stored PlayerPrefs values differ
 * from the plain ones.
 */
using UnityEngine;
using Xunit;

/// <summary>The helpers and bufferme's encrypted storage.</summary>
public class HelperAndStorageTests : GameTest
{
	[Fact]
	public void HelperFindsActiveChildrenAndTogglesRenderers()
	{
		Launch("tk2ddemo");
		GameObject root = new GameObject("root"), hidden = new GameObject("child"), shown = new GameObject("child");
		hidden.transform.parent = root.transform;
		shown.transform.parent = root.transform;
		hidden.SetActive(false);
		// FindInChildren passes over the inactive child that shares the name and returns the
		// active one. It also matches the root itself, and gives null when nothing matches.
		Assert.Same(shown, HelperOblatraMenu.FindInChildren(root, "child"));
		Assert.Same(root, HelperOblatraMenu.FindInChildren(root, "root"));
		Assert.Null(HelperOblatraMenu.FindInChildren(root, "none"));

		Renderer own = root.AddComponent<Renderer>(), childs = shown.AddComponent<Renderer>();
		// SetVisible turns off the renderer on the object and the one on its child.
		HelperOblatraMenu.SetVisible(root, false);
		Assert.False(own.enabled || childs.enabled);
	}

	[Fact]
	public void HelperMaths()
	{
		// A quarter turn about z: x goes to y.
		Matrix4x4 m = new Matrix4x4();
		// The upper-left block [0 -1; 1 0] is a 90° turn about z, whose quaternion is (0, 0, sin
		// 45°, cos 45°), about 0.7071 each.
		m[0, 1] = -1; m[1, 0] = 1; m[2, 2] = 1; m[3, 3] = 1;
		Quaternion q = HelperOblatraMenu.QuaternionFromMatrix(m);
		Assert.Equal(0, q.x, 4); Assert.Equal(0, q.y, 4);
		Assert.Equal(0.7071f, q.z, 3); Assert.Equal(0.7071f, q.w, 3);

		// With these arguments, 0 gives the start value 2 and 1 gives 2 + 3 = 5. Halfway, the
		// result overshoots to 5.046875.
		Assert.Equal(2f, HelperOblatraMenu.ElasticEaseOut(0, 2, 3, 1, 0, 0));
		Assert.Equal(5f, HelperOblatraMenu.ElasticEaseOut(1, 2, 3, 1, 0, 0));
		Assert.Equal(5.046875f, HelperOblatraMenu.ElasticEaseOut(0.5f, 2, 3, 1, 0, 0), 4);

		Vector3 hit;
		// A line going down from (0,5,0) meets the plane with normal up through (3,1,0) at y 1.
		Assert.True(HelperOblatraMenu.LinePlaneIntersection(out hit, new Vector3(0, 5, 0), new Vector3(0, -1, 0), Vector3.up, new Vector3(3, 1, 0)));
		Assert.Equal(1f, hit.y, 4);
		// A line parallel to the plane gives false and a zero hit point.
		Assert.False(HelperOblatraMenu.LinePlaneIntersection(out hit, Vector3.zero, Vector3.right, Vector3.up, Vector3.up));
		Assert.Equal(0f, hit.magnitude);

		Assert.Equal(3f, HelperOblatraMenu.SetVectorLength(new Vector3(0, 0, 10), 3).z, 4);

		Launch("tk2ddemo");
		GameObject go = new GameObject("turned");
		go.transform.position = new Vector3(1, 1, 0);
		go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
		// The offset (0,2,5) comes back as (2,0,0): expressed along the turned object's axes, with
		// z set aside.
		Vector3 d = HelperOblatraMenu.GetDistanceFromCenter(go, new Vector3(1, 3, 5));
		Assert.Equal(2f, d.x, 4);
		Assert.Equal(0f, d.y, 4);
		Assert.Equal(0f, d.z);
	}

	[Fact]
	public void BuffermeReadsBackWhatItStoresEncrypted()
	{
		bufferme.SetTokens("access-token-0123456789abcdef", "refresh");
		bufferme.SaveKidsNames("Anna", "", "c1", 0);
		Assert.Equal("access-token-0123456789abcdef", bufferme.GetToken());
		Assert.Equal("refresh", bufferme.GetRefresh());
		Assert.Equal("Anna", bufferme.LoadKidsName(0));
		// The stored pref is not the plain name.
		Assert.NotEqual("Anna", PlayerPrefs.GetString("namessaved0"));
		PlayerPrefs.SetString("childname", "");
		// An empty childname gives GUEST for both the name and the id.
		Assert.Equal("GUEST", bufferme.GetKidName());
		Assert.Equal("GUEST", bufferme.GetKidId());
	}
}
