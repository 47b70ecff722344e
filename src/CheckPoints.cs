/*
 * When a player object enters this trigger, it replays a particle effect above the checkpoint,
 * plays a checkpoint sound and advances the game's waypoint.
 */
using UnityEngine;

public class CheckPoints : MonoBehaviour
{
    public ParticleSystem pickEffect;
    AudioSource source;
    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }
    private void OnTriggerEnter(Collider other)
    {
        // Checking the root's tag lets colliders on the player's child objects count as the
        // player.
        if (other.transform.root.CompareTag(Statics.Instance.player))
        {
            pickEffect.transform.position = transform.position + Vector3.up;
            pickEffect.transform.rotation = other.transform.rotation;
            // Stopping first restarts an effect that is still running.
            if (pickEffect.isPlaying) { pickEffect.Stop(); }
            pickEffect.Play(source);

            AudioManager.Instance.PlayCheckPoint(source);
            GameManager.Instance.UpdateWayPoint();
        }
    }
}
