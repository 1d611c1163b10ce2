/*
 * Spins the object by a fixed Euler rotation on every frame.
 */
using UnityEngine;

namespace OBTAVEL
{
	public class EndlessRotation : MonoBehaviour
	{
		[SerializeField]
		private Vector3 current_speed = Vector3.forward;

		/// <summary>
		/// Cached from current_speed by the speed setter; Awake routes the serialized value through
		/// that setter.
		/// </summary>
		private Quaternion rotate_per_frame;

		void Awake()
		{
			speed = current_speed;
		}

		// Update is called once per frame
		void Update()
		{
			// The step is per frame, not per second: the default of 1 degree about z gives 60
			// degrees a second at 60 fps.
			transform.localRotation *= rotate_per_frame;
		}

		public Vector3 speed
		{
			get { return current_speed; }
			set
			{
				current_speed = value;
				rotate_per_frame = Quaternion.Euler(current_speed);
			}
		}
	}
}
