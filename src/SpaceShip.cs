/*
 * Moves a player ship that launches toward the pointer on each click while it has fuel, wraps
 * across screen edges, and reacts to mines tagged "enemy", fuel pickups and bonus pickups. Fuel
 * ranges 0 to 2 and the sprite colour tracks it: red for 0, yellow for 1, green for 2. Bounce,
 * fuel and bonus events are forwarded to the ScoreAndCombo component on Combobar, which also sets
 * launch speed. A click with no fuel sets stategame to 2, which makes OnGUI draw a modal window
 * whose button reloads the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpaceShip : MonoBehaviour
{
    public Transform mineCollisionPrefab;
    public Transform fuelObj;
    public Transform eye;

    public Transform pawner;
    public Transform FX;
	
    public float teho = 10.0f;

	public Transform trailerPrefab;
	private Transform trailerCurrent;
	
    private int fuel = 1;
	private int score = 0;
	private int combo = 1;
	/// <summary>
	/// World-space corners of the play area; the top is lowered by bannerHeight so the ship wraps
	/// below the banner.
	/// </summary>
	private Vector3 mins, maxs;
    public Transform Combobar;
    public int coolmove;

    public int stategame;
    public GUIStyle stylit;
    public GUIStyle stylito;
    public int margin;
    public int bannerHeight;

    void Start()
	{
        // Depth 10 matches the depth used for the pointer conversion in Update.
        mins = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
        maxs = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height - bannerHeight, 10));
        GetComponent<SpriteRenderer>().color = Color.yellow;

        // The trail is parented to the ship so it follows it until a wrap replaces it.
        trailerCurrent = Instantiate(trailerPrefab, transform.position, Quaternion.identity) as Transform;
        trailerCurrent.parent = transform;
    }
	/// <summary>
	/// Length of the camera shake in seconds.
	/// </summary>
	private float duration = 0.1f;

    void Update() 
    {

		// Speed is clamped to 0.1–10, so volume runs 0.01–1 and pitch 1–1.25; at speed 6 volume is
		// 0.6 and pitch 1.15.
		if (rigidbody2D.velocity.magnitude > 0.15f)
		{
            float speed = Mathf.Clamp(rigidbody2D.velocity.magnitude, 0.1f, 10);
            if(!audio.isPlaying)
            {
                audio.Play();
            }
            else
            {
                audio.volume = speed / 10;
                audio.pitch = 1 + speed / 10 * 0.25f;
            }
		}
		else
		{
			if(audio.isPlaying)
			{
				audio.Stop();
			}
		}
		
		// need to know where the mouse/touch is in World. Camera.ScreenToWorld
		Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition+new Vector3(0,0,10));
		// Unit vector from the ship toward the pointer.
		Vector3 force = -(this.transform.position - mouseWorldPos).normalized;
		
		
		if (Input.GetMouseButtonDown(0))
		{
            if (fuel > 0)
            {
                stategame = 1;
                // Colour shows the fuel left after this launch: 1 becomes 0 (red), 2 becomes 1
                // (yellow).
                if (fuel == 1)
                {
                    GetComponent<SpriteRenderer>().color = Color.red;
                }
                if (fuel == 2)
                {
                    GetComponent<SpriteRenderer>().color = Color.yellow;
                }
                coolmove = 0;
                // Velocity is replaced, not added to; with diamonamount 2 the launch speed is 8.
                rigidbody2D.velocity = force * (6 + Combobar.gameObject.GetComponent<ScoreAndCombo>().diamonamount);
                fuel -= 1;
            }
            else
            {
                // Clicking with an empty tank stops the ship and ends the run.
                rigidbody2D.velocity = new Vector2(0, 0);
                Combobar.gameObject.GetComponent<ScoreAndCombo>().theend();
                stategame = 2;
                GoogleMobileAdsPlugin.ShowBannerView();
            }
		}
        eye.LookAt(fuelObj);
    }
	
	void LateUpdate()
	{
		bool wrapped = false;
		Vector3 pos = this.transform.position;
		
		// Each axis is checked on its own, so leaving through a corner wraps both x and y.
		if (pos.x > maxs.x) { pos.x = mins.x; wrapped = true; }
		else if (pos.x < mins.x) { pos.x = maxs.x; wrapped = true; }
		
		if (pos.y > maxs.y) { pos.y = mins.y; wrapped = true; }
		else if (pos.y < mins.y) { wrapped = true; pos.y = maxs.y; }

        if (wrapped)
        {
            // The old trail is detached and given its own body carrying the ship's velocity, so it
            // drifts off instead of streaking across the screen, then is destroyed after 3 seconds
            // while a fresh trail starts at the new position.
            trailerCurrent.parent = null;
            trailerCurrent.gameObject.AddComponent<Rigidbody2D>();
            trailerCurrent.rigidbody2D.velocity = rigidbody2D.velocity;
            Destroy(trailerCurrent.gameObject, 3);
            this.transform.position = pos;
            trailerCurrent = Instantiate(trailerPrefab, transform.position, Quaternion.identity) as Transform;
            trailerCurrent.parent = transform;
        }
	}
	
	
	void OnCollisionEnter2D(Collision2D other)
	{
        switch (other.gameObject.tag)
        {
            case "enemy":
                // Counts mine bounces since the last launch, capped at 5; each launch resets it to
                // 0.
                coolmove = Mathf.Clamp(coolmove + 1, 0, 5);
                other.gameObject.audio.Play();

                Transform mineCollisionGO = GameObject.Instantiate(mineCollisionPrefab, other.transform.position, Quaternion.identity) as Transform;
                Destroy(mineCollisionGO.gameObject, 5);
			    StartCoroutine("Shake");
                // Combo starts at 1 and gains 1 per bounce until fuel is collected.
                combo +=1 ;
                other.gameObject.GetComponent<MobAni>().activem = true;
                Combobar.gameObject.GetComponent<ScoreAndCombo>().bouncebonus();
                break;
        }
    }

	void OnTriggerEnter2D(Collider2D other)
	{
		switch (other.gameObject.tag)
		{
		    case "fuel":
                    // Reaching fuel after at least one bounce earns the extra reward.
                    if (coolmove > 0)
                    {
                        Combobar.gameObject.GetComponent<ScoreAndCombo>().coolmove();
                    }
                    // Colour uses fuel before the increment: 0 becomes 1 (yellow), 1 becomes 2
                    // (green); at 2 nothing changes.
                    if (fuel == 0)
                    {
                        GetComponent<SpriteRenderer>().color = Color.yellow;
                    }
                    if (fuel == 1)
                    {
                        GetComponent<SpriteRenderer>().color = Color.green;
                    }
			        other.audio.Play();
			        // The pickup moves to a random spot inside the margin and below the banner.
			        Vector3 fuelpos = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(margin,Screen.width-margin), Random.Range(margin, Screen.height-margin - bannerHeight), 10));
			        other.transform.position = fuelpos;
                    if (fuel < 2)
			        {
				        fuel +=1;
                    }

			        // The score adds the combo value, so 3 bounces (combo 4) add 4 points. The
			        // combo then restarts at 1.
			        score += combo;
			        combo = 1;
                    Combobar.gameObject.GetComponent<ScoreAndCombo>().getbonus();
		            break;
		    case "bonus":
                FX.GetChild(1).audio.Play();
                GetComponent<SpriteRenderer>().color = Color.green;
                // A bonus fills the tank but leaves score and combo untouched.
                fuel = 2;
                Vector3 diamonpos = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(margin, Screen.width - margin), Random.Range(margin, Screen.height - margin - bannerHeight), 10));
                other.transform.position = diamonpos;
                Combobar.gameObject.GetComponent<ScoreAndCombo>().diamondbonus();
                pawner.gameObject.GetComponent<MinePawner>().killrestart();
                break;
        }
	}
    
    /// <summary>
    /// Shakes the camera for duration seconds with random offsets scaled by magnitude.
    /// </summary>
    IEnumerator Shake()
    {
        float elapsed = 0.0f;
        Vector3 originalCamPos = Camera.main.transform.position;
        float magnitude = .1f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / duration;
            // Damper stays 1 for the first 75% of the shake, then falls linearly to 0; at 87.5% it
            // is 4×0.875−3=0.5, giving 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            // The offset is applied around the world origin on x and y, where the camera rests
            // when the shake ends.
            Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);

            yield return null;
        }

        Camera.main.transform.position = new Vector3(0, 0, originalCamPos.z);
    }

    void OnGUI()
    {
        // The window overhangs the screen by 20 pixels on each side so nothing behind it shows.
        if (stategame == 2)
        {
            GUI.ModalWindow(0, new Rect(-20, -20, Screen.width+40, Screen.height+40), Confirmwindow, GUIContent.none);
        }
    }

    void Confirmwindow(int windowID)
    {
        if (windowID == 0)
        {
            // A 1024×192 panel centred on the screen with a 30 pixel shift right.
            GUI.Box(new Rect(Screen.width / 2-512+30, Screen.height / 2-64, 1024, 192), GUIContent.none, stylito);
            if (GUI.Button(new Rect(Screen.width / 2, Screen.height / 2-60+100, 64, 64), GUIContent.none, stylit))
            {
                FX.GetChild(0).audio.Play();
                stategame = 1;
                // Reloading the scene rebuilds every object, restoring fuel, score and combo to
                // their starting values.
                Application.LoadLevel(Application.loadedLevel);
                GoogleMobileAdsPlugin.HideBannerView();
            }
        }
    }
}
