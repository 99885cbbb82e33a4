using UnityEngine;

public class RMoveingCam : MonoBehaviour
{
    public Transform target;  //레드
    public Transform target02;//그린
    public Transform target03;//블루
    public Transform target04;//브라운
    public Transform target05;//블랙

    public float cameraSpeed;

    void Start()
    {

    }

    /// <summary>
    /// The camera sits at the sum of the five racer positions times cameraSpeed; a value of 0.2
    /// puts it at their average point.
    /// </summary>
    void Update()
    {
        transform.position = (target.position +
                              target02.position +
                              target03.position +
                              target04.position +
                              target05.position) * cameraSpeed; //카메라 움직임 (캐릭터 5명의 좌표의 합에 배율을 곱해서 땡김)
    }
}
