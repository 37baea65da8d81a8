using System;
using UnityEngine;

/// <summary>
/// Pooled shell casing. It gets one random kick on its first physics step, spins until it touches
/// the ground and returns to the pool after one second.
/// </summary>
public class CasingScript : PoolingObject
{
	[Header("Eject speed")]
    [Header("X force")]
    public float minimumXForce;
    public float maximumXForce;
    [Header("Y force")]
    public float minimumYForce;
    public float maximumYForce;
    [Header("Z force")]
    public float minimumZForce;
    public float maximumZForce;
    [Header("Spin")]
    // Casing Spin Speed
    public float rotateSpeed; 

    bool hitGround; //Check if casing has hit the ground already
    float DeltaTime;

    // 포스를 순간적으로 주기위해 사용
    bool OnAddForce = false;

    private void OnEnable()
    {
        // Pooled objects are detached first so they are not moved by the transform of the object
        // that spawned them.
        ParentNull();
        Reset();
    }

    void Reset()
    {
        OnAddForce = false;
        hitGround = false;
        DeltaTime = 0.0f;

        // The velocity left over from the previous use must be cleared, or a reused casing would
        // keep flying.
        if (GetComponent<Rigidbody>() != null)
            GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    void FixedUpdate()
    {
        if (!OnAddForce)
        {
            OnAddForce = true;
            Vector3 TmpForce = new Vector3(UnityEngine.Random.Range(minimumXForce, maximumXForce), UnityEngine.Random.Range(minimumYForce, maximumYForce), UnityEngine.Random.Range(minimumZForce, maximumZForce));  //Eject speed modifier
            // The configured ranges are scaled down to 10 to 20 percent, so a maximum X of 100
            // gives 10 to 20.
            TmpForce *= UnityEngine.Random.Range(0.1f, 0.2f);
            GetComponent<Rigidbody>().AddRelativeForce(TmpForce);  //Realistic eject motion
        }

		//Spin the casing
        if (!hitGround)
        {
            transform.RotateAround(transform.position, transform.up, Time.deltaTime * rotateSpeed);
        }

        // In FixedUpdate, Time.deltaTime returns the fixed step, so this counts physics time.
        DeltaTime += Time.deltaTime;

        if(DeltaTime >= 1.0f)
        {
            Off();
        }
	}

	//Detect collisions between the GameObjects with Colliders attached
    void OnCollisionEnter(Collision groundHit)
    {
        if (hitGround)
            return;

        if (groundHit.gameObject.CompareTag("Ground")) //Floor must have the "Ground" tag for this to work
        {
            hitGround = true;
        }
    }

    public override void OffListener()
    {
        Reset();
    }
}
