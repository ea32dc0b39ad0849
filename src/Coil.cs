/*
 * Drives a burning-fuse effect for the dynamite game. StartFire resets the material cutoff and
 * runs a coroutine that plays the fire animation and moves the cutoff with the flame's x position
 * until the delay ends. StopFire sets a flag that the coroutine checks once per loop and then
 * clears. If the time runs out, or the animation ends without a stop, the coil explodes. It then
 * plays a sound, spawns a short-lived dynamite object and reports a wrong answer to the Dynamite
 * manager if none was given.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Coil : MonoBehaviour {
    public bool testCheck;
    public bool testCheckStop;
    public float delay = 3f;
    float Speed = 1f;
    public bool stopFire;
    public bool exploded;
    public Material coilMat;
    public GameObject coilFire;
    public GameObject dynimate;
    public GameObject dynimate_back;

    public Dynamite manager;

    // Use this for initialization
    void Start()
    {
        manager = FindObjectOfType(typeof(Dynamite)) as Dynamite;
    }

    // Update is called once per frame
    void Update()
    {
        // Inspector toggles that start or stop the fire once and then reset themselves.
        if (testCheck)
        {
            StartFire(delay);
            testCheck = false;
        }
        if (testCheckStop)
        {
            StopFire();
            testCheckStop = false;
        }
    }

    public void StartFire(float delayTime)
    {
        // Sets the cutoff to 1 before the coroutine starts, so the coil starts fully cut.
        coilMat.SetFloat("_Cutoff", 1f);

        StartCoroutine(FireCoil(delayTime));
    }

    public void StopFire()
    {
        stopFire = true;
    }
	
	IEnumerator FireCoil(float delay)
	{		
		coilFire.transform.GetChild(0).renderer.enabled = true;
		dynimate_back.renderer.enabled = true;
		coilFire.renderer.enabled = true;
		coilFire.animation["coil_fire"].speed = Speed;
		coilFire.animation.Play("coil_fire");
		// Each fire is 0.2 faster than the last one: the first plays at 1.0, the second at 1.2 and
		// the third at 1.4.
		Speed = Speed + 0.2f;
		
		exploded = false;
		float t = 0f;		
		float ct = 0.85f;
		while (t < delay)
		{
			t += Time.deltaTime;
            // The cutoff follows the flame: x = 1 gives 0.85, x = 0 gives 0.6, and the value is
            // clamped to the range 0.55 to 1.
            ct = 0.85f + (coilFire.transform.position.x - 1f) / 4;
            coilMat.SetFloat("_Cutoff", Mathf.Clamp(ct, 0.55f, 1f));

			yield return new WaitForSeconds(Time.deltaTime);
			
			// Stopping is seen only here, after the wait, so a stop takes effect on the next loop
			// pass.
			if(stopFire || !coilFire.animation.isPlaying)
				break;
		}
		
		// A stop always skips the explosion. Otherwise, running out of time or the animation
		// ending counts as burned through.
		if (t >= delay || (!coilFire.animation.isPlaying && !stopFire))
        {
			coilFire.transform.GetChild(0).renderer.enabled = false;
			dynimate_back.renderer.enabled = false;
			exploded = true;
			
			manager.audStore.OddClip("fire");
			
			GameObject go = Instantiate(dynimate, new Vector3(-1.5f, -1, 11), Quaternion.identity) as GameObject;
			Destroy(go, 3);
			
			// An unanswered round is scored as wrong when the fuse burns out.
			if(!manager.bAnswered)
				manager.ShootAnswer(false);
		}
		
		coilFire.renderer.enabled = false;
		coilFire.animation.Stop();
		// Cleared here so the next StartFire is not stopped at once.
		stopFire = false;
		
		yield return null;
	}

    public void Explode()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
    }
}
