using System.Collections.Generic;
using System.Reflection;
using FluffyUnderware.Curvy;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class TrackTests
{
	Scene scene = Play.Fresh();

	static T Place<T>(string name, GameObject parent, Vector3 position) where T : Component
	{
		GameObject go = Scene.Child(name, parent);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	[Fact]
	public void CheckpointTakesMasterDefaultsOrOwnSizeAndWidensByRadius()
	{
		GameObject track = Scene.Root("Track");
		track.AddComponent<CheckpointMaster>().defaultCheckpointSize = new Vector3(2, 2, 2);
		CheckpointScript byMaster = Place<CheckpointScript>("A", track, new Vector3(10, 0, 0));
		CheckpointScript own = Place<CheckpointScript>("B", track, Vector3.zero);
		own.useMasterDefaults = false;
		own.size = new Vector3(4, 4, 4);
		track.SetActive(true);
		Engine.Step();
		Assert.True(byMaster.CheckIn(new Vector3(10, 2.4f, 0), 0.5f));
		Assert.False(byMaster.CheckIn(new Vector3(10, 2.6f, 0), 0.5f));
		Assert.True(byMaster.CheckIn(new Vector3(11.4f, 1, 0), new Vector3(0.5f, 0, 0)));
		Assert.False(byMaster.CheckIn(new Vector3(11.4f, 1, 0), new Vector3(0, 0.5f, 0)));
		Assert.True(own.CheckIn(new Vector3(1.9f, 3.9f, 0), 0));
		own.Hide();
		Assert.False(own.gameObject.activeSelf);
		own.Show();
		Assert.True(own.gameObject.activeSelf);
	}

	[Fact]
	public void RandomSpawnPicksAFreeSpawnElseTheFirst()
	{
		GameObject root = Scene.Root("Spawns");
		RandomSpawns spawns = root.AddComponent<RandomSpawns>();
		spawns.spawns = new[] { Scene.Child("S0", root).transform, Scene.Child("S1", root).transform, Scene.Child("S2", root).transform };
		for (int i = 0; i < 3; i++)
			spawns.spawns[i].position = new Vector3(10 * i, 0, 0);
		root.SetActive(true);
		Place<Collider>("Car0", root, new Vector3(0, 0.5f, 0));
		Place<Collider>("Car1", root, new Vector3(10, 0, 0.5f));
		Assert.Same(spawns.spawns[2], spawns.GetSpawn());
		Place<Collider>("Car2", root, new Vector3(20, 0, 0));
		Assert.Same(spawns.spawns[0], spawns.GetSpawn());
	}

	[Fact]
	public void SpawnerSensorReachesMasterForLayerOrTagOnly()
	{
		GameObject root = Scene.Root("Spawner");
		SpawnerMaster master = root.AddComponent<SpawnerMaster>();
		master.tagsCompare = new[] { "Player" };
		master.layerMaskCompare = 1 << LayerMask.NameToLayer("Car");
		GameObject sensor = Scene.Child("Sensor", root);
		sensor.AddComponent<SpawnerSensor>();
		root.SetActive(true);
		List<Vector3> hits = new List<Vector3>();
		master.OnSpawnerMasterEnter += hits.Add;
		Collider byLayer = Place<Collider>("ByLayer", root, new Vector3(1, 0, 0));
		byLayer.gameObject.layer = LayerMask.NameToLayer("Car");
		Collider byTag = Place<Collider>("ByTag", root, new Vector3(2, 0, 0));
		byTag.tag = "Player";
		Collider other = Place<Collider>("Other", root, new Vector3(3, 0, 0));
		sensor.SendMessage("OnTriggerEnter", byLayer);
		sensor.SendMessage("OnTriggerEnter", byTag);
		Assert.Equal(new[] { new Vector3(1, 0, 0) }, hits);
		master.checkOnce = false;
		sensor.SendMessage("OnTriggerEnter", byTag);
		sensor.SendMessage("OnTriggerEnter", other);
		master.tagsCompare = null;
		sensor.SendMessage("OnTriggerEnter", byLayer);
		Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0) }, hits);
	}

	static CurvyFollowSplineController Follower(GameObject root, string name, float x)
	{
		CurvySpline spline = Place<CurvySpline>(name + "Path", root, Vector3.zero);
		Scene.Child("P0", spline.gameObject).transform.position = new Vector3(x, 0, 0);
		Scene.Child("P1", spline.gameObject).transform.position = new Vector3(x, 0, 10);
		CurvyFollowSplineController follower = Place<CurvyFollowSplineController>(name, root, new Vector3(x, 0, 0));
		follower.Spline = spline;
		follower.Speed = 10;
		return follower;
	}

	[Fact]
	public void CircuitCameraFollowsPathLookingAtTargetThenFinishes()
	{
		Camera main = Camera.main;
		GameObject root = Scene.Root("Circuit");
		CircuitSplineMaster circuit = root.AddComponent<CircuitSplineMaster>();
		circuit.cameraTargetSplineController = Follower(root, "Target", 5);
		circuit.cameraSplineController = Follower(root, "Camera", 0);
		circuit.cameraSplineController.gameObject.AddComponent<Camera>();
		circuit.cameraSplineController.LookAtTarget = circuit.cameraTargetSplineController.transform;
		root.SetActive(true);
		int finished = 0;
		circuit.finishCallbackEvent += () => finished++;
		Engine.Step(0.5f);
		Assert.Equal(Vector3.zero, circuit.cameraSplineController.transform.position);
		circuit.Play(main);
		Engine.Step(0.5f);
		Assert.False(main.enabled);
		Assert.True(circuit.cameraSplineController.GetComponent<Camera>().enabled);
		Assert.Equal(new Vector3(0, 0, 5), circuit.cameraSplineController.transform.position);
		Assert.Equal(Vector3.right, circuit.cameraSplineController.transform.forward);
		Assert.Equal(0, finished);
		Engine.Step(0.6f);
		Engine.Step();
		Assert.True(finished > 0);
		circuit.Stop();
		Assert.True(main.enabled);
		circuit.SetEnableAll(true);
		Assert.False(circuit.cameraSplineController.IsFinalized());
		Assert.Equal(Vector3.zero, circuit.cameraSplineController.transform.position);
	}

	[Fact]
	public void ChallengeIdentifiersMatchOnKeyAndScene()
	{
		Dictionary<ChallangePlayerPrefIdentifier, int> best = new Dictionary<ChallangePlayerPrefIdentifier, int>();
		best[ChallangePlayerPrefIdentifier.Identifier((ChallangeKey)1, (ChallangeSceneIndex)2)] = 7;
		Assert.Equal(7, best[new ChallangePlayerPrefIdentifier((ChallangeKey)1, (ChallangeSceneIndex)2)]);
		Assert.False(best.ContainsKey(ChallangePlayerPrefIdentifier.Identifier((ChallangeKey)1, (ChallangeSceneIndex)3)));
		Assert.False(best.ContainsKey(ChallangePlayerPrefIdentifier.Identifier((ChallangeKey)2, (ChallangeSceneIndex)2)));
	}

	static T Field<T>(AdmobAd ad, string name) => (T)typeof(AdmobAd).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ad);

	[Fact]
	public void BannerLoadsOrFailsAndShowsInterstitialOnlyOnceLoaded()
	{
		new AdmobAd().DestroyBanner();
		AdmobAd ad = AdmobAd.Instance();
		string events = "";
		ad.bannerAdLoaded += (sender, args) => events += "loaded ";
		ad.bannerAdFailedToLoad += (sender, args) => events += ((AdFailedToLoadEventArgs)args).Message;
		ad.Initialize("banner", "", AdmobAd.BannerType.Universal_SmartBanner, AdmobAd.BannerPosition.Bottom);
		ad.LoadBannerAd();
		ad.ShowBannerAd();
		Assert.True(Field<BannerView>(ad, "_bannerView").visible);
		ad.HideBannerAd();
		Assert.False(Field<BannerView>(ad, "_bannerView").visible);
		ad.LoadInterstitialAd(true);
		ad.ShowInterstitialAd();
		Assert.False(Field<InterstitialAd>(ad, "_interstitial").visible);
		ad.Initialize("", "interstitial", AdmobAd.BannerType.Universal_SmartBanner, AdmobAd.BannerPosition.Bottom);
		ad.LoadBannerAd();
		Assert.Equal("loaded No ad unit id", events);
		ad.LoadInterstitialAd(true);
		ad.ShowInterstitialAd();
		Assert.True(Field<InterstitialAd>(ad, "_interstitial").visible);
	}
}
