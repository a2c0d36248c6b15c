using UnityEngine;

/// <summary>
/// Guarantees the AudioSource that OnTriggerEnter configures and plays on every crash.
/// </summary>
[RequireComponent(typeof(AudioSource))]

public class RiderCrashScript : MonoBehaviour
{
    public Transform bikeRoot;//The parent empty containing the mesh, wheels etc  
    public Transform riderRoot;//The parent empty containing the rider and the "handlebars"
    public float crashResetTime = 5;//Time between when the player crashes and the player resets to the last waypoint

    public float resetHeightIncrease = 2;//how much higher the bike is placed when a crashed player resets on the course. judge this by how high the bike is affected by triggers at the starting point                  
    private Transform riderParent; //The parent of the rider when not crashed, normally the bike root
    private Vector3 bikeToRiderDisplacement;//The displacement between the bike and rider
    private Vector3 lastCrashPosition;//The player position when a crash was registered
    private float crashedTime;//Time since last crash

    public AudioClip[] crashSounds;
    public float crashPitchVariance;
    private bool crashed = false;

    public virtual bool IsCrashed()
    {
        return crashed;
    }

    // Use this for initialization
    public virtual void Start()
    {
        // This is a world-space offset taken once. Uncrash reapplies it after setting both
        // rotations to identity.
        bikeToRiderDisplacement = (riderRoot.position - bikeRoot.position);//cache this
        // Uncrash reattaches the rider to this parent, whatever the crash scripts did to it
        // meanwhile.
        riderParent = riderRoot.parent;//cache this 
        crashed = false;
    }

    // Update is called once per frame
    public virtual void  Update()
    {
        if (crashedTime > 0)
        {//if crashed time exists
            crashedTime -= Time.deltaTime;//subtract from crashed time
            if (crashedTime <= 0)
            {//if it has all 'expired'
                Uncrash();//uncrash
            }
        }
    }

    //When colliding and non crashed
    public virtual void OnTriggerEnter(Collider other)
    {
        // A positive timer blocks further crashes, so later hits during the reset delay don't
        // restart the countdown.
        if (other.isTrigger || crashedTime > 0) return;//if it was a trigger or was crashed then ignore
        if (other.gameObject.layer == 8) return;//if another player then ignore

        Crash();//crash

        //play random crash sounds and vary pitch slightly
        audio.clip = crashSounds[Mathf.FloorToInt(Random.Range(0, crashSounds.Length))];
        // With a variance of 0.2, the pitch falls between 0.9 and 1.1.
        audio.pitch = Random.Range(1f - (crashPitchVariance * 0.5f), 1f + (crashPitchVariance * 0.5f));
        audio.Play();
    }

    // Make it crashed
    public virtual void Crash()
    {
        lastCrashPosition = bikeRoot.position;//cache crash position
        // Update counts this down and calls Uncrash once it reaches zero. With crashResetTime at
        // zero or below, that never happens and crashed stays true.
        crashedTime = crashResetTime;//start crash timer
        // With default options, SendMessage logs an error if nothing on the object handles
        // OnCrash.
        bikeRoot.SendMessage("OnCrash");//call crash scripts
        riderRoot.SendMessage("OnCrash");//call crash scripts
        crashed = true;
    }

    //UnCrash
    public virtual void Uncrash()
    {

        //Stop rigidbodies
        for (int b = 0; b < (bikeRoot.GetComponentsInChildren(typeof(Rigidbody))).Length; b++)
        {
            (bikeRoot.GetComponentsInChildren(typeof(Rigidbody))[b] as Rigidbody).velocity = Vector3.zero; 
            (bikeRoot.GetComponentsInChildren(typeof(Rigidbody))[b] as Rigidbody).angularVelocity = Vector3.zero;
        }

        //move bike, heightIncrease is to prevent the player colliding with terrain 
        bikeRoot.rotation = Quaternion.identity;
        // The bike returns to where the crash began, raised by resetHeightIncrease. A crash at y=3
        // with the default of 2 puts it at y=5.
        bikeRoot.position = lastCrashPosition;
        Vector3 resetPosition = bikeRoot.position;
        resetPosition.y = (resetPosition.y + resetHeightIncrease);
        bikeRoot.position = resetPosition;
        
        //move rider back
        riderRoot.position = bikeRoot.position + bikeToRiderDisplacement;
        riderRoot.rotation = Quaternion.identity;
        // The rider is placed in world space first. Reparenting keeps that world position.
        riderRoot.parent = riderParent;

        bikeRoot.SendMessage("OnUncrash");//call uncrash scripts
        riderRoot.SendMessage("OnUncrash");//call uncrash scripts
        crashed = false;
    }
}
