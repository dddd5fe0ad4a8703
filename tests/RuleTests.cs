/*
 * Checks the guard branches of the game scripts: the ammo pool staying single and capping bullets
 * in flight, the frigate and bomber holding fire when their conditions fail, and waypoints handing
 * on only enemies. It also covers the promo window's early presses, its store choice and image
 * cycle, a missile aimed at a non-player object, and the heli gun's arc. Each test builds objects
 * through Scene, activates them, and advances time with Host.Frame for one step or Host.Run for a
 * span before asserting. The constructor starts every test from a new scene.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the scripts rest on.</summary>
public class RuleTests {

	public RuleTests() {
		Host.NewScene();
	}

	[Fact]
	public void PoolIsSingleCapsBulletsInFlightAndDestroysThoseReturningAfterDestroyBullets() {
		// Assert.False on a Unity object passes when the object is destroyed, so the second pool
		// is expected to be rejected while one already exists.
		AmmoPool pool = Scene.Pool(1);
		Assert.False(Scene.Pool(1));
		Assert.Same(pool, AmmoPool.Instance);
		Host.Frame(0.02f);
		// With a pool of one, the second pop finds no free bullet, so exactly one bullet is in the
		// scene.
		pool.PopEnemyBullet(Vector3.zero, Quaternion.identity);
		pool.PopEnemyBullet(Vector3.zero, Quaternion.identity);
		BulletController live = Assert.Single(Host.FindAll<BulletController>());
		// After DestroyBullets, the bullet still in flight is expected to be destroyed within 2.5
		// s rather than going back to the pool.
		pool.DestroyBullets();
		Host.Run(2.5f);
		Assert.False(live);
	}

	[Fact]
	public void FrigateFiresNoMissileOutsideADefendMission() {
		Scene.Player(Vector3.zero, Vector3.zero).SetActive(true);
		var frigate = Scene.Enemy<FrigateAI>("frigate", new Vector3(0, 0, 100));
		// The missiles are built for a DESTROY mission, so none may launch even after four times
		// the 0.5 s launch delay.
		frigate.missilePrefab = Scene.Missiles(MissionType.DESTROY).transform;
		frigate.missileLaunchDelay = 0.5f;
		frigate.gameObject.SetActive(true);
		Host.Run(2);
		Assert.Empty(Host.FindAll<MissileControllerAI>());
	}

	[Fact]
	public void BomberDropsNothingOutOfRangeOrWithBombOff() {
		Scene.Make("defend", "DefendTarget", Vector3.zero).SetActive(true);
		GameObject bomb = Scene.Make("bomb", "Untagged", Vector3.zero);
		bomb.AddComponent<Rigidbody>();
		// At 1000 units the bomber has bomb switched off; at 5000 it is switched on but the defend
		// target at the origin is too far away.
		foreach (float z in new[] { 1000f, 5000f }) {
			var bomber = Scene.Enemy<BomberAI>("bomber", new Vector3(0, 0, z));
			bomber.bombPref = bomb;
			bomber.bombAmmo = 1;
			bomber.bomb = z > 4500;
			bomber.gameObject.SetActive(true);
		}
		Host.Run(2);
		// The bomb template is never activated and is not counted, so an empty list means no copy
		// was dropped.
		Assert.Empty(Host.FindAll<Rigidbody>());
	}

	[Fact]
	public void WayPointIgnoresOthersAndANullNextWayPointEndsTheRoute() {
		GameObject wp = Scene.Make("wp", "Untagged", Vector3.zero);
		wp.AddComponent<WayPointController>();
		wp.AddComponent<Collider>().radius = 5;
		wp.SetActive(true);
		// One follower is tagged Enemy and one Untagged, both 15 units from the edge of the
		// radius-5 waypoint.
		var paths = System.Array.ConvertAll(new[] { "Enemy", "Untagged" }, tag => {
			GameObject go = Scene.Make(tag, tag, new Vector3(-20, 0, 0));
			go.AddComponent<Collider>();
			go.AddComponent<PathFollower>().wayPoint = wp.transform;
			go.SetActive(true);
			return go.GetComponent<PathFollower>();
		});
		Host.Run(3);
		// The waypoint has no nextWayPoint, so the enemy's route ends with null while the untagged
		// follower keeps its waypoint.
		Assert.Null(paths[0].wayPoint);
		Assert.Equal(wp.transform, paths[1].wayPoint);
	}

	[Fact]
	public void PromoIgnoresEarlyPressesOpensAmazonInItsBuildAndWrapsAround() {
		InAdWindow promo = Scene.Promo();
		// With isAmazonBuild set, the store button must open amazonURL instead of playstoreURL.
		promo.isAmazonBuild = true;
		Host.Frame(0.02f);
		promo.Show(null);
		Texture first = promo.centerImage;
		// Presses right after Show are ignored: the window stays enabled and no URL is opened.
		Scene.Click(promo.btnClose);
		Scene.Click(promo.btnStore);
		Assert.True(promo.enabled);
		Assert.Empty(Host.urls);
		Host.Run(0.5f);
		Scene.Click(promo.btnStore);
		Assert.Equal(new[] { promo.amazonURL }, Host.urls);
		// The first reshow gives a different center image and the second gives the first image
		// again, so the images wrap back after two shows.
		for (int shown = 1; shown <= 2; shown++) {
			Scene.Click(promo.btnClose);
			Assert.False(promo.enabled);
			promo.Show(null);
			Assert.Equal(shown == 2, promo.centerImage == first);
			Host.Run(0.5f);
		}
	}

	[Fact]
	public void MissileAimedElsewhereIsNeverWatchedAndLeavesWhenItsLifeEnds() {
		GameObject target = Scene.Make("target", "Untagged", new Vector3(0, 0, 1000));
		target.SetActive(true);
		GameObject prefab = Scene.Missiles(MissionType.DEFEND);
		prefab.GetComponent<MissileControllerAI>().lifeTime = 1;
		var missile = (Object.Instantiate(prefab) as GameObject).GetComponent<MissileControllerAI>();
		// The target is an Untagged object, not the player, so MissileDetection never lists this
		// missile.
		missile.Starter(target.transform, 10);
		Assert.Empty(MissileDetection.Instance.missiles);
		Host.Run(1.1f);
		Assert.False(missile.gameObject.activeSelf);
		Assert.Equal(MissilePool.Instance.transform, missile.transform.parent);
	}

	[Fact]
	public void GunHoldsFireOutsideItsArcAndFiresWithinItLeftOfNorth() {
		Scene.Pool(5);
		// With rotationSpeed 0 the heli keeps facing its start, so only the target's position
		// decides whether it is in the gun arc.
		GameObject aim = Scene.Make("aim", "enemyAimTgt", new Vector3(100, 0, 10));
		aim.SetActive(true);
		var heli = Scene.Enemy<HeliAI>("heli", Vector3.zero);
		heli.body = Scene.Body(heli);
		heli.rotationSpeed = 0;
		heli.gameObject.SetActive(true);
		Host.Run(1);
		// At (100, 0, 10) the target is almost abeam on the right: the gun sound plays but no
		// bullet is fired.
		Assert.True(heli.machinegun.audio.isPlaying);
		Assert.Empty(Host.FindAll<BulletController>());
		// At (-50, 0, 100), ahead and left of north, the target is inside the arc and bullets
		// appear.
		aim.transform.position = new Vector3(-50, 0, 100);
		Host.Run(1);
		Assert.NotEmpty(Host.FindAll<BulletController>());
	}
}
