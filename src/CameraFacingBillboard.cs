/*
 * Rotates this object every frame to match the main camera's rotation, so it always faces the
 * view.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour {
	
	private Camera m_Camera;

	void Start(){
		m_Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
	}

	void  Update (){
		
		transform.LookAt (transform.position + m_Camera.transform.rotation * Vector3.forward,
			m_Camera.transform.rotation * Vector3.up);
	}
}
