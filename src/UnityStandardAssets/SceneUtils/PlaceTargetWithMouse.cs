/*
 * On each left mouse click, casts a ray from the main camera through the cursor and moves this
 * object to the point it hits. It can also pass its transform to another object as that object's
 * new target.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public float surfaceOffset = 1.5f;
        public GameObject setTargetOn;

        // Update is called once per frame
        private void Update()
        {
            // Make the gameobject follow the terrain where the user clicks.
            if (!Input.GetMouseButtonDown(0))
            {
                // Only the frame in which the button goes down counts, so holding the button does
                // not keep moving the object.
                return;
            }
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (!Physics.Raycast(ray, out hitInfo))
            {
                return;
            }

            // Pushes the object off the surface along the hit normal; on flat ground with an
            // upward normal, the default offset of 1.5 places it 1.5 units above the hit point.
            transform.position = hitInfo.point + hitInfo.normal*surfaceOffset;

            if (setTargetOn != null)
            {
                // SendMessage calls a method named SetTarget on any component of setTargetOn and
                // passes this transform to it.
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
