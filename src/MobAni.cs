using UnityEngine;

public class MobAni : MonoBehaviour
{
    public bool activem;
    private float flashed = 0.0f;

    // A hit mine shows red for 0.5 s, then white again.
    void Update()
    {
        if (activem)
        {
            GetComponent<SpriteRenderer>().color = Color.red;
            flashed += Time.deltaTime;
            if (flashed >= 0.5f)
            {
                GetComponent<SpriteRenderer>().color = Color.white;
                flashed = 0.0f;
                activem = false;
            }
        }
    }
}
