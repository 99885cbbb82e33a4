/*
 * Spins the object every frame about each enabled local axis at RotationSpeed times 1000 degrees
 * per second, so the default of 3 gives 3000 degrees per second.
 */
using UnityEngine;

public class ShootRotation : MonoBehaviour
{
    public bool isRotationX;
    public bool isRotationY;
    public bool isRotationZ;
    public float RotationSpeed = 3.0f;

    private int Dumping = 1000;
    void Update ()
    {
	    if(isRotationX)
        {
            transform.Rotate(RotationSpeed * Time.deltaTime * Dumping, 0, 0);
        }
        if (isRotationY)
        {
            transform.Rotate(0 , RotationSpeed * Time.deltaTime * Dumping, 0);
        }
        if (isRotationZ)
        {
            transform.Rotate(0, 0, RotationSpeed * Time.deltaTime * Dumping);
        }
    }
}
