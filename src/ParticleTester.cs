/*
 * Q moves the object 10 units right and plays its particle system; W moves it back and stops it.
 */
using UnityEngine;
public class ParticleTester : MonoBehaviour
{
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Q))
		{
			transform.position += new Vector3(10f, 0f, 0f);
			GetComponent<ParticleSystem>().Play();
		}
		if (Input.GetKeyDown(KeyCode.W))
		{
			transform.position += new Vector3(-10f, 0f, 0f);
			GetComponent<ParticleSystem>().Stop();
		}
	}
}
