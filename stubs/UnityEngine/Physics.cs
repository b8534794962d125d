// Stand-in for the Unity engine: the 2D physics the scripts use. A collider's box is its object's
// RectTransform rect.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public class Rigidbody2D : Component
    {
        Vector2? target;
        HashSet<Collider2D> touching = new HashSet<Collider2D>();

        public void MovePosition(Vector2 position)
        {
            target = position;
        }

        /// <summary>
        /// Moves the body, then sends OnCollisionEnter2D to its scripts once for each collider it starts
        /// to overlap, with the contact point at the centre of the overlap.
        /// </summary>
        internal void Step()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            if (target is Vector2 p)
            {
                transform.position = new Vector3(p.x, p.y, transform.position.z);
                target = null;
            }
            foreach (Collider2D other in Engine.components.OfType<Collider2D>().ToList())
            {
                if (other.gameObject == gameObject)
                {
                    continue;
                }
                if (!other.isActiveAndEnabled || !Engine.Overlap(transform, other.transform, out Vector2 centre))
                {
                    touching.Remove(other);
                }
                else if (touching.Add(other))
                {
                    Collision2D collision = new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { point = centre } } };
                    gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Engine.Send(s, "OnCollisionEnter2D", collision));
                }
            }
        }
    }
}
