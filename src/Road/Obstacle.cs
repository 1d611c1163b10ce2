using UnityEngine;

namespace Road
{
    public class Obstacle : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        /// <summary>
        /// Only colliders tagged "Car" disable the obstacle; it is deactivated, not destroyed, so
        /// it can be re-enabled.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D coll)
        {
            if (coll.transform.tag == "Car")
            {
                gameObject.SetActive(false);
            }
        }
    }
}
