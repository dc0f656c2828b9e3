/*
 * Every delay seconds spawns a clone of minePrefab at a random screen point at least margin pixels
 * inside each edge, and keeps it in a list. killrestart destroys every clone and restarts the
 * timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinePawner : MonoBehaviour
{
    public Transform minePrefab;
    public float delay = 3.0f;
    public int margin;

    private float elapsed = 0.0f;
    private List<Transform> mines = new List<Transform>();

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= delay)
        {
            // Subtracting keeps the leftover time, so spawns stay on a delay-second grid.
            elapsed -= delay;
            Vector3 minepos = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(margin, Screen.width - margin), Random.Range(margin, Screen.height - margin), 10));
            mines.Add(Instantiate(minePrefab, minepos, Quaternion.identity) as Transform);
        }
    }

    public void killrestart()
    {
        foreach (Transform mine in mines)
        {
            Destroy(mine.gameObject);
        }
        mines.Clear();
        elapsed = 0.0f;
    }
}
