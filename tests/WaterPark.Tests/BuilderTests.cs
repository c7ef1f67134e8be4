/*
 * Tests the coaster builder's placement rules and the rail mesh sweep. BuilderScene registers four
 * piece prefabs, makes a starter piece as the head of the chain, walks the built chain along
 * NextTrack, and supplies small rail and tie meshes whose vertex order the mesh tests index into.
 * The placement tests call the builder's Place methods in sequence and check piece names,
 * positions and PrevTrack links. The mesh tests sweep the rail along default tracks and count
 * vertices and triangles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZenFulcrum.Track;
using static SceneBuilder;

// The coaster builder with its piece prefabs in Resources, and a rail mesh to sweep along a track.
static class BuilderScene
{
	/// <summary>
	/// Each prefab gets a child holding a Track and is registered in Resources under its name. One
	/// frame runs before returning, so the builder has started before any placement.
	/// </summary>
	public static BuildController Builder()
	{
		foreach (string name in new[] { "PipeTrack", "HighStraight", "StraightLow", "StraightRight" })
		{
			GameObject piece = Prefab(name);
			Make<Track>("Track", piece.transform);
			Resources.Register(name, piece);
		}
		GameObject starter = Obj("Starter");
		Make<Track>("Track", starter.transform);
		BuildController builder = Make<BuildController>("Builder");
		builder.startTrack = starter;
		EngineLoop.RunFrame(1f / 60f);
		return builder;
	}

	// The built chain, from the starter along NextTrack.
	public static List<Track> Chain()
	{
		var chain = new List<Track>();
		// The list is in build order, with the starter's Track at index 0.
		for (Track t = GameObject.Find("Starter").GetComponentInChildren<Track>(); t != null; t = t.NextTrack) chain.Add(t);
		return chain;
	}

	// A rail segment across z = -0.5..0.5 (a quad), a cap triangle at each end, and a one-triangle tie.
	public static Mesh Rail()
	{
		var m = new Mesh();
		// Vertices 0–3 form the quad and 4 and 5 are the cap apexes; triangles 0,4,1 and 2,3,5 are
		// the caps, so a sweep puts the start cap's apex at output index 81 and the end cap's at
		// 85.
		m.vertices = new[] { new Vector3(-1, 0, -0.5f), new Vector3(1, 0, -0.5f), new Vector3(-1, 0, 0.5f), new Vector3(1, 0, 0.5f), new Vector3(0, 1, -0.5f), new Vector3(0, 1, 0.5f) };
		m.normals = Enumerable.Repeat(Vector3.up, 6).ToArray();
		m.uv = new Vector2[6];
		m.triangles = new[] { 0, 2, 1, 1, 2, 3, 0, 4, 1, 2, 3, 5 };
		return m;
	}

	public static Mesh Tie()
	{
		var m = new Mesh();
		m.vertices = new[] { Vector3.zero, Vector3.right, Vector3.up };
		m.normals = new[] { Vector3.up, Vector3.up, Vector3.up };
		m.uv = new Vector2[3];
		m.triangles = new[] { 0, 1, 2 };
		return m;
	}
}

public class BuilderTests : EngineTest
{
	[Fact]
	public void PlacedPiecesJoinTheChainWhereTheLastOneEnds()
	{
		BuildController builder = BuilderScene.Builder();
		// These two calls are expected to add three pieces: the HighStraight, then two PipeTracks.
		builder.PlaceHighStraight();
		builder.Place();

		List<Track> chain = BuilderScene.Chain();
		Assert.Equal(4, chain.Count);
		Assert.StartsWith("HighStraight", chain[1].transform.parent.name);
		Assert.StartsWith("PipeTrack", chain[2].transform.parent.name);
		Assert.StartsWith("PipeTrack", chain[3].transform.parent.name);
		Near(new Vector3(0, -1.4f, 3.5f), chain[1].transform.position);
		Near(new Vector3(0, -3.2f, 11.32f), chain[2].transform.position);
		Near(new Vector3(0, -3.2f, 16.32f), chain[3].transform.position);
		Assert.Equal(39.205f, chain[1].transform.eulerAngles.x, 2);
		Assert.Equal(180f, chain[3].transform.eulerAngles.y, 2);
		// Links must hold both ways: each piece's PrevTrack is the piece before it in the
		// NextTrack walk.
		for (int i = 1; i < chain.Count; i++) Assert.Same(chain[i - 1], chain[i].PrevTrack);
		NoScriptErrors();
	}

	[Fact]
	public void NameRulesPickThePieceAndEachStraightRightTurnsThePipes()
	{
		BuildController builder = BuilderScene.Builder();
		// On the bare starter these three calls are expected to add nothing.
		builder.Place();
		builder.PlaceStraightLow();
		builder.PlaceStraightRight();
		Assert.Single(BuilderScene.Chain());

		builder.PlaceHighStraight();
		builder.Place();
		// Each StraightRight turns the later pipes a quarter turn clockwise seen from above: +z to
		// +x, then -z, -x and back to +z.
		var turns = new[] { Vector3.right, Vector3.back, Vector3.left, Vector3.forward };
		foreach (Vector3 turn in turns)
		{
			builder.PlaceStraightRight();
			builder.Place();
			Vector3 from = BuilderScene.Chain().Last().transform.position;
			builder.Place();
			List<Track> chain = BuilderScene.Chain();
			Near(turn * 5f, chain.Last().transform.position - from);
			Assert.StartsWith("StraightRight", chain[chain.Count - 3].transform.parent.name);
		}

		builder.PlaceStraightRight();
		Vector3 right = BuilderScene.Chain().Last().transform.position;
		builder.PlaceStraightLow();
		builder.PlaceHighStraight();
		List<Track> all = BuilderScene.Chain();
		Assert.StartsWith("StraightLow", all[all.Count - 2].transform.parent.name);
		Near(right + new Vector3(0, 0, 2f), all[all.Count - 2].transform.position);
		Near(right + new Vector3(0, -1.4f, 5.5f), all.Last().transform.position);
		Assert.Same(all[all.Count - 2], all.Last().PrevTrack);
		NoScriptErrors();
	}

	[Fact]
	public void TrackBuildsRailCapsAndTiesAlongItsCurve()
	{
		Track track = Make<Track>("Track");
		MeshFilter filter = track.gameObject.AddComponent<MeshFilter>();
		track.railMesh = BuilderScene.Rail();
		track.tieMesh = BuilderScene.Tie();
		track.tieInterval = 3f;
		EngineLoop.RunFrame(Frame);

		Mesh mesh = filter.sharedMesh;
		Vector3[] v = mesh.vertices;
		// 20 segments of 4 rail vertices, two caps of 3, three ties of 3.
		Assert.Equal(80 + 6 + 9, v.Length);
		Assert.Equal(20 * 6 + 6 + 9, mesh.triangles.Length);
		Assert.All(mesh.triangles, i => Assert.InRange(i, 0, v.Length - 1));
		// The rail is swept as 20 segments of 0.5 over a 10-unit run, each mapping source z = -0.5
		// to its start and 0.5 to its end: v[3] is source vertex 3 at z = 0.5, and v[79] is the
		// last segment's at z = 10.
		Near(new Vector3(-1, 0, 0), v[0]);
		Near(new Vector3(1, 0, 0.5f), v[3]);
		Near(new Vector3(1, 0, 10f), v[79]);
		Near(new Vector3(0, 1, 0), v[81]);
		Near(new Vector3(0, 1, 10), v[85]);
		// The ties sit mid-way in equal thirds of the run: 0.5 × 10/3 = 10/6, 1.5 × 10/3 = 5 and
		// 2.5 × 10/3 = 50/6, each checked at its first vertex.
		Near(new Vector3(0, 0, 10f / 6), v[86]);
		Near(new Vector3(0, 0, 5), v[89]);
		Near(new Vector3(0, 0, 50f / 6), v[92]);
		NoScriptErrors();
	}

	[Fact]
	public void CapsOnlyAtOpenEndsAndTiesLimited()
	{
		Track a = Make<Track>("A"), b = Make<Track>("B");
		a.NextTrack = b;
		var gen = new TrackMeshGenerator();
		gen.SetMeshes(BuilderScene.Rail(), null);
		var mesh = new Mesh();

		gen.GenerateMesh(mesh, a);
		Assert.Equal(80 + 3, mesh.vertices.Length);
		Near(new Vector3(0, 1, 0), mesh.vertices[81]);
		gen.GenerateMesh(mesh, b);
		// b has only its end cap, so that cap's apex, source vertex 5, is index 82 at z = 10.
		Near(new Vector3(0, 1, 10), mesh.vertices[82]);
		b.forceEndCaps = true;
		gen.GenerateMesh(mesh, b);
		Assert.Equal(80 + 6, mesh.vertices.Length);

		gen.SetMeshes(BuilderScene.Rail(), BuilderScene.Tie());
		b.tieInterval = 0f;
		gen.GenerateMesh(mesh, b);
		Assert.Equal(80 + 6, mesh.vertices.Length);
		// At 0.001 the 10-unit run would fit 10000 ties; the count is expected to stop at 800,
		// which adds 2400 vertices.
		b.tieInterval = 0.001f;
		gen.GenerateMesh(mesh, b);
		Assert.Equal(80 + 6 + 800 * 3, mesh.vertices.Length);

		// With the rail mesh taken away, no rail or cap of the old one is built.
		gen.SetMeshes(null, null);
		gen.GenerateMesh(mesh, b);
		Assert.Empty(mesh.vertices);
		NoScriptErrors();
	}
}
