/*
 * Shakes the camera's local position and rotation in two layers. A slow wobble eases between
 * random offsets, and a faster jiggle scales a randomly moving axis by a sine of time. Each layer
 * lerps from its last target to its next and picks a new target once it is within 0.01 of the
 * current one.
 */
using UnityEngine;

public class WobbleCamera : MonoBehaviour {

	public float jiggleSpeed = 10.0f;
	public Vector3 jiggleAxis = Vector3.one;
	public float jiggleAmount = 1.0f;
	public float jiggleRotationAmount = 1.0f;

	public float wobbleSpeed = 5.0f;
	public Vector3 wobbleAmount = new Vector3(1,1,0.1f);

	private Vector3 randomWobbleAmount;
	private Vector3 lastWobbleAmount;
	private Vector3 currentWobbleAmount;
	private float wobbleTime;

	private Vector3 currentJiggleAxis;
	private Vector3 nextJiggleAxis;
	private Vector3 lastJiggleAxis;
	private float jiggleTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		wobbleTime += Time.deltaTime*wobbleSpeed;
		// wobbleTime grows by wobbleSpeed per second and serves as the lerp factor, so at speed 5
		// each move takes about 0.2 seconds.
		currentWobbleAmount = Vector3.Lerp(lastWobbleAmount,randomWobbleAmount,wobbleTime);

		if(Vector3.Distance(currentWobbleAmount,randomWobbleAmount)<0.01f){
			lastWobbleAmount = randomWobbleAmount;
			wobbleTime = 0;

			// For an amount a, each component falls between -a/2 and 1.5a; for example, amount 1
			// gives -0.5 to 1.5.
			randomWobbleAmount.x = Random.value*wobbleAmount.x*2 - wobbleAmount.x/2;
			randomWobbleAmount.y = Random.value*wobbleAmount.y*2 - wobbleAmount.y/2;
			randomWobbleAmount.z = Random.value*wobbleAmount.z*2 - wobbleAmount.z/2;
			
		}


		//Jiggle
		jiggleTime += Time.deltaTime*jiggleSpeed;
		currentJiggleAxis = Vector3.Lerp(lastJiggleAxis, nextJiggleAxis, jiggleTime);

		if(Vector3.Distance(currentJiggleAxis,nextJiggleAxis)<0.01f){
			lastJiggleAxis = nextJiggleAxis;
			jiggleTime = 0;
			
			nextJiggleAxis.x = Random.value*jiggleAxis.x*2 - jiggleAxis.x/2;
			nextJiggleAxis.y = Random.value*jiggleAxis.y*2 - jiggleAxis.y/2;
			nextJiggleAxis.z = Random.value*jiggleAxis.z*2 - jiggleAxis.z/2;
		}

		
		transform.localPosition = currentWobbleAmount + SmallJiggle();
		transform.localRotation = SmallJiggleRotation();
	}

	Vector3 SmallJiggle(){

		return currentJiggleAxis*Mathf.Sin(Time.time*jiggleSpeed)*jiggleAmount;
	}

	Quaternion SmallJiggleRotation(){
		
		return Quaternion.Euler(currentJiggleAxis*Mathf.Sin(Time.time*jiggleSpeed)*jiggleRotationAmount);
	}
}
