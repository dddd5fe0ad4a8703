/*
 * Runs each game script through one main scenario and checks the visible outcome: positions, hit
 * points, audio, labels, drawn textures, opened URLs and logged errors. Objects are made through
 * Scene, activated, and driven forward with Host.Frame or Host.Run. Several expected numbers
 * derive from the setup, and the comments beside those assertions trace how.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a script, each through its own start and the stand-in's frames.</summary>
public class ScriptTests {

	public ScriptTests() {
		Host.NewScene();
	}

	[Fact]
	public void ATestPosShowsDistanceToDefendTarget() {
		// The defend target at (3, 4, 0) is 5 units from the probe at the origin, a 3-4-5
		// triangle, and the probe's label shows that distance.
		Scene.Make("defend", "DefendTarget", new Vector3(3, 4, 0)).SetActive(true);
		Scene.Make("probe", "Untagged", Vector3.zero).AddComponent<ATestPos>().gameObject.SetActive(true);
		Host.Frame(0.02f);
		Assert.Equal(new[] { "5" }, Host.labels);
	}

	[Fact]
	public void AmmoPoolFiresABulletThatHitsAndComesBack() {
		AmmoPool pool = Scene.Pool(1);
		// The wall's near edge is at 180 units; one bullet hit takes its hit points down to 90.
		GameObject wall = Scene.Make("wall", "Untagged", new Vector3(0, 0, 200));
		var hp = wall.AddComponent<DamageReceiver>();
		wall.AddComponent<Collider>().radius = 20;
		wall.SetActive(true);
		Host.Frame(0.02f);
		// Pooled bullets are not found, so the list stays empty until PopEnemyBullet.
		Assert.Empty(Host.FindAll<BulletController>());
		pool.PopEnemyBullet(new Vector3(0, 0, 5), Quaternion.identity);
		BulletController bullet = Host.FindAll<BulletController>()[0];
		Assert.Null(bullet.transform.parent);
		// A step of 30 units per 0.05 s is a bullet speed of 600, so after 0.2 s the bullet has
		// moved forward but not reached the wall.
		Host.Run(0.2f);
		// Moved by whole steps of speed times 0.05 s, whatever the frame time.
		Assert.Equal(0, System.Math.IEEERemainder(bullet.transform.position.z - 5, 30), 2);
		Assert.True(bullet.transform.position.z > 5);
		// By 0.7 s the bullet has reached the wall: the hit takes 10 points and plays one of
		// ammoHitSnds on the pool's audio. The bullet then returns to the pool inactive, parented
		// to it and at the origin.
		Host.Run(0.5f);
		Assert.Equal(90, hp.HitPointsLeft);
		Assert.True(pool.audio.isPlaying);
		Assert.Contains(pool.audio.clip, pool.ammoHitSnds);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Equal(pool.transform, bullet.transform.parent);
		Assert.Equal(Vector3.zero, bullet.transform.position);
		// A pool of one can pop again only because the bullet came back.
		pool.PopEnemyBullet(Vector3.zero, Quaternion.identity);
	}

	[Fact]
	public void BomberReleasesItsBombsOneByOneNearTheDefendTarget() {
		// The defend target is 4000 units away, within bombing range, unlike the 5000 of the range
		// check in RuleTests.
		Scene.Make("defend", "DefendTarget", new Vector3(0, 0, 4000)).SetActive(true);
		var bomber = Scene.Enemy<BomberAI>("bomber", Vector3.zero);
		bomber.bombPref = Scene.Make("bomb", "Untagged", Vector3.zero);
		bomber.bombPref.AddComponent<Rigidbody>();
		bomber.bombAmmo = 2;
		bomber.bombingInterval = 1;
		bomber.velo = 20;
		bomber.bomb = true;
		bomber.gameObject.SetActive(true);
		Host.Run(0.5f);
		Rigidbody bomb = Assert.Single(Host.FindAll<Rigidbody>());
		Assert.Null(bomb.transform.parent);
		// Pushed along its own up (tilted 120 degrees about x), then falling.
		Assert.Equal(20 * 0.866f, bomb.velocity.z, 2);
		Assert.True(bomb.velocity.y < -10);
		// With bombingInterval 1, the second of the two bombs is out a second later.
		Host.Run(1);
		Assert.Equal(2, Host.FindAll<Rigidbody>().Count);
	}

	[Fact]
	public void EnemyNamesItsControllerAndHidesTheArrowOnDeath() {
		var enemy = Scene.Enemy<EnemyAI>("grunt", Vector3.zero);
		enemy.showGuideArrow = true;
		enemy.arrowModel = Scene.Make("arrow", "Untagged", Vector3.zero, enemy.transform);
		enemy.gameObject.SetActive(true);
		Host.Frame(0.02f);
		// The child controller's enemyName is taken from the GameObject name passed to
		// Scene.Enemy.
		Assert.Equal("grunt", enemy.GetComponentInChildren<EnemyController>().enemyName);
		// ApplyDamage(100) kills the enemy within the call; the arrow is hidden without another
		// frame.
		enemy.GetComponent<DamageReceiver>().ApplyDamage(100);
		Assert.False(enemy.arrowModel.activeSelf);
	}

	[Fact]
	public void FrigateLeadsThePlayerAndItsMissilesHitTheDefendTarget() {
		GameObject player = Scene.Player(new Vector3(0, 0, 2400), new Vector3(300, 0, 0));
		// Turned 90 degrees about y, the player's forward is +x while it moves at 300.
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		player.rigidbody.isKinematic = true;
		GameObject defend = Scene.Make("defend", "DefendTarget", new Vector3(300, 0, 0));
		defend.AddComponent<DamageReceiver>().hitPoints = 50;
		defend.AddComponent<Collider>().radius = 60;
		var frigate = Scene.Enemy<FrigateAI>("frigate", Vector3.zero);
		frigate.missilePrefab = Scene.Missiles(MissionType.DEFEND).transform;
		frigate.missileLaunchDelay = 1;
		foreach (GameObject go in new[] { player, defend, frigate.gameObject }) go.SetActive(true);
		Host.Frame(0.02f);
		// 300 speed at 2400 units: the aim point is 600 units ahead along the player's forward.
		Vector3 aim = frigate.machinegun.forward;
		Assert.Equal(600f / 2400, aim.x / aim.z, 3);
		// With missileLaunchDelay 1, exactly one missile is out after 1.5 s.
		Host.Run(1.5f);
		Assert.Single(Host.FindAll<MissileControllerAI>());
		// Within five more seconds, missile hits take the defend target from 50 to 0 and nothing
		// is logged as an error.
		Host.Run(5);
		Assert.Equal(0, defend.GetComponent<DamageReceiver>().HitPointsLeft);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HeliShootsInRangeStopsOutOfRangeOrDeadAndReactivates() {
		Scene.Pool(3);
		// The aim is about 112 units away, within gun range.
		GameObject aim = Scene.Make("aim", "enemyAimTgt", new Vector3(50, 0, 100));
		var heli = Scene.Enemy<HeliAI>("heli", Vector3.zero);
		heli.body = Scene.Body(heli);
		aim.SetActive(true);
		heli.gameObject.SetActive(true);
		Host.Run(4);
		Assert.NotEmpty(Host.FindAll<BulletController>());
		Assert.True(heli.machinegun.audio.isPlaying);
		// At about 1118 units the target is out of range, and within 3 s every bullet has come
		// back.
		aim.transform.position = new Vector3(500, 0, 1000);
		Host.Run(3);
		Assert.Empty(Host.FindAll<BulletController>());
		// After the object is switched off and on, Reactivate has to be called before the heli
		// fires again.
		heli.gameObject.SetActive(false);
		heli.gameObject.SetActive(true);
		heli.Reactivate();
		aim.transform.position = new Vector3(50, 0, 100);
		Host.Run(1);
		Assert.NotEmpty(Host.FindAll<BulletController>());
		// After death, all bullets are back within 3 s and the gun sound has stopped.
		heli.GetComponent<DamageReceiver>().ApplyDamage(100);
		Host.Run(3);
		Assert.Empty(Host.FindAll<BulletController>());
		Assert.False(heli.machinegun.audio.isPlaying);
	}

	[Fact]
	public void PromoWindowFadesInAndItsButtonsOpenTheStoreAndClose() {
		InAdWindow promo = Scene.Promo();
		Host.Frame(0.02f);
		// The window stays disabled until Show is called.
		Assert.False(promo.enabled);
		bool called = false;
		promo.Show(() => called = true);
		Host.Run(0.5f);
		// Half a second after Show, the fade has taken the alpha past 0.5 and the center image is
		// drawn with nonzero width.
		Assert.True(promo.gColor.a > 0.5f);
		Assert.Contains(Host.drawn, d => d.texture == promo.centerImage && d.rect.width > 0);
		Scene.Click(promo.btnStore);
		// isAmazonBuild is not set here, so the store button opens playstoreURL.
		Assert.Equal(new[] { promo.playstoreURL }, Host.urls);
		// Close runs the callback passed to Show and disables the window.
		Scene.Click(promo.btnClose);
		Assert.True(called);
		Assert.False(promo.enabled);
	}

	[Fact]
	public void MissileAtThePlayerIsWatchedDamagesWhatItHitsAndGoesBackToThePool() {
		GameObject player = Scene.Player(new Vector3(0, 0, 100), Vector3.zero);
		player.AddComponent<DamageReceiver>().hitPoints = 100;
		player.SetActive(true);
		var missile = (Object.Instantiate(Scene.Missiles(MissionType.DEFEND)) as GameObject).GetComponent<MissileControllerAI>();
		missile.Starter(player.transform, 100);
		// A missile started at the player is listed by MissileDetection at once.
		Assert.Contains(missile, MissileDetection.Instance.missiles);
		Host.Run(1.5f);
		// The hit takes 50 of the player's 100 points, drops the missile from the list and parents
		// it back under MissilePool inactive.
		Assert.Equal(50, player.GetComponent<DamageReceiver>().HitPointsLeft);
		Assert.Empty(MissileDetection.Instance.missiles);
		Assert.False(missile.gameObject.activeSelf);
		Assert.Equal(MissilePool.Instance.transform, missile.transform.parent);
	}

	[Fact]
	public void ShipFiresMissilesThenBulletsAtTheDefendTargetUntilDead() {
		AmmoPool pool = Scene.Pool(20);
		GameObject defend = Scene.Make("defend", "DefendTarget", new Vector3(20, 0, 400));
		var hp = defend.AddComponent<DamageReceiver>();
		hp.hitPoints = 1000;
		defend.AddComponent<Collider>().radius = 20;
		var ship = Scene.Enemy<ShipAI>("ship", Vector3.zero);
		ship.body = Scene.Body(ship);
		ship.attackTarget = true;
		ship.missilePrefab = Scene.Missiles(MissionType.DEFEND);
		// The defend target is about 400.5 units away, inside the 500 missile range but beyond gun
		// range.
		ship.missileDistance = 500;
		ship.missileInterval = 1;
		ship.velo = 100;
		defend.SetActive(true);
		ship.gameObject.SetActive(true);
		Host.Run(5.5f);
		// Out of gun range, one missile has hit and no bullet was fired.
		Assert.Equal(950, hp.HitPointsLeft);
		Assert.False(pool.audio.isPlaying);
		// At about 201 units the gun fires, and its hits play the pool's hit sound.
		defend.transform.position = new Vector3(20, 0, 200);
		Host.Run(1);
		Assert.True(pool.audio.isPlaying);
		ship.GetComponent<DamageReceiver>().ApplyDamage(100);
		// Past a missile's ten second life, nothing fired before death is left.
		Host.Run(11);
		Assert.Empty(Host.FindAll<BulletController>());
		Assert.Empty(Host.FindAll<MissileControllerAI>());
	}

	[Fact]
	public void TankLeadsItsTargetAndItsWreckGoesAfterAMinute() {
		Scene.Pool(20);
		GameObject player = Scene.Player(new Vector3(0, 500, 0), new Vector3(0, 0, 120));
		player.rigidbody.isKinematic = true;
		GameObject aim = Scene.Make("aim", "enemyAimTgt", new Vector3(0, 0, 100));
		aim.transform.rotation = Quaternion.Euler(0, 90, 0);
		var tank = Scene.Enemy<TankAI>("tank", Vector3.zero);
		foreach (GameObject go in new[] { player, aim, tank.gameObject }) go.SetActive(true);
		Host.Run(0.6f);
		// 120 speed at 100 units: 10 units ahead along the target's forward.
		Vector3 aimDir = tank.machinegun.forward;
		Assert.Equal(0.1f, aimDir.x / aimDir.z, 3);
		Assert.NotEmpty(Host.FindAll<BulletController>());
		tank.GetComponent<DamageReceiver>().ApplyDamage(100);
		// Death disables the PathFollower at once, but the wreck stays until about 60 s have
		// passed.
		Assert.False(tank.GetComponent<PathFollower>().enabled);
		Host.Run(59);
		Assert.True(tank);
		Host.Run(1.1f);
		Assert.False(tank);
	}

	[Fact]
	public void VehicleShowsNearThePlayerAndFallsApartAfterTwoYKeys() {
		GameObject player = Scene.Player(new Vector3(0, 0, 150), Vector3.zero);
		var vehicle = Scene.Enemy<VehicleAI>("vehicle", Vector3.zero);
		var body = vehicle.gameObject.AddComponent<Rigidbody>();
		body.isKinematic = true;
		vehicle.render = vehicle.gameObject.AddComponent<Renderer>();
		vehicle.distance = 200;
		vehicle.randomForce = new Vector3(0, 5, 0);
		player.SetActive(true);
		vehicle.gameObject.SetActive(true);
		// At 150 units, inside the distance of 200, the renderer is shown; at 300 it is hidden.
		Host.Run(1.1f);
		Assert.True(vehicle.render.enabled);
		player.transform.position = new Vector3(0, 0, 300);
		Host.Run(1);
		Assert.False(vehicle.render.enabled);
		// Two Y presses, each followed by a frame, make the rigidbody non-kinematic.
		for (int i = 0; i < 2; i++) {
			Host.Press(KeyCode.Y);
			Host.Frame(0.02f);
		}
		Assert.False(body.isKinematic);
		// The vehicle still exists 9.9 s after falling apart and is gone by 10.1 s.
		Host.Run(9.9f);
		Assert.True(vehicle);
		Host.Run(0.2f);
		Assert.False(vehicle);
	}

	[Fact]
	public void WayPointSendsAnEnemyOnToTheNextWayPoint() {
		GameObject wp = Scene.Make("wp", "Untagged", Vector3.zero), next = Scene.Make("next", "Untagged", new Vector3(1000, 0, 0));
		wp.AddComponent<WayPointController>().nextWayPoint = next.transform;
		wp.AddComponent<Collider>().radius = 5;
		var enemy = Scene.Enemy<EnemyAI>("grunt", new Vector3(-50, 0, 0));
		enemy.GetComponent<PathFollower>().wayPoint = wp.transform;
		enemy.GetComponent<PathFollower>().speed = 100;
		foreach (GameObject go in new[] { wp, next, enemy.gameObject }) go.SetActive(true);
		// The 45 units to the edge of the radius-5 waypoint take 0.45 s at speed 100, so the enemy
		// is handed on to next within 0.5 s.
		Host.Run(0.5f);
		Assert.Equal(next.transform, enemy.GetComponent<PathFollower>().wayPoint);
	}
}
