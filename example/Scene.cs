// Builds the scene's pieces as the engine would load them: each root is made inactive so its
// fields are set before Awake, then activated. The tests build their scenes with it too.
using UnityEngine;

public static class Scene {

	public static GameObject Make(string name, string tag, Vector3 pos, Transform parent = null) {
		var go = new GameObject(name) { tag = tag };
		go.transform.position = pos;
		if (parent == null) go.SetActive(false); else go.transform.parent = parent;
		return go;
	}

	public static GameObject Player(Vector3 pos, Vector3 velocity) {
		GameObject player = Make("player", "Player", pos);
		player.AddComponent<MoverController>();
		player.AddComponent<Rigidbody>().useGravity = false;
		player.rigidbody.velocity = velocity;
		player.AddComponent<Collider>().radius = 15;
		return player;
	}

	/// <summary>Bullets and missiles have no size, so they never hit each other.</summary>
	public static AmmoPool Pool(int enemyBullets) {
		GameObject enemyBullet = Make("enemyBullet", "Untagged", Vector3.zero), playerBullet = Make("playerBullet", "Untagged", Vector3.zero);
		enemyBullet.AddComponent<BulletController>().speed = 600;
		enemyBullet.AddComponent<Collider>().radius = 0;
		playerBullet.AddComponent<BulletController>().isPlayerBullet = true;
		GameObject go = Make("ammo", "Untagged", Vector3.zero);
		go.AddComponent<AudioSource>();
		var pool = go.AddComponent<AmmoPool>();
		pool.ammoHitSnds = new[] { new AudioClip(), new AudioClip() };
		pool.enemyBulletAmmount = enemyBullets;
		pool.enemyBulletPref = enemyBullet.transform;
		pool.playerBulletAmmount = 1;
		pool.playerBulletPref = playerBullet.transform;
		go.SetActive(true);
		return pool;
	}

	public static GameObject Missiles(MissionType mission) {
		GameObject managers = Make("managers", "Untagged", Vector3.zero);
		managers.AddComponent<MissionManager>().currentMission = new Mission { type = mission };
		managers.AddComponent<MissileDetection>();
		managers.AddComponent<MissilePool>();
		managers.SetActive(true);
		GameObject missile = Make("missile", "Untagged", Vector3.zero);
		missile.AddComponent<MissileControllerAI>().speed = 150;
		missile.AddComponent<Collider>().radius = 0;
		return missile;
	}

	public static T Enemy<T>(string name, Vector3 pos, float hitPoints = 100) where T : EnemyAI, new() {
		GameObject go = Make(name, "Enemy", pos);
		go.AddComponent<DamageReceiver>().hitPoints = hitPoints;
		go.AddComponent<Collider>().radius = 10;
		go.AddComponent<PathFollower>();
		Make("controller", "Untagged", pos, go.transform).AddComponent<EnemyController>();
		var ai = go.AddComponent<T>();
		ai.enemyName = name;
		ai.machinegun = Make("gun", "Untagged", pos, go.transform).transform;
		ai.machinegun.gameObject.AddComponent<AudioSource>();
		ai.shootDistance = 300;
		ai.shootInterval = 0.3f;
		ai.rotationSpeed = 1;
		return ai;
	}

	public static Transform Body(EnemyAI ai) {
		return Make("body", "Untagged", ai.transform.position, ai.transform).transform;
	}

	/// <summary>Presses and lets go in the middle of the button, a frame each.</summary>
	public static void Click(TouchButton button) {
		float x = button.rect.x + button.rect.width / 2, y = Screen.height - button.rect.y - button.rect.height / 2;
		Host.Point(x, y, true);
		Host.Frame(0.02f);
		Host.Point(x, y, false);
		Host.Frame(0.02f);
	}

	public static InAdWindow Promo() {
		GameObject window = Make("promo", "Untagged", Vector3.zero);
		var promo = window.AddComponent<InAdWindow>();
		promo.promos = new[] { new Texture { name = "promo1" }, new Texture { name = "promo2" } };
		promo.playstoreURL = "market://details?id=game";
		promo.amazonURL = "amzn://apps/android?p=game";
		promo.textstyle = new GUIStyle();
		promo.btnStore = new TouchButton();
		promo.btnClose = new TouchButton();
		promo.centerImgProp = new Rect(0.1f, 0.1f, 0.8f, 0.8f);
		promo.heigthProp = 0.6f;
		promo.closeBtnProp = 5;
		promo.transitionSpeed = 2;
		window.SetActive(true);
		return promo;
	}
}
