/*
 * Builds small scenes under a "Track" root to check checkpoint hit boxes, free spawn choice,
 * sensors reporting to a spawner master, a spline camera run, challenge identifier equality and ad
 * loading. Place makes a positioned child and reuses a component already on it, such as its
 * Transform.
 */
using System.Collections.Generic;
using System.Reflection;
using FluffyUnderware.Curvy;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class TrackTests
{
	Scene scene = Play.Fresh();
	GameObject root = Scene.Root("Track");

	T Place<T>(float x, float z = 0) where T : Component
	{
		GameObject go = Scene.Child("Item", root);
		go.transform.position = new Vector3(x, 0, z);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	[Fact]
	public void CheckpointTakesMasterDefaultsOrOwnSizeAndWidensByRadius()
	{
		root.AddComponent<CheckpointMaster>().defaultCheckpointSize = new Vector3(2, 2, 2);
		CheckpointScript byMaster = Place<CheckpointScript>(10), own = Place<CheckpointScript>(0);
		own.useMasterDefaults = false;
		own.size = new Vector3(4, 4, 4);
		root.SetActive(true);
		Engine.Step();
		// With size 2 and radius 0.5, a point 2.4 up is expected inside and 2.6 outside; sideways,
		// x 11.4 is inside only when the radius vector has an x part, fitting a half width of 1
		// plus 0.5.
		Assert.True(byMaster.CheckIn(new Vector3(10, 2.4f, 0), 0.5f));
		Assert.False(byMaster.CheckIn(new Vector3(10, 2.6f, 0), 0.5f));
		Assert.True(byMaster.CheckIn(new Vector3(11.4f, 1, 0), new Vector3(0.5f, 0, 0)));
		Assert.False(byMaster.CheckIn(new Vector3(11.4f, 1, 0), new Vector3(0, 0.5f, 0)));
		// Without master defaults the own size of 4 reaches a point 1.9 across and 3.9 up with
		// zero radius.
		Assert.True(own.CheckIn(new Vector3(1.9f, 3.9f, 0), 0));
		own.Hide();
		Assert.False(own.gameObject.activeSelf);
		own.Show();
		Assert.True(own.gameObject.activeSelf);
	}

	[Fact]
	public void RandomSpawnPicksAFreeSpawnElseTheFirst()
	{
		RandomSpawns spawns = root.AddComponent<RandomSpawns>();
		spawns.spawns = new[] { Place<Transform>(0), Place<Transform>(10), Place<Transform>(20) };
		root.SetActive(true);
		// A collider 0.5 off spawn 0 still marks it taken, so with spawns 0 and 1 blocked only
		// spawn 2 is free; once all three are blocked the first is the fallback.
		Place<Collider>(0, 0.5f);
		Place<Collider>(10);
		Assert.Same(spawns.spawns[2], spawns.GetSpawn());
		Place<Collider>(20);
		Assert.Same(spawns.spawns[0], spawns.GetSpawn());
	}

	[Fact]
	public void SpawnerSensorReachesMasterForLayerOrTagOnly()
	{
		SpawnerMaster master = root.AddComponent<SpawnerMaster>();
		master.tagsCompare = new[] { "Player" };
		master.layerMaskCompare = 1 << LayerMask.NameToLayer("Car");
		SpawnerSensor sensor = Place<SpawnerSensor>(0);
		root.SetActive(true);
		List<Vector3> hits = new List<Vector3>();
		master.OnSpawnerMasterEnter += hits.Add;
		Collider byLayer = Place<Collider>(1), byTag = Place<Collider>(2), other = Place<Collider>(3);
		byLayer.gameObject.layer = LayerMask.NameToLayer("Car");
		byTag.tag = "Player";
		sensor.gameObject.SendMessage("OnTriggerEnter", byLayer);
		sensor.gameObject.SendMessage("OnTriggerEnter", byTag);
		master.checkOnce = false;
		sensor.gameObject.SendMessage("OnTriggerEnter", byTag);
		sensor.gameObject.SendMessage("OnTriggerEnter", other);
		master.tagsCompare = null;
		sensor.gameObject.SendMessage("OnTriggerEnter", byLayer);
		// The event hands over a position, here each collider's x, so only the layer match at x 1
		// and one tag match at x 2 reach the master; the other three entries, including the
		// unmatched collider, add nothing.
		Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0) }, hits);
	}

	CurvyFollowSplineController Follower(float x)
	{
		CurvySpline spline = Place<CurvySpline>(0);
		// Two points give a straight path ten long along z at the given x.
		Scene.Child("P0", spline.gameObject).transform.position = new Vector3(x, 0, 0);
		Scene.Child("P1", spline.gameObject).transform.position = new Vector3(x, 0, 10);
		CurvyFollowSplineController follower = Place<CurvyFollowSplineController>(x);
		follower.Spline = spline;
		follower.Speed = 10;
		return follower;
	}

	[Fact]
	public void CircuitCameraFollowsPathLookingAtTargetThenFinishes()
	{
		Camera main = Camera.main;
		CircuitSplineMaster circuit = root.AddComponent<CircuitSplineMaster>();
		CurvyFollowSplineController target = circuit.cameraTargetSplineController = Follower(5);
		CurvyFollowSplineController camera = circuit.cameraSplineController = Follower(0);
		camera.gameObject.AddComponent<Camera>();
		camera.LookAtTarget = target.transform;
		root.SetActive(true);
		int finished = 0;
		circuit.finishCallbackEvent += () => finished++;
		circuit.Play(main);
		// At speed 10, half a second moves the camera 5 along its path; the target sits at x 5 on
		// the same z, so the camera faces +x while the main camera is off.
		Engine.Step(0.5f);
		Assert.False(main.enabled);
		Assert.True(camera.GetComponent<Camera>().enabled);
		Assert.Equal(new Vector3(0, 0, 5), camera.transform.position);
		Assert.Equal(Vector3.right, camera.transform.forward);
		// Two 0.6-second frames run past the end of the path and fire the finish callback.
		Play.Frames(2, 0.6f);
		Assert.True(finished > 0);
		circuit.Stop();
		Assert.True(main.enabled);
		// Re-enabling sends the camera back to the start of its path and clears its finalized
		// state.
		circuit.SetEnableAll(true);
		Assert.Equal(Vector3.zero, camera.transform.position);
		Assert.False(camera.IsFinalized());
	}

	[Fact]
	public void ChallengeIdentifiersMatchOnKeyAndScene()
	{
		HashSet<ChallangePlayerPrefIdentifier> done = new HashSet<ChallangePlayerPrefIdentifier> { ChallangePlayerPrefIdentifier.Identifier((ChallangeKey)1, (ChallangeSceneIndex)2) };
		Assert.Contains(new ChallangePlayerPrefIdentifier((ChallangeKey)1, (ChallangeSceneIndex)2), done);
		Assert.DoesNotContain(ChallangePlayerPrefIdentifier.Identifier((ChallangeKey)1, (ChallangeSceneIndex)3), done);
		Assert.DoesNotContain(ChallangePlayerPrefIdentifier.Identifier((ChallangeKey)2, (ChallangeSceneIndex)2), done);
	}

	/// <summary>
	/// Reads a non-public instance field of the ad by name to check the visibility of the views it
	/// holds.
	/// </summary>
	static T Ad<T>(AdmobAd ad, string field) => (T)typeof(AdmobAd).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ad);

	[Fact]
	public void BannerLoadsOrFailsAndInterstitialShowsOnlyOnceLoaded()
	{
		new AdmobAd().DestroyBanner();
		AdmobAd ad = AdmobAd.Instance();
		string events = "";
		ad.bannerAdLoaded += (sender, args) => events += "loaded ";
		ad.bannerAdFailedToLoad += (sender, args) => events += ((AdFailedToLoadEventArgs)args).Message;
		ad.Initialize("banner", "", AdmobAd.BannerType.Universal_SmartBanner, AdmobAd.BannerPosition.Bottom);
		ad.LoadBannerAd();
		ad.ShowBannerAd();
		Assert.True(Ad<BannerView>(ad, "_bannerView").visible);
		ad.HideBannerAd();
		Assert.False(Ad<BannerView>(ad, "_bannerView").visible);
		// With an empty interstitial id, loading and showing leave the interstitial hidden.
		ad.LoadInterstitialAd(true);
		ad.ShowInterstitialAd();
		Assert.False(Ad<InterstitialAd>(ad, "_interstitial").visible);
		// With an empty banner id, the next banner load fails with the message seen in the event
		// text, while the interstitial now loads and shows.
		ad.Initialize("", "interstitial", AdmobAd.BannerType.Universal_SmartBanner, AdmobAd.BannerPosition.Bottom);
		ad.LoadBannerAd();
		ad.LoadInterstitialAd(true);
		ad.ShowInterstitialAd();
		Assert.True(Ad<InterstitialAd>(ad, "_interstitial").visible);
		Assert.Equal("loaded No ad unit id", events);
	}
}
