// Stand-in for the ParticleFX03 asset pack's Rotating script: spins its object.
using UnityEngine;

namespace ParticleFX03
{
	public class Rotating : MonoBehaviour
	{
		public Vector3 rotationSpeed;

		void Update()
		{
			transform.Rotate(rotationSpeed * Time.deltaTime);
		}
	}
}
