/*
 * Shakes the main camera briefly. Setting m_shake, or calling Shake, records the camera's current
 * pose and starts the intensity at 0.1. Each Update then jitters the camera around that pose and
 * lowers the intensity until it is no longer positive.
 */
using UnityEngine;

public class CameraShake : GameComponent {
	private Vector3 originPosition;
    private Quaternion originRotation;
    public float shake_decay;
    public float shake_intensity;
	
	public bool m_shake = false;
	
	private void Update () {
		// The flag is cleared as soon as it is read, so setting it once starts exactly one shake.
		if(m_shake) {
			Shake ();
			m_shake = false;
		}
		
	    if (shake_intensity > 0){
	        Camera.main.transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
	        Camera.main.transform.rotation = new Quaternion(originRotation.x + Random.Range(-shake_intensity,shake_intensity)*.2f,
	                                                        originRotation.y + Random.Range(-shake_intensity,shake_intensity)*.2f,
	                                                        originRotation.z + Random.Range(-shake_intensity,shake_intensity)*.2f,
	                                                        originRotation.w + Random.Range(-shake_intensity,shake_intensity)*.2f);
	        // Decay is applied per frame, not per second. Going from 0.1 down by 0.02 each frame
	        // ends the shake after about five frames.
	        shake_intensity -= shake_decay;
	    }
	}
	
	public void Shake () {
      originPosition = Camera.main.transform.position;
      originRotation = Camera.main.transform.rotation;
      shake_intensity = .1f;
      shake_decay = 0.02f;
	}
}
