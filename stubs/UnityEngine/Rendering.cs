// Stand-in for the Unity engine: camera, meshes, renderers, animator and particles, not a renderer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>A perspective ray from the camera through that pixel of the screen.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 forward = transform.forward;
			Vector3 right = Vector3.Cross(Vector3.up, forward).normalized;
			Vector3 up = Vector3.Cross(forward, right);
			float height = (float)Math.Tan(fieldOfView * Math.PI / 360);
			float width = height * Screen.width / Screen.height;
			return new Ray(transform.position, forward + right * ((position.x / Screen.width * 2 - 1) * width) + up * ((position.y / Screen.height * 2 - 1) * height));
		}
	}

	/// <summary>Refuses triangles that index past its vertices, as the engine does.</summary>
	public class Mesh : Object
	{
		private Vector3[] vertexArray = new Vector3[0];
		private int[] triangleArray = new int[0];
		public Vector2[] uv;

		public Vector3[] vertices
		{
			get => (Vector3[])vertexArray.Clone();
			set
			{
				if (triangleArray.Any(index => index >= value.Length))
					Debug.LogError("Mesh: fewer vertices than the triangles use; vertices kept");
				else
					vertexArray = (Vector3[])value.Clone();
			}
		}

		public int[] triangles
		{
			get => (int[])triangleArray.Clone();
			set
			{
				if (value.Any(index => index >= vertexArray.Length))
					Debug.LogError("Mesh: triangles index past the vertices; triangles kept");
				else
					triangleArray = (int[])value.Clone();
			}
		}

		// Nothing here reads bounds or normals, nor is anything drawn.
		public void RecalculateBounds()
		{
		}

		public void RecalculateNormals()
		{
		}

		public void Optimize()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
	}

	public class ParticleSystem : Component
	{
		public float startSize;
	}

	/// <summary>The legacy emitter: each Emit adds one particle.</summary>
	public class ParticleEmitter : Component
	{
		public int particleCount;

		public void Emit() => particleCount++;
	}

	public class Sprite : Object
	{
	}
}
