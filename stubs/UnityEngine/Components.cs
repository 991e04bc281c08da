// Stand-in for the Unity engine: assets, renderers, camera, animator, audio and 2D physics components.
// Physics is not simulated and nothing is drawn: each keeps what is set; the host moves bodies and
// delivers contacts.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Behaviour
    {
        public Material material;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth;
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class TrailRenderer : Renderer { }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        public string state;
        /// <summary>
        /// Only records the state name here, whereas Unity's Animator starts playing that state.
        /// </summary>
        public void Play(string stateName) => state = stateName;
    }

    // Prints what plays.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip.name);
        public void Stop() => Console.WriteLine("[sound stops] " + name);
    }

    public class Camera : Behaviour
    {
        const float ScreenWidth = 720, ScreenHeight = 1280;
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // Orthographic: the screen's height spans twice orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Uses a fixed 720 by 1280 screen and always returns the camera's z, ignoring the
            // input z, whereas Unity uses the real screen size and reads z as distance from the
            // camera.
            float unit = 2 * orthographicSize / ScreenHeight;
            var center = transform.position;
            return new Vector3(center.x + (position.x - ScreenWidth / 2) * unit, center.y + (position.y - ScreenHeight / 2) * unit, center.z);
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType;
    }

    public class Collider2D : Behaviour { }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D { }
}
