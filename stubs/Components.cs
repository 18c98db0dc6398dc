// Stand-in for the engine's components and assets (UnityEngine): colliders, renderers, cameras,
// sound (no sound is played), textures and text assets.
using System;

namespace UnityEngine
{
	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The collider's world box: its centre, its axes and its half sizes along them.
		private void WorldBox(out Vector3 pCentre, out Vector3[] pAxes, out float[] pHalf)
		{
			Quaternion r = transform.rotation;
			Vector3 s = transform.lossyScale;
			pCentre = transform.TransformPoint(center);
			pAxes = new Vector3[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
			pHalf = new float[] { Math.Abs(s.x * size.x) / 2, Math.Abs(s.y * size.y) / 2, Math.Abs(s.z * size.z) / 2 };
		}

		// Separating axis test of two rotated boxes; boxes that only touch do not overlap.
		internal bool Overlaps(BoxCollider pOther)
		{
			Vector3 ca, cb;
			Vector3[] a, b;
			float[] ha, hb;
			WorldBox(out ca, out a, out ha);
			pOther.WorldBox(out cb, out b, out hb);
			Vector3 d = cb - ca;
			if (d.magnitude > new Vector3(ha[0], ha[1], ha[2]).magnitude + new Vector3(hb[0], hb[1], hb[2]).magnitude) return false;
			Vector3[] axes = new Vector3[15];
			for (int i = 0; i < 3; i++)
			{
				axes[i] = a[i];
				axes[3 + i] = b[i];
				for (int j = 0; j < 3; j++) axes[6 + i * 3 + j] = Vector3.Cross(a[i], b[j]);
			}
			foreach (Vector3 axis in axes)
			{
				float len = axis.magnitude;
				if (len < 1e-6f) continue;
				Vector3 l = axis * (1 / len);
				float reach = 0;
				for (int i = 0; i < 3; i++) reach += ha[i] * Math.Abs(Vector3.Dot(a[i], l)) + hb[i] * Math.Abs(Vector3.Dot(b[i], l));
				if (Math.Abs(Vector3.Dot(d, l)) >= reach - 1e-4f) return false;
			}
			return true;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string pName) { return new Shader { name = pName }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
	}

	public class Renderer : Component
	{
		// Each renderer has its own material; a copy starts with a new one.
		private Material mMaterial;
		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } }
	}

	public class Camera : Behaviour { }

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	// Play only marks the source as playing: there is no sound.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
