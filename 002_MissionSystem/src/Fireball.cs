/*
 * Drives a pooled projectile. StartBehavior reactivates it and sets its lifetime and direction,
 * Update moves it forward scaled by the race speed until the lifetime runs out, and trigger hits
 * can destroy enemies or listed obstacle types. Every ending path goes through consumeFireball,
 * which disables Update, stops the particles and schedules a gameplay timer that deactivates the
 * object after secondsUntilFireballConsumes. StartBehavior clears this object's pending timers, so
 * a reused fireball is not switched off by a timer left over from its previous launch.
 */
using AlleTro.Timer;
using CustomExtensions;
using UnityEngine;

public class Fireball : MonoBehaviour {

    [SerializeField]
    private GameObject model;
    [SerializeField]
    private GameObject hitExplossion;
    [SerializeField]
    private LayerMask invulnerableLayers;
    [SerializeField]
    private Item.TypeItem[] destroyableItemTypes;
    [SerializeField]
    private float secondsUntilFireballConsumes;

    private ParticleSystem[] modelParticles;

    private float liveDurationInSeconds;
    private Vector3 movementDirection;

    public void StartBehavior(float speedMultiplier, float liveDurationInSeconds) {
        gameObject.SetActive(true);
        enabled = true;
        
        this.liveDurationInSeconds = liveDurationInSeconds; 
        movementDirection = Vector3.forward * speedMultiplier;
        TimerManager.Instance.RemoveAllTimersFrom(this);
        hitExplossion.SetActive(false);
        foreach (var particleSystem in modelParticles) {
            particleSystem.Play();
        }
    }

    void Awake() {
        modelParticles = model.GetComponentsInChildren<ParticleSystem>(true);
        // Starts disabled so Update does not run until StartBehavior is called.
        enabled = false;
    }

    void Update() {
        // Lifetime counts down by frame time; for example, 2 seconds at 60 fps lasts about 120
        // frames before the fireball is consumed.
        if (liveDurationInSeconds <= 0) {
            consumeFireball();
        } else {
            liveDurationInSeconds -= Time.deltaTime;
            transform.Translate(movementDirection * GameAttribute.Instance.CurrentRaceSpeed * Time.deltaTime, Space.World);
        }
        
    }

    private void OnTriggerEnter(Collider other) {
        // Tests the other object's layer bit against the mask. Invulnerable layers make the
        // fireball explode without damaging anything. Other layers go through the enemy and
        // obstacle check, which may ignore the contact entirely.
        if ((invulnerableLayers.value & (1 << other.gameObject.layer)) == 0) {//mask dont contains other.layer
            checkFireballCollision(other);
        } else {
            fireballHit();
        }
        
    }

    private void checkFireballCollision(Collider collision) {
        var enemy = collision.GetComponentInParent<ControllerEnemyRandom>();
        if (enemy != null) {
            enemy.DestroyedByPlayer(); 
            fireballHit();
        } else {
            var item = collision.GetComponentInParent<ObstacleType>();
            // Obstacles of unlisted types, or for which SetIsRamp returns true, are left intact,
            // and the fireball keeps flying.
            if (item != null && destroyableItemTypes.Contains(item.itemType) && !item.SetIsRamp()) {
                item.ObstacleDestroyed();
                fireballHit();
            }
        }
    }

    private void fireballHit() {
        hitExplossion.SetActive(true);
        consumeFireball();
    }

    private void consumeFireball() {
        enabled = false;
        foreach (var particleSystem in modelParticles) {
            particleSystem.Stop();
        }
        TimerManager.Instance.AddGameplayTimer(secondsUntilFireballConsumes,deactivateObject,this,false);
    }

    private void deactivateObject() {
        gameObject.SetActive(false);
    }
}
