/*
 * Moves each child transform sideways at its own random speed and wraps it back when it moves too
 * far left.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class CloudGroupVC : MonoBehaviour
{
	Transform[] clouds;
	float[] speed;

	public float maxSpeed = 0.3f;
	public float minSpeed = 0.1f;

	void Awake()
	{
		// Only children are collected, so the group itself does not move.
		clouds = gameObject.GetComponentsInChildrenWithoutSelf<Transform>();

		speed = new float[clouds.Length];
		for(int i = 0; i < speed.Length; i++)
		{
			// Each cloud gets a fixed speed between minSpeed and maxSpeed, in local units per
			// second.
			speed[i] = Random.Range(minSpeed, maxSpeed);
		}
	}

	void Update()
	{
		for(int i = 0; i < clouds.Length; i++) 
		{
			if(clouds[i] != null)
			{
				Vector3 cloudViewPort = clouds[i].transform.localPosition;
				cloudViewPort.x += speed[i] * Time.deltaTime;

				// Below -1000 a cloud moves 2000 to the right, so -1001 becomes 999.
				if(cloudViewPort.x < -1000f)
				{
					cloudViewPort.x += 2000f;
				}
				clouds[i].transform.localPosition = cloudViewPort;
			}        
		}
	}

	void FixedUpdate()
	{

	}
}
