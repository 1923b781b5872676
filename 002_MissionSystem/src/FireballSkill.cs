/*
 * On activation, takes a Fireball from the required Pool at the throw position and starts it with
 * the configured speed multiplier and lifetime. The pool is fetched in Start, so ActivateSkill
 * relies on Start having run first.
 */
using UnityEngine;

[RequireComponent(typeof(Pool))]
public class FireballSkill : VehicleSkill {
    [SerializeField]
    private int secondsBeforeFireballIsDestroyed;
    [SerializeField]
    private float fireballSpeedMultiplier;

    [SerializeField]
    private Transform fireballTrhowPosition;

    private Pool fireballPool;

    public override void ActivateSkill() {
        base.ActivateSkill();

        var fireball = fireballPool.GetAvailableObject<Fireball>(fireballTrhowPosition);
        fireball.StartBehavior(fireballSpeedMultiplier, secondsBeforeFireballIsDestroyed);
    }
   
    protected override void Start() {
        base.Start();
        fireballPool = GetComponent<Pool>();
    }
}
