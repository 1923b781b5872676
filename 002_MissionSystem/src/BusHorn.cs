/*
 * Sounds a horn and plays a lights animation on an item's object while the player or a random
 * enemy car is close behind it in the same lane. Start caches the audio, the animation and the
 * parent Item. Each frame, Update resets everything when the item is inactive or play has stopped.
 * Otherwise it starts a flash through Init when IsNear reports a car and no flash is running.
 * IsNear relies on SameLane for the sideways overlap test.
 */
using UnityEngine;

public class BusHorn : MonoBehaviour {
	private Animation lightsAnimation;
	private AudioSource claxon;
	private int numFlashes;
    protected Item item;
	
	private float distOn = 15f;
	
	private bool flashing;
	private int maxFlashes = 2;

    private float shaderTime;

	void Start(){
		claxon = transform.GetComponent<AudioSource> ();
		lightsAnimation = transform.GetComponent<Animation>();
        item = transform.GetComponentInParent<Item>();
        Reset ();
	}

	void Update(){
        if (!item.IsItemActive())
        {
            Reset();
            return;
        }

        // Pushes the shared flare distance and offset to all shaders at most once every 0.1
        // seconds.
        if (SettingMaterial.instance!=null && Time.time - shaderTime > 0.1f)
        {
            shaderTime = Time.time;
            Shader.SetGlobalFloat("_Dist_Flare", SettingMaterial.instance.distance);
            Shader.SetGlobalVector("_QOffset_Flare", SettingMaterial.instance.offset);
        }
        // Resets when nobody is near unless a flash is still running below the limit, so a started
        // flash is not cut off when the car leaves range.
        if ( !GameAttribute.Instance.isPlaying || ((GameController.Instance==null || !IsNear()) && (!flashing || numFlashes>=maxFlashes))){
			Reset ();
			return;
		}

		if (numFlashes < maxFlashes && !flashing) {
			Init ();
		}
	}

	/// <summary>
	/// Marking flashing stops Update from restarting the horn on the following frames.
	/// </summary>
	void Init (){
		claxon.Play ();
		lightsAnimation.Rewind ();
		lightsAnimation.Play ();
		
		flashing = true;
		numFlashes++;
	}

	void Reset (){
		numFlashes = 0;
		lightsAnimation.Stop ();
		lightsAnimation.Rewind ();
		
		flashing = false;
	}

    /// <summary>
    /// Each candidate must be within distOn, have its box max z below the item's box min z, and
    /// pass SameLane.
    /// </summary>
    protected virtual bool IsNear()
    {
        Controller player = GameController.Instance.GetPlayerController();
        if (player != null)
        {
            Vector3 dir = transform.position - player.transform.position;
            float dist = dir.magnitude;
            if (dist <= distOn && item.GetBoxMin().z > player.GetBoxMax().z && SameLane(player))
            {
                return true;
            }
        }

        foreach (ControllerEnemyRandom enemy in GameController.Instance.GetEnemyRandomController())
        {
            Vector3 dir = transform.position - enemy.transform.position;
            float dist = dir.magnitude;
            if (dist <= distOn && item.GetBoxMin().z > enemy.GetBoxMax().z && SameLane(enemy))
            {
                return true;
            }
        }

        ControllerEnemyRandom enemyRandomXL = GameController.Instance.GetEnemyRandomControllerXL();
        float magnitudeDistCarXl = (transform.position - enemyRandomXL.transform.position).magnitude;
        if (magnitudeDistCarXl <= distOn &&
            item.GetBoxMin().z > enemyRandomXL.GetBoxMax().z &&
            SameLane(enemyRandomXL)
            )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// An item spanning x 1 to 3 matches a car spanning 2.5 to 4.5 by its left edge, but not one
    /// spanning 3 to 5, because the checks are strict.
    /// </summary>
    bool SameLane(Controller player)
    {
        return (player.GetBoxMax().x > item.GetBoxMin().x && player.GetBoxMax().x < item.GetBoxMax().x)
            || (player.GetBoxMin().x > item.GetBoxMin().x && player.GetBoxMin().x < item.GetBoxMax().x)
            || (player.transform.position.x > item.GetBoxMin().x && player.transform.position.x < item.GetBoxMax().x)
            ;
    }
}
