/*
 * Collects a character's joints, rigidbodies and colliders and keeps the bodies inert until
 * TurnOn.
 */
using UnityEngine;

[System.Serializable]
public class RagdollHelper
{
    public CharacterJoint[] joints;
    public Rigidbody[] rbs;
    public Collider[] colliders;

    /// <summary>
    /// GetComponentsInChildren includes the root itself, so the root's own rigidbody is also
    /// frozen.
    /// </summary>
    public RagdollHelper(GameObject rootObject)
    {
        joints = rootObject.GetComponentsInChildren<CharacterJoint>();
        rbs = rootObject.GetComponentsInChildren<Rigidbody>();
        colliders = rootObject.GetComponentsInChildren<Collider>();

        foreach (Rigidbody rb in rbs)
        {
            rb.isKinematic = true;
            rb.useGravity = false;
        }

    }

    public void TurnOn()
    {
        foreach (Rigidbody rb in rbs)
        {
            rb.isKinematic = false;
            rb.useGravity = true;
            rb.velocity = Vector3.zero;
        }

        foreach (Rigidbody rb in rbs)
        {
                // Pushes the bodies away from a point 2 units above the player with force 10;
                // bodies more than 5 units away get no push.
                rb.AddExplosionForce(10f, PlayerBehaviour.Instance.transform.position + Vector3.up * 2, 5f);
        }

    }
}
