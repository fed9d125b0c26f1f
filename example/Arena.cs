/*
 * Builds the arena scene in code. Load registers Build under the scene name and then loads it.
 * Build makes the player ball with its body and scripts, the ground, the spawners and the game
 * manager with its menus and HUD. Prefab, Prize and Enemy register templates with Resources under
 * a folder-plus-name path, which the scripts load. Child tags an object and places it under
 * another.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scene that the scripts look up by name, and the prefabs that they load, built in code as the
/// engine's scene and Resources folder would hold them. Art stays blank: these are plain objects.
/// </summary>
public static class Arena
{
    public const string SceneName = "Arena";

    public static void Load(){
        // Register has to come first, because LoadScene looks the build up by name. Each call
        // overwrites the entry, so loading again rebuilds the scene the same way.
        SceneManager.Register(SceneName, Build);
        SceneManager.LoadScene(SceneName);
    }

    static void Build(){
        GameObject game = new GameObject("Game");
        GameObject player = Child("Player", game, "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        player.AddComponent<PlayerController>();
        player.AddComponent<PlayerSkill>();
        // The indicator order matches the prize type numbers: index 0 goes with Strong (type 0)
        // and index 1 with Bullet (type 1).
        player.AddComponent<PlayerBuffController>().buffIndicator = new[]{ Child("StrongIndicator", game), Child("BulletIndicator", game) };
        Child("Ground", game, "Ground");

        new GameObject("ObjectPool");
        new GameObject("SpawnManager").AddComponent<SpawnManager>();
        new GameObject("BuffSpawnManager").AddComponent<BuffSpawnManager>().buff = new[]{ Prize("Strong", 0), Prize("Bullet", 1) };
        new GameObject("EnemySpawnManager").AddComponent<EnemySpawnManager>().enemy = new[]{ Enemy("Enemy", 1) };
        GameObject bullet = Prefab("Perfabs/", "Bullet", "Untagged");
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BulletController>();

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.startMenu = new GameObject("StartMenu");
        manager.playerInfo = new GameObject("PlayerInfo");
        // The HUD pieces are children of playerInfo, so hiding playerInfo hides all three.
        manager.lifeText = Child("LifeText", manager.playerInfo).AddComponent<TextMeshProUGUI>();
        manager.scoreText = Child("ScoreText", manager.playerInfo).AddComponent<TextMeshProUGUI>();
        manager.imageMP = Child("ImageMP", manager.playerInfo).AddComponent<Image>();
        manager.pauseMenu = new GameObject("PauseMenu");
        manager.gameOverMenu = new GameObject("GameOverMenu");
        manager.gameOverMenu.SetActive(false);
    }

    static GameObject Child(string name, GameObject parent, string tag = "Untagged"){
        GameObject child = new GameObject(name){ tag = tag };
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject Prefab(string folder, string name, string tag){
        GameObject prefab = new GameObject(name){ tag = tag };
        // Register takes the prefab out of the scene, so the components added to it afterwards are
        // not awoken. Only copies made from it join the scene.
        Resources.Register(folder + name, prefab);
        prefab.AddComponent<SphereCollider>();
        return prefab;
    }

    static GameObject Prize(string name, int type){
        // The path is the folder plus the name, for example Perfabs/Buff/Strong, which is the path
        // the tests draw from the pool.
        GameObject prize = Prefab("Perfabs/Buff/", name, "Prize");
        prize.AddComponent<BuffType>().updateBuffType(type);
        prize.AddComponent<Rotate>();
        return prize;
    }

    static GameObject Enemy(string name, int value){
        GameObject enemy = Prefab("Perfabs/Enemy/", name, "Enemy");
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<EnemyController>();
        enemy.AddComponent<Destory>().value = value;
        return enemy;
    }
}
