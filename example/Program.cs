// Does the engine's part for one scene: builds it from the game's components, runs a minute of
// frames and prints what happened.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program {

	static void Main() {
		GameObject player = Scene.Player(new Vector3(0, 100, 0), new Vector3(0, 0, 10));
		player.AddComponent<ATestPos>();
		Scene.Make("aim", "enemyAimTgt", new Vector3(0, 100, -10), player.transform);
		GameObject defend = Scene.Make("defend", "DefendTarget", new Vector3(0, 0, 500));
		var defendHp = defend.AddComponent<DamageReceiver>();
		defendHp.hitPoints = 1000;
		defend.AddComponent<Collider>().radius = 60;
		Scene.Pool(60);
		GameObject missile = Scene.Missiles(MissionType.DEFEND), bomb = Scene.Make("bomb", "Untagged", Vector3.zero);
		bomb.AddComponent<Rigidbody>();

		var heli = Scene.Enemy<HeliAI>("heli", new Vector3(60, 100, 150));
		heli.body = Scene.Body(heli);
		var ship = Scene.Enemy<ShipAI>("ship", new Vector3(-300, 0, 400), 300);
		ship.body = Scene.Body(ship);
		ship.missilePrefab = missile;
		ship.missileDistance = 800;
		ship.missileInterval = 6.6f;
		ship.velo = 120;
		var frigate = Scene.Enemy<FrigateAI>("frigate", new Vector3(300, 0, 600), 300);
		frigate.missilePrefab = missile.transform;
		frigate.missileLaunchDelay = 8;
		var tank = Scene.Enemy<TankAI>("tank", new Vector3(100, 0, 50));
		tank.body = Scene.Body(tank);
		var vehicle = Scene.Enemy<VehicleAI>("vehicle", new Vector3(20, 0, 200));
		vehicle.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		vehicle.render = vehicle.gameObject.AddComponent<Renderer>();
		vehicle.distance = 200;
		vehicle.randomForce = vehicle.randomRotation = new Vector3(5, 5, 5);
		var bomber = Scene.Enemy<BomberAI>("bomber", new Vector3(-100, 200, 400));
		bomber.bomb = true;
		bomber.bombPref = bomb;
		bomber.bombAmmo = 3;
		bomber.bombingInterval = 2;
		bomber.velo = 20;
		GameObject wp1 = Scene.Make("wp1", "Untagged", new Vector3(100, 0, 100)), wp2 = Scene.Make("wp2", "Untagged", new Vector3(150, 0, 100));
		wp1.AddComponent<WayPointController>().nextWayPoint = wp2.transform;
		wp2.AddComponent<WayPointController>();
		wp1.AddComponent<Collider>().radius = wp2.AddComponent<Collider>().radius = 5;
		var tankPath = tank.GetComponent<PathFollower>();
		tankPath.wayPoint = wp1.transform;
		foreach (GameObject go in new[] { player, defend, heli.gameObject, ship.gameObject, frigate.gameObject, tank.gameObject, vehicle.gameObject, bomber.gameObject, wp1, wp2 })
			go.SetActive(true);
		InAdWindow promo = Scene.Promo();

		var watches = new (string name, Func<object> value)[] {
			("heli gun sound", () => heli.machinegun.audio.isPlaying),
			("tank heading to", () => tankPath.wayPoint == null ? "route end" : tankPath.wayPoint.name),
			("vehicle shown", () => vehicle.render.enabled),
			("vehicle in scene", () => (bool)vehicle),
			("promo window", () => promo.enabled ? "showing " + promo.centerImage.name : "closed"),
			("url opened", () => Host.urls.Count > 0 ? Host.urls[^1] : "none"),
		};
		var last = new object[watches.Length];
		var missiles = new HashSet<MissileControllerAI>();
		int registered = 0, bullets = 0;
		bool callbackRun = false;
		for (int frame = 1; frame <= 3000; frame++) {
			if (frame == 1000) promo.Show(() => callbackRun = true);
			if (frame == 1100) Scene.Click(promo.btnStore);
			if (frame == 1200) Scene.Click(promo.btnClose);
			if (frame == 1500 || frame == 1501) Host.Press(KeyCode.Y);
			Host.Frame(0.02f);
			missiles.UnionWith(Host.FindAll<MissileControllerAI>());
			registered = Math.Max(registered, MissileDetection.Instance.missiles.Count);
			bullets = Math.Max(bullets, Host.FindAll<BulletController>().Count);
			for (int i = 0; i < watches.Length; i++) {
				object value = watches[i].value();
				if (!value.Equals(last[i])) Console.WriteLine($"{Time.time,6:0.00}s {watches[i].name}: {value}");
				last[i] = value;
			}
		}
		Console.WriteLine($"most bullets in flight at once: {bullets}, at the end: {Host.FindAll<BulletController>().Count}");
		Console.WriteLine($"missiles launched: {missiles.Count}, most registered with MissileDetection at once: {registered}");
		Console.WriteLine($"bombs released: {Host.FindAll<Rigidbody>().FindAll(b => b.name == "bomb").Count}");
		foreach (EnemyAI ai in new EnemyAI[] { heli, ship, frigate, tank, vehicle, bomber })
			Console.WriteLine($"{ai.enemyName} hit points left: {(ai ? ai.GetComponent<DamageReceiver>().HitPointsLeft : 0)}");
		Console.WriteLine($"DefendTarget hit points left: {defendHp.HitPointsLeft}");
		Console.WriteLine($"ATestPos label: {Host.labels[0]}; promo callback run: {callbackRun}; errors: {Host.errors.Count}");
		foreach (Exception e in Host.errors) Console.WriteLine("  " + e);
	}
}
