/*
 * Steers this object toward targetPos each frame and flies it forward while it is farther than 0.5
 * units. The rotation is smoothed with Slerp, and it moves at 4 units per second with the Fly
 * animation cross-faded in.
 */
using UnityEngine;

public class FollowMon : MonoBehaviour 
{

    public Transform targetPos;
    

    private float chaseDistance = 500f;
    private float stopDistance = 0.5f;
    float distance;
    
    private float Damping = 6.0f;
    private Vector3 moveDirection = Vector3.zero;
    private PlayerData _playerData;
    public Animation _ani;
    
    private bool ischase;
    
    private Transform _pPos;
    
    void Awake()
    {
        _pPos = GameObject.FindGameObjectWithTag("Player").transform;
        _playerData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        // Fly plays at one and a half times speed. Attack sits on layer 2, so it overrides the
        // lower-layer Fly animation while it plays.
        _ani["Fly"].speed = 1.5f;
        _ani["Attack"].layer = 2;
    }
   
    void Update () 
    {
        distance = Vector3.Distance(targetPos.position, transform.position);

        // Inside stopDistance it neither turns nor moves, which keeps it from jittering around the
        // target point.
        if(distance > stopDistance)

        {
            LookAt();
           
            if (ischase == false)
            {
                Chase();
            }
           
        }
        
    }

    void Chase()
    {
        MoveForwrd(4.0f);
        _ani.CrossFade("Fly");
    }
    void LookAt()
    {
        Quaternion rotation = Quaternion.LookRotation(targetPos.position - transform.position);

        // The interpolation factor is deltaTime times Damping. At 60 frames per second that is
        // about 0.1, so each frame closes roughly a tenth of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * Damping);
    }
    void MoveForwrd(float speed)
    {
        // Movement follows the current facing rather than the direct line to the target, so the
        // path curves while the rotation catches up.
        Vector3 moveAmt = transform.forward * speed * Time.deltaTime;

        transform.position += moveAmt;
    }
    
   
        

    
}
