/*
 * Turns this object smoothly toward its target in each LateUpdate, aiming 10 units below it. At 60
 * fps, Slerp by 5×deltaTime covers about a twelfth of the remaining angle per frame.
 */
using UnityEngine;

public class Pointer : MonoBehaviour
{
    public Transform target;
    
    void Awake()
    {
        Init();
    }

    void Init()
    {

    }

    void LateUpdate()
    {
        if(target==null)
            return;

        Vector3 targetPosition = (target.position - transform.position);
        targetPosition.y -= 10;
        Quaternion rot = Quaternion.LookRotation(targetPosition);
        transform.rotation = Quaternion.Slerp(transform.rotation,rot, 5 * Time.deltaTime);
    }

    public void SetTarget(Transform tar)
    {
        target = tar;
    }
}
