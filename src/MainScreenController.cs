/*
 * Menu-screen controller that starts the game once both players stay finished for two seconds. It
 * then activates the persistent GameManager, or the scene's fallback object if no manager exists,
 * and that activation begins a round in the manager's OnEnable. It also resets both players'
 * finished flags, enables the game spawner, hides the menu and destroys the listed objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainScreenController : MonoBehaviour
{
    public static MainScreenController instance;
    public GameObject dirtyGameManager;
    public GameObject gameSpawner;
    public PlayerController player1;
    public PlayerController player2;

    public GameObject[] thingsToDestroy;

    private void Awake()
    {
        instance = this;
    }

    public void CheckForFinish()
    {
        // Calls made while the menu object is inactive start no countdown.
        if (!gameObject.activeSelf) return;
        if (player1.isFinished && player2.isFinished)
        {
            StartCoroutine(CheckForFinishRoutine());
        }
    }

    IEnumerator CheckForFinishRoutine()
    {
        float countdown = 2f;
        while (countdown > 0)
        {
            yield return null;
            countdown -= Time.deltaTime;
            if (!player1.isFinished || !player2.isFinished)
            {
                yield break;
            }
        }
        player1.enabled = false;
        player2.enabled = false;
        if (GameManager.instance)
        {
            GameManager.instance.gameObject.SetActive(true);
        }
        else
        {
            dirtyGameManager.SetActive(true);
        }
        player1.ToggleIsFinished();
        player2.ToggleIsFinished();
        gameSpawner.SetActive(true);
        // Deactivating this object stops the coroutine from resuming later, but the lines below
        // still run because no yield follows.
        gameObject.SetActive(false);
        // Halts any finish countdown GameManager itself may have started.
        GameManager.instance.StopAllCoroutines();
        player1.enabled = true;
        player2.enabled = true;


        foreach (GameObject g in thingsToDestroy)
        {
            if (g)
            {
                Destroy(g);
            }
        }
    }
}
