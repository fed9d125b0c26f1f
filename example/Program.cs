using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for a short session, as a player would, and prints what the
/// screen shows after each second.
/// </summary>
public static class Program
{
    public static void Main(){
        Arena.Load();
        Engine.Step();
        Show("menu");
        GameManager.Instance.StartGame();
        GameObject ground = GameObject.Find("Ground");
        GameObject.Find("Player").SendMessage("OnCollisionEnter", new Collision(ground));
        Input.SetAxis("Horizontal", 1);
        Engine.Step();
        Show("start");
        for(int second = 1; second <= 3; second++){
            for(int i = 0; i < Math.Round(1 / Engine.FrameTime); i++){
                Engine.Step();
                // The enemies spawn on the ground plane, so the ground touches them as it would.
                foreach(GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")){
                    enemy.SendMessage("OnCollisionEnter", new Collision(ground));
                }
            }
            Show(second + "s");
        }
        GameManager.Instance.ExitGame();
        Console.WriteLine("Exit pressed, quit requested: " + Application.quitRequested);
    }

    static void Show(string when){
        GameManager manager = GameManager.Instance;
        string menus = string.Join(", ", new[]{ manager.startMenu, manager.playerInfo, manager.pauseMenu, manager.gameOverMenu }.Where(m => m.activeInHierarchy).Select(m => m.name));
        string enemies = string.Join(" ", GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.transform.position));
        Console.WriteLine($"[{when}] {manager.lifeText.text} | {manager.scoreText.text} | MP fill {manager.imageMP.fillAmount:F2} | open: {menus}");
        Console.WriteLine($"[{when}] ball {GameObject.Find("Player")?.transform.position} | enemies {enemies}");
    }
}
